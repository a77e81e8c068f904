namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFP
     */
    public static class LongueurRsfP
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
        /** RsfMcoOqn_LongueurCODELPP */
        public const int LG_CODELPP = 13;
        /** RsfMcoOqn_LongueurQTE */
        public const int LG_QTE = 2;
        /** RsfMcoOqn_LongueurTARIFLPP */
        public const int LG_TARIFLPP = 7;
        /** RsfMcoOqn_LongueurMNTTOTFACT */
        public const int LG_MNTTOTFACT = 7;
        /** RsfMcoOqn_LongueurPRIXACHATUNIT */
        public const int LG_PRIXACHATUNIT = 7;
        /** RsfMcoOqn_LongueurMNTUNITINDEM */
        public const int LG_MNTUNITINDEM = 7;
        /** RsfMcoOqn_LongueurMNTTOTINDEM */
        public const int LG_MNTTOTINDEM = 7;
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
