namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFM
     */
    public static class LongueurRsfM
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
        /** RsfMcoOqn_LongueurDATEACTE */
        public const int LG_DATEACTE = 8;
        /** RsfMcoOqn_LongueurCODECCAM */
        public const int LG_CODECCAM = 13;
        /** RsfMcoOqn_LongueurEXTDOC */
        public const int LG_EXTDOC = 1;
        /** RsfMcoOqn_LongueurACTIVITE */
        public const int LG_ACTIVITE = 1;
        /** RsfMcoOqn_LongueurPHASE */
        public const int LG_PHASE = 1;
        /** RsfMcoOqn_LongueurMODIF1 */
        public const int LG_MODIF1 = 1;
        /** RsfMcoOqn_LongueurMODIF2 */
        public const int LG_MODIF2 = 1;
        /** RsfMcoOqn_LongueurMODIF3 */
        public const int LG_MODIF3 = 1;
        /** RsfMcoOqn_LongueurMODIF4 */
        public const int LG_MODIF4 = 1;
        /** RsfMcoOqn_LongueurCODEASSACTENONPREVU */
        public const int LG_CODEASSACTENONPREVU = 1;
        /** RsfMcoOqn_LongueurCODEREMBSOUSCOND */
        public const int LG_CODEREMBSOUSCOND = 1;
        /** RsfMcoOqn_LongueurDENT1 */
        public const int LG_DENT1 = 2;
        /** RsfMcoOqn_LongueurDENT2 */
        public const int LG_DENT2 = 2;
        /** RsfMcoOqn_LongueurDENT3 */
        public const int LG_DENT3 = 2;
        /** RsfMcoOqn_LongueurDENT4 */
        public const int LG_DENT4 = 2;
        /** RsfMcoOqn_LongueurDENT5 */
        public const int LG_DENT5 = 2;
        /** RsfMcoOqn_LongueurDENT6 */
        public const int LG_DENT6 = 2;
        /** RsfMcoOqn_LongueurDENT7 */
        public const int LG_DENT7 = 2;
        /** RsfMcoOqn_LongueurDENT8 */
        public const int LG_DENT8 = 2;
        /** RsfMcoOqn_LongueurDENT9 */
        public const int LG_DENT9 = 2;
        /** RsfMcoOqn_LongueurDENT10 */
        public const int LG_DENT10 = 2;
        /** RsfMcoOqn_LongueurDENT11 */
        public const int LG_DENT11 = 2;
        /** RsfMcoOqn_LongueurDENT12 */
        public const int LG_DENT12 = 2;
        /** RsfMcoOqn_LongueurDENT13 */
        public const int LG_DENT13 = 2;
        /** RsfMcoOqn_LongueurDENT14 */
        public const int LG_DENT14 = 2;
        /** RsfMcoOqn_LongueurDENT15 */
        public const int LG_DENT15 = 2;
        /** RsfMcoOqn_LongueurDENT16 */
        public const int LG_DENT16 = 2;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 148;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 148;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 148;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 148;

    }
}
