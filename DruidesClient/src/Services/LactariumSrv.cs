/*
 * Stores and reads G54 lactarium records (milk quantities per establishment, year and period) in
 * the local database, and writes them out as a fixed-width text file. Every database method first
 * makes sure the G54 table exists, then runs SQL through BaseDruides. Result rows come back as
 * lists of column values and are mapped by position into Lactarium or PeriodeCount objects. Saving
 * decides between insert and update from the Id: -1 means a new row. Errors are rethrown as new
 * exceptions whose message adds a French prefix to the inner message.
 */
using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DruidesClient.Services
{
    public class LactariumSrv
    {
        /// <summary>
        /// Public file type code; it is the same text as the table name used in the queries below.
        /// </summary>
        public const string TYPE_FICHIER = "G54";
        /// <summary>
        /// Passing false gives UTF-8 without a byte order mark, so the export file starts directly
        /// with the first record.
        /// </summary>
        private Encoding utf8WithoutBom = new UTF8Encoding(false);

        #region Requêtes SQL
        /// <summary>
        /// Built once per instance from the shared non-parameter select template, with all g54
        /// columns, the application version, a column-to-position block and Annee, Periode and Id
        /// as the last argument.
        /// </summary>
        string SQL_SELECT_TOTAL = string.Format(ReqSQL_Druides.SELECT_NON_PARAMETER, "g54.*", DruidesInfos.VersionAppli,
                                                      @"(
                                                    Finess              = 2,
                                                    FinessGeo           = 3,
                                                    TypeFichier         = 4,
                                                    Annee               = 5,
                                                    Periode             = 6,
                                                    QteCollDonPerso     = 7,
                                                    QteCollAnonym       = 8,
                                                    QteDistribQteDonPerso       = 9,
                                                    QteDistribQteDonAnonym      = 10,
                                                    QteDistribQteTotalDonAnonym = 11,
                                                    QteCessionCongeleConso      = 12,
                                                    QteEtabConsoCongele         = 13,
                                                    QteEtabConsoLyophil         = 14
                                                ),(Annee, Periode,Id)");

        // SELECT 
        string SQL_SELECT_PAR_PERIODE = string.Format(ReqSQL_Druides.SELECT_PARAMETER_SE, "g54.*", DruidesInfos.VersionAppli,
                                                      @"( Annee  = 2, Periode   = 3)
                                                  ", HavingWhereOrderGroup.Where, @"Annee,Periode");

        /// <summary>
        /// One row per (Annee, Periode) pair with Count(Id) named nombre;
        /// TransformationEnPeriodeCount reads these three columns in this order.
        /// </summary>
        string SQL_SELECT_PERIODE_COUNT = string.Format(ReqSQL_Druides.SELECT_NON_PARAMETER, "Annee,Periode,Count(Id) nombre", DruidesInfos.VersionAppli,
                                                      @"()
                                                  ", "Annee,Periode");
        // INSERT 
        string SQL_INSERT = string.Format(ReqSQL_Druides.INSERT_NON_PARAMETER, "G54",
                                                        @"(Finess,FinessGeo,TypeFichier,Annee,Periode,
                                                QteCollDonPerso,QteCollAnonym,QteDistribQteDonPerso,QteDistribQteDonAnonym,QteDistribQteTotalDonAnonym,
                                                QteCessionCongeleConso,QteEtabConsoCongele,QteEtabConsoLyophil)
                                                 VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}');")
                                                 .Replace(SqlsGenerics.ERREUR_SECU_PARAM, ReqSQL_Druides.GetName<Lactarium>(a => a.Id)); 

        // UPDATE 
        string SQL_UPDATE = SqlsGenerics.SQL_UPDATE;

        /// <summary>
        /// The update statement depends on the Lactarium field list, so it is built here and
        /// replaces the generic value set at declaration.
        /// </summary>
        public LactariumSrv()
        {
            SQL_UPDATE = string.Format(ReqSQL_Druides.UPDATE_NON_PARAMETER, "G54", "{0}");
            foreach (string field in ReqSQL_Druides.GetFields<Lactarium>().Split(','))
            {
                // Each field becomes a named placeholder, e.g. fields "Finess,Annee" give
                // "Finess='{Finess}',Annee='{Annee}',".
                SQL_UPDATE += field + "='{" + field + "}',";
            }
            // The trailing comma is trimmed before the where clause; without it the SET list would
            // end in ",". The Id placeholder uses the name UpdNameIndex gives for "id".
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " where Id={" + ReqSQL_Druides.UpdNameIndex("id") + "}";
        }
        #endregion

        #region Manipulation BDD
        /// <summary>
        /// Returns every G54 row, mapped in the order given to SQL_SELECT_TOTAL; the table is
        /// created first so that the select runs against an existing table.
        /// </summary>
        public List<Lactarium> ChargerListe()
        {
            List<Lactarium> list = null;
            try
            {
                BaseDruides.CreationNouvelleTable(ReqSQL_Druides.SQL_CREATION_G54);
                list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur chargement Liste G54 : " + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// The period is bound to slot UpdNameIndex(1) with size 2 and the year to slot
        /// UpdNameIndex(2) with size 4, both as strings. The result of the table creation call is
        /// not checked here, unlike in CreationTable.
        /// </summary>
        public List<Lactarium> ChargerListeParPeriode(string periode, string annee)
        {
            List<Lactarium> list = null;
            try
            {
                BaseDruides.CreationNouvelleTable(ReqSQL_Druides.SQL_CREATION_G54);
                FormatFichier ficParam = new FormatFichier();
                ficParam.ChampsFormat.Add(new ChampFormat(ReqSQL_Druides.UpdNameIndex(1), 0, 2, DbType.String, periode, null));
                ficParam.ChampsFormat.Add(new ChampFormat(ReqSQL_Druides.UpdNameIndex(2), 0, 4, DbType.String, annee, null));
                list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, ficParam));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur chargement Liste G54 par période : " + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// Returns one PeriodeCount per stored year and period. The list starts empty so that the
        /// variable is never null, though it is replaced by the mapped result.
        /// </summary>
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            List<PeriodeCount> list = new List<PeriodeCount>();
            try
            {
                BaseDruides.CreationNouvelleTable(ReqSQL_Druides.SQL_CREATION_G54);
                list = TransformationListPeriodeCount(BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur chargement Count G54 par période : " + ex.Message);
            }
            return list;
        }

        public long DerniereSequence()
        {
            // MAX(Id) on an empty table returns NULL, in which case 0 is returned.
            object result = BaseDruides.SelectionScalar(@"SELECT MAX(Id) FROM G54");
            // The cast unboxes directly to long, so the provider must return MAX(Id) as a 64-bit
            // integer.
            return (result == null || result is DBNull) ? 0 : (long)result;
        }

        /// <summary>
        /// Inserts the record when its Id is -1 and otherwise updates the row with that Id. Any
        /// failure, including a false result from Insertion, comes back as one exception prefixed
        /// "Erreur sauvegarde G54 : ".
        /// </summary>
        public void Enregistrer(Lactarium obj)
        {
            try
            {
                CreationTable();
                // INSERT 
                FormatFichier ficParam = new FormatFichier();
                string sql = "";
                if (obj.Id == -1)
                {
                    sql = SQL_INSERT;
                }
                else
                {
                    sql = SQL_UPDATE;
                    // For an update, the Id is added as parameter "0" before the field values, to
                    // fill the where clause of SQL_UPDATE.
                    ficParam.ChampsFormat.Add(new ChampFormat("0", 0, 0, DbType.Int64, obj.Id, null));
                }
                foreach (string field in ReqSQL_Druides.GetFields<Lactarium>().Split(','))
                {
                    // One format entry per Lactarium field, taken from obj; the name for "id" is
                    // passed along with each field.
                    ficParam.ChampsFormat.Add(BaseDruides.CreerChampFormat(field, ReqSQL_Druides.UpdNameIndex("id"), obj));
                }
                if (!BaseDruides.Insertion(sql, ficParam))
                {
                    // The exception message carries the SQL template that failed.
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, sql));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur sauvegarde G54 : " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the row with the given Id. When the G54 table does not exist, nothing is done
        /// and no error is raised.
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                if (BaseDruides.VerificationTableExist("G54"))
                {
                    FormatFichier ficParam = new FormatFichier();
                    ficParam.ChampsFormat.Add(new ChampFormat("0", 0, 0, DbType.Int32, id, null));
                    if (!BaseDruides.ExecuterRequete(@"DELETE FROM g54 where id=?0", ficParam))
                    {
                        throw new Exception(@"DELETE FROM g54 where id=?0");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur suppression G54 par année/période : " + ex.Message);
            }
        }

        /// <summary>
        /// The method takes period then year, but binds the year to ?0 and the period to ?1 to
        /// match the query text.
        /// </summary>
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                if (BaseDruides.VerificationTableExist("G54"))
                {
                    FormatFichier ficParam = new FormatFichier();
                    ficParam.ChampsFormat.Add(new ChampFormat("0", 0, 0, DbType.String, annee, null));
                    ficParam.ChampsFormat.Add(new ChampFormat("1", 0, 0, DbType.String, periode, null));
                    if (!BaseDruides.ExecuterRequete(@"DELETE FROM g54 where Annee=?0 and Periode=?1", ficParam))
                    {
                        throw new Exception(@"DELETE FROM g54 where Annee=?0 and Periode=?1");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur suppression G54 par année/période : " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the rows of the given period and year, deletes all rows of the current
        /// DruidesInfos period and year, then saves a copy of each loaded row stamped with the
        /// current period and year. The rows are loaded before the delete, so when both periods are
        /// the same the loaded rows are still inserted again after the delete.
        /// </summary>
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // A single object is reused for every row; setting Id to -1 each time makes
                // Enregistrer insert a new row instead of updating the previous one.
                Lactarium obj = new Lactarium();
                List<Lactarium> source = ChargerListeParPeriode(periodeDest, anneeDest);

                // Supprimer les objets de la période/année destination
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);

                foreach (Lactarium g54 in source)
                {
                    obj.Id = -1;
                    obj.Finess = g54.Finess;
                    obj.FinessGeo = g54.FinessGeo;
                    obj.TypeFichier = g54.TypeFichier;
                    obj.Periode = DruidesInfos.Periode;
                    obj.Annee = DruidesInfos.Annee;
                    obj.QteCollDonPerso = g54.QteCollDonPerso;
                    obj.QteCollAnonym = g54.QteCollAnonym;
                    obj.QteDistribQteDonPerso = g54.QteDistribQteDonPerso;
                    obj.QteDistribQteDonAnonym = g54.QteDistribQteDonAnonym;
                    obj.QteDistribQteTotalDonAnonym = g54.QteDistribQteTotalDonAnonym;
                    obj.QteCessionCongeleConso = g54.QteCessionCongeleConso;
                    obj.QteEtabConsoCongele = g54.QteEtabConsoCongele;
                    obj.QteEtabConsoLyophil = g54.QteEtabConsoLyophil;
                    
                    Enregistrer(obj);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur duplication G54 par année/période : " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the load methods, a false result from table creation is treated as an error here.
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!BaseDruides.CreationNouvelleTable(ReqSQL_Druides.SQL_CREATION_G54))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, "G54"));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur à la création de la table G54 : " + ex.Message);
            }
        }

        /// <summary>
        /// Maps one result row by column position: Id, Finess, FinessGeo, TypeFichier, Annee,
        /// Periode, then the eight quantities, 14 columns in all. A shorter row fails on the index
        /// and is rethrown with the prefix. A DBNull column becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        private Lactarium TransformationEnObjetMetier(List<object> donnees)
        {
            Lactarium obj = new Lactarium();
            try
            {
                int i = 0;
                obj.Id = Convert.ToInt64(donnees[i++]);
                obj.Finess = Convert.ToString(donnees[i++]);
                obj.FinessGeo = Convert.ToString(donnees[i++]);
                obj.TypeFichier = Convert.ToString(donnees[i++]);
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                obj.QteCollDonPerso = Convert.ToString(donnees[i++]);
                obj.QteCollAnonym = Convert.ToString(donnees[i++]);
                obj.QteDistribQteDonPerso = Convert.ToString(donnees[i++]);
                obj.QteDistribQteDonAnonym = Convert.ToString(donnees[i++]);
                obj.QteDistribQteTotalDonAnonym = Convert.ToString(donnees[i++]);
                obj.QteCessionCongeleConso = Convert.ToString(donnees[i++]);
                obj.QteEtabConsoCongele = Convert.ToString(donnees[i++]);
                obj.QteEtabConsoLyophil = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur dans la transformation en Objet métier TdMin : " + ex.Message);
            }
            return obj;
        }

        /// <summary>
        /// Maps every row in order. The first row that fails stops the whole list and is rethrown
        /// with a second prefix around the first message.
        /// </summary>
        List<Lactarium> TransformationListObjetMetier(List<List<object>> list)
        {
            List<Lactarium> result = new List<Lactarium>();
            try
            {
                foreach (List<object> row in list)
                {
                    result.Add(TransformationEnObjetMetier(row ));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur dans la transformation List en Objet métier TdpMin : " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Expects three columns in the count query's order: year, period, and count converted to
        /// int.
        /// </summary>
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount obj = new PeriodeCount();
            try
            {
                int i = 0;
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                obj.Count = Convert.ToInt32(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur dans la transformation en Objet métier PeriodeCount : " + ex.Message);
            }
            return obj;
        }

        /// <summary>
        /// Same row-by-row mapping as for Lactarium, but for period counts.
        /// </summary>
        List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> result = new List<PeriodeCount>();
            try
            {
                foreach (List<object> row in list)
                {
                    result.Add(TransformationEnPeriodeCount(row));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur dans la transformation List en Objet métier PeriodeCount : " + ex.Message);
            }
            return result;
        }
        #endregion

        #region exports 
        /// <summary>
        /// Writes one fixed-width line per record of the given period and year, overwriting
        /// exportFile, and returns the number of records written. If there are no records, the file
        /// is empty and 0 is returned.
        /// </summary>
        public int Exporter(string exportFile, string periode, string annee)
        {
            int nbLignes = 0;
            List<Lactarium> list;
            string sepDec;
            try
            {
                list = ChargerListeParPeriode(periode, annee);
                double chiffreTest = 1.5;
                // 1.5 formats as "1.5" or "1,5" depending on the current culture, so the character
                // at index 1 is that culture's decimal separator.
                sepDec = chiffreTest.ToString().Substring(1, 1); // pour récupérer le séparateur décimal quelque soit la culture

                using (StreamWriter sw = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder line = new StringBuilder();
                    foreach (Lactarium obj in list)
                    {
                        line.Clear();

                        // Finess, FinessGeo, TypeFichier and Annee are written as stored, with no
                        // padding or truncation; only the period is padded, e.g. "3" becomes "03".
                        line.Append(obj.Finess);                     // 9(9)     Finess
                        line.Append(obj.FinessGeo);                  // 9(9)     FinessGeo
                        line.Append(obj.TypeFichier);                // X(3)     Type de fichier
                        line.Append(obj.Annee);                      // 9(4)     Année de l’extraction 
                        line.Append(obj.Periode.PadLeft(2, '0'));    // 9(2)     Période de l’extraction

                        decimal value;
                        // Stored quantities use '.' and are switched to the culture separator so
                        // that TryParse, which uses the current culture, reads them. If parsing
                        // fails, for example on an empty value, value is 0 and the field is
                        // written as six spaces and "0".
                        decimal.TryParse(obj.QteCollDonPerso.Replace(".", sepDec), out value);   // 9(5).9(2)    Quantité de lait de donneuses personnalisées collectées
                        // The quantity is written in hundredths, right-aligned in 7 characters:
                        // "12.34" becomes 1234 and then "   1234". The maximum 99999.99 gives
                        // 9999999, which fills the field exactly. Convert.ToInt32 rounds any third
                        // decimal to the nearest value, with ties to even.
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteCollAnonym.Replace(".", sepDec), out value);     // 9(5).9(2)    Quantité de lait de donneuses anonymes collectées
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteDistribQteDonPerso.Replace(".", sepDec), out value);   // 9(5).9(2)    Quantité de lait de donneuses personnalisées distribuées
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteDistribQteDonAnonym.Replace(".", sepDec), out value);  // 9(5).9(2)    Quantité de lait de donneuses anonymes distribuées
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteDistribQteTotalDonAnonym.Replace(".", sepDec), out value);// 9(5).9(2)   QteDistribQteTotalDonAnonym
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteCessionCongeleConso.Replace(".", sepDec), out value);     // 9(5).9(2)    Quantité de lait cédée congelée à consommer ou pour usage en LHLM
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteEtabConsoCongele.Replace(".", sepDec), out value);        // 9(5).9(2)    Quantité de lait congelé consommée dans l’établissement
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));

                        decimal.TryParse(obj.QteEtabConsoLyophil.Replace(".", sepDec), out value);        // 9(5).9(2)    Quantité de lait lyophilisé consommée dans l’établissement
                        line.Append((Convert.ToInt32(value * 100)).ToString().PadLeft(7, ' '));
                        // With fields of the expected widths, each line is 27 characters of
                        // identifiers followed by 8 quantities of 7 characters, 83 in all.
                        sw.WriteLine(line.ToString());
                    }
                }
                // Counted after the writer is disposed, so the number is returned only once the
                // file has been fully written and closed.
                nbLignes = list.Count();

            }
            catch (Exception ex)
            {
                throw new Exception("Erreur export G54 : "+ ex.Message);
            }
            return nbLignes;
        }
        #endregion exports
    }
}
