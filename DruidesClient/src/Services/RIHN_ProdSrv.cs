/*
 * Stores RIHN production rows in a local database table and writes them out as a fixed-width text
 * file. The constructor builds the SQL strings from the table's column list and loads a reference
 * list of RIHN codes from a JSON resource. The load methods create the table if it is missing, run
 * a select through DruidesInfos.BaseDruides and map each row, by column position, into RIHN_Prod
 * or PeriodeCount objects. Enregistrer inserts a row when Id is -1 and updates it otherwise.
 * Duplication reloads one period's rows and saves them again under the current DruidesInfos period
 * and year.
 */
using DruidesClient.DAL;
using DruidesClient.Metier;
using DruidesClient.Models;
using DruidesClient.Models.MCO.FICHSUP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DruidesClient.Services
{
    public class RIHN_ProdSrv
    {
        public const string TYPE_FICHIER = "G59";
        public const string CODE_BENIFICIAIRE_INTERNE = "INTERNE";
        public const string CODE_BENIFICIAIRE_LABO = "LABO99999";

        /// <summary>
        /// Built once in the constructor and handed to the StreamWriter in Exporter.
        /// </summary>
        private Encoding utf8WithoutBom;

        #region Variables de requêtes
        /// <summary>
        /// These strings are built once in the constructor; their ? marks are filled in the order
        /// the caller adds ChampFormat entries, so that order must follow the order of the ? marks.
        /// </summary>
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_PERIODE;
        private string SQL_SELECT_PERIODE_COUNT;

        private string SQL_INSERT;
        private string SQL_UPDATE;
        #endregion Variables de requêtes

        /// <summary>
        /// Filled at construction from the JSON resource, with each code, label and tariff trimmed.
        /// </summary>
        public List<RefRIHN> ListeCodesRIHN;

        /// <summary>
        /// Constructeur de l'objet
        /// </summary>
        public RIHN_ProdSrv()
        {
            //On ne veut pas le BOM
            utf8WithoutBom = new System.Text.UTF8Encoding(false);

            #region Requete
            // Only periode is sorted descending; annee keeps the default ascending order.
            SQL_SELECT_TOTAL = $"SELECT * FROM {DruidesConstantes.BDD.TABLE_Perso_RIHN} ORDER BY annee,periode desc";
            // periode comes before annee here, and ChargerListeParPeriode adds its parameters in
            // that same order.
            SQL_SELECT_PAR_PERIODE = $"SELECT * FROM {DruidesConstantes.BDD.TABLE_Perso_RIHN} WHERE periode = ? AND annee = ? ORDER BY id";
            // One row per (annee, periode) pair; the select order annee, periode, count is the
            // order TransformationEnPeriodeCount reads.
            SQL_SELECT_PERIODE_COUNT = $"SELECT annee,periode,COUNT(*) AS count FROM {DruidesConstantes.BDD.TABLE_Perso_RIHN} GROUP BY annee,periode ORDER BY annee,periode DESC";

            var champsTable = DruidesConstantes.BDD.TABLE_Perso_RIHN_Columns;

            SQL_INSERT = $"INSERT INTO {DruidesConstantes.BDD.TABLE_Perso_RIHN} ({champsTable}) VALUES (";
            // The VALUES list is the column list text with each "id," occurrence replaced by a ?
            // placeholder.
            SQL_INSERT += $"{champsTable.Replace(@"id,", "?,")}";
            SQL_INSERT += ")";

            SQL_UPDATE = $"UPDATE {DruidesConstantes.BDD.TABLE_Perso_RIHN} SET ";
            // The statement takes parameters in this order: id, then one per column, then the id
            // of the WHERE clause; with columns "a,b" it becomes "UPDATE T SET id = ?,a = ?,b = ?
            // WHERE id = ?".
            SQL_UPDATE += $"id = ?,";
            foreach (var champ in champsTable.Split(','))
            {
                SQL_UPDATE += $"{champ} = ?,";
            }
            // Removes the comma left after the last "col = ?" before adding the WHERE clause.
            SQL_UPDATE = string.Concat(SQL_UPDATE.TrimEnd(','), " WHERE id = ?");
            #endregion Requete

            //Chargement des codes RIHN
            var pathFile = Application.StartupPath + @"\ressources\MCO\RIHN_MCO_DGF.json";
            var encode = Encoding.GetEncoding("Windows-1252");
            // The resource is read as Windows-1252. A missing file or invalid JSON throws from the
            // constructor itself, since no try block surrounds this.
            var codeRIHN = JsonConvert.DeserializeObject<List<RihnMcoDgfRef>>(File.ReadAllText(pathFile, encode));
            ListeCodesRIHN = new List<RefRIHN>();
            foreach (var item in codeRIHN)
            {
                // Trim is called on each field, so an entry with a null code, label or tariff
                // throws here.
                ListeCodesRIHN.Add(new RefRIHN { CodeRihn = item.CodeRihn.Trim(), LibelleActe = item.Libelle.Trim(), PrixActe = item.Tarif.Trim() });
            }
        }

        /// <summary>
        /// Chargement de la liste des données.
        /// </summary>
        /// <returns></returns>
        public List<RIHN_Prod> ChargerListe()
        {
            List<RIHN_Prod> liste = null;
            try
            {
                // The table is created on first use, so an empty database gives an empty list
                // instead of a failed select.
                if (!DruidesInfos.BaseDruides.VerificationTableExist(DruidesConstantes.BDD.TABLE_Perso_RIHN))
                    DruidesInfos.BaseDruides.CreationNouvelleTable(DruidesConstantes.BDD.TABLE_Perso_RIHN_CREATION_TABLE);

                liste = TransformationListObjetMetier(DruidesInfos.BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception e)
            {
                // The rethrow keeps only the inner message, with a French prefix.
                throw new Exception("Erreur lors du chargement de la liste RIHN : " + e.Message);
            }
            return liste;
        }

        /// <summary>
        /// Charge la liste des éléments pour une période donnée
        /// </summary>
        /// <param name="periode"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public List<RIHN_Prod> ChargerListeParPeriode(string periode, string annee)
        {
            List<RIHN_Prod> liste = null;
            try
            {
                if (!DruidesInfos.BaseDruides.VerificationTableExist(DruidesConstantes.BDD.TABLE_Perso_RIHN))
                    DruidesInfos.BaseDruides.CreationNouvelleTable(DruidesConstantes.BDD.TABLE_Perso_RIHN_CREATION_TABLE);

                FormatFichier param = new FormatFichier();
                // periode is added before annee to fill the query's placeholders in order.
                param.ChampsFormat.Add(new ChampFormat("periode", 0, 2, DbType.String, periode));
                param.ChampsFormat.Add(new ChampFormat("annee", 0, 4, DbType.String, annee));

                liste = TransformationListObjetMetier(DruidesInfos.BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, param));
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors du chargement de la liste RIHN par période : " + e.Message);
            }
            return liste;
        }

        /// <summary>
        /// Charge le nombre d'éléments par année et période
        /// </summary>
        /// <returns></returns>
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            List<PeriodeCount> liste = new List<PeriodeCount>();
            try
            {
                // This loader asks for table creation without checking first whether the table
                // exists.
                DruidesInfos.BaseDruides.CreationNouvelleTable(DruidesConstantes.BDD.TABLE_Perso_RIHN_CREATION_TABLE);
                liste = TransformationListPeriodeCount(DruidesInfos.BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors du chargement de la liste RIHN count par période : " + e.Message);
            }
            return liste;
        }

        /// <summary>
        /// Renvoi la dernière séquence
        /// </summary>
        /// <returns></returns>
        public long DerniereSequence()
        {
            // The scalar is unboxed straight to long, so the provider must return a boxed Int64; a
            // null result throws NullReferenceException and any other boxed type throws
            // InvalidCastException.
            return (long)DruidesInfos.BaseDruides.SelectionScalar(DruidesConstantes.BDD.REQUETE_SELECT_DERNIER_ID_TABLE);
        }

        /// <summary>
        /// Enregistre un element
        /// </summary>
        /// <param name="obj"></param>
        public void Enregistrer(RIHN_Prod obj)
        {
            try
            {
                // Throws if the table is missing and cannot be created, so no insert or update is
                // tried after that.
                CreationTable();

                //Formatage de la requete.
                FormatFichier donnees = new FormatFichier();
                string requete = "";

                // Only -1 marks a new row; any other value, 0 included, goes to UPDATE.
                if (obj.Id == -1)
                {
                    requete = SQL_INSERT;
                }
                else
                {
                    requete = SQL_UPDATE;
                    // This first id fills "SET id = ?".
                    donnees.ChampsFormat.Add(new ChampFormat("id", 0, 0, DbType.Int64, obj.Id));
                }

                // Each column's value comes in the same order the SQL strings were built from this
                // list, so each parameter lines up with its placeholder.
                foreach (var champ in DruidesConstantes.BDD.TABLE_Perso_RIHN_Columns.Split(','))
                {
                    donnees.ChampsFormat.Add(DruidesInfos.BaseDruides.CreerChampFormat(champ, obj));
                }

                // On an update the last parameter is the id of the WHERE clause.
                if (obj.Id != -1)
                    donnees.ChampsFormat.Add(new ChampFormat("id", 0, 0, DbType.Int64, obj.Id));

                // The same Insertion call runs both the INSERT and the UPDATE statement.
                if (!DruidesInfos.BaseDruides.Insertion(requete, donnees))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de l'enregistrement RIHN : " + e.Message);
            }
        }

        /// <summary>
        /// Supprimer le RIHN passé en paramètre
        /// </summary>
        /// <param name="id"></param>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist, nothing is deleted and no error is raised.
                if (DruidesInfos.BaseDruides.VerificationTableExist(DruidesConstantes.BDD.TABLE_Perso_RIHN))
                {
                    FormatFichier donnees = new FormatFichier();
                    donnees.ChampsFormat.Add(new ChampFormat("id", 0, 0, DbType.Int32, id));

                    if (!DruidesInfos.BaseDruides.ExecuterRequete(DruidesConstantes.BDD.REQUETE_DELETE_RIHN_PROD, donnees))
                    {
                        throw new Exception(DruidesConstantes.BDD.REQUETE_DELETE_RIHN_PROD);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la suppression RIHN :" + e.Message);
            }
        }

        /// <summary>
        /// Supprimer les RIHN de la période et de l'année passées en paramètre
        /// </summary>
        /// <param name="periode"></param>
        /// <param name="annee"></param>
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                if (DruidesInfos.BaseDruides.VerificationTableExist(DruidesConstantes.BDD.TABLE_Perso_RIHN))
                {
                    FormatFichier donnees = new FormatFichier();
                    // Parameters go annee first, then periode, the reverse of the order used in
                    // ChargerListeParPeriode.
                    donnees.ChampsFormat.Add(new ChampFormat("annee", 0, 0, DbType.String, annee));
                    donnees.ChampsFormat.Add(new ChampFormat("periode", 0, 0, DbType.String, periode));

                    if (!DruidesInfos.BaseDruides.ExecuterRequete(DruidesConstantes.BDD.REQUETE_DELETE_RIHN_PROD_ANNEE_PERIODE, donnees))
                    {
                        throw new Exception(DruidesConstantes.BDD.REQUETE_DELETE_RIHN_PROD);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la suppression RIHN par année et périodie :" + e.Message);
            }
        }

        /// <summary>
        /// Duplique l'ensemble des RIHN d'une période et d'une année.
        /// </summary>
        /// <param name="periodeDest"></param>
        /// <param name="anneeDest"></param>
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // A single RIHN_Prod is reused for every row. This works because each pass
                // overwrites all of its fields and Enregistrer saves it before the next pass.
                RIHN_Prod ligne = new RIHN_Prod();

                // Rows are read from the period and year passed in, and the current DruidesInfos
                // period and year are then cleared before copying. If both pairs are equal, the
                // rows already loaded are inserted again after the delete.
                var source = ChargerListeParPeriode(periodeDest, anneeDest);

                //Nettoyage de ce qui peut être déjà fait
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);

                foreach (var element in source)
                {
                    // Id -1 makes Enregistrer insert a new row instead of updating the source row.
                    ligne.Id = -1;
                    ligne.Finess = element.Finess;
                    ligne.TypeFichier = element.TypeFichier;
                    ligne.Periode = DruidesInfos.Periode;
                    ligne.Annee = DruidesInfos.Annee;
                    ligne.IdentBenef = element.IdentBenef;
                    ligne.CodeActe = element.CodeActe;
                    ligne.NbActeReal = element.NbActeReal;
                    ligne.NbActeFact = element.NbActeFact;
                    ligne.MntFact = element.MntFact;

                    Enregistrer(ligne);
                }
            }
            catch (Exception e)
            {
                // Rows saved before a failure stay in the table, and so does the earlier delete.
                throw new Exception("Erreur lors de la duplication RIHN par année et période :" + e.Message);
            }
        }

        /// <summary>
        /// Création de la table en fonction de l'existance de cette dernière
        /// </summary>
        private void CreationTable()
        {
            try
            {
                // Creation is tried only when the table is missing; a false result becomes an
                // exception built from ERR_CREATION_TABLE.
                if (!DruidesInfos.BaseDruides.VerificationTableExist(DruidesConstantes.BDD.TABLE_Perso_RIHN))
                {
                    if (!DruidesInfos.BaseDruides.CreationNouvelleTable(DruidesConstantes.BDD.TABLE_Perso_RIHN_CREATION_TABLE))
                        throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, DruidesConstantes.BDD.TABLE_Perso_RIHN));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la création de la table : " + e.Message);
            }
        }

        #region Connexion

        /// <summary>
        /// Convertir les données de la table en objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private RIHN_Prod TransformationEnObjetMetier(List<object> donnees)
        {
            RIHN_Prod obj = new RIHN_Prod();
            try
            {
                // The select is SELECT *, so values are read by position: id, finess, file type,
                // annee, periode, beneficiary, act code, the two counts and the amount. A row with
                // fewer than ten values throws ArgumentOutOfRangeException. Convert.ToString turns
                // null or DBNull into an empty string.
                int champ = 0;
                obj.Id = Convert.ToInt64(donnees[champ++]);
                obj.Finess = Convert.ToString(donnees[champ++]);
                obj.TypeFichier = Convert.ToString(donnees[champ++]);
                obj.Annee = Convert.ToString(donnees[champ++]);
                obj.Periode = Convert.ToString(donnees[champ++]);
                obj.IdentBenef = Convert.ToString(donnees[champ++]);
                obj.CodeActe = Convert.ToString(donnees[champ++]);
                obj.NbActeReal = Convert.ToString(donnees[champ++]);
                obj.NbActeFact = Convert.ToString(donnees[champ++]);
                obj.MntFact = Convert.ToString(donnees[champ++]);
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la trasformation de la donnée en objet métier : " + e.Message);
            }

            return obj;
        }

        /// <summary>
        /// Convertir une liste de données de la table en liste d'objets avec le format métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<RIHN_Prod> TransformationListObjetMetier(List<List<object>> list)
        {
            List<RIHN_Prod> listMetier = new List<RIHN_Prod>();
            try
            {
                // Any row that fails to map stops the whole load, with its error wrapped twice.
                foreach (var tableauDonnee in list)
                {
                    listMetier.Add(TransformationEnObjetMetier(tableauDonnee));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la trasformation de la liste de données en objet métier : " + e.Message);
            }
            return listMetier;
        }

        /// <summary>
        /// Convertir les données de la table en objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount obj = new PeriodeCount();
            try
            {
                int champ = 0;
                // The positions follow SQL_SELECT_PERIODE_COUNT: annee, periode, then the count.
                obj.Annee = Convert.ToString(donnees[champ++]);
                obj.Periode = Convert.ToString(donnees[champ++]);
                obj.Count = Convert.ToInt32(donnees[champ++]);
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la trasformation de la donnée en objet métier PeriodeCount : " + e.Message);
            }

            return obj;
        }

        /// <summary>
        /// Convertir une liste de données de la table en liste d'objets avec le format métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> listMetier = new List<PeriodeCount>();
            try
            {
                foreach (var tableauDonnee in list)
                {
                    listMetier.Add(TransformationEnPeriodeCount(tableauDonnee));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la trasformation de la liste de données en objet métier PeriodeCount : " + e.Message);
            }
            return listMetier;
        }
        #endregion Connexion

        #region Export
        /// <summary>
        /// Writes one fixed-width line per row of the given period and year, then returns the
        /// number of rows written.
        /// </summary>
        public int Exporter(string exportFile, string periode, string annee)
        {
            try
            {
                var liste = ChargerListeParPeriode(periode, annee);
                // Takes the character after "1" in the current culture's text for 1.5, which is
                // the decimal separator, for example "," under a French culture and "." under an
                // invariant one.
                var _SepDecimalRIHN = (1.5).ToString().Substring(1, 1);
                // The false argument overwrites any existing file.
                using (var sw = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder stg = new System.Text.StringBuilder();
                    foreach (var item in liste)
                    {
                        // Periode is left-padded with zeros to 2 characters ("3" becomes "03") and
                        // IdentBenef with spaces to 9. Finess, TypeFichier, Annee and CodeActe are
                        // written as stored, so their width depends on the stored values, and
                        // longer values are never cut.
                        stg.Clear();
                        // Finess geographique
                        stg.Append(item.Finess);

                        //Type fichier 
                        stg.Append(item.TypeFichier);

                        //Année 
                        stg.Append(item.Annee);

                        //Mois
                        stg.Append(item.Periode.PadLeft(2, '0'));

                        //Identifiant benef normal
                        stg.Append(item.IdentBenef.PadLeft(9, ' '));

                        //Code Acte
                        stg.Append(item.CodeActe);

                        //Code NB Acte réalisé
                        int entier = 0;
                        // An unparseable count writes 0, and the result is right-aligned in 10
                        // characters, so "42" becomes "        42".
                        int.TryParse(item.NbActeReal, out entier);
                        stg.Append(entier.ToString().PadLeft(10, ' '));

                        //Code NB Acte facturé
                        int.TryParse(item.NbActeFact, out entier);
                        stg.Append(entier.ToString().PadLeft(10, ' '));

                        //Montant facturé
                        decimal montant = 0;
                        // Commas are swapped for the culture's separator before parsing, so "12,5"
                        // parses under either culture. A failed parse leaves 0 and writes
                        // "0000000000".
                        decimal.TryParse(item.MntFact.Replace(",", _SepDecimalRIHN), out montant);
                        // The amount is written in hundredths with zero padding: 12.5 gives 1250
                        // and then "0000001250". Convert.ToInt32 rounds halves to even, so 12.345
                        // gives 1234.5 and then 1234.
                        stg.Append(Convert.ToInt32(montant * 100).ToString().PadLeft(10, '0'));

                        // Each line ends with the platform newline.
                        sw.WriteLine(stg.ToString());
                    }
                }
                // This is the number of rows loaded for the period, which is also the number of
                // lines written.
                return liste.Count();
            }
            catch (Exception exp)
            {
                throw new Exception($"Erreur lors de l'exportation du fichier RIHN" + exp.Message);
            }
        }
        #endregion Export
    }
}
