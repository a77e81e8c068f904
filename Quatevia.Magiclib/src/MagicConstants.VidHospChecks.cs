// Stand-in written for the build: MagicConstants members used by Magic and VidHospV013 but missing from the
// sources. Values follow the literals VidHospV014 uses for the same checks; XC_* name the VidHospV013 checks,
// in the order its ARRAY_CTL calls them.
namespace Quatevia.Magiclib
{
    public static partial class MagicConstants
    {
        // The real signing key is not in the sources (as NFOIN0's PRIV_KEY); supply it before use.
        public const string PRIVATE_SIGN_KEY = "PRIVATE_SIGN_KEY_PLACEHOLDER";
        public const string NULL_SUPPORTED = DEFAULT_ERR_ANO_HOSP_STR;
        public const string NO_INPUT_ENCODED_FILE = "Fichier d'entrée à anonymiser introuvable.";
        // Version signature (8), record signature (8), anonymised record: the layout PositionAnoHosp reads.
        public const string HELLO_SEAL = "{0}{1}{2}";

        public const string YES_VALUE = "0", NO_VALUE = "1", NO_APPLICABLE = "2", NO_CONTROL = "4", ERROR_CHAR = "0";
        public const string BEN_DATE_NAISS_FORMAT = "{0}{1}{2}";
        public const string PARAM_BC_RCT_FORMAT = "{0}{1}{2}{3}{4}{5}";

        public const string PATTERN_DATE = "^0{8}$", PATTERN_DATE_FICTIVE = "^0{8}$";
        public const string PN_STOP = "^0{1,15}$", PN_STOP_0 = "^0{1,15}$";
        public const string PATTERN_NIR_CORSE = "^[1257]([0-9]{12}|[0-9]{4}2[AB][0-9]{6})$", PATTERN_CLE_NIR = "^[0-9]{2}$";
        public const string PATTERN_CTL_EFLUX = "^(0|1|2){1}$", PATTERN_CTL_REGIME = "^[0-3]{1}$";
        public const string PATTERN_CTL_NAT_PIECE_JUST = "^(0|1|2|3|4){1}$", PATTERN_CTL_BENEF_CMU = "^(0|1){1}$";
        public const string PATTERN_FINESS_9 = "^(2A|2B|[0-9]{2}|9[A-F1-6]){1}[0-9]{7}$", PATTERN_HOSPIT_PO = "^(0|1|2){1}$";
        public const string FORMAT_NUM_2 = "^[0-3]{1}$", FORMAT_NUM_4 = "^[0-9]{1,4}$", FORMAT_NUM_5 = "^([0-9]{5}){1}$";
        public const string FORMAT_NUM_8 = "^[\\-|0-9]{9}$", FORMAT_NUM_10 = "^(\\-|)[0-9]{9}$";
        public const string PATTERN_FACT_18 = "^(0|1){1}$", PATTERN_STATUT_FACT = "^(0|O|C|F|N){1}$", PATTERN_MOT_NON_FACT_AMO = "^(1|2){1}$";
        public const string PATTERN_REJ_AMO = "^(R|V){1}$", PATTERN_STATUT = "^(0|1|2){1}$";
        public const string PATTERN_CODE_REGIME_OC = "^(00{1}|[1-9]{1}[0-9]{1}){1}$", PATTERN_NAT_ASSUR = "^(00{1}|[1-9]{1}[0-9]{1}){1}$";
        public const string PATTERN_PEC_FJ = "^(0|1){1}$", PATTERN_EXO_TM = "^(0|1){1}$", PATTERN_SEXE = "^(1|2|8){1}$";
        public const string PATTERN_CODE_GRADE = "^(HN|MC){1}$", PATTERN_CODE_EMISS = "^(A[0-9]{1}|B1|B2|C1|D[0-9]{1}|F[0-9]{1}){1}$";
        public const string PATTERN_ASSURE_NUM = "^[\\s|1-5]{1}$", PATTERN_NUM_ENTREE = "^[0-9]{8}$", PATTERN_RANG_NAISS = "^[0-9]{1}$";
        public const string PATTERN_CENTRE_GESTION = "^00[0-9]{2}$", PATTERN_ACC_TRAV = "^[0-9]{1}$", PATTERN_ORG_COMP = "^[0-9]{3}$";

        public const string XC_PARTICIP = nameof(VidHospV013.CtlCodeParticipAssure), XC_NIR = nameof(VidHospV013.CtlNir),
            XC_NIR_KEY = nameof(VidHospV013.CltNirKey), XC_NIR_BENEF = nameof(VidHospV013.CtlNirBenef),
            XC_NIR_BENEFKEY = nameof(VidHospV013.CltNirBenefKey), XC_SEXPAT = nameof(VidHospV013.CtlSexe),
            XC_NATAS = nameof(VidHospV013.CtlNatAssur), XC_NO_ADMIN = nameof(VidHospV013.CtlIdAdminSej),
            XC_FINESS = nameof(VidHospV013.CtlFinessPmsi), XC_DATNAISS = nameof(VidHospV013.CtlDatNaiss),
            XC_CODEMI = nameof(VidHospV013.CtlCodeGE), XC_CODEGR = nameof(VidHospV013.CtlCodeGR),
            XC_EXOTM = nameof(VidHospV013.CtlExoTm), XC_FJ = nameof(VidHospV013.CtlPecFj),
            XC_CONTRATOC = nameof(VidHospV013.CtlTypeContratOc), XC_FACTAM = nameof(VidHospV013.CtlSejFactAm),
            XC_MOTNOFAC = nameof(VidHospV013.CtlMotNonFactAm), XC_TARIFJ = nameof(VidHospV013.CtlFact18Eur),
            XC_NBVENUES = nameof(VidHospV013.CtlNbVenFact), XC_MNTTM = nameof(VidHospV013.CtlMntTm),
            XC_MNTFJ = nameof(VidHospV013.CtlMntFj), XC_MNTRAM = nameof(VidHospV013.CtlMntRembAm),
            XC_MNTMAJ = nameof(VidHospV013.CtlMntMajorPs), XC_MNTBR = nameof(VidHospV013.CtlMntBr),
            XC_TXRBT = nameof(VidHospV013.CtlTauxRemb), XC_MNTOT = nameof(VidHospV013.CtlMntTotSejFact),
            XC_REJAMO = nameof(VidHospV013.CtlRejAmo), XC_DTFTAMO = nameof(VidHospV013.CtlDateFactAmo),
            XC_DTFTAMC = nameof(VidHospV013.CtlDateFactAmc), XC_DTFTBEN = nameof(VidHospV013.CtlDateFactPatient),
            XC_DTPTAMO = nameof(VidHospV013.CtlDatePaiAmo), XC_DTPTAMC = nameof(VidHospV013.CtlDatePaiAmc),
            XC_DTPTBEN = nameof(VidHospV013.CtlDatePaiPatient), XC_STFTAMO = nameof(VidHospV013.CtlStatutFtAmo),
            XC_STFTAMC = nameof(VidHospV013.CtlStatutFtAmc), XC_STFTBEN = nameof(VidHospV013.CtlStatutFtPatient),
            XC_BENCMU = nameof(VidHospV013.CtlBenefCMU), XC_NOADMSM = nameof(VidHospV013.CtlNoAdminMere),
            XC_NNAPM = nameof(VidHospV013.CtlHospitNNPresMere), XC_POST = nameof(VidHospV013.CtlHospitPO),
            XC_DATENT = nameof(VidHospV013.CtlDatHospit), XC_MNTAMC = nameof(VidHospV013.CtlMntTotRembAmc),
            XC_NOENT = nameof(VidHospV013.CtlNumEntree), XC_RANGNAIS = nameof(VidHospV013.CtlRangNaiss),
            XC_RANGBEN = nameof(VidHospV013.CtlRangBenef), XC_CGEST = nameof(VidHospV013.CtlNumCaisseGest),
            XC_CENTREGEST = nameof(VidHospV013.CtlNumCentreGest), XC_URG = nameof(VidHospV013.CtlConfSoinsUrgents),
            XC_ACCTRAV = nameof(VidHospV013.CtlNumAccidentTrav), XC_ORGCOMP = nameof(VidHospV013.CtlNumOrganismeComp),
            XC_JD = nameof(VidHospV013.CtlNatPieceJustDroit), XC_DTPEC = nameof(VidHospV013.CtlPecEtabLe),
            XC_DEBVAL = nameof(VidHospV013.CtlDateDebValidPec), XC_ATLDD = nameof(VidHospV013.CtlAttestDroitDelivPar),
            XC_REGIMP = nameof(VidHospV013.CtlregimPrestAssurr), XC_TOPECLAT = nameof(VidHospV013.CtlTopEclatflux),
            XC_DTENTREE = nameof(VidHospV013.CtlDateEntree), XC_DTSORTIE = nameof(VidHospV013.CtlDateSortie),
            XC_PAYSEXO = nameof(VidHospV013.CtlPaysAssurSocial), XC_NUMIPP = nameof(VidHospV013.CtlNumIPP),
            XC_CONTROLE = nameof(VidHospV013.GenAno);
    }
}
