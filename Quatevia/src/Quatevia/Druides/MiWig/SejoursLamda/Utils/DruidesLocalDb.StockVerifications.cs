/*
 * Moves verification results from a concurrent bag into a local SQLite database and reads them
 * back by processing identifier. InsertStockVerificationsAvant drains the bag inside one
 * transaction. It writes every item to stockVerifsAvant and, depending on its type and its first
 * data line, may also write to stockAnalysesBilansSEJtmp, stockVigilancesSEJtmp or
 * stockAbandonnesSEJtmp. VerifyUidRee and TransfertData filter stockVerifsAvant on UIDtraitement:
 * the first reports whether any row exists, and the second streams the idVerif of failed 'Regle'
 * rows. Each method opens its own connection on the same data source, so the readers see inserted
 * rows only once the insert transaction has committed.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Ajout des vérifications de cb dans la table stockVerifsAvant, ainsi que des bilans de règles et des retours particuliers dans les tables temporaires.
        /// </summary>
        public async Task InsertStockVerificationsAvant(ConcurrentBag<VerifStatus> cb, bool forced, long nbRec)
        {
            // Any failure while opening, inserting or committing is logged and rethrown. The
            // transaction is then disposed without Commit, which rolls back every row written so
            // far in this call.
            try
            {
                // Encoding shared by both blob columns, turning the JSON text and the first data
                // line into UTF-8 byte arrays.
                UTF8Encoding utf8WithoutBom = new(false);
                // Codes compared with the first three characters of a RETOUR item's first data
                // line; a match sends the record to stockVigilancesSEJtmp.
                List<string> specials = new() { VerifConstants.VIGILANCE, VerifConstants.ALERTE, VerifConstants.URGENCE_VITALE };
                // Checked only when the code is not in specials, so a code present in both lists
                // goes to the vigilance table alone.
                List<string> erreursSejoursAbandonnes = new() { VerifConstants.EANo_211, VerifConstants.EANo_212, VerifConstants.EANo_216, VerifConstants.EANo_218, VerifConstants.EANo_219, VerifConstants.EANo_224, VerifConstants.EANo_225 };
                // Data source is dataDirectory followed by the literal suffix 44, the same string
                // used by the other methods.
                using (SqliteConnection cnn = new($"Data Source={dataDirectory}44;"))
                {
                    cnn.Open();
                    // Every insert of the call runs in this single transaction and is committed
                    // once after the bag is drained, so the batch is all or nothing.
                    using (SqliteTransaction trx = cnn.BeginTransaction())
                    {
                        // One command per target table, each prepared once and executed
                        // repeatedly; only the parameter values change between items.
                        using (SqliteCommand cmdInsSpeU = cnn.CreateCommand())
                        using (SqliteCommand cmdInsAbanU = cnn.CreateCommand())
                        using (SqliteCommand cmdInsU = cnn.CreateCommand())
                        using (SqliteCommand cmd = cnn.CreateCommand())
                        {
                            long count = 0;
                            // paramUidD and paramUidT are also added to the three secondary
                            // commands, so setting their Value once per item feeds every insert
                            // made for that item.
                            SqliteParameter paramIdV, paramUidT, paramUidD, paramTypeV, paramDataV, paramDataE, paramReigleOK;
                            cmd.CommandText =
                                @"INSERT INTO stockVerifsAvant ( idVerif,UIDtraitement,UIDdossier,typeVerif,dataVerif,dataExtractFile,isItOk) VALUES (@idVerif,@UIDtraitement,@UIDdossier,@typeVerif,@dataVerif,@dataExtractFile,@isItOK)";
                            paramIdV = new SqliteParameter("@idVerif", System.Data.DbType.String);
                            paramUidT = new SqliteParameter("@UIDtraitement", System.Data.DbType.String);
                            paramUidD = new SqliteParameter("@UIDdossier", System.Data.DbType.String);
                            paramTypeV = new SqliteParameter("@typeVerif", System.Data.DbType.String);
                            paramDataV = new SqliteParameter("@dataVerif", System.Data.DbType.Binary);
                            paramDataE = new SqliteParameter("@dataExtractFile", System.Data.DbType.Binary);
                            paramReigleOK = new SqliteParameter("@isItOK", System.Data.DbType.Boolean);
                            cmd.Parameters.Add(paramIdV);
                            cmd.Parameters.Add(paramUidT);
                            cmd.Parameters.Add(paramUidD);
                            cmd.Parameters.Add(paramTypeV);
                            cmd.Parameters.Add(paramDataV);
                            cmd.Parameters.Add(paramDataE);
                            cmd.Parameters.Add(paramReigleOK);
                            // Prepare compiles the statement once, before any loop runs.
                            cmd.Prepare();
                            cmdInsU.CommandText =
                                @"INSERT INTO stockAnalysesBilansSEJtmp ( bilan, UIDdossier, UIDtraitement ) VALUES ( @bilan, @UIDdossier, @UIDtraitement )";
                            SqliteParameter paramAnaly = new SqliteParameter("@bilan", System.Data.DbType.String);
                            // Reuses the parameter objects of the main insert instead of new ones,
                            // so the bilan row gets the same UIDdossier and UIDtraitement as the
                            // verification row.
                            cmdInsU.Parameters.Add(paramUidD);
                            cmdInsU.Parameters.Add(paramUidT);
                            cmdInsU.Parameters.Add(paramAnaly);
                            cmdInsU.Prepare();
                            cmdInsSpeU.CommandText =
                                @"INSERT INTO stockVigilancesSEJtmp ( UIDdossier, UIDtraitement ) VALUES ( @UIDdossier, @UIDtraitement )";
                            cmdInsSpeU.Parameters.Add(paramUidD);
                            cmdInsSpeU.Parameters.Add(paramUidT);
                            cmdInsSpeU.Prepare();
                            cmdInsAbanU.CommandText =
                                @"INSERT INTO stockAbandonnesSEJtmp ( UIDdossier, UIDtraitement ) VALUES ( @UIDdossier, @UIDtraitement )";
                            cmdInsAbanU.Parameters.Add(paramUidD);
                            cmdInsAbanU.Parameters.Add(paramUidT);
                            cmdInsAbanU.Prepare();
                            // Forced mode ignores nbRec and stops once the bag is seen empty. The
                            // outer IsEmpty test re-enters the TryTake loop if items arrive
                            // between the two checks.
                            if (forced)
                            {
                                while (!cb.IsEmpty)
                                {
                                    while (cb.TryTake(out VerifStatus bkp))
                                    {
                                        // idVerif joins traitement, dossier, record and
                                        // verification id with slashes. For example, T1, D7, R3
                                        // and 12 give "T1/D7/R3/12", and UIDdossier becomes
                                        // "T1/D7", qualified by the traitement.
                                        paramIdV.Value = $"{bkp.UidTraitement}/{bkp.UidDossier}/{bkp.UidRecord}/{bkp.Id}";
                                        paramUidT.Value = bkp.UidTraitement;
                                        paramUidD.Value = $"{bkp.UidTraitement}/{bkp.UidDossier}";
                                        paramTypeV.Value = bkp.Type;
                                        // The whole VerifStatus is stored as UTF-8 JSON. Only
                                        // Data[0] goes to dataExtractFile, and an empty byte array
                                        // is stored when Data is null.
                                        paramDataV.Value = utf8WithoutBom.GetBytes(JsonConvert.SerializeObject(bkp));
                                        paramDataE.Value = bkp.Data == null ? utf8WithoutBom.GetBytes(string.Empty) : utf8WithoutBom.GetBytes(bkp.Data[0]);
                                        paramReigleOK.Value = bkp.IsItOK;

                                        // Only successful REGLE items produce a bilan row. These
                                        // items need a non-null Data whose first line has at least
                                        // 110 characters.
                                        if (bkp.IsItOK && bkp.Type == VerifConstants.REGLE)
                                        {
                                            // The bilan is the character at index 109 of the first
                                            // data line: "R" and "C" are kept, and any other
                                            // character, such as "X", is stored as "-".
                                            paramAnaly.Value = bkp.Data[0].Substring(109, 1) == "R" ? "R" : (bkp.Data[0].Substring(109, 1) == "C" ? "C" : "-");
                                            await cmdInsU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                        // The main row is written for every item taken, whatever
                                        // its type or status.
                                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        // RETOUR items are classified by their first three
                                        // characters. At most one of the two extra tables gets a
                                        // row, and a code in neither list adds nothing.
                                        if (bkp.Type == VerifConstants.RETOUR)
                                        {
                                            string tmp = bkp.Data[0].Substring(0, 3);
                                            if (specials.Contains(tmp))
                                            {
                                                await cmdInsSpeU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                            }
                                            else if (erreursSejoursAbandonnes.Contains(tmp))
                                            {
                                                await cmdInsAbanU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                            }
                                        }
                                        bkp = null;
                                    }
                                }
                            }
                            else
                            {
                                // count counts passes, not records: a pass where TryTake finds
                                // nothing still increments it. The loop ends once the bag is empty
                                // and at least nbRec passes have run. For example, with nbRec = 3
                                // and an empty bag for three passes, it ends having written
                                // nothing.
                                while (!cb.IsEmpty || count < nbRec)
                                {
                                    count++;
                                    if (cb.TryTake(out VerifStatus bkp))
                                    {
                                        // Same mapping and routing as the forced branch; any
                                        // change to one branch has to be repeated in the other to
                                        // keep both modes writing identical rows.
                                        paramIdV.Value = $"{bkp.UidTraitement}/{bkp.UidDossier}/{bkp.UidRecord}/{bkp.Id}";
                                        paramUidT.Value = bkp.UidTraitement;
                                        paramUidD.Value = $"{bkp.UidTraitement}/{bkp.UidDossier}";
                                        paramTypeV.Value = bkp.Type;
                                        paramDataV.Value = utf8WithoutBom.GetBytes(JsonConvert.SerializeObject(bkp));
                                        paramDataE.Value = bkp.Data == null ? utf8WithoutBom.GetBytes(string.Empty) : utf8WithoutBom.GetBytes(bkp.Data[0]);
                                        paramReigleOK.Value = bkp.IsItOK;

                                        if (bkp.IsItOK && bkp.Type == VerifConstants.REGLE)
                                        {
                                            paramAnaly.Value = bkp.Data[0].Substring(109, 1) == "R" ? "R" : (bkp.Data[0].Substring(109, 1) == "C" ? "C" : "-");
                                            await cmdInsU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        if (bkp.Type == VerifConstants.RETOUR)
                                        {
                                            string tmp = bkp.Data[0].Substring(0, 3);
                                            if (specials.Contains(tmp))
                                            {
                                                await cmdInsSpeU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                            }
                                            else if (erreursSejoursAbandonnes.Contains(tmp))
                                            {
                                                await cmdInsAbanU.ExecuteNonQueryAsync().ConfigureAwait(false);
                                            }
                                        }
                                        bkp = null;
                                    }
                                }
                            }
                            paramIdV = null;
                            paramUidT = null;
                            paramUidD = null;
                            paramTypeV = null;
                            paramDataV = null;
                            paramDataE = null;
                            paramReigleOK = null;
                            paramAnaly = null;
                        }
                        // Commit runs only after the chosen loop ends, so no row from this call is
                        // visible to other connections before then.
                        trx.Commit();
                        cnn.Close();
                    }
                }
                await Task.CompletedTask;
                utf8WithoutBom = null;
                specials = null;
                erreursSejoursAbandonnes = null;
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original exception and stack trace for the caller after
                // logging.
                logger.LogError($"Erreur lors de la RAZ de la Local Database : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Retourne s'il y a au moins une ligne dans une des tables de la base de donnée concernant un identifiant donné (dans notre cas UidTraitement),
        /// permettant de constater que des données sont liées à cet objet.
        /// </summary>
        /// <param name="key"> identifiant </param>
        public async Task<bool> VerifyUidRee(string key)
        {
            try
            {
                // The answer depends on stockVerifsAvant alone; the other tables are not queried
                // here.
                bool res;
                using (SqliteConnection cnn = new($"Data Source={dataDirectory}44;"))
                {
                    cnn.Open();
                    using (SqliteCommand cmdSelect = cnn.CreateCommand())
                    {
                        // LIMIT 1 because only the presence of a row matters, not how many there
                        // are.
                        cmdSelect.CommandText = @"SELECT idVerif FROM stockVerifsAvant WHERE UIDtraitement = @key LIMIT 1";
                        // A null key is bound as an empty string, so the query matches only rows
                        // whose UIDtraitement is empty.
                        cmdSelect.Parameters.AddWithValue("@key", key ?? string.Empty);
                        cmdSelect.Prepare();
                        SqliteDataReader dReader = await cmdSelect.ExecuteReaderAsync().ConfigureAwait(false);
                        // HasRows is true as soon as the reader has at least one result row,
                        // without reading any value.
                        res = dReader.HasRows;
                        dReader.Close();
                    }
                    cnn.Close();
                }
                return res;
            }
            catch (Exception ex)
            {
                // Logs, then rethrows the original exception unchanged.
                logger.LogError($"Erreur lors de la RAZ de la Local Database : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Requete de récupération des id de vérifications de type règle pour un identifiant donné.
        /// </summary>
        /// <param name="key"> identifiant </param>
        private async IAsyncEnumerable<string> TransfertData(string key)
        {
            // As an async iterator, this opens the connection only when enumeration starts and
            // keeps it open until the caller finishes or disposes the enumerator.
            using (SqliteConnection cnn = new($"Data Source={dataDirectory}44;"))
            {
                cnn.Open();
                SqliteCommand cmdSelect = cnn.CreateCommand();
                // Keeps only failed verifications (isItOK = 0) whose typeVerif is the literal
                // 'Regle'. With no ORDER BY, rows come out in whatever order SQLite reads them.
                cmdSelect.CommandText = @"SELECT idVerif FROM stockVerifsAvant WHERE UIDtraitement = @key AND isItOK = 0 AND typeVerif = 'Regle'";
                cmdSelect.Parameters.AddWithValue("@key", key ?? string.Empty);
                cmdSelect.Prepare();
                // Each yielded value is idVerif as built at insert time, for example
                // "T1/D7/R3/12".
                SqliteDataReader dReader = await cmdSelect.ExecuteReaderAsync().ConfigureAwait(false);
                while (await dReader.ReadAsync().ConfigureAwait(false)) yield return dReader.GetValue(0).ToString();
                dReader.Close();
                cnn.Close();
            }
        }
    }
}
