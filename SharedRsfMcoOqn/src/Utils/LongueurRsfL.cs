namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFL
     */
    public static class LongueurRsfL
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
        /** RsfMcoOqn_LongueurMODETRAIT */
        public const int LG_MODETRAIT = 2;
        /** RsfMcoOqn_LongueurDISCIPLPREST */
        public const int LG_DISCIPLPREST = 3;
        /** RsfMcoOqn_LongueurDATEACTE1 */
        public const int LG_DATEACTE1 = 8;
        /** RsfMcoOqn_LongueurQTE1 */
        public const int LG_QTE1 = 2;
        /** RsfMcoOqn_LongueurCODEACTE1 */
        public const int LG_CODEACTE1 = 8;
        /** RsfMcoOqn_LongueurDATEACTE2 */
        public const int LG_DATEACTE2 = 8;
        /** RsfMcoOqn_LongueurQTE2 */
        public const int LG_QTE2 = 2;
        /** RsfMcoOqn_LongueurCODEACTE2 */
        public const int LG_CODEACTE2 = 8;
        /** RsfMcoOqn_LongueurDATEACTE3 */
        public const int LG_DATEACTE3 = 8;
        /** RsfMcoOqn_LongueurQTE3 */
        public const int LG_QTE3 = 2;
        /** RsfMcoOqn_LongueurCODEACTE3 */
        public const int LG_CODEACTE3 = 8;
        /** RsfMcoOqn_LongueurDATEACTE4 */
        public const int LG_DATEACTE4 = 8;
        /** RsfMcoOqn_LongueurQTE4 */
        public const int LG_QTE4 = 2;
        /** RsfMcoOqn_LongueurCODEACTE4 */
        public const int LG_CODEACTE4 = 8;
        /** RsfMcoOqn_LongueurDATEACTE5 */
        public const int LG_DATEACTE5 = 8;
        /** RsfMcoOqn_LongueurQTE5 */
        public const int LG_QTE5 = 2;
        /** RsfMcoOqn_LongueurCODEACTE5 */
        public const int LG_CODEACTE5 = 8;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 176;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 176;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 176;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 176;
    }
}
