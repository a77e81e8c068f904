// Stand-in written from its callers (Basket): the texts and names the transmission uses.
// epmsi_service_url comes from the application settings.
using System.Configuration;

namespace MsTransmit.Transmit
{
    internal static class Resources
    {
        internal static string basket_create_depaquetage => "Depaquetage";
        internal static string basket_create_creation => "Creation";
        internal static string basket_send_OK => "OK";
        internal static string epmsi_service_url => ConfigurationManager.AppSettings["epmsi_service_url"] ?? "https://epmsi.quatevia.sante.fr/";
        internal static string periode_separator => " - ";
        internal static string periode_annuel => "Annuel";
        internal static string support_fs_archive => "Erreur : l'archive ";
        internal static string support_fs_archive_details => " est illisible ou incomplète.";
        internal static string support_fs_file_details => " est introuvable.";
        internal static string transmit_OK => "Transmission terminée.";
        internal static string transmit_error_sending => "Erreur lors de l'envoi : ";
        internal static string transmit_error_invalide_retour_ws => "Retour invalide du service : '";
        internal static string transmit_error_invalide_retour_ws_bloc => "Erreur : retour invalide du service pour le bloc {0}/{1} : {2}";
        internal static string transmit_xml_uncodified => "Erreur : l'archive n'a pas pu être dépaquetée.";
        internal static string separation_error => "Erreur lors de la séparation : ";
        internal static string transmit_content_type_json => "application/json";
        internal static string transmit_timeout => " ({0:00}:{1:00}:{2:00})";
        internal static string transmit_proxy_notfound => "Aucun proxy système pour ce service.";
        internal static string transmit_config_proxy_detected => "Proxy système détecté : '";
        internal static string transmit_info_proxy_system => "Recherche du proxy :";
        internal static string transmit_info_proxy_config => "Pas de proxy dans la configuration.";
        internal static string transmit_info_proxy_use_config => "Utilisation du proxy de la configuration.";
        internal static string transmit_info_proxy_ignore_system => "Le proxy système est ignoré.";
        internal static string transmit_info_proxy_use_system => "Utilisation du proxy système.";
        internal static string transmit_info_proxy_settings => "Proxy {0}:{1} (authentification : {2})";
        internal static string transmit_log_depaquetage_error => "Erreur lors du dépaquetage de l'archive.";
        internal static string transmit_log_error_exception => "Erreur de transmission : ";
        internal static string transmit_log_separation_find => "{0} blocs à transmettre.";
        internal static string transmit_log_valid_separation => "Bloc {0}/{1} transmis en {2} s.";
        internal static string transmit_log_invalide_retour_ws_bloc => "Retour invalide pour le bloc {0}/{1} : {2}";
        internal static string transmit_log_invalide_retour_ws_bloc_exception => "Échec du bloc {0}/{1} : {2}";
        internal static string transmit_log_invalide_retour_ws_bloc_retry => "Échec du bloc {0}/{1}, essai {2}/{3} : {4}";
        internal static string log_transmit_time => "Temps de transmission de ";
        internal static string log_transmit_time_package => "Panier transmis. ";
    }

    /// <summary>Form field names of the ePOP 1.2 transmission.</summary>
    public static class ePOP1_2
    {
        public const string LOGIN = "login";
        public const string PASSWORD = "password";
        public const string FIELD_PMSI = "field_pmsi";
        public const string FILE_YEAR = "file_year";
        public const string FROM_YEAR = "from_year";
        public const string FROM_MONTH = "from_month";
        public const string TARGET_APPLICATION = "target_application";
        public const string FILE_TYPE = "file_type";
        public const string FILE_STATUS = "file_status";
        public const string FINESS = "finess";
        public const string EPOP_NETWORK_FILENAME = "epop_network_filename";
    }

    /// <summary>Name of the data file inside an ePOP archive.</summary>
    internal static class Datafile
    {
        internal const string NAME = "Donnees.dat";
    }
}
