namespace SharedRsfMcoOqn.Utils
{
    /**
     * RsfMcoOqn_LongueurRSFA
     */
    public static class LongueurRsfA
    {
        /** RsfMcoOqn_LongueurTYPEENRGT */
        public const int LG_TYPEENRGT = 1;
        /** RsfMcoOqn_LongueurFINESSPMSI */
        public const int LG_FINESSPMSI = 9;
        /** RsfMcoOqn_LongueurNUMRSS */
        public const int LG_NUMRSS = 20;
        /** RsfMcoOqn_LongueurSEXE_Sortie */
        public const int LG_SEXE = 1;
        /** RsfMcoOqn_LongueurCODECIVIL */
        public const int LG_CODECIVIL = 1;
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
        /** RsfMcoOqn_LongueurNATOPE */
        public const int LG_NATOPE = 1;
        /** RsfMcoOqn_LongueurNATASS */
        public const int LG_NATASS = 2;
        /** RsfMcoOqn_LongueurTYPECONTRATCOMPL */
        public const int LG_TYPECONTRATCOMPL = 2;
        /** RsfMcoOqn_LongueurJUSTIFEXOTM */
        public const int LG_JUSTIFEXOTM = 1;
        /** RsfMcoOqn_LongueurCODEPEC */
        public const int LG_CODEPEC = 1;
        /** RsfMcoOqn_LongueurCODEGDREGIME */
        public const int LG_CODEGDREGIME = 2;
        /** RsfMcoOqn_LongueurDATENAISS */
        public const int LG_DATENAISS = 8;
        /** RsfMcoOqn_LongueurRANGNAISS */
        public const int LG_RANGNAISS = 1;
        /** RsfMcoOqn_LongueurDATEENTREE */
        public const int LG_DATEENTREE = 8;
        /** RsfMcoOqn_LongueurDATESORTIE */
        public const int LG_DATESORTIE = 8;
        /** RsfMcoOqn_LongueurCODEPOSTAL */
        public const int LG_CODEPOSTAL = 5;
        /** RsfMcoOqn_LongueurTOTBASEREMB */
        public const int LG_TOTBASEREMB = 8;
        /** RsfMcoOqn_LongueurTOTREMBAMO */
        public const int LG_TOTREMBAMO = 8;
        /** RsfMcoOqn_LongueurTOTHONOFACT */
        public const int LG_TOTHONOFACT = 8;
        /** RsfMcoOqn_LongueurTOTHONOREMBAM */
        public const int LG_TOTHONOREMBAM = 8;
        /** RsfMcoOqn_LongueurTOTPARTAVTOC */
        public const int LG_TOTPARTAVTOC = 8;
        /** RsfMcoOqn_LongueurTOTREMBOCPOURPH */
        public const int LG_TOTREMBOCPOURPH = 8;
        /** RsfMcoOqn_LongueurTOTREMBOCPOURHONO */
        public const int LG_TOTREMBOCPOURHONO = 8;
        /** RsfMcoOqn_LongueurMNTTOTFACTPH */
        public const int LG_MNTTOTFACTPH = 8;
        /** RsfMcoOqn_LongueurETATLIQUIDFACT */
        public const int LG_ETATLIQUIDFACT = 1;
        /** RsfMcoOqn_LongueurBENEFCMU */
        public const int LG_BENEFCMU = 1;
        /** RsfMcoOqn_LongueurCODEGESTION */
        public const int LG_CODEGESTION = 2;
        /** RsfMcoOqn_LongueurNUMFACTMERE */
        public const int LG_NUMFACTMERE = 9;
        /** RsfMcoOqn_LongueurNUMORGCOMPL */
        public const int LG_NUMORGCOMPL = 10;
        /** RsfMcoOqn_LongueurNUMACC */
        public const int LG_NUMACC = 9;
        /** RsfMcoOqn_LongueurIPP */
        public const int LG_IPP = 20;
        /** RsfMcoOqn_LongueurINS */
        public const int LG_INS = 15;
        /** RsfMcoOqn_LongueurART51 */
        public const int LG_ART51 = 1;
        /** RsfMcoOqn_LongueurEnregAvant2022 */
        public const int LG_ENREG_2021 = 241;
        /** RsfMcoOqn_LongueurEnreg2022 */
        public const int LG_ENREG_2022 = 257;
        /** RsfMcoOqn_LongueurEnreg2023 */
        public const int LG_ENREG_2023 = 257;
        /** RsfMcoOqn_LongueurEnreg2024 */
        public const int LG_ENREG_2024 = 257;
    }
}
