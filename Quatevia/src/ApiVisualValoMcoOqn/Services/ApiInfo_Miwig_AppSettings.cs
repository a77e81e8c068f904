// Stand-in written from its callers (DruidesEPmsi of this folder): names, messages and the SQLite
// work tables of the OQN visual valorisation. Server addresses come from the application settings
// (defaults: the addresses of the ApiVisualValoMcoDgf service).
using System.Configuration;

namespace ApiVisualValoMcoOqn.Services
{
    internal static class ApiCommon_Constantes
    {
        internal const string NOE_CHAINE_CONNEXION_SQLITE = "Data Source=";
        internal const string NOE_PARAM_CHAINE_CONNEXION_POOLING = ";Pooling=False;";
        internal const string NOE_SQLITE_CARACTERE_SEPARATOR = ";";
    }

    internal static class ApiInfo_Miwig_AppSettings
    {
        internal const string ModuleName = "VisualValoMcoOqn";
        internal const string NOE_DRUIDES_PROCESS_STATES_FILE = "./Data/Types_de_traitement_VisualValo.json";
        internal const string NOE_CURRENT_DRUIDE_SERVER_CONFIG = "Druides:Environment";
        internal const string NOE_CURRENT_DRUIDE_SERVER_CONFIG_DEV = "DEV";
        internal const string NOE_CONFIG_PROD = "PROD";
        internal const string NOE_CONFIG_PRE = "QLF";
        internal static readonly string NOE_CURRENT_DRUIDE_SERVER_PROD_IP = ConfigurationManager.AppSettings["ApiVisualValoMcoOqn.ProdUrl"] ?? "https://prod.service.example/";
        internal static readonly string NOE_CURRENT_DRUIDE_SERVER_PRE_IP = ConfigurationManager.AppSettings["ApiVisualValoMcoOqn.QlfUrl"] ?? "https://qualif.service.example/";
        internal static readonly string NOE_CURRENT_DRUIDE_SERVER_DEV_IP = ConfigurationManager.AppSettings["ApiVisualValoMcoOqn.DevUrl"] ?? "https://test.service.example/";
        internal const string NOE_DRUIDES_URL_APIMIWIG_PROCESS = "api/miwig/process";

        // form fields
        internal const string NOE_PARAM_APIKEY = "apiKey";
        internal const string NOE_PARAM_APIKEY_VALUE = "<API_KEY>";
        internal const string NOE_PARAM_APIKEY_VALUE_PROCESSSTATE = "<API_KEY>";
        internal const string NOE_PARAM_FINESS = "finess";
        internal const string NOE_PARAM_SOURCE = "source";
        internal const string NOE_PARAM_SOURCE_VALUE = "Druides";
        internal const string NOE_PARAM_APPLICATION = "application";
        internal const string NOE_PARAM_ANNEE = "annee";
        internal const string NOE_PARAM_PERIODE = "periode";
        internal const string NOE_PARAM_FORMAT = "{0}";
        internal const string NOE_PARAM_FILETYPE = "fileType";
        internal const string NOE_PARAM_USERNAME = "username";
        internal const string NOE_PARAM_PASSWORD = "password";
        internal const string NOE_PARAM_PROCESSTRANSID = "processType";

        // states of the platform's answer
        internal const string NOE_PROCESSSTATES_STATE_CLOSED = "Completed";
        internal const string NOE_PROCESSSTATES_STATE_ARCHIVED = "Archived";
        internal const string NOE_ARCHIVEFILE_STATE_CLOSED = "SendSuccessful";

        // files and folders
        internal const string NOE_TYPE_MIWIG = "MIWIG";
        internal const string NOE_TYPE_VISUAL_MCO = "VISUAL_MCO";
        internal const string NOE_TYPE_VISUAL_OQN = "VISUAL_OQN";
        internal const string NOE_TYPE_MCO = "MCO.csv";
        internal const string NOE_TYPE_OQN = "OQN.csv";
        internal const string NOE_TYPE_VISUAL = "*VisualValo_";
        internal const string NOE_TYPE_ARCHIVE_MCO = "MCO";
        internal const string NOE_TYPE_RSF = "RSF";
        internal const string NOE_TYPE_RSFR = "RSFR";
        internal const string NOE_IDENTIFIANT = "VALO_";
        internal const string NOE_TYPE_FILE_PARAM_ZIP = ".zip";
        internal const string NOE_TYPE_LOT_PARAM_ZIP = "Lot";
        internal const string NOE_TYPE_FILE_SEPARATOR_MIWIG = "\t";
        internal const string NOE_TEMP_DIRECTORY = "Druides";
        internal const string NOE_TEMP_MIWIG_DIRECTORY = "Miwig";
        internal const string NOE_TEMP_SAUVEGARDE_DIRECTORY = "_Sauvegarde";
        internal const string NOE_MIWIG_VISUAL_VALO_FILE = "VisualValo.zip";
        internal const string NOE_SQLITE_FILE = "VisualValo.db";
        internal const string NOE_TYPE_VISUAL_HEADER_MCO = "FINESS;RSA;CLE_RETOUR;LIBELLE_RETOUR;VALO";
        internal const string NOE_TYPE_VISUAL_SEPARATOR = "{0};{1};{2};{3};{4}";
        internal const string NOE_TYPE_VISUAL_HEADER_OQN = "FINESS;CLE_RETOUR;LIBELLE_RETOUR;AFFILIATION_FIN;AFFILIATION_IN;RSA;VALO";
        internal const string NOE_TYPE_VISUAL_SEPARATOR_OQN = "{0};{1};{2};{3};{4};{5};{6}";

        // SQLite work tables: spour (TRA), sjum (STA), tvaloretour (valorisation), epmsilocal, epmsipmsi
        internal const string NOE_SQL_DROP = "DROP TABLE IF EXISTS spour; DROP TABLE IF EXISTS sjum; DROP TABLE IF EXISTS tvaloretour; DROP TABLE IF EXISTS epmsilocal; DROP TABLE IF EXISTS epmsipmsi;";
        internal const string NOE_SQL_PREPARMENSUELS_DISABLE = "PRAGMA foreign_keys = OFF;";
        internal const string NOE_SQL_PREPARMENSUELS_ENABLE = "PRAGMA foreign_keys = ON;";
        internal const string NOE_SQL_CREATE_SPOUR = "CREATE TABLE IF NOT EXISTS spour (rsaId INTEGER, tra1 TEXT, typeS TEXT, tra3 TEXT, tra4 TEXT, tra6 TEXT);";
        internal const string NOE_SQL_CREATE_SJUM = "CREATE TABLE IF NOT EXISTS sjum (rsaId INTEGER, cleRetour TEXT, miwig INTEGER DEFAULT 0);";
        internal const string NOE_SQL_CREATE_QUALITE_VALO_MCO = "CREATE TABLE IF NOT EXISTS tvaloretour (refId INTEGER, rsaId INTEGER, cleRetour TEXT, libelleRetour TEXT, valo INTEGER DEFAULT 0);";
        internal const string NOE_SQL_CREATE_SEJOURS_FACTURES_NON_VALO_VALO_OQN = NOE_SQL_CREATE_QUALITE_VALO_MCO;
        internal const string NOE_SQL_CREATE_EPMSILOCAL = "CREATE TABLE IF NOT EXISTS epmsilocal (rsaId INTEGER, source TEXT);";
        internal const string NOE_SQL_CREATE_EPMSIPMSI = "CREATE TABLE IF NOT EXISTS epmsipmsi (rsaId INTEGER, nbLocal INTEGER, valo INTEGER);";
        internal const string NOE_SQL_PARAM_TRA_1 = "@tra1";
        internal const string NOE_SQL_PARAM_TRA_3 = "@tra3";
        internal const string NOE_SQL_PARAM_TRA_4 = "@tra4";
        internal const string NOE_SQL_PARAM_TRA_6 = "@tra6";
        internal const string NOE_SQL_PARAM_LIBELLE_SEJOURS = "@libelleSejours";
        internal const string NOE_SQL_INSERT_SPOUR = "INSERT INTO spour (rsaId, tra1, typeS, tra6, tra3, tra4) VALUES (@rsaId, @tra1, @typeS, @tra6, @tra3, @tra4);";
        internal const string NOE_SQL_UPDATE_SPOUR = "DELETE FROM spour WHERE rsaId IS NULL;";
        internal const string NOE_SQL_INSERT_SJUM = "INSERT INTO sjum (rsaId, cleRetour) VALUES (@rsaId, @cleRetour);";
        internal const string NOE_SQL_UPDATE_BOOLEENS_MIWIG_TO_TRUE = "UPDATE sjum SET miwig = 1 WHERE rsaId IN (SELECT rsaId FROM spour);";
        internal const string NOE_SQL_UPDATE_BOOLEENS_MIWIG_TO_FALSE = "UPDATE sjum SET miwig = 0 WHERE rsaId NOT IN (SELECT rsaId FROM spour);";
        internal const string NOE_SQL_INSERT_TVALORETOUR = "INSERT INTO tvaloretour (refId, rsaId, cleRetour, libelleRetour) VALUES (@refId, @rsaId, @cleRetour, @libelleRetour);";
        internal const string NOE_SQL_INSERT_TVALORETOUR_SEJOURS = "INSERT INTO tvaloretour (refId, rsaId, cleRetour, libelleRetour) VALUES (@refId, @rsaId, @cleRetour, @libelleSejours);";
        internal const string NOE_SQL_UPDATE_VALORETOUR_TO_TRUE = "UPDATE tvaloretour SET valo = 1 WHERE rsaId IN (SELECT rsaId FROM sjum WHERE miwig = 1);";
        internal const string NOE_SQL_UPDATE_VALORETOUR_TO_FALSE = "UPDATE tvaloretour SET valo = 0 WHERE rsaId NOT IN (SELECT rsaId FROM sjum WHERE miwig = 1);";
        internal const string NOE_SQL_UPDATE_VALORETOUR_VALO = "UPDATE tvaloretour SET valo = 0 WHERE cleRetour IS NULL OR TRIM(cleRetour) = '';";
        internal const string NOE_SQL_INSERT_EPMSILOCAL_SPOUR = "INSERT INTO epmsilocal (rsaId, source) SELECT rsaId, 'spour' FROM spour;";
        internal const string NOE_SQL_INSERT_EPMSILOCAL_SJUM = "INSERT INTO epmsilocal (rsaId, source) SELECT rsaId, 'sjum' FROM sjum;";
        internal const string NOE_SQL_INSERT_EPMSILOCAL_VALORETOUR = "INSERT INTO epmsilocal (rsaId, source) SELECT rsaId, 'tvaloretour' FROM tvaloretour;";
        internal const string NOE_SQL_INSERT_EPMSIPMSI = "INSERT INTO epmsipmsi (rsaId, nbLocal) SELECT rsaId, COUNT(*) FROM epmsilocal GROUP BY rsaId;";
        internal const string NOE_SQL_UPDATE_EPMSIPMSI = "UPDATE epmsipmsi SET valo = (SELECT MAX(t.valo) FROM tvaloretour t WHERE t.rsaId = epmsipmsi.rsaId);";
        internal const string NOE_SQL_QUALITE_SELECT = "SELECT rsaId, cleRetour AS cleretour, libelleRetour AS libelleretour, valo FROM tvaloretour ORDER BY refId;";
        internal const string NOE_SQL_COLUMN_SEJOURS_1 = "rsaId";
        internal const string NOE_SQL_COLUMN_SEJOURS_2 = "valo";
        internal const string NOE_SQL_SEJOURS_FACTURES_SELECT = "SELECT t.cleRetour AS cleretour, t.libelleRetour AS libelleretour, EXISTS(SELECT 1 FROM spour s WHERE s.rsaId = t.rsaId) AS affiliatioFin, "
            + "EXISTS(SELECT 1 FROM sjum j WHERE j.rsaId = t.rsaId) AS affiliatioIn, t.rsaId AS rsaId, t.valo AS valo FROM tvaloretour t ORDER BY t.refId;";

        // messages
        internal const string NOE_NO_TRANSMISSION_FOUND = "Aucune transmission trouvée pour la période {0} de {1}";
        internal const string NOE_NO_MIWIG_FILE_FOUND = "Aucun fichier MIWIG reçu";
        internal const string NOE_NO_BACKUP_FILE_FOUND = "Aucun fichier de sauvegarde trouvé";
        internal const string NOE_ERROR_ZIP_UNCOMPRESSED = "Fichier ";
        internal const string NOE_ERROR_ZIP_UNCOMPRESSED_NOTFOUND = " introuvable dans le zip";
        internal const string NOE_ERROR_ZIP_MOVE_DELETE = "Erreur lors de l'extraction du zip";
        internal const string NOE_ERROR_CREATION_SQLITE = "Erreur lors de la création de la base SQLite";
        internal const string NOE_ERROR_IMPORT_MIWIG = "Erreur lors de l'import MIWIG";
        internal const string NOE_ERROR_CREATION_TABLE_MIWIG = "Erreur lors de la création des tables MIWIG : ";
        internal const string NOE_ERROR_EXPORT_EPMSI = "Erreur lors de l'export EPMSI";
        internal const string NOE_ERROR_CREATION_FILE_EPMSI = "Erreur lors de la création du fichier EPMSI : ";
        internal const string NOE_ERROR_RESULTAT_STACKTRACE = " ## ";
        internal const string NOE_ERROR_RESULTAT = "Erreur export qualité : ";
        internal const string NOE_ERROR_RESULTAT_EPMSI = "Erreur insertion TRA : ";
        internal const string NOE_ERROR_QUALITE = "Erreur import qualité : ";
        internal const string NOE_ERROR_SEJOURS_FACTURES = "Erreur import séjours facturés : ";
        internal const string NOE_ERROR_INSERT_STA = "Erreur insertion STA : ";
        internal const string NOE_ERROR_INSERT_EPMSILOCAL = "Erreur insertion EPMSI local : ";
        internal const string NOE_ERROR_INSERT_EPMSIPMSI = "Erreur insertion EPMSI PMSI : ";
        internal const string NOE_ERROR_INSERT_VALO_QUALITE = "Erreur insertion valo qualité : ";
        internal const string NOE_ERROR_INSERT_VALO_SEJOURS = "Erreur insertion valo séjours : ";
        internal const string NOE_ERROR_LOG_INIT_SQLITE = "InitDb : ";
        internal const string NOE_ERROR_LOG_CREATE_TABLE_QUALITE = "CreateTableQualite : ";
        internal const string NOE_ERROR_LOG_CREATE_TABLE_SEJOURS = "CreateTableSejoursFacturesNonValo : ";
        internal const string NOE_ERROR_LOG_INSERT_TRA = "InsertTra : ";
        internal const string NOE_ERROR_LOG_INSERT_STA = "InsertSta : ";
        internal const string NOE_ERROR_LOG_INSERT_EPMSILOCAL = "InsertEpmsiLocal : ";
        internal const string NOE_ERROR_LOG_INSERT_EPMSIPMSI = "InsertEpmsiPmsi : ";
        internal const string NOE_ERROR_LOG_INSERT_VALO_QUALITE = "InsertValoQualite : ";
        internal const string NOE_ERROR_LOG_INSERT_VALO_SEJOURS = "InsertValoSejoursFacturesNonValo : ";
        internal const string NOE_ERROR_LOG_EXPORT_SEJOURS = "ExportSejoursFacturesNonValo : ";
    }
}
