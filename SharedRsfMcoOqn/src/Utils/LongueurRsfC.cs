namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFC
     */
    public static class LongueurRsfC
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
        /** RsfMcoOqn_LongueurJUSTIFEXOTM */
        public const int LG_JUSTIFEXOTM = 1;
        /** RsfMcoOqn_LongueurSPECEXEC */
        public const int LG_SPECEXEC = 2;
        /** RsfMcoOqn_LongueurDATEACTE */
        public const int LG_DATEACTE = 8;
        /** RsfMcoOqn_LongueurCODEACTE */
        public const int LG_CODEACTE = 5;
        /** RsfMcoOqn_LongueurQTE */
        public const int LG_QTE = 2;
        /** RsfMcoOqn_LongueurCOEFF */
        public const int LG_COEFF = 6;
        /** RsfMcoOqn_LongueurDENBMNT */
        public const int LG_DENBMNT = 2;
        /** RsfMcoOqn_LongueurPRIXUNIT */
        public const int LG_PRIXUNIT = 7;
        /** RsfMcoOqn_LongueurMNTBASEREMB */
        public const int LG_MNTBASEREMB = 7;
        /** RsfMcoOqn_LongueurTAUXREMB */
        public const int LG_TAUXREMB = 3;
        /** RsfMcoOqn_LongueurMNTREMBAMO */
        public const int LG_MNTREMBAMO = 7;
        /** RsfMcoOqn_LongueurMNTHONOR */
        public const int LG_MNTHONOR = 7;
        /** RsfMcoOqn_LongueurMNTREMBAMC */
        public const int LG_MNTREMBAMC = 6;
        /** RsfMcoOqn_LongueurMNTREMBNOEMIERET */
        public const int LG_MNTREMBNOEMIERET = 8;
        /** RsfMcoOqn_LongueurNATOPENOEMIERET */
        public const int LG_NATOPENOEMIERET = 3;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 167;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 167;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 167;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 167;
    }
}
