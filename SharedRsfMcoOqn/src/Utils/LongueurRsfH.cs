namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFH
     */
    public static class LongueurRsfH
    {
        /** RsfMcoOqn_LongueurTYPEENRGT */
        public const int LG_TYPEENRGT = 1;
        /** RsfMcoOqn_LongueurFINESSPMSI */
        public const int LG_FINESSPMSI = 9;
        /** RsfMcoOqn_LongueurNUMRSS */
        public const int LG_NUMRSS = 20;
        /** RsfMcoOqn_LongueurNUMIMMATASS */
        public const int LG_NUMIMMATASS = 13;
        /** RsfMcoOqn_LongueurCLENUMIMMAT */
        public const int LG_CLENUMIMMAT = 2;
        /** RsfMcoOqn_LongueurRGBENEF */
        public const int LG_RGBENEF = 3;
        /** RsfMcoOqn_LongueurNUMFACT */
        public const int LG_NUMFACT = 9;
        /** RsfMcoOqn_LongueurNUMIMMATIND */
        public const int LG_NUMIMMATIND = 13;
        /** RsfMcoOqn_LongueurCLENUMIMMATIND */
        public const int LG_CLENUMIMMATIND = 2;
        /** RsfMcoOqn_LongueurDATEDEBSEJ */
        public const int LG_DATEDEBSEJ = 8;
        /** RsfMcoOqn_LongueurCODEUCD */
        public const int LG_CODEUCD = 7;
        /** RsfMcoOqn_LongueurINDICATION */
        public const int LG_INDICATION = 7;
        /** RsfMcoOqn_LongueurCOEFFFRACT */
        public const int LG_COEFFFRACT = 5;
        /** RsfMcoOqn_LongueurPRIXACHATUNIT */
        public const int LG_PRIXACHATUNIT = 7;
        /** RsfMcoOqn_LongueurMNTUNITECARTINDEMN */
        public const int LG_MNTUNITECARTINDEMN = 7;
        /** RsfMcoOqn_LongueurMNTTOTECARTINDEMN */
        public const int LG_MNTTOTECARTINDEMN = 7;
        /** RsfMcoOqn_LongueurQTE */
        public const int LG_QTE = 3;
        /** RsfMcoOqn_LongueurMNTTOTFACT */
        public const int LG_MNTTOTFACT = 7;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 139;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 139;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 139;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 139;
    }
}
