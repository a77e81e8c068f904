// Codes of the RSS OQN check (Controles.Run), written from its callers: int = return codes of genRsaOqnMS.RsaService.genereRsa
// (same generator and order as MsRss.CodeErrorRsa), string = error codes given in the returned errors.
namespace MsRssOqn
{
    public static class Code_Retour
    {
        public const int CodeErr_IJ_DURATION_TOO_LONG = 3;
        public const int CodeErr_CHAINE_RSA_INVALIDE = 12;

        public const string CodeErr_ANNEE_CAMP_INVALIDE = "ANNEE_CAMP_INVALIDE";
        public const string CodeErr_MILLESIME_OLD_NO_TRAIT = "MILLESIME_OLD_NO_TRAIT";
        public const string CodeErr_MINEUR_AUTONOME_RSA = "MINEUR_AUTONOME_RSA";
        public const string CodeErr_IJ_DURATION_TOO_LONG_RSA = "IJ_DURATION_TOO_LONG_RSA";
        public const string CodeErr_CONFIG_RSADETAIL_RSA = "CONFIG_RSADETAIL_RSA";
        public const string CodeErr_RSA_INVALIDE = "RSA_INVALIDE";
        public const string CodeErr_PB_GENE_RSAV2 = "PB_GENE_RSAV2";
        public const string CodeErr_ACE_LIB_UF_OPERATOR = "ACE_LIB_UF_OPERATOR";
        public const string CodeErr_ACE_LIB_UF_UNKNOWN = "ACE_LIB_UF_UNKNOWN";
    }
}
