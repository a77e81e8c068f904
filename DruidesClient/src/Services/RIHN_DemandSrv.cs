using DruidesClient.DAL;
using DruidesClient.Models;
using DruidesClient.Models.MCO.FICHSUP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using static DruidesClient.Models.DruidesInfos;

namespace DruidesClient.Services
{
    public class RIHN_DemandSrv
    {
        #region Propriétions

        public const string TYPE_FICHIER = "G60";

        public const string CODE_BENIFICIAIRE_LABO = "LABO99999";

        private Encoding utf8WithoutBom;
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_PERIODE;
        private string SQL_SELECT_PERIODE_COUNT;
        private string SQL_INSERT;
        private string SQL_UPDATE;

        public List<RefRIHN> ListeCodesRIHN;
        #endregion

        #region Constructeurs

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RIHN_DemandSrv()
        {
            utf8WithoutBom = new UTF8Encoding(false);

            SQL_SELECT_TOTAL = "SELECT Id, Finess, TypeFichier, Annee, Periode, FinessProducteur, CodeActe, " +
                                "  NbActe, MntActe " +
                                "FROM RIHN_Demand " +
                                "ORDER BY Id";

            SQL_SELECT_PAR_PERIODE = "SELECT Id, Finess, TypeFichier, Annee, Periode, FinessProducteur, CodeActe, " +
                                    "  NbActe, MntActe " +
                                    "FROM RIHN_Demand " +
                                    "WHERE Periode = :periode " +
                                    "  AND Annee = :annee " +
                                    "ORDER BY Id ";

            SQL_SELECT_PERIODE_COUNT = "SELECT Annee, Periode, COUNT(Id) " +
                                        "FROM RIHN_Demand " +
                                        "GROUP BY Annee, Periode";

            // The Replace puts ", :" between the names, giving "VALUES ( :Finess, :TypeFichier,
            // ..., :MntActe )". Each name must match a parameter that Enregistrer adds.
            SQL_INSERT = "INSERT INTO RIHN_Demand ( " +
                                "  Finess, TypeFichier, Annee, Periode, FinessProducteur, CodeActe, " +
                                "  NbActe, MntActe " +
                                ") " +
                            "VALUES ( :" +
                                "Finess,TypeFichier,Annee,Periode,FinessProducteur,CodeActe,NbActe,MntActe".Replace(",", ", :") +
                                " )";

            SQL_UPDATE = "UPDATE RIHN_Demand SET ";

            // This field list is repeated in SQL_INSERT and in Enregistrer. All three, and the
            // column lists of the SELECT statements, must change together.
            string[] champsCodesRIHN = "Finess,TypeFichier,Annee,Periode,FinessProducteur,CodeActe,NbActe,MntActe".Split(',');

            foreach (string champCodeRIHN in champsCodesRIHN)
            {
                SQL_UPDATE += champCodeRIHN + " = :" + champCodeRIHN + ",";
            }
            // Produces "Finess = :Finess, ..., MntActe = :MntActe WHERE Id = :Id". TrimEnd removes
            // the comma left by the last field.
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE Id = :Id";

            string fichierConfigListeCodesRIHN = @"ConfigMCO\cfg_RIHN.json";

            // The configuration is read with code page 1252, not UTF-8. The relative path is
            // resolved against the current working directory. A missing file, invalid JSON, or a
            // null CodeRihn, Libelle or Tarif makes the constructor throw.
            List<RihnMcoDgfRef> listCodesRihnConf =
                JsonConvert.DeserializeObject<List<RihnMcoDgfRef>>(File.ReadAllText(fichierConfigListeCodesRIHN,
                Encoding.GetEncoding(1252)));

            //On modifie le modele de liste de resultat en fonction de la requete JSON
            ListeCodesRIHN = new List<RefRIHN>();
            foreach (RihnMcoDgfRef item in listCodesRihnConf)
            {
                // Code, label and price are trimmed once here, so later lookups compare the
                // trimmed values.
                ListeCodesRIHN.Add(new RefRIHN
                {
                    CodeRihn = item.CodeRihn.Trim(),
                    LibelleActe = item.Libelle.Trim(),
                    PrixActe = item.Tarif.Trim()
                });
            }
        }
        #endregion

        #region Fonctions
        /// <summary>
        /// Chargement de la liste des RIHN_Demand depuis la BDD
        /// </summary>
        /// <returns>liste des RIHN_Demand</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<RIHN_Demand> ChargerListe()
        {
            List<RIHN_Demand> liste = null;

            try
            {
                //Création de la table si elle n'est pas encore créée.
                BaseDruides.CreationNouvelleTable(TableInfos.RIHN_Demand_table);

                //Sélection des données
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors du chargement des demandes RIHN : " + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Chargement de la liste des RIHN_Demand depuis la BDD par période
        /// </summary>
        /// <param name="periode">Période sélectionnée</param>
        /// <param name="annee">Année sélectionnée</param>
        /// <returns>liste des RIHN_Demand</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<RIHN_Demand> ChargerListeParPeriode(string periode, string annee)
        {
            List<RIHN_Demand> liste = null;

            try
            {
                //Création de la table si elle n'est pas encore créée.
                BaseDruides.CreationNouvelleTable(TableInfos.RIHN_Demand_table);

                //Passage des arguments
                FormatFichier argument = new FormatFichier();
                // The parameter names must match ":periode" and ":annee" in
                // SQL_SELECT_PAR_PERIODE.
                ChampFormat cf = new ChampFormat("periode", 0, 2, DbType.String, periode);
                argument.ChampsFormat.Add(cf);

                cf = new ChampFormat("annee", 0, 4, DbType.String, annee);
                argument.ChampsFormat.Add(cf);

                //Sélection des données
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, argument));
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors du chargement des demandes RIHN de la période : " + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Chargement de la liste des périodes en BDD
        /// </summary>
        /// <returns>liste des périodes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            List<PeriodeCount> lstPeriode = new List<PeriodeCount>();

            try
            {
                //Création de la table si elle n'est pas encore créée.
                BaseDruides.CreationNouvelleTable(TableInfos.RIHN_Demand_table);

                // Returns one entry per distinct (Annee, Periode) pair that has rows. An empty
                // table gives an empty list.
                lstPeriode = TransformationListPeriodeCount(BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors du chargement des périodes RIHN : " + e.Message);
            }

            return lstPeriode;
        }

        /// <summary>
        /// Retourne la derniere séquence
        /// </summary>
        /// <returns> Consultation de RIHN_Demand</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long DerniereSequence()
        {
            // Returns the row count plus one, so an empty table gives 1. The cast requires the
            // scalar to come back as a boxed long.
            return (long)BaseDruides.SelectionScalar("SELECT Count(Id)+1 Id FROM RIHN_Demand");
        }

        /// <summary>
        /// Permet d'enregistrer (insert, update) une consultation de proposition dans la base de données SQLITE
        /// </summary>
        /// <param name="obj">L'objet consultation de proposition à enregistrer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Enregistrer(RIHN_Demand obj)
        {
            try
            {
                CreationTable();

                FormatFichier argument = new FormatFichier();
                string sql = "";

                //Cas de modification
                if (obj.Id != ConstantesComptage.IDENTIFICATION_NOUVEL_ELT)
                {
                    sql = SQL_UPDATE;
                    ChampFormat cf = new ChampFormat(ConstantesChampRIHN.CHAMP_ID, 0, 0, DbType.Int64, obj.Id);
                    argument.ChampsFormat.Add(cf);
                }
                else
                {
                    sql = SQL_INSERT;
                }

                string[] champs = "Finess,TypeFichier,Annee,Periode,FinessProducteur,CodeActe,NbActe,MntActe".Split(',');
                foreach (string champ in champs)
                {
                    argument.ChampsFormat.Add(BaseDruides.CreerChampFormat(champ, ConstantesChampRIHN.CHAMP_ID, obj));
                }

                // A false result is turned into an exception, so callers only need to handle
                // exceptions.
                if (!BaseDruides.Insertion(sql, argument))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, sql));
                }
            }
            catch (Exception e)
            {
                // Every failure is rethrown as a plain Exception carrying only the message text.
                // The original exception type and stack trace are not kept.
                throw new Exception(MessageErreur.ERR_TRANSACTION + e.Message);
            }

        }

        /// <summary>
        /// Supprimer une consultation de proposition en fonction de l'identifiant
        /// </summary>
        /// <param name="id">L'identifiant de la consultation à supprimer</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist yet, the delete does nothing and raises no error.
                if (BaseDruides.VerificationTableExist("RIHN_Demand"))
                {
                    FormatFichier argument = new FormatFichier();

                    ChampFormat cf = new ChampFormat(ConstantesChampRIHN.CHAMP_ID, 0, 0, DbType.Int32, id);
                    argument.ChampsFormat.Add(cf);

                    string sql = "DELETE FROM RIHN_Demand WHERE Id = :Id";
                    if (!BaseDruides.ExecuterRequete(sql, argument))
                    {
                        throw new Exception(sql);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la suppression de la demande RIHN : " + e.Message);
            }
        }

        /// <summary>
        /// Supprimer des consultations de propositions en fonction de l'année et la période
        /// </summary>
        /// <param name="periode">La période</param>
        /// <param name="annee">L'année</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                // Both Annee and Periode must match, so a period is deleted for one year only.
                if (BaseDruides.VerificationTableExist("RIHN_Demand"))
                {
                    FormatFichier argument = new FormatFichier();

                    ChampFormat cf = new ChampFormat("Annee", 0, 0, DbType.String, annee);
                    argument.ChampsFormat.Add(cf);

                    cf = new ChampFormat("Periode", 0, 0, DbType.String, periode);
                    argument.ChampsFormat.Add(cf);

                    string sql = "DELETE FROM RIHN_Demand WHERE Annee = :Annee AND Periode = :Periode";
                    if (!BaseDruides.ExecuterRequete(sql, argument))
                    {
                        throw new Exception(sql);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la suppression des demandes RIHN de la période : " + e.Message);
            }
        }

        /// <summary>
        /// Duplique les enregitrements d'une période vers une autre
        /// </summary>
        /// <param name="periodeDest">Période cible</param>
        /// <param name="anneeDest">Année cible</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // A single instance is reused for every row. Every field, Id included, is
                // overwritten before each Enregistrer call, so no value carries over from the
                // previous row.
                RIHN_Demand currentRIHN_Demand = new RIHN_Demand();

                List<RIHN_Demand> source = ChargerListeParPeriode(periodeDest, anneeDest);

                //On supprime les RIHN_Demand de la période courante
                SupprimerParAnneePeriode(DruidesInfos.Periode,
                    DruidesInfos.Annee);

                //Pour chaque RIHN_Demand de la période sélectionnée
                foreach (RIHN_Demand item in source)
                {
                    //On crée un nouvel enregistrement, avec les données modifiées (période, annnée)
                    currentRIHN_Demand.Id = -1;
                    currentRIHN_Demand.Finess = item.Finess;
                    currentRIHN_Demand.TypeFichier = item.TypeFichier;
                    currentRIHN_Demand.Periode = DruidesInfos.Periode;
                    currentRIHN_Demand.Annee = DruidesInfos.Annee;
                    currentRIHN_Demand.FinessProducteur = item.FinessProducteur;

                    currentRIHN_Demand.CodeActe = item.CodeActe;
                    currentRIHN_Demand.NbActe = item.NbActe;
                    currentRIHN_Demand.MntActe = item.MntActe;

                    Enregistrer(currentRIHN_Demand);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la duplication des demandes RIHN : " + e.Message);
            }

        }
        /// <summary>
        /// Création de la table est des index si nécessaires
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreationTable()
        {
            try
            {
                // A false return from table creation is reported as a failure, unlike the read
                // methods, which ignore it.
                if (!BaseDruides.CreationNouvelleTable(TableInfos.RIHN_Demand_table))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, "RIHN_Demand"));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la création de la table RIHN_Demand : " + e.Message);
            }
        }

        /// <summary>
        /// Transforme la liste de données venant de SQLITE en un objet métier
        /// </summary>
        /// <param name="donnees">liste de données venant de SQLITE</param>
        /// <returns>Un objet métier RIHN_Demand</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private RIHN_Demand TransformationEnObjetMetier(List<object> donnees)
        {
            RIHN_Demand obj = new RIHN_Demand();

            try
            {
                int i = 0;

                // The indexes follow the column order of SQL_SELECT_TOTAL and
                // SQL_SELECT_PAR_PERIODE. Adding or moving a column in those queries shifts every
                // field read here.
                obj.Id = Convert.ToInt64(donnees[i++]);
                obj.Finess = Convert.ToString(donnees[i++]);
                obj.TypeFichier = Convert.ToString(donnees[i++]);
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                obj.FinessProducteur = Convert.ToString(donnees[i++]);

                obj.CodeActe = Convert.ToString(donnees[i++]);
                obj.NbActe = Convert.ToString(donnees[i++]);
                obj.MntActe = Convert.ToString(donnees[i++]);

            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la transformation d'une demande RIHN : " + e.Message);
            }

            return obj;
        }

        /// <summary>
        /// Transforme la liste de listes de données venant de SQLITE vers un tableau d'objet metier
        /// </summary>
        /// <param name="list">Liste de données venant de SQLITE</param>
        /// <returns>liste d'objet metier RIHN_Demand</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RIHN_Demand> TransformationListObjetMetier(List<List<object>> list)
        {
            List<RIHN_Demand> lst = new List<RIHN_Demand>();

            try
            {
                foreach (List<object> donnees in list)
                {
                    lst.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la transformation des demandes RIHN : " + e.Message);
            }

            return lst;
        }

        /// <summary>
        /// Transforme la liste de données venant de SQLITE en un objet PeriodeCount
        /// </summary>
        /// <param name="donnees">liste de données venant de SQLITE</param>
        /// <returns>Un objet PeriodeCount</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount obj = new PeriodeCount();

            try
            {
                int i = 0;

                // The order must follow SQL_SELECT_PERIODE_COUNT: Annee, Periode, COUNT(Id).
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                obj.Count = Convert.ToInt32(donnees[i++]);

            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la transformation d'une période : " + e.Message);
            }

            return obj;
        }

        /// <summary>
        /// Transforme la liste de listes de données venant de SQLITE vers une liste de PeriodeCount
        /// </summary>
        /// <param name="list">Liste de données venant de SQLITE</param>
        /// <returns>liste de PeriodeCount</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> lst = new List<PeriodeCount>();

            try
            {
                foreach (List<object> donnees in list)
                {
                    lst.Add(TransformationEnPeriodeCount(donnees));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de la transformation des périodes : " + e.Message);
            }

            return lst;
        }

        /// <summary>
        /// Writes one line per request of the given period to exportFile, overwriting it in UTF-8
        /// without BOM, and returns the number of lines written. When the period has no requests,
        /// the result is an empty file and 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Exporter(string exportFile, string periode, string annee)
        {
            List<RIHN_Demand> liste;

            try
            {
                liste = ChargerListeParPeriode(periode, annee);

                //Gere les utilisateurs avec des configs de nombre a virgule spécifique 
                //on cherche le séparateur numérique de culture system
                double dtemp = 1.5;
                // Formatting 1.5 with the current culture puts the decimal separator at index 1,
                // for example "." under en-US and "," under fr-FR. The amount is rewritten with
                // that separator so that decimal.TryParse, which uses the current culture, reads
                // it correctly.
                string ch = dtemp.ToString().Substring(1, 1);

                //Ecriture du fichier

                using (StreamWriter sw = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    foreach (RIHN_Demand obj in liste)
                    {
                        stringBuilder.Clear();
                        stringBuilder.Append(obj.Finess);
                        stringBuilder.Append(obj.TypeFichier);

                        stringBuilder.Append(obj.Annee);
                        // Only Periode is padded, so "3" is written as "03". The other text fields
                        // are appended exactly as stored, so each line is fixed-width only if the
                        // stored values already have the expected lengths.
                        stringBuilder.Append(obj.Periode.PadLeft(2, '0'));

                        stringBuilder.Append(obj.FinessProducteur);

                        stringBuilder.Append(obj.CodeActe);
                        // An empty or non-numeric NbActe gives 0, which is written as nine spaces
                        // then "0". The field is always 10 characters wide because the value is
                        // right-aligned with spaces.
                        int.TryParse(obj.NbActe, out int res);
                        stringBuilder.Append(res.ToString().PadLeft(10, ' '));

                        // A stored amount of "12,34" becomes 12.34, then 1234 hundredths, written
                        // as "0000001234". An unparsable amount leaves cout at 0. Convert.ToInt32
                        // rounds any fraction of a hundredth to the nearest even value, and throws
                        // OverflowException when cout * 100 is beyond the int range.
                        decimal.TryParse(obj.MntActe.Replace(",", ch), out decimal cout);
                        stringBuilder.Append((Convert.ToInt32(cout * 100)).ToString().PadLeft(10, '0'));

                        sw.WriteLine(stringBuilder.ToString());
                    }
                }

                return liste.Count();

            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de l'export du fichier RIHN : " + e.Message);
            }
        }

        #endregion
    }
}
