/*
 * Keeps a run's working state in a SQLite file under a temporary directory and turns fixed-width
 * records into zipped monthly output files. InitDb creates the file and tables and sets the
 * connection string that every other method reuses, each opening its own pooled connection. The
 * sejourslamda table works as a key/value store: SaveToDb writes rows, and keys sharing a uid
 * prefix are counted, listed, logged or deleted together through prefix LIKE queries.
 * SaveSejoursLamdaToFile reads temporary text files, groups their lines by month and verification
 * status, rewrites UM sequence fields and hands per-month files to the zip utility.
 * CreateDataCounterFromVerifStatus writes a semicolon-separated counter file from refverifstatus
 * rows.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Injected by the constructor and used only by ShuffleList and SetIdxForUm to log an
        /// exception before rethrowing it.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Holds "Data Source=&lt;tmpdir&gt;/sejourslamda.db;" once InitDb has run; every method
        /// appends a Pooling option to it, so InitDb must be called before any of them.
        /// </summary>
        private string dataDirectory;
        private string dbFileName;

        /// <summary>
        /// Constructeur
        /// </summary>
        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            //C'est le parent qui nous passe le Logger. On le stocke
            this.logger = log;
        }
        /// <summary>
        /// Initialisation des chemins et des noms de composants Sqlite
        /// </summary>
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            // The trailing ';' lets callers append "Pooling=True;" or " Pooling=True;" directly.
            // With the default tmpdir this gives "Data Source=/tmp/data/sejourslamda.db;".
            this.dataDirectory = "Data Source=" + tmpdir + "/sejourslamda.db;";
            _temppath = tmpdir;
            _dbFilePath = tmpdir + "/sejourslamda.db";

            // Opening the connection creates the database file if it does not exist; the directory
            // itself has to exist already.
            using var connection = new SqliteConnection(dataDirectory + "Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            // Create DB
            using var command = new SqliteCommand(@"
                CREATE TABLE IF NOT EXISTS sejourslamda(
                    id        TEXT PRIMARY KEY,   -- uuidempaquet/key sur lequel donner le nombre d'éléments          
                    content   TEXT        -- contenu du fichier/zipfilename
                );
                CREATE TABLE IF NOT EXISTS umseqlist(
                    id        INTEGER PRIMARY KEY AUTOINCREMENT,   -- pour garder l'ordre des UM initial
                    uid       TEXT,                                -- uuidempaquet            
                    ufinum    TEXT                                 -- nom de l'UM
                );
                CREATE INDEX IF NOT EXISTS umlist_schc1 ON umseqlist(uid);
                CREATE INDEX IF NOT EXISTS umlist_schc2 ON umseqlist(ufinum);
                CREATE TABLE IF NOT EXISTS verifstatus(
                    id        INTEGER PRIMARY KEY AUTOINCREMENT,   
                    uid       TEXT,                                -- uuidempaquet
                    verifstatus TEXT                               -- verifstatus Em1
                );
                CREATE INDEX IF NOT EXISTS verifstatus_schc1 ON verifstatus(uid);
                ", connection);
            // All statements in the command text run in order, and the IF NOT EXISTS clauses make
            // repeated calls leave existing tables, indexes and rows untouched.
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            // refverifstatus is read by CreateDataCounterFromVerifStatus.
            command.CommandText = "CREATE TABLE IF NOT EXISTS refverifstatus (id TEXT PRIMARY KEY)";
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            // RemoveFromDbByRecordType deletes from umseqlist by recordtype, a column its CREATE TABLE lacks.
            command.CommandText = "SELECT COUNT(*) FROM pragma_table_info('umseqlist') WHERE name = 'recordtype'";
            if ((long)await command.ExecuteScalarAsync().ConfigureAwait(false) == 0)
            {
                command.CommandText = "ALTER TABLE umseqlist ADD COLUMN recordtype TEXT";
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Récupération de la liste des UM pour le traitement des séjours encadrés ou non
        /// </summary>
        public async Task<List<string>> GetUmSeqList(string uid)
        {
            using var connection = new SqliteConnection(this.dataDirectory + "Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            // Ordering by the AUTOINCREMENT id returns UM names in the order they were inserted
            // for this uid; an unknown uid gives an empty list.
            using var command = new SqliteCommand("SELECT ufinum FROM umseqlist WHERE uid=@uid ORDER BY id ASC", connection);
            command.Parameters.AddWithValue("@uid", uid);
            using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
            var result = new List<string>();
            while (await reader.ReadAsync().ConfigureAwait(false))
            {
                result.Add(reader.GetString(0));
            }
            return result;

        }

        /// <summary>
        /// On mélange les enregistrements dans la liste d'enregistrements reçus
        /// </summary>
        private List<T> ShuffleList<T>(List<T> c)
        {
            // Moves a randomly chosen element from c into the new list until c is empty, so the
            // caller's list ends up empty and the result holds the same elements in random order.
            // Example: [a, b, c] with draws 1, 0, 0 gives [b, a, c].
            try
            {
                //on mélange les records
                List<T> n = new List<T>();
                Random rand = new Random();
                int t;
                while (c.Count > 0)
                {
                    t = rand.Next(0, c.Count);
                    n.Add(c[t]);
                    c.RemoveAt(t);
                }
                return n;
            }
            catch (Exception e)
            {
                logger.LogError("RazIndexes: err:" + e.Message + " - " + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// On met à jour le numéro de séquence des UM L_UMseq dans le nouvel enrgistrement à écrire dans le fichier de sortie
        /// </summary>
        public string SetIdxForUm(string inStr, List<string> refUm)
        {
            // Rebuilds the record with every UM's 4-character sequence number replaced by its
            // 1-based position in refUm, leaving all other characters in place. The UM count is
            // the two digits at offset 50, and the UM blocks start after a variable zone sized by
            // the digits at offsets 113 and 135. A string too short or with non-digits there
            // throws, which is logged and rethrown.
            try
            {
                //Combien d'UM dans cet enregistrement
                int numUM = Convert.ToInt32(inStr.Substring(50, 2));
                //recherche du premier champ L_UMficidtl début pour les enregistrements en V
                int startfield = 247;
                int numvarmedact = Convert.ToInt32(inStr.Substring(113, 1));
                int numvarmedligne = Convert.ToInt32(inStr.Substring(135, 1));
                // Each unit of the count at 113 adds 2 characters and each unit of the count at
                // 135 adds 7. Example: 1 and 2 give 247 + 2 + 14 = 263, the offset of the first
                // 61-character UM block.
                startfield += numvarmedact * 2 + numvarmedligne * 7;

                StringBuilder res = new StringBuilder();
                res.Append(inStr.Substring(0, startfield));
                
                //On parcourt toutes les UM 61 caractères pour chaque UM
                for (int i = 0; i < numUM; i++)
                    //on reconstitue chaque UM en remplaçant le numéro de séquence
                {
                    // Keeps the 2-character prefix, looks up the UM code (4 characters at block
                    // offset 2, trimmed and right-padded back to 4) in refUm, and keeps the last
                    // 55 characters. Example: refUm ["A1  ", "B2  "] and code "B2" give "0002"; a
                    // code absent from refUm gives IndexOf -1, so "0000". refUm entries must be
                    // padded to 4 characters to match.
                    res.Append(inStr.Substring(startfield, 2) + (refUm.IndexOf(inStr.Substring(startfield + 2, 4).Trim().PadRight(4, ' ')) + 1).ToString().PadLeft(4, '0') + inStr.Substring(startfield + 6, 55));
                    startfield += 61;
                }
                // Everything after the last UM block is copied unchanged.
                res.Append(inStr.Substring(startfield));
                return res.ToString();
            }
            catch (Exception e)
            {
                logger.LogError("RazIndexes: err:" + e.Message + " - " + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Écriture des fichiers de sortie zippés à partir du dictionnaire de StreamWriter
        /// </summary>
        public async Task SaveSejoursLamdaToFile(Dictionary<string, StreamWriter> lof_sw, string finess, string year, string periode, string uid, bool fusion, string kscryptfilenane, string kscryptcnamfilenane)
        {
            var zipBasefilename = "lamdadco" + finess + periode + year + "CP0001_";

            // A null or empty dictionary writes nothing.
            if (lof_sw?.Count > 0)
            {
                // zipmonths collects one zip name per month; txtmonths maps a zip name plus the
                // one-character status to the lines or slices to write for it.
                Dictionary<string, string> zipmonths = new Dictionary<string, string>();
                Dictionary<string, List<string>> txtmonths = new Dictionary<string, List<string>>();
                foreach (var fi in lof_sw)
                {
                    // The key must end in 16 characters shaped like YYYYMM000002.txt, whose first
                    // six give the month. Example: a key ending in "202403000002.txt" adds
                    // "202403.zip" to the base name.
                    var tmp_zipfilename = fi.Key.Substring(fi.Key.Length - 16, 12); //on garde YYYYMM000002.txt
                    tmp_zipfilename = zipBasefilename + tmp_zipfilename.Substring(0, 6)+ ".zip";

                    if (!zipmonths.ContainsKey(tmp_zipfilename))
                    {
                        zipmonths.Add(tmp_zipfilename, tmp_zipfilename);
                    }
                    

                    var filewriter = lof_sw[fi.Key];
                    // The file is read back through the writer's own path, so each writer must
                    // wrap a FileStream.
                    var filepath = ((FileStream)filewriter.BaseStream).Name;

                    foreach (string tmpString in File.ReadLines(filepath))
                    {
                        //mise à jour du num sequence dans le record
                        if (tmpString.Length > 69)
                        {
                            var verifstatus = tmpString.Substring(68, 1);
                            var txtkey = tmp_zipfilename + verifstatus;
                            int numvarmedact = Convert.ToInt32(tmpString.Substring(113, 1));
                            int numvarmedligne = Convert.ToInt32(tmpString.Substring(135, 1));
                            // Same offset rule as in SetIdxForUm: the first UM block starts at 247
                            // plus 2 per unit at 113 and 7 per unit at 135.
                            int startfield = 247 + numvarmedact * 2 + numvarmedligne * 7;

                            if (!txtmonths.ContainsKey(txtkey))
                            {
                                txtmonths.Add(txtkey, new List<string>());
                            }

                            // Status 1 and 8 lines are cut into numUM + 1 slices of 61 characters
                            // from startfield, and only the first slice gets twelve zeros
                            // appended. Example: numUM 2 at startfield 263 gives slices at 263,
                            // 324 and 385.
                            if (verifstatus == "1" || verifstatus == "8")
                            {
                                int numUM = Convert.ToInt32(tmpString.Substring(50, 2));
                                for (int i = 0; i < (numUM + 1); i++) //+1 pour la partie fixe de l'enregistrement
                                {
                                    if (i == 0)
                                    {
                                        txtmonths[txtkey].Add(tmpString.Substring(startfield + i * 61, 61) + "000000000000");
                                    }
                                    else
                                    {
                                        txtmonths[txtkey].Add(tmpString.Substring(startfield + i * 61, 61));
                                    }
                                }
                            }
                            else
                            {
                                // Other statuses keep the whole line but set each UM's 4-character
                                // sequence field to "0000", then append the rest of the line and
                                // twelve zeros.
                                int numUM = Convert.ToInt32(tmpString.Substring(50, 2));
                                string updateZero = tmpString.Substring(0, startfield);
                                for (int i = 0; i < numUM; i++)
                                {
                                    updateZero += tmpString.Substring(startfield + i * 61, 2) + "0000" + tmpString.Substring(61 * i + startfield + 6, 55);
                                }
                                // Copies whatever follows the last UM block, from startfield + 61
                                // * numUM to the end.
                                updateZero += tmpString.Substring(61 * numUM + startfield, tmpString.Length - (startfield + 61 * numUM));
                                txtmonths[txtkey].Add(updateZero + "000000000000");

                            }

                        }

                    };
                    // The temporary file is removed once its lines are grouped; from here on only
                    // txtmonths holds its content.
                    File.Delete(filepath);
                }

                //on zippe les données des fichiers
                foreach (var filemonth in zipmonths)
                {
                    // Writers are opened per month in DATWORKSPACEPATH and keyed by full path; the
                    // same paths are rebuilt below to look them up, so both must be built the same
                    // way.
                    Dictionary<string, StreamWriter> lof_sw_internaltmp = new Dictionary<string, StreamWriter>();
                    var zipFilenamePart = filemonth.Value.Substring(0, filemonth.Value.Length - 4); //Retirer .zip

                    // In fusion mode each month gets three files, DAT1, verif1 and verif8, named
                    // after the zip without ".zip"; otherwise a single file named exactly that,
                    // without extension.
                    if (fusion)
                    {
                        //on DAT1.txt
                        var fichierDat1 = ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "DAT1.txt";
                        var swDat1 = new StreamWriter(fichierDat1, false, Encoding.GetEncoding("IBM861"));
                        lof_sw_internaltmp.Add(fichierDat1, swDat1);

                        //on fait un Fichier sortie verif1, par mois et par verifstatus
                        var fichierVerif1 = ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "verif1.txt";
                        var swVerif1 = new StreamWriter(fichierVerif1, false, Encoding.GetEncoding("IBM861"));
                        lof_sw_internaltmp.Add(fichierVerif1, swVerif1);

                        //on fait un Fichier sortie verif8, par mois et par verifstatus
                        var fichierVerif8 = ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "verif8.txt";
                        var swVerif8 = new StreamWriter(fichierVerif8, false, Encoding.GetEncoding("IBM861"));
                        lof_sw_internaltmp.Add(fichierVerif8, swVerif8);

                    }
                    else
                    {
                        //ecriture du fichier pour le mois courant
                        var fullFichierGROUPE = ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart;
                        var swFormule = new StreamWriter(fullFichierGROUPE, false, Encoding.GetEncoding("IBM861"));
                        lof_sw_internaltmp.Add(fullFichierGROUPE, swFormule);
                    }


                    // With no line read at all, the writers stay empty but are still closed and
                    // zipped below.
                    if (txtmonths.Count > 0)
                    {
                        if (fusion)
                        {
                            // Statuses 0, 1, 4 and 8 are added empty so their loops run even when no
                            // record of that status was read.
                            if (!txtmonths.ContainsKey(filemonth.Value + "0"))
                            {
                                txtmonths.Add(filemonth.Value + "0", new List<string>());
                            }
                            if (!txtmonths.ContainsKey(filemonth.Value + "1"))
                            {
                                txtmonths.Add(filemonth.Value + "1", new List<string>());
                            }
                            if (!txtmonths.ContainsKey(filemonth.Value + "4"))
                            {
                                txtmonths.Add(filemonth.Value + "4", new List<string>());
                            }
                            if (!txtmonths.ContainsKey(filemonth.Value + "8"))
                            {
                                txtmonths.Add(filemonth.Value + "8", new List<string>());
                            }
                            // Each status 1 slice is written with its characters 1 to 6 appended;
                            // status 8 slices go to verif8 the same way.
                            foreach (var tmpString in txtmonths[filemonth.Value + "1"])
                            {
                                lof_sw_internaltmp[ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "verif1.txt"].WriteLine(tmpString + tmpString.Substring(1, 6));
                            }
                            foreach (var tmpString in txtmonths[filemonth.Value + "8"])
                            {
                                //On etait dans le cas étrange d'un 2ème record verifstatus = 8 avec le même champ L_Idrssdecoupage. 
                                //ca provoquait à une erreur lors de l'ajout du mois dans kscrypt donc on ajoute le mois qui corrige le pb dans les fichiers txt
                                lof_sw_internaltmp[ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "verif8.txt"].WriteLine(tmpString + tmpString.Substring(1, 6));
                            }
                            // Status 0 lines become DAT1 lines made of their first 246 characters,
                            // then characters 1 to 6, then 222 characters from offset 26.
                            foreach (var tmpString in txtmonths[filemonth.Value + "0"])
                            {
                                //on met le numéro de séquence de --txt dans 246,31
                                lof_sw_internaltmp[ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart + "DAT1.txt"].WriteLine(tmpString.Substring(0, 246) + tmpString.Substring(1, 6) + tmpString.Substring(26, 222));
                            }

                        }
                        else
                        {
                            // As in fusion mode, the empty entry keeps the lookup from throwing
                            // when no status 4 line was read; only status 4 lines are written in
                            // this mode.
                            if (!txtmonths.ContainsKey(filemonth.Value + "4"))
                            {
                                txtmonths.Add(filemonth.Value + "4", new List<string>());
                            }
                            foreach (var tmpString in txtmonths[filemonth.Value + "4"])
                            {
                                //ecriture du fichier pour le mois courant
                                var zipFilenameTxt = tmpString.Substring(61, 55).Replace("TXTNATURE4__VALEUR", "");
                                // Characters 61 to 115 lose every "TXTNATURE4__VALEUR" and are
                                // padded back to 55, so the text from offset 116 on keeps its
                                // position.
                                lof_sw_internaltmp[ConfigUtils.DATWORKSPACEPATH + Path.DirectorySeparatorChar + zipFilenamePart].WriteLine(tmpString.Substring(0, 61) + zipFilenameTxt.PadRight(55, ' ') + tmpString.Substring(116));
                            }
                        }
                    }


                    // Closing flushes and releases each file before the zip utility reads them.
                    foreach (var items in lof_sw_internaltmp)
                    {
                        items.Value.Close();
                    }

                    if (fusion)
                    {
                        // The zip path goes through FichierUtils.GetSafepath and the writers'
                        // dictionary is passed with both kscrypt file names; in fusion mode the
                        // input zip of the same name under INPUTZIPPATH is then deleted unless
                        // KEEPINPUTFILE is set.
                        var tmpout = ZipUtils.zipFilesWithPwd(Path.Combine(ConfigUtils.DATWORKSPACEPATH), FichierUtils.GetSafepath(ConfigUtils.DATZIPPATH + Path.DirectorySeparatorChar + filemonth.Value), lof_sw_internaltmp, kscryptfilenane, kscryptcnamfilenane, ConfigUtils.GetSingletonInstance);
                        if (!ConfigUtils.KEEPINPUTFILE)
                        {
                            File.Delete(ConfigUtils.INPUTZIPPATH + Path.DirectorySeparatorChar + filemonth.Value);
                        }
                    }
                    else
                    {
                        // Same call as in fusion mode, but the input zip is kept.
                        var tmpout = ZipUtils.zipFilesWithPwd(Path.Combine(ConfigUtils.DATWORKSPACEPATH), FichierUtils.GetSafepath(ConfigUtils.DATZIPPATH + Path.DirectorySeparatorChar + filemonth.Value), lof_sw_internaltmp, kscryptfilenane, kscryptcnamfilenane, ConfigUtils.GetSingletonInstance);
                    }
                }

            }
        }

        public async Task SaveToDb(string key, string zipfilename)
        {
            // insert or replace keeps ids unique: saving an existing id overwrites its content
            // instead of adding a row.
            using var connection = new SqliteConnection(dataDirectory + " Pooling=True;");

            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("insert or replace into sejourslamda (id, content) Values (@id, @content)", connection))
            {
                command.Transaction = tran;
                command.Parameters.AddWithValue("@id", key);
                command.Parameters.AddWithValue("@content", zipfilename);
                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);

                tran.Commit();
            }
        }

        /// <summary>
        /// Remise à zero des indexes pour Umseqlist
        /// </summary>
        public async Task RazIndexes()
        {
            // Empties umseqlist for every uid. AUTOINCREMENT keeps counting from the highest id
            // ever used, so rows inserted afterwards still get increasing ids and GetUmSeqList
            // keeps their insertion order.
            using var connection = new SqliteConnection(this.dataDirectory + " Pooling=True;");

            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("DELETE FROM umseqlist", connection))
            {
                command.Transaction = tran;
                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);

                tran.Commit();
            }
        }

        /// <summary>
        /// creation des indexes pour list of UM
        /// </summary>
        public async Task CreateIndexes()
        {
            // Creates the same umlist_schc1 index as InitDb; IF NOT EXISTS makes this a no-op once
            // that index exists.
            using var connection = new SqliteConnection(this.dataDirectory + " Pooling=True;");

            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("CREATE INDEX IF NOT EXISTS umlist_schc1 ON umseqlist(uid)", connection))
            {
                command.Transaction = tran;
                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);

                tran.Commit();
            }
        }

        /// <summary>
        /// Rows are keyed "&lt;uid&gt;verifstatus-&lt;idx&gt;", uid first like the other keys of the
        /// run, which CreateLogFromVerifStatus and RemoveFromDb read by the uid prefix. With forced,
        /// idx is nbRec as given. Otherwise nbRec is added to the count of rows already under that
        /// prefix. Example: 3 rows and nbRec 2 give "-5". The bag is drained, and its first item
        /// supplies the uid (UidTraitement); an empty bag (the run's last save, when its statuses
        /// filled whole batches) saves nothing.
        /// </summary>
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {
            long idx;
            var batch = new List<VerifStatus>();
            while (cb.TryTake(out var vs)) batch.Add(vs);
            if (batch.Count == 0) return;
            var uid = batch.FirstOrDefault().UidTraitement;
            //Validation stockage de nbRec
            if (forced)
            {
                //c'est une raz pas d'incrementation
                idx = nbRec;
            }
            else
            {
                //c'est une incrementation 
                idx = await CountVerifStatus(uid + "verifstatus-");
                idx += nbRec;
            }
            var verifstatuskey = uid + "verifstatus-" + idx;
            // The items are joined as JSON with " ;\n". CreateLogFromVerifStatus splits on ';' and
            // trims, so each item comes back as one log line.
            var verifstatusjson = string.Join(" ;\n", batch.Select(Newtonsoft.Json.JsonConvert.SerializeObject));
            // With forced and an nbRec already used under this uid, SaveToDb's insert or replace
            // overwrites that row.
            await SaveToDb(verifstatuskey, verifstatusjson);
            
        }

        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            // True when at least one sejourslamda id starts with key, counted by CountVerifStatus.
            if (await CountVerifStatus(key) > 0)
            {
                return true;
            }
            return false;
        }


        public async IAsyncEnumerable<string> GetVerifStatusList(string key)
        {
            using var connection = new SqliteConnection(this.dataDirectory + " Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            // The prefix match uses LIKE, so '%' and '_' inside key also act as wildcards and
            // ASCII letters match case-insensitively. Ids sort as text, so "verifstatus-10" comes
            // before "verifstatus-2".
            using var command = new SqliteCommand("SELECT content FROM sejourslamda WHERE id like @key ORDER BY id ASC", connection);
            command.Parameters.AddWithValue("@key", key + "%");

            using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
            // Rows are yielded one by one; the connection and reader stay open until the caller
            // finishes or disposes the enumeration.
            while (reader.Read())
            {
                yield return reader.GetString(0);
            }
        }

        public async Task CreateLogFromVerifStatus(string key, string filename)
        {
            
            // The log file is overwritten, not appended to.
            using (var sw = new StreamWriter(filename, false, Encoding.GetEncoding("IBM861")))
            {
                await foreach (var s in GetVerifStatusList(key))
                {
                    // Each stored row is split on ';' and each trimmed piece becomes one line, in
                    // the row order GetVerifStatusList returns.
                    var t = s.Split(';').Select(x => x.Trim()).ToArray();
                    for (int i = 0; i <= t.Length - 1; i++)
                    {
                        sw.WriteLine(t[i]);
                    }
                }
            }
        }

        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType, string finess, string idperiode, string resFileCounter)
        {
            var cvsHeader = "cle"
                + ";nblignes"
                + ";type"
                + ";finess"
                + ";idperiode"
                + ";ndrappro"
                + ";valeurappro"
                + ";ndrcontrole"
                + ";valeurcontrole"
                + ";ecrappro"
                + ";ecrcontrole"
                + ";libellé";

            
                // The counter file is overwritten and starts with the header line.
                using (var sw = new StreamWriter(resFileCounter, false, Encoding.GetEncoding("IBM861")))
                {
                sw.WriteLine(cvsHeader);
                using var connection = new SqliteConnection(this.dataDirectory + " Pooling=True;");
                connection.Open();
                // The first half counts champs per id of this uid's verifstatus rows, with the uid
                // text removed from the id; the second adds one row per refverifstatus id with key
                // -3 and count 0. Ordering by key puts the -3 rows first.
                using var command = new SqliteCommand("SELECT LTRIM(REPLACE(id, @uid, '')) as frefile, uid as lkey, COUNT(" + champs + ") as nbr FROM verifstatus WHERE uid = @uid GROUP BY frefile,lkey UNION SELECT id as frefile,-3 as key, 0 as nbr from refverifstatus order by key asc,frefile asc", connection);

                command.Parameters.AddWithValue("@uid", uid);

                using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
                while (reader.Read())
                {
                    var tmpverifstatus = reader.GetString(0);
                    var tmpkey = reader.GetInt32(1);
                    var tmpnbr = reader.GetInt32(2);
                    switch (tmpkey)
                    {
                        case -3: //-3 allow the sort in SQL
                            // The Aggregate keeps the first entry whose Item1 is this id and Item2
                            // is processType: a matching a is carried forward, otherwise b
                            // replaces it. Example: [x, y, z] with only y matching gives y; with
                            // none matching it gives the last entry, z. An empty list throws.
                            var tmpStringLigne = FichierUtils.GetLignesFileName().Aggregate((a, b) => (a.Item1 == tmpverifstatus && a.Item2.Equals(processType)) ? a : b);
                            var ligneType = tmpStringLigne.Item2;
                            // Item3 must hold at least six ';'-separated values, all written as
                            // columns below.
                            var ligneValue = tmpStringLigne.Item3.Split(';');
                            // Status "3" writes no line.
                            if (tmpverifstatus == "3")
                            {
                                break;
                            }
                            var msg = "";
                            // The message column depends only on the matched line type; any other
                            // type leaves it empty.
                            switch (ligneType)
                            {
                                case "TMP2, PMCTP: durée, TMP non encadrés":
                                case "TMP2, PMCTP: durée, TMP encadrés":
                                case "TMP3, PMCTP: durée, TMP T2A":
                                case "TMP3, PMCTP: durée, TMP encadrés":
                                    msg = "Durée de PMCTP, pour " + tmpverifstatus;
                                    break;

                                case "Suppléments, journées PMCTP, V1":
                                case "Suppléments, journées PMCTP, V2":
                                case "Suppléments, journées PMCTP, NN1":
                                    msg = "Nombre total de journées de PMCTP";
                                    break;

                                case "Suppléments, rép. jrs PMCTP, N":
                                case "Suppléments, jours PMCTP, N":
                                    msg = "Nombre total de jours pour séjours hors TMP et PMCTP";
                                    break;

                                case "Suppléments, journées PMCTP, N":
                                    msg = "Nombre total de jours pour séjours en TMP";
                                    break;

                                case "Suppléments, jours PMCTP encad., N":
                                case "Suppléments, journées PMCTP encad., N":
                                    msg = "Nombre total de jours pour séjours encadrés hors TMP";
                                    break;

                                default:
                                    break;
                            }
                            // The finess and period columns are cut from resFileCounter
                            // (characters 6 to 14, then 15 to 18 plus 21 to 22), not taken from
                            // the finess and idperiode parameters, so that name needs at least 23
                            // characters.
                            sw.WriteLine(tmpverifstatus +
                                    ";" + tmpnbr +
                                    ";" + processType +
                                    ";" + resFileCounter.Substring(6, 9)+
                                    ";" + resFileCounter.Substring(15, 4) + resFileCounter.Substring(21, 2)+
                                    ";" + ligneType +
                                    ";" + ligneValue[0] +
                                    ";" + ligneValue[1] +
                                    ";" + ligneValue[2] +
                                    ";" + ligneValue[3] +
                                    ";" + ligneValue[4] +
                                    ";" + ligneValue[5] +
                                    ";" + msg );
                            break;

                        default:
                            break;
                    }

                    
                }
            }

        }

        public async Task<long> CountVerifStatus(string key)
        {
            using var connection = new SqliteConnection(this.dataDirectory + " Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            using var command = new SqliteCommand("SELECT COUNT(*) FROM sejourslamda WHERE id like @key", connection);
            command.Parameters.AddWithValue("@key", key + "%");
            var result = await command.ExecuteScalarAsync().ConfigureAwait(false);
            // SQLite returns COUNT(*) as a 64-bit integer, so the cast to long holds; the LIKE
            // prefix rules of GetVerifStatusList apply here too.
            return (long)result;

        }

        /// <summary>
        /// Deletes every row whose id starts with key, so passing a uid removes all keys of that
        /// run at once.
        /// </summary>
        public async Task RemoveFromDb(string key)
        {
            using var connection = new SqliteConnection(dataDirectory + " Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("DELETE FROM sejourslamda WHERE id like @key", connection))
            {
                command.Transaction = tran;
                command.Parameters.AddWithValue("@key", key + "%");

                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);
                tran.Commit();
            }

        }

        /// <summary>
        /// Clears all keys of all runs from sejourslamda; umseqlist and verifstatus are left as
        /// they are.
        /// </summary>
        public async Task RemoveFromDb()
        {
            using var connection = new SqliteConnection(dataDirectory + " Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("DELETE FROM sejourslamda", connection))
            {
                command.Transaction = tran;

                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);
                tran.Commit();
            }

        }

        /// <summary>
        /// Relies on the recordtype column InitDb adds; rows where it is NULL never match '=' and
        /// are kept.
        /// </summary>
        public async Task RemoveFromDbByRecordType(string recordtype)
        {
            using var connection = new SqliteConnection(dataDirectory + " Pooling=True;");
            await connection.OpenAsync().ConfigureAwait(false);
            using (var tran = connection.BeginTransaction())
            using (var command = new SqliteCommand("DELETE FROM umseqlist WHERE recordtype = @recordtype", connection))
            {
                command.Transaction = tran;
                command.Parameters.AddWithValue("@recordtype", recordtype);
                var result = await command.ExecuteScalarAsync().ConfigureAwait(false);
                tran.Commit();
            }
        }
    }
}
