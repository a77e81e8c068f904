namespace DruidesClient.Models {
    /// <summary>
    /// VALIDABLE is the default zero value; INDETERMINE takes its value from its position, and the
    /// states of a validation under way (read by DruidesUI) follow it.
    /// </summary>
    public enum EtatValidation {
        VALIDABLE = 0,
        VALIDATED_ES,
        VALIDATED_ARS,
        INDETERMINE,
        ARCHIVED,
        VALIDATING,
        DATAFILES_UNAVAILABLE
    }
}
