// Error code and text table of the RSS checks (used by Quatevia MsRssLamda), written from its callers:
// Err* without suffix = error code, *Msg = message, other entries = formats filled by string.Format.
// Codes follow the sibling RSS check (Quatevia MsRss): SRSS_REF_* for the campaign year, MSMED_* for generation, SRSS_IUM_* per unit code.
namespace SharedCommon.Resources
{
    public static class Errors
    {
        public const string ErrAnCampPasCmpte = "SRSS_REF_3";
        public const string ErrAnCampPasCmpteMsg = "Année de campagne non conforme";
        public const string erAnCampPasCmpte = "Année de campagne {0} transmise non au format AAAA";
        public const string ErrAnnecampAbsentPlancodeLocaux = "SRSS_REF_9";
        public const string ErrAnnecampAbsentPlancodeLocauxMsg = "Année de campagne non autorisée pour ce service";
        public const string ErrAnnecampAbsentPlancodeLocauxByPass = "Requise : [{1}] ; Présente : {0} ({2})";
        public const string ErrErreurAiRss = "MSMED_001";
        public const string ErreurAiRssMsg = "Erreur lors de la fabrication du RSA.";
        public const string ErrErreurStatutetab = "MSMED_002";
        public const string ErrErreurStatutetabMsg = "RSS non autorisé pour le statut de l'établissement.";
        public const string ErrErreurArgumentsmanquants = "MSMED_003";
        public const string ErrErreurArgumentsmanquantsMsg = "Arguments manquants pour la fabrication du RSA.";
        public const string ErrErreurSejourumdupliquees = "MSMED_004";
        public const string ErrErreurSejourumdupliqueesMsg = "Séjours ou unités médicales dupliqués.";
        public const string ErrErreurGenerique = "MSMED_000";
        public const string ErrErreurGeneriqueMsg = "Erreur inconnue du générateur de RSA.";
        public const string ErrErreurGeneriqueAvecCode = "Erreur inconnue du générateur de RSA - Code retour : {0}";
        public const string ErrErreurControlesDMI = "SRSS_IUM_2";
        public const string ErrErreurControlesDMIMsg = "Erreur sur le Rum";
        public const string ErrErreurControlesDMIechec = "SRSS_IUM_1";
        public const string ErrErreurControlesDMIechecMsg = "Erreur sur le Rum non référencée";
    }
}
