// Written for the build: paths of the fichsup reference files and the messages the fichsup
// loaders (LAC, MonkeyPox, RIHN) throw when the FINESS file is missing.
namespace SharedCommon.Messages.Events
{
    public static class WigJointTablesConstants
    {
        public const string FETCH_FINESS = @"Fichiers/FINESS.json";
        public const string FETCH_RIHNLC_DEMANDEUR = @"Fichiers/RIHNLC_DEMANDEUR.json";
        public const string FETCH_RIHNLC_PRODUCTEUR = @"Fichiers/RIHNLC_PRODUCTEUR.json";
    }

    public static class Message_FichsupLacRoutingKeys
    {
        public const string Key_fichsupLac_StartReprise_Error02 = "Fichsup LAC : le fichier des FINESS est absent";
    }

    public static class Message_FichsupMonkeyPoxRoutingKeys
    {
        public const string Key_fichsupMonkeyPox_StartReprise_Error02 = "Fichsup MonkeyPox : le fichier des FINESS est absent";
    }

    public static class Message_FichsupRihndRoutingKeys
    {
        public const string Key_fichsupRihnd_StartReprise_Error02 = "Fichsup RIHN : le fichier des FINESS est absent";
    }
}
