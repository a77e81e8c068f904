// Written from their callers (the FICHSUP entry services): the tables of DruidesBD.sqlite those
// services query, with the schema their SELECT statements and readers give, their parameter
// names and error prefixes. The CREATE statements are run when the database is opened
// (TablesLocales) and again by the services.
namespace DruidesClient.Metier
{
    public static class DruidesConstantes
    {
        /// <summary>Hidden strings (stand-in returning the number as text).</summary>
        public static class Chaines
        {
            public static string Lire(int id) => id.ToString();
        }

        public static class BDD
        {
            public const string TABLE_Perso_RIHN = "RIHN_PROD";
            public const string TABLE_Perso_RIHN_Columns = "Finess,TypeFichier,Annee,Periode,IdentBenef,CodeActe,NbActeReal,NbActeFact,MntFact";
            public const string TABLE_Perso_RIHN_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS RIHN_PROD (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, IdentBenef TEXT, CodeActe TEXT, NbActeReal TEXT, NbActeFact TEXT, MntFact TEXT)";
            public const string REQUETE_SELECT_DERNIER_ID_TABLE = "SELECT MAX(id) FROM RIHN_PROD";
            public const string REQUETE_DELETE_RIHN_PROD = "DELETE FROM RIHN_PROD WHERE id = @id";
            public const string REQUETE_DELETE_RIHN_PROD_ANNEE_PERIODE = "DELETE FROM RIHN_PROD WHERE annee = @annee AND periode = @periode";
        }

        public const string KHS_VACCIN_NOM_TABLE = "VACCIN";
        public const string KHS_VACCIN_TABLE = "CREATE TABLE IF NOT EXISTS VACCIN (Id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, TypePresta TEXT, PeriodePresta TEXT, NbPresta TEXT)";
    }
}

namespace DruidesClient.DAL
{
    /// <summary>Requêtes et messages de VaccinSrv.</summary>
    public static class DruidesResources
    {
        private const string COLONNES = "Id, Finess, TypeFichier, Annee, Periode, TypePresta, PeriodePresta, NbPresta";
        public const string LibelleVaccinSelectTotal = "SELECT " + COLONNES + " FROM VACCIN ORDER BY Annee, Periode, Id";
        public const string LibelleVaccinSelectParPeriod = "SELECT " + COLONNES + " FROM VACCIN WHERE Periode = @Periode AND Annee = @Annee ORDER BY Id";
        public const string LibelleVaccinSelectPeriodeCount = "SELECT Annee, Periode, COUNT(Id) FROM VACCIN GROUP BY Annee, Periode ORDER BY Annee, Periode";
        // INSERT = LibelleVaccinInsert + LibelleVaccinUpdate with ",@" between names + LibelleVaccinInsertFin
        public const string LibelleVaccinUpdate = "Finess,TypeFichier,Annee,Periode,TypePresta,PeriodePresta,NbPresta";
        public const string LibelleVaccinInsert = "INSERT INTO VACCIN (" + LibelleVaccinUpdate + ") VALUES (@";
        public const string LibelleVaccinInsertSeparateur = ",@";
        public const string LibelleVaccinInsertFin = ")";
        public const string LibelleVaccinDeleteParId = "DELETE FROM VACCIN WHERE Id = @Id";
        public const string LibelleVaccinDeleteParAnneePeriode = "DELETE FROM VACCIN WHERE Annee = @Annee AND Periode = @Periode";
        public const string CALIBER_SQLite_INSTRUCTION_SELECT_SEQ1 = "SELECT MAX(Id) FROM VACCIN";
        public const string CALIBER_SQLite_DATATABLE_PARAM_IDFICHIER = "Id";
        public const string LibelleChampPeriode = "Periode";
        public const string LibelleChampAnnee = "Annee";
        public const string LibelleParamPeriode = "Periode";
        public const string LibelleParamAnnee = "Annee";
        public const string LibelleVaccinNomFormat = "VACCIN";
        public const string LibelleVaccinErrChargerListe = "Erreur chargement liste VACCIN : ";
        public const string LibelleVaccinErrChargerListeParPeriode = "Erreur chargement liste VACCIN par période : ";
        public const string LibelleVaccinErrChargerCountParPeriode = "Erreur chargement count VACCIN par période : ";
        public const string LibelleVaccinErrEnregistrer = "Erreur sauvegarde VACCIN : ";
        public const string LibelleVaccinErrDeleteParId = "Erreur suppression VACCIN : ";
        public const string LibelleVaccinErrDeleteParAnneePeriode = "Erreur suppression VACCIN par année/période : ";
        public const string LibelleVaccinErrDupliquer = "Erreur duplication VACCIN : ";
        public const string LibelleVaccinErrCreationTable = "Erreur création table VACCIN : ";
        public const string LibelleVaccinErrTransfoObj = "Erreur transformation VACCIN : ";
        public const string LibelleVaccinErrTransfoList = "Erreur transformation liste VACCIN : ";
        public const string LibelleVaccinErrPeriodeCount = "Erreur transformation count VACCIN : ";
        public const string LibelleVaccinErrPeriodeCountList = "Erreur transformation liste count VACCIN : ";
        public const string LibelleVaccinErrExporter = "Erreur export VACCIN : ";
    }

    /// <summary>Table MonkeyPox (MonkeyPoxSrv).</summary>
    public static class TbRiaPoxDto
    {
        public const string TABLE_NAME = "MpsMonkeyPox";
        public const string NOM_ID = "IddId";
        public const string SQL_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS MpsMonkeyPox (IddId INTEGER PRIMARY KEY AUTOINCREMENT, IddFinessGeo TEXT, IddTypeFichier TEXT, IddAnnee TEXT, IddPeriode TEXT, IddTypePresta TEXT, IddPeriodePresta TEXT, IddNbPresta TEXT)";
    }

    public static class NomColonneMonkeyPox
    {
        public const string ID = "Id";
        public const string ANNEE = "IddAnnee";
        public const string PERIODE = "IddPeriode";
    }

    /// <summary>Table PCR_TAG (PCR_TAGSrv).</summary>
    public static class Constantes
    {
        public const string TABLE_PCR_TAG = "PCR_TAG";
        public const string SQL_CREATION_PCR_TAG = "CREATE TABLE IF NOT EXISTS PCR_TAG (ID INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, TypeTest TEXT, CodeActe TEXT, PeriodeExec TEXT, NbActesReal TEXT)";
        public const string SQL_CHAMPS_ENREG_PCR_TAG_INSERT = "Finess,TypeFichier,Annee,Periode,TypeTest,CodeActe,PeriodeExec,NbActesReal";
        public const string NOM_CHAMP_PCR_TAG_ID = "ID";
        public const string GENERIC_ID = "ID";
        public const string GENERIC_ANNEE = "Annee";
        public const string GENERIC_PERIODE = "Periode";
        public const string SQL_SELECT_MAX = "SELECT MAX(";
        public const string SQL_DELETE_PCR_TAG_ID = "DELETE FROM PCR_TAG WHERE ID = @ID";
        public const string SQL_DELETE_PCR_TAG_PERIODE = "DELETE FROM PCR_TAG WHERE Annee = @Annee AND Periode = @Periode";
        public const string FORMAT_DATE_SORTIE_EN_BD = "PCR_TAG";
        // Type de test (préfixes) et périodicités proposées
        public const string DRUGS_TRACKING_DEVICE = "PCR";
        public const string TOXICO_TAG_PLUS = "TAG";
        public const string NO_TRACKING = "FV";
        public const string periodeExecutionMoins90Jours = "-90J";
        public const string periodeExecutionMoins180Jours = "-180J";
    }

    /// <summary>Table RIHN_Demand (RIHN_DemandSrv).</summary>
    public static class TableInfos
    {
        public const string RIHN_Demand_table = "CREATE TABLE IF NOT EXISTS RIHN_Demand (Id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, FinessProducteur TEXT, CodeActe TEXT, NbActe TEXT, MntActe TEXT)";
    }

    public static class ConstantesChampRIHN
    {
        public const string CHAMP_ID = "Id";
    }

    public static class ConstantesComptage
    {
        /// <summary>Id d'un élément pas encore en base.</summary>
        public const long IDENTIFICATION_NOUVEL_ELT = -1;
    }

    /// <summary>Table G54 (LactariumSrv): templates filled with string.Format by the service.</summary>
    public static class ReqSQL_Druides
    {
        public const string COLONNES_G54 = "Finess,FinessGeo,TypeFichier,Annee,Periode,QteCollDonPerso,QteCollAnonym,QteDistribQteDonPerso,QteDistribQteDonAnonym,QteDistribQteTotalDonAnonym,QteCessionCongeleConso,QteEtabConsoCongele,QteEtabConsoLyophil";
        public const string SQL_CREATION_G54 = "CREATE TABLE IF NOT EXISTS G54 (Id INTEGER PRIMARY KEY AUTOINCREMENT, " + "Finess TEXT,FinessGeo TEXT,TypeFichier TEXT,Annee TEXT,Periode TEXT,QteCollDonPerso TEXT,QteCollAnonym TEXT,QteDistribQteDonPerso TEXT,QteDistribQteDonAnonym TEXT,QteDistribQteTotalDonAnonym TEXT,QteCessionCongeleConso TEXT,QteEtabConsoCongele TEXT,QteEtabConsoLyophil TEXT)";
        // {0} colonnes, {1} version, {2} correspondance des colonnes, {3} tri / {3} clause, {4} tri
        public const string SELECT_NON_PARAMETER = "SELECT {0} FROM G54";
        public const string SELECT_PARAMETER_SE = "SELECT {0} FROM G54 {3} Annee = @2 AND Periode = @1 ORDER BY {4}";
        public const string INSERT_NON_PARAMETER = "INSERT INTO {0} {1}";
        public const string UPDATE_NON_PARAMETER = "UPDATE {0} SET ";

        public static string GetFields<T>() => COLONNES_G54;

        public static string GetName<T>(System.Linq.Expressions.Expression<System.Func<T, object>> propriete)
        {
            System.Linq.Expressions.Expression corps = propriete.Body is System.Linq.Expressions.UnaryExpression u ? u.Operand : propriete.Body;
            return ((System.Linq.Expressions.MemberExpression)corps).Member.Name;
        }

        /// <summary>Nom de paramètre positionnel (1, 2 ...) ou nommé.</summary>
        public static string UpdNameIndex(object index) => index.ToString();
    }

    public static class SqlsGenerics
    {
        public const string SQL_UPDATE = "";
        public const string ERREUR_SECU_PARAM = "{13}";
    }

    public static class HavingWhereOrderGroup
    {
        public const string Where = "WHERE";
    }
}
