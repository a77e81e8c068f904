namespace DruidesClient.Models {
    /// <summary>
    /// VALIDABLE is the default zero value; INDETERMINE comes last and takes its value from its
    /// position.
    /// </summary>
    public enum EtatValidation {
        VALIDABLE = 0,
        VALIDATED_ES,
        VALIDATED_ARS,
        INDETERMINE
    }
}
