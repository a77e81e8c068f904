/*
 * Produces semicolon-separated result files from a SQLite database and an input file at
 * ValoFileName. Each method builds one command, reads the input file's first line, and writes a
 * header into ResultFileName. It then writes one line per row from a data reader, with the finess
 * argument first on every data line. Four methods drop and recreate a table (RUMTable,
 * RHPrivePublic or S16Table) before reading. DruidesCreateTableAce instead reads an AceTable that
 * must already exist and pairs each row with the next input line. Every method logs failures
 * through logger and rethrows; none awaits, so each finishes synchronously.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Rebuilds RUMTable, then writes ResultFileName: a header chosen from the input file's
        /// first line, then one line per reader row. The async signature has no await, so all work
        /// runs synchronously before the Task is returned, and any exception ends up in that
        /// faulted Task, surfacing only when it is awaited.
        /// </summary>
        public async Task DruidesCreateTable(string ValoFileName, string ResultFileName, string finess)
        {
            // Declared outside both try blocks so the finally can dispose it even when an
            // exception escapes before reader.Close runs.
            SqliteDataReader reader = null;
            // Holds only the input file's first line, which decides the header written below.
            string line_valo = null;
            try
            {
                // The inner try logs and rethrows; the outer finally then runs, so the reader is
                // disposed after the error is logged.
                try
                {
                    // The database file comes from sqliteFilePath. Every method in this class
                    // opens its own connection to that same file.
                    using (var connection = new SqliteConnection($"Data Source={sqliteFilePath};"))
                    {
                        // The connection string sets only Data Source, so Microsoft.Data.Sqlite's
                        // default ReadWriteCreate mode creates the database file if it is absent.
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            // The script drops RUMTable and recreates it empty, so rows left by an
                            // earlier call of this method or of DruidesCreateTableRows are gone.
                            command.CommandText =
                @"
                DROP TABLE IF EXISTS RUMTable;
                CREATE TABLE RUMTable(
                TYPE_ENREG TEXT,
                ANO_DIAG_RET INTEGER,
                RUM_NUMERO INTEGER,
                ENTREE_DATE DATE,
                SORTIE_DATE DATE,
                AGE_ANNEES_ENTREE INTEGER,
                SEXE_CODE INTEGER,
                SORTIE_MODE INTEGER,
                SORTIE_DESTINATION INTEGER,
                SEJOUR_NUMBER INTEGER,
                SEJOUR_FPP_DP TEXT,
                SEJOUR_FPA_DA TEXT,
                SEJOUR_FPAS_DAS TEXT,
                SEJOUR_MAJ_CLASSANTE_N1 INTEGER,
                SEJOUR_GHS_NUM INTEGER,
                RUM_ACTE_DEFINITION INTEGER,
                SDT_ACTE_RUM_NUM_ORGANE TEXT,  
                SDT_ACTE_SEJOUR_NUM_ORGANE TEXT,
                SDT_ACTE_SEJOUR_ORDRE_UPD_DONNEE TEXT,
                SDT_ACTE_SEJOUR_ORDRE_GESTION TEXT,
                SDT_ACTE_SEJOUR_TYPE_TRAITEMENT_ACTE TEXT,
                SDT_ACTE_SEJOUR_TYPE_SECTEUR_SEJOUR TEXT,
                SDT_ACTE_SEJOUR_CLE_PERENNE TEXT,
                SDT_ACTE_PROCEDURE_CODE TEXT,
                SDT_ACTE_PROCEDURE_PHASE TEXT,
                SDT_ACTE_PROCEDURE_ACTIVITE TEXT,
                SDT_ACTE_PROCEDURE_EXTENSION TEXT,
                SDT_ACTE_DATE_PROCEDURE DATE,
                SDT_ACTE_DUREE_PROCEDURE INTEGER,
                SDT_ACTE_CODAGE_REMBOURSEMENT INTEGER,
                SDT_ACTE_SEANCES INTEGER,
                SEJOUR_DOA1 TEXT,
                SEMIO_TYPE_SEMIOLOGIE INTEGER,
                SEMIO_CODE_SEMIOLOGIE INTEGER,
                SEMIO_DATE_DEBUT DATE,
                SEMIO_DATE_FIN DATE,
                SEMIO_NOMBRE_RECURRENCE INTEGER,
                SEJOUR_TYPE_GHT INTEGER,
                SEMIO_UNITEMEDICALE_ID TEXT,
                SEJOUR_CODE_UM_PRA TEXT,
                UF_CODE TEXT,
                PRESTATION_DATE DATE,
                UFPEC_DATE_DEBUT DATE,
                DMS_ETABLISSEMENT_EXCLUE INTEGER,
                DMS_MUTATION_EXCLUE INTEGER,
                DALI_RECENSEMENT INTEGER,
                PRIVE_PUBLIC INTEGER,
                PP_NUM_RUM INTEGER,
                PP_DATE_ENTREE DATE,
                PP_DATE_SORTIE DATE,
                PP_DUREE_PMSI INTEGER,
                PP_DUREE_EVT INTEGER,
                PP_NB_EXCEPTION INTEGER,
                PP_SUPPL_INCONNU INTEGER,
                PP_SUPPL_MEDECIN_NUM INTEGER,
                PP_SUPPL_MEDECIN_DATE DATE,
                PP_SUPPL_MEDECIN_ORDRE INTEGER,
                PP_SUPPL_PIECE_JUSTIF INTEGER,
                PP_SUPPL_DIRECTION_DATE DATE,
                PP_SUPPL_DIRECTION_ORDRE INTEGER,
                PP_SUPPL_AGREGE INTEGER,
                PP_TYPE_PSY INTEGER,
                PP_DUREE_PSY INTEGER,
                PP_DUREE_CCAM INTEGER
                );
            ";

                            // Runs the drop-and-create script; any SqliteException raised here
                            // goes to the catch below.
                            command.ExecuteNonQuery();
                            // ExecuteReader runs the same CommandText again, so the table is
                            // dropped and recreated a second time, and the reader iterates
                            // whatever that script returns.
                            reader = command.ExecuteReader();
                            // Opened after the table work, so a missing input file throws only
                            // once RUMTable has already been reset; the text is decoded with the
                            // class's utf8Encoding field.
                            using (var ValoFileSampleStream = new StreamReader(ValoFileName, encoding: utf8Encoding))
                            {
                                // Only the first line is read; the rest of the input file is never
                                // consumed here. On an empty file ReadLine returns null.
                                line_valo = ValoFileSampleStream.ReadLine();

                                // Passing false creates or truncates ResultFileName instead of
                                // appending, so each call replaces the previous output;
                                // Encoding.Default depends on the runtime, so non-ASCII bytes in
                                // the output can differ from how the input was decoded.
                                using (StreamWriter file = new StreamWriter(ResultFileName, false, Encoding.Default))
                                {
                                    // Case-sensitive substring test: a first line such as
                                    // "X;DTYPE=DID;Y" selects the lowercase header, while
                                    // "dtype=did" or any other text selects the uppercase one. A
                                    // null first line from an empty file throws
                                    // NullReferenceException here, after the output file has
                                    // already been created.
                                    if (line_valo.Contains("DTYPE=DID"))
                                    {
                                        // Lowercase header whose last column is sejour_doa1.
                                        file.WriteLine("eds_finess;annee_pmsi;mois_pmsi;dtype;type_enreg;ano_diag_ret;rum_numero;entree_date;sortie_date;age_annees_entree;sexe_code;sortie_mode;sortie_destination;sejour_number;sejour_fpp_dp;sejour_fpa_da;sejour_fpas_das;sejour_maj_classante_n1;sejour_ghs_num;rum_acte_definition;sdt_acte_rum_num_organe;sdt_acte_sejour_num_organe;sdt_acte_sejour_ordre_upd_donnee;sdt_acte_sejour_ordre_gestion;sdt_acte_sejour_type_traitement_acte;sdt_acte_sejour_type_secteur_sejour;sdt_acte_sejour_cle_perenne;sdt_acte_procedure_code;sdt_acte_procedure_phase;sdt_acte_procedure_activite;sdt_acte_procedure_extension;sdt_acte_date_procedure;sdt_acte_duree_procedure;sdt_acte_codage_remboursement;sdt_acte_seances;sejour_doa1");
                                    }
                                    else
                                    {
                                        // Uppercase header, written verbatim: it keeps the space
                                        // before MOIS_PMSI and "TYPE_ENREG = 2" as its fifth name,
                                        // and after SDT_ACTE_SEANCES it goes on with the SEMIO_,
                                        // DMS_, DALI, PRIVE_PUBLIC and PP_ columns without
                                        // SEJOUR_DOA1.
                                        file.WriteLine("eds_FINESS;ANNEE_PMSI; MOIS_PMSI;DTYPE;TYPE_ENREG = 2;ANO_DIAG_RET;RUM_NUMERO;ENTREE_DATE;SORTIE_DATE;AGE_ANNEES_ENTREE;SEXE_CODE;SORTIE_MODE;SORTIE_DESTINATION;SEJOUR_NUMBER;SEJOUR_FPP_DP;SEJOUR_FPA_DA;SEJOUR_FPAS_DAS;SEJOUR_MAJ_CLASSANTE_N1;SEJOUR_GHS_NUM;RUM_ACTE_DEFINITION;SDT_ACTE_RUM_NUM_ORGANE;SDT_ACTE_SEJOUR_NUM_ORGANE;SDT_ACTE_SEJOUR_ORDRE_UPD_DONNEE;SDT_ACTE_SEJOUR_ORDRE_GESTION;SDT_ACTE_SEJOUR_TYPE_TRAITEMENT_ACTE;SDT_ACTE_SEJOUR_TYPE_SECTEUR_SEJOUR;SDT_ACTE_SEJOUR_CLE_PERENNE;SDT_ACTE_PROCEDURE_CODE;SDT_ACTE_PROCEDURE_PHASE;SDT_ACTE_PROCEDURE_ACTIVITE;SDT_ACTE_PROCEDURE_EXTENSION;SDT_ACTE_DATE_PROCEDURE;SDT_ACTE_DUREE_PROCEDURE;SDT_ACTE_CODAGE_REMBOURSEMENT;SDT_ACTE_SEANCES;SEMIO_TYPE_SEMIOLOGIE;SEMIO_CODE_SEMIOLOGIE;SEMIO_DATE_DEBUT;SEMIO_DATE_FIN;SEMIO_NOMBRE_RECURRENCE;SEJOUR_TYPE_GHT;SEMIO_UNITEMEDICALE_ID;SEJOUR_CODE_UM_PRA;UF_CODE;PRESTATION_DATE;UFPEC_DATE_DEBUT;DMS_ETABLISSEMENT_EXCLUE;DMS_MUTATION_EXCLUE;DALI_RECENSEMENT;PRIVE_PUBLIC;PP_NUM_RUM;PP_DATE_ENTREE;PP_DATE_SORTIE;PP_DUREE_PMSI;PP_DUREE_EVT;PP_NB_EXCEPTION;PP_SUPPL_INCONNU;PP_SUPPL_MEDECIN_NUM;PP_SUPPL_MEDECIN_DATE;PP_SUPPL_MEDECIN_ORDRE;PP_SUPPL_PIECE_JUSTIF;PP_SUPPL_DIRECTION_DATE;PP_SUPPL_DIRECTION_ORDRE;PP_SUPPL_AGREGE;PP_TYPE_PSY;PP_DUREE_PSY;PP_DUREE_CCAM");
                                    }
                                    // Each reader row becomes one output line; when the reader
                                    // yields no rows, the file holds only the header.
                                    while (reader.Read())
                                    {
                                        // Writes six fields whichever header was chosen: finess,
                                        // then five columns looked up by name. Values pass through
                                        // String.Format, so finess F with column values 2, 7, 15,
                                        // 900 and ABC gives F;2;7;15;900;ABC, and a NULL column
                                        // (DBNull) becomes an empty field.
                                        file.WriteLine("{0};{1};{2};{3};{4};{5}", finess, reader["ANNEE_PMSI"], reader["MOIS_PMSI"], reader["RUM_NUMERO"], reader["SEJOUR_GHS_NUM"], reader["SEJOUR_DOA1"]);
                                    }
                                    // Closes the reader while the writer is still open; the writer
                                    // flushes its buffer when its using block ends.
                                    reader.Close();
                                }
                            }
                        }
                        // Closed explicitly; leaving the using block disposes the connection as
                        // well.
                        connection.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Logs message and stack trace under this method's name before rethrowing, so
                    // the origin is recorded even though throw ex restarts the exception's stack
                    // trace at this point.
                    logger.LogError("error thrown from DruidesCreateTable : " + ex.Message + " | " + ex.StackTrace);
                    throw ex;
                }
            }
            finally
            {
                // Covers the paths where an exception skipped reader.Close, and also runs after a
                // successful close.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Performs the same steps as DruidesCreateTable, with the same script, headers and
        /// six-field rows; only the method name in the logged error differs, so the two must be
        /// changed together to stay alike.
        /// </summary>
        public async Task DruidesCreateTableRows(string ValoFileName, string ResultFileName, string finess)
        {
            SqliteDataReader reader = null;
            string line_valo = null;
            try
            {
                try
                {
                    using (var connection = new SqliteConnection($"Data Source={sqliteFilePath};"))
                    {
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            // Same RUMTable script, so calling this method after
                            // DruidesCreateTable, or the reverse, resets the table the other one
                            // built.
                            command.CommandText =
                @"
                DROP TABLE IF EXISTS RUMTable;
                CREATE TABLE RUMTable(
                TYPE_ENREG TEXT,
                ANO_DIAG_RET INTEGER,
                RUM_NUMERO INTEGER,
                ENTREE_DATE DATE,
                SORTIE_DATE DATE,
                AGE_ANNEES_ENTREE INTEGER,
                SEXE_CODE INTEGER,
                SORTIE_MODE INTEGER,
                SORTIE_DESTINATION INTEGER,
                SEJOUR_NUMBER INTEGER,
                SEJOUR_FPP_DP TEXT,
                SEJOUR_FPA_DA TEXT,
                SEJOUR_FPAS_DAS TEXT,
                SEJOUR_MAJ_CLASSANTE_N1 INTEGER,
                SEJOUR_GHS_NUM INTEGER,
                RUM_ACTE_DEFINITION INTEGER,
                SDT_ACTE_RUM_NUM_ORGANE TEXT,  
                SDT_ACTE_SEJOUR_NUM_ORGANE TEXT,
                SDT_ACTE_SEJOUR_ORDRE_UPD_DONNEE TEXT,
                SDT_ACTE_SEJOUR_ORDRE_GESTION TEXT,
                SDT_ACTE_SEJOUR_TYPE_TRAITEMENT_ACTE TEXT,
                SDT_ACTE_SEJOUR_TYPE_SECTEUR_SEJOUR TEXT,
                SDT_ACTE_SEJOUR_CLE_PERENNE TEXT,
                SDT_ACTE_PROCEDURE_CODE TEXT,
                SDT_ACTE_PROCEDURE_PHASE TEXT,
                SDT_ACTE_PROCEDURE_ACTIVITE TEXT,
                SDT_ACTE_PROCEDURE_EXTENSION TEXT,
                SDT_ACTE_DATE_PROCEDURE DATE,
                SDT_ACTE_DUREE_PROCEDURE INTEGER,
                SDT_ACTE_CODAGE_REMBOURSEMENT INTEGER,
                SDT_ACTE_SEANCES INTEGER,
                SEJOUR_DOA1 TEXT,
                SEMIO_TYPE_SEMIOLOGIE INTEGER,
                SEMIO_CODE_SEMIOLOGIE INTEGER,
                SEMIO_DATE_DEBUT DATE,
                SEMIO_DATE_FIN DATE,
                SEMIO_NOMBRE_RECURRENCE INTEGER,
                SEJOUR_TYPE_GHT INTEGER,
                SEMIO_UNITEMEDICALE_ID TEXT,
                SEJOUR_CODE_UM_PRA TEXT,
                UF_CODE TEXT,
                PRESTATION_DATE DATE,
                UFPEC_DATE_DEBUT DATE,
                DMS_ETABLISSEMENT_EXCLUE INTEGER,
                DMS_MUTATION_EXCLUE INTEGER,
                DALI_RECENSEMENT INTEGER,
                PRIVE_PUBLIC INTEGER,
                PP_NUM_RUM INTEGER,
                PP_DATE_ENTREE DATE,
                PP_DATE_SORTIE DATE,
                PP_DUREE_PMSI INTEGER,
                PP_DUREE_EVT INTEGER,
                PP_NB_EXCEPTION INTEGER,
                PP_SUPPL_INCONNU INTEGER,
                PP_SUPPL_MEDECIN_NUM INTEGER,
                PP_SUPPL_MEDECIN_DATE DATE,
                PP_SUPPL_MEDECIN_ORDRE INTEGER,
                PP_SUPPL_PIECE_JUSTIF INTEGER,
                PP_SUPPL_DIRECTION_DATE DATE,
                PP_SUPPL_DIRECTION_ORDRE INTEGER,
                PP_SUPPL_AGREGE INTEGER,
                PP_TYPE_PSY INTEGER,
                PP_DUREE_PSY INTEGER,
                PP_DUREE_CCAM INTEGER
                );
            ";

                            command.ExecuteNonQuery();
                            reader = command.ExecuteReader();
                            using (var ValoFileSampleStream = new StreamReader(ValoFileName, encoding: utf8Encoding))
                            {
                                line_valo = ValoFileSampleStream.ReadLine();

                                using (StreamWriter file = new StreamWriter(ResultFileName, false, Encoding.Default))
                                {
                                    // Same header choice: DTYPE=DID in the first input line
                                    // selects the lowercase header, and an empty input file throws
                                    // here.
                                    if (line_valo.Contains("DTYPE=DID"))
                                    {
                                        file.WriteLine("eds_finess;annee_pmsi;mois_pmsi;dtype;type_enreg;ano_diag_ret;rum_numero;entree_date;sortie_date;age_annees_entree;sexe_code;sortie_mode;sortie_destination;sejour_number;sejour_fpp_dp;sejour_fpa_da;sejour_fpas_das;sejour_maj_classante_n1;sejour_ghs_num;rum_acte_definition;sdt_acte_rum_num_organe;sdt_acte_sejour_num_organe;sdt_acte_sejour_ordre_upd_donnee;sdt_acte_sejour_ordre_gestion;sdt_acte_sejour_type_traitement_acte;sdt_acte_sejour_type_secteur_sejour;sdt_acte_sejour_cle_perenne;sdt_acte_procedure_code;sdt_acte_procedure_phase;sdt_acte_procedure_activite;sdt_acte_procedure_extension;sdt_acte_date_procedure;sdt_acte_duree_procedure;sdt_acte_codage_remboursement;sdt_acte_seances;sejour_doa1");
                                    }
                                    else
                                    {
                                        file.WriteLine("eds_FINESS;ANNEE_PMSI; MOIS_PMSI;DTYPE;TYPE_ENREG = 2;ANO_DIAG_RET;RUM_NUMERO;ENTREE_DATE;SORTIE_DATE;AGE_ANNEES_ENTREE;SEXE_CODE;SORTIE_MODE;SORTIE_DESTINATION;SEJOUR_NUMBER;SEJOUR_FPP_DP;SEJOUR_FPA_DA;SEJOUR_FPAS_DAS;SEJOUR_MAJ_CLASSANTE_N1;SEJOUR_GHS_NUM;RUM_ACTE_DEFINITION;SDT_ACTE_RUM_NUM_ORGANE;SDT_ACTE_SEJOUR_NUM_ORGANE;SDT_ACTE_SEJOUR_ORDRE_UPD_DONNEE;SDT_ACTE_SEJOUR_ORDRE_GESTION;SDT_ACTE_SEJOUR_TYPE_TRAITEMENT_ACTE;SDT_ACTE_SEJOUR_TYPE_SECTEUR_SEJOUR;SDT_ACTE_SEJOUR_CLE_PERENNE;SDT_ACTE_PROCEDURE_CODE;SDT_ACTE_PROCEDURE_PHASE;SDT_ACTE_PROCEDURE_ACTIVITE;SDT_ACTE_PROCEDURE_EXTENSION;SDT_ACTE_DATE_PROCEDURE;SDT_ACTE_DUREE_PROCEDURE;SDT_ACTE_CODAGE_REMBOURSEMENT;SDT_ACTE_SEANCES;SEMIO_TYPE_SEMIOLOGIE;SEMIO_CODE_SEMIOLOGIE;SEMIO_DATE_DEBUT;SEMIO_DATE_FIN;SEMIO_NOMBRE_RECURRENCE;SEJOUR_TYPE_GHT;SEMIO_UNITEMEDICALE_ID;SEJOUR_CODE_UM_PRA;UF_CODE;PRESTATION_DATE;UFPEC_DATE_DEBUT;DMS_ETABLISSEMENT_EXCLUE;DMS_MUTATION_EXCLUE;DALI_RECENSEMENT;PRIVE_PUBLIC;PP_NUM_RUM;PP_DATE_ENTREE;PP_DATE_SORTIE;PP_DUREE_PMSI;PP_DUREE_EVT;PP_NB_EXCEPTION;PP_SUPPL_INCONNU;PP_SUPPL_MEDECIN_NUM;PP_SUPPL_MEDECIN_DATE;PP_SUPPL_MEDECIN_ORDRE;PP_SUPPL_PIECE_JUSTIF;PP_SUPPL_DIRECTION_DATE;PP_SUPPL_DIRECTION_ORDRE;PP_SUPPL_AGREGE;PP_TYPE_PSY;PP_DUREE_PSY;PP_DUREE_CCAM");
                                    }
                                    while (reader.Read())
                                    {
                                        file.WriteLine("{0};{1};{2};{3};{4};{5}", finess, reader["ANNEE_PMSI"], reader["MOIS_PMSI"], reader["RUM_NUMERO"], reader["SEJOUR_GHS_NUM"], reader["SEJOUR_DOA1"]);
                                    }
                                    reader.Close();
                                }
                            }
                        }
                        connection.Close();
                    }
                }
                catch (Exception ex)
                {
                    // The logged name is the only text that tells this method's failures apart
                    // from DruidesCreateTable's in the log.
                    logger.LogError("error thrown from DruidesCreateTableRows : " + ex.Message + " | " + ex.StackTrace);
                    throw ex;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies the input file's first line as the header, then pairs each AceTable row, in the
        /// order the reader returns them, with the next input line. For each pair it writes finess,
        /// a key built from two columns, and the rest of that line. Unlike the table-building
        /// methods, it changes no table and has a single try/catch with no finally.
        /// </summary>
        public async Task DruidesCreateTableAce(string ValoFileName, string ResultFileName, string finess)
        {
            try
            {
                SqliteDataReader reader = null;
                // Receives each input line after its first 19 characters are removed.
                string result_input;
                using (var connection = new SqliteConnection($"Data Source={sqliteFilePath};"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        // Reads AceTable without creating it, so the table must already exist;
                        // otherwise the command throws a SqliteException that is logged and
                        // rethrown.
                        command.CommandText = @"SELECT * FROM AceTable;";

                        // Runs the SELECT once and discards its rows; the reader below runs it
                        // again.
                        command.ExecuteNonQuery();
                        reader = command.ExecuteReader();
                        using (var ValoFileSampleStream = new StreamReader(ValoFileName, encoding: utf8Encoding))
                        {
                            // This first line is written unchanged as the output header, so the
                            // output's column names follow the input file.
                            string line_valo = ValoFileSampleStream.ReadLine();

                            using (StreamWriter file = new StreamWriter(ResultFileName, false, Encoding.Default))
                            {
                                // A null first line from an empty input writes an empty line here
                                // instead of throwing.
                                file.WriteLine(line_valo);
                                // Rows and input lines match only by position: the nth row goes
                                // with input line n+1. Extra input lines are ignored; if the file
                                // runs out first, ReadLine returns null and Remove below throws
                                // NullReferenceException.
                                while (reader.Read())
                                {
                                    // Drops the first 19 characters and keeps the rest: a
                                    // 25-character line keeps its last 6, a 19-character line
                                    // leaves an empty string, and a shorter line makes Remove
                                    // throw ArgumentOutOfRangeException.
                                    result_input = ValoFileSampleStream.ReadLine().Remove(0, 19);
                                    // Writes three fields; the middle one joins RSS_ENTREE_NUM and
                                    // RUM_ACTE_DEFINITION with no separator, so 123 and 4 give
                                    // 1234, the same as 12 and 34.
                                    file.WriteLine("{0};{1};{2}", finess, string.Format("{0}{1}", reader["RSS_ENTREE_NUM"], reader["RUM_ACTE_DEFINITION"]), result_input);
                                }
                            }
                        }
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Logged with message and stack trace, then rethrown so the Task returned to the
                // caller faults.
                logger.LogError("error thrown from DruidesCreateTableAce : " + ex.Message + " | " + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Drops and recreates RHPrivePublic, writes a fixed lowercase header, then one five-field
        /// line per reader row. Its error handling matches DruidesCreateTable: an inner try that
        /// logs and rethrows, and an outer finally that disposes the reader.
        /// </summary>
        public async Task DruidesCreateTableRHPrivePublic(string ValoFileName, string ResultFileName, string finess)
        {
            SqliteDataReader reader = null;
            try
            {
                try
                {
                    using (var connection = new SqliteConnection($"Data Source={sqliteFilePath};"))
                    {
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            // As with RUMTable, ExecuteNonQuery and then ExecuteReader each run
                            // this script, so every call discards the rows RHPrivePublic held
                            // before.
                            command.CommandText =
                @"
                DROP TABLE IF EXISTS RHPrivePublic;
                CREATE TABLE RHPrivePublic(
                RSS_ENTREE_NUM INTEGER,
                RSS_ANO_DIAG_RET INTEGER,
                RSS_ENTREE_DATE DATE,
                RSS_SORTIE_DATE DATE,
                RSS_AGE_ANNEES_ENTREE INTEGER,
                SEXE_CODE INTEGER,
                RSS_SORTIE_MODE INTEGER,
                RSS_SORTIE_DESTINATION INTEGER,
                RSS_NUM_RUM_NUMBER INTEGER,
                RUM_FRACTIONNEMENT TEXT,
                RUM_FPP_DP TEXT,
                RUM_FPP_TIP TEXT,
                RUM_FPA_DA TEXT,
                RUM_FPA_TIP TEXT,
                RUM_DATE_ENTREE DATE,
                RUM_DATE_SORTIE DATE,
                RUM_DUREE_SEJOUR INTEGER,
                RUM_AGE_ANNEES_SEJOUR INTEGER,
                RUM_MAJ_CLASSANTE_N1 INTEGER,
                RUM_SEXE_CODE INTEGER,
                RUM_DUREE_RECONSTITUE INTEGER,
                RUM_FPP_CD TEXT,
                RUM_FPP_ECU TEXT,
                RUM_FPP_CPP TEXT,
                RUM_FPA_CD TEXT,
                RUM_FPA_ECU TEXT,
                RUM_FPA_CPP TEXT,
                RUM_ANNEE_SOURCE INTEGER,
                RUM_MOIS_SOURCE INTEGER,
                RUM_VALI_DAS TEXT,
                RUM_VALI_DAD TEXT,
                RUM_VALI_RAAC TEXT,
                RUM_POIDS_NOUVEAU_NE INTEGER,
                RUM_HAS_COMORBS INTEGER,
                RUM_HAS_PSY INTEGER,
                RUM_ACTE_DEFINITION INTEGER
                );
            ";

                            command.ExecuteNonQuery();
                            reader = command.ExecuteReader();
                            // A missing input file throws here, after RHPrivePublic has already
                            // been reset.
                            using (var ValoFileSampleStream = new StreamReader(ValoFileName, encoding: utf8Encoding))
                            {
                                string line_valo = ValoFileSampleStream.ReadLine();

                                using (StreamWriter file = new StreamWriter(ResultFileName, false, Encoding.Default))
                                {
                                    // The header does not depend on the input file and is written
                                    // verbatim, including the space before mois_pmsi and the
                                    // mixed-case rss_Sortie_date.
                                    file.WriteLine("eds_finess;annee_pmsi; mois_pmsi;rss_entree_num;rss_ano_diag_ret;rss_entree_date;rss_Sortie_date;rss_age_annees_entree;rum_date_entree;rum_date_sortie;rum_duree_sejour;rum_age_annees_sejour;rss_sortie_mode;rss_sortie_destination;rss_num_rum_number;rum_fractionnement;rum_fpp_dp;rum_fpp_tip;rum_fpa_da;rum_fpa_tip;rum_maj_classante_n1;rum_sexe_code;rss_sexe_code;rum_duree_reconstitue;rum_fpp_cd;rum_fpp_ecu;rum_fpp_cpp;rum_fpa_cd;rum_fpa_ecu;rum_fpa_cpp;rum_annee_source;rum_mois_source;rum_vali_das;rum_vali_dad;rum_vali_raac;rum_poids_nouveau_ne;rum_has_comorbs;rum_has_psy;rum_acte_definition");
                                    while (reader.Read())
                                    {
                                        // Five fields per row: finess, then four columns read by
                                        // name, so finess F and values 1, 2, 3 and 4 give
                                        // F;1;2;3;4, with NULL columns written as empty fields.
                                        file.WriteLine("{0};{1};{2};{3};{4}", finess, reader["TYPE_ENREG"], reader["ANNEE_PMSI"], reader["MOIS_PMSI"], reader["SEJOUR_NUMBER"]);
                                    }
                                    reader.Close();
                                }
                            }
                        }
                        connection.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Logged under this method's name before the outer finally disposes the
                    // reader.
                    logger.LogError("error thrown from DruidesCreateTableRHPrivePublic : " + ex.Message + " | " + ex.StackTrace);
                    throw ex;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Drops and recreates S16Table, writes a fixed header, then one six-field line per reader
        /// row. Error handling is a single try/catch around the whole method, as in
        /// DruidesCreateTableAce.
        /// </summary>
        public async Task DruidesCreateTableSupplement(string ValoFileName, string ResultFileName, string finess)
        {
            try
            {
                SqliteDataReader reader = null;
                using (var connection = new SqliteConnection($"Data Source={sqliteFilePath};"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        // Drops S16Table and recreates it empty; ExecuteNonQuery and ExecuteReader
                        // below each run this script, so the table is reset twice per call.
                        command.CommandText =
                @"
                DROP TABLE IF EXISTS S16Table;
                CREATE TABLE S16Table(
                RUM_ACTE_DEFINITION INTEGER,
                PP_NUM_RUM INTEGER,
                PP_DATE_ENTREE DATE,
                PP_DATE_SORTIE DATE,
                PP_DUREE_PMSI INTEGER,
                PP_DUREE_EVT INTEGER,
                PP_NB_EXCEPTION INTEGER,
                PP_SUPPL_INCONNU INTEGER,
                PP_SUPPL_MEDECIN_NUM INTEGER,
                PP_SUPPL_MEDECIN_DATE DATE,
                PP_SUPPL_MEDECIN_ORDRE INTEGER,
                PP_SUPPL_PIECE_JUSTIF INTEGER,
                PP_SUPPL_DIRECTION_DATE DATE,
                PP_SUPPL_DIRECTION_ORDRE INTEGER,
                PP_SUPPL_AGREGE INTEGER,
                PP_TYPE_PSY INTEGER,
                PP_DUREE_PSY INTEGER,
                PP_DUREE_CCAM INTEGER
                );
            ";

                        command.ExecuteNonQuery();
                        reader = command.ExecuteReader();
                        // Opened after S16Table is reset, so a missing input file still leaves the
                        // table empty when the exception propagates.
                        using (var ValoFileSampleStream = new StreamReader(ValoFileName, encoding: utf8Encoding))
                        {
                            string line_valo = ValoFileSampleStream.ReadLine();

                            // Overwrites ResultFileName using Encoding.Default, as the other
                            // methods do.
                            using (StreamWriter file = new StreamWriter(ResultFileName, false, Encoding.Default))
                            {
                                // Fixed header: eds_finess, annee_pmsi and mois_pmsi, then the
                                // S16Table column names in lowercase from rum_acte_definition to
                                // pp_duree_ccam.
                                file.WriteLine("eds_finess;annee_pmsi;mois_pmsi;rum_acte_definition;pp_num_rum;pp_date_entree;pp_date_sortie;pp_duree_pmsi;pp_duree_evt;pp_nb_exception;pp_suppl_inconnu;pp_suppl_medecin_num;pp_suppl_medecin_date;pp_suppl_medecin_ordre;pp_suppl_piece_justif;pp_suppl_direction_date;pp_suppl_direction_ordre;pp_suppl_agrege;pp_type_psy;pp_duree_psy;pp_duree_ccam");
                                while (reader.Read())
                                {
                                    // Six fields per row: finess and five columns by name, the
                                    // last being PP_DUREE_CCAM; NULL values become empty fields.
                                    file.WriteLine("{0};{1};{2};{3};{4};{5}", finess, reader["ANNEE_PMSI"], reader["MOIS_PMSI"], reader["RUM_NUMERO"], reader["SEJOUR_GHS_NUM"], reader["PP_DUREE_CCAM"]);
                                }
                                reader.Close();
                            }
                        }
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Logged with the method name, message and stack trace, then rethrown so the
                // returned Task faults.
                logger.LogError("error thrown from DruidesCreateTableSupplement : " + ex.Message + " | " + ex.StackTrace);
                throw ex;
            }
        }
    }
}
