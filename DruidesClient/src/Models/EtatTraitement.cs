namespace DruidesClient.Models {

    /*
     * Suivi de l'avancement du traitement
     */
    public enum EtatTraitement {
        /// <summary>
        /// Declared before FREE with value zero, so a default-initialized field reads as
        /// DATAFILES_UNAVAILABLE.
        /// </summary>
        DATAFILES_UNAVAILABLE = 0,
        FREE,
        PROCESSING,
        FAILED,
        SUCCESS,
        VALIDATED,
        INDETERMINE
    }
}
