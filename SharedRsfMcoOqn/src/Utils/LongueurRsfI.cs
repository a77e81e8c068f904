namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFI
     */
    public static class LongueurRsfI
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
        /** RsfMcoOqn_LongueurDATEFINSEJ */
        public const int LG_DATEFINSEJ = 8;
        /** RsfMcoOqn_LongueurNATINTERRUP */
        public const int LG_NATINTERRUP = 1;
        /** RsfMcoOqn_LongueurETABTRANSFERT */
        public const int LG_ETABTRANSFERT = 14;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 112;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 112;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 112;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 112;
    }
}
