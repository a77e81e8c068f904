// Stand-in for Quatevia.Outils.Constants (library not in the tree): the codes and texts this check uses,
// numbered like its DGF twin MsDatexpCarTCellsPatientMcoDgf.
namespace Quatevia.Outils
{
    public static class Constants
    {
        public const string TYPE_RETOUR_SERVICE_ERR_FATAL = "FATAL";
        public const string CST_SEPARATOR_CHAR = "|";
        public const string CST_FORMAT_DATE_VERIF = " (format attendu AAAAMMJJ)";
        public const string IDENTIFIANT_DATEXP_CART_TCELLS_PATIENT_MCO_ID_EXP = "DATEXP-CAR-T-CELLS-PAT-MCO-OQN";
        public const string IDENTIFIANT_DATEXP_CART_TCELLS_PATIENT_MCO_ID_ORD = "44";
        public const string ERR_MAUVAIS_NB_CHAMPS = "854";
        public const string MSG_ERR_MAUVAIS_NB_CHAMPS = "Nombre de champs incorrect";
        public const string FORMAT_ERR_MAUVAIS_NB_CHAMPS = "Le nombre de champs déclaré est de {0} au lieu de {1}";
        public const string ERR_SVC_ACE_02 = "856";
        public const string MSG_ERRSVCACE_02 = "Le finess n'a pas été trouvé";
        public const string PLUSINFOS_ERRSVCACE_02 = "Identifiant FINESS envoyant : ";
        public const string PLUSINFOS_ERRSVCACE_02_2 = " absent de la liste des établissements";
        public const string ERR_SVC_ACE_03 = "858";
        public const string MSG_ERRSVCACE_03 = "Le finess géographique n'était pas actif sur l'année";
        public const string PLUSINFOS_ERRSVCACE_03 = "Le code géographique ";
        public const string PLUSINFOS_ERRSVCACE_03_2 = " pour le finess établissement ";
        public const string PLUSINFOS_ERRSVCACE_03_3 = " est non actif pour l'année ";
        public const string PLUSINFOS_ERRSVCACE_03_4 = ".";
        public const string ERR_SVC_IDX_01 = "860";
        public const string MSG_ERR_SVC_IDX_01 = "Identifiant d'expérimentation ou numéro d'ordre invalide";
        public const string PLUSINFOS_ERR_SVC_IDX_01 = "Identifiant expérimentation envoyé : ";
        public const string PLUSINFOS_ERR_SVC_IDX_01_2 = ".";
        public const string ERR_IPP_MANQUANT = "863";
        public const string MSG_ERR_IPP_MANQUANT = "Le champ IPP (identifiant permanent patient) ne doit pas être à blanc";
        public const string ERR_DATECOMMCART_OBLIG = "862";
        public const string MSG_ERR_DATECOMMCART_OBLIG = "Le champ date de la CPSM doit être renseigné";
        public const string ERR_DATECOMMCART_BAD = "864";
        public const string MSG_ERR_DATECOMMCART_BAD = "Date de la CPSM invalide";
        public const string ERR_DATERCP_OBLIG = "868";
        public const string MSG_ERR_DATERCP_OBLIG = "Le champ date de la RCP doit être renseigné";
        public const string ERR_DATERCP_BAD = "869";
        public const string MSG_ERR_DATERCP_BAD = "Date de la RCP invalide";
        public const string ERR_DATEADMINCART_BAD = "870";
        public const string MSG_ERR_DATEADMINCART_BAD = "Date d'administration du CAR-T-Cells invalide";
        public const string ERR_DATEAPHERESE_BAD = "871";
        public const string MSG_ERR_DATEAPHERESE_BAD = "Date d'aphérèse du CAR-T-Cells invalide";
    }
}
