using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace DruidesClient.Services
{
    /// <summary>
    /// Cette classe gère les actions sur les URLs de transmission dans la base de données.
    /// </summary>
    public class TransmissionUrlSrv
    {
        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
        public TransmissionUrlSrv()
        {
            // Seeding only runs when the table already exists; on a fresh database nothing is
            // inserted here, and the table is created later by the load and save methods.
            if (BaseDruides.VerificationTableExist(NomTables.TRANSMISSION_URLS))
            {
                // A null scalar is taken as the sign that the first set of default entries is
                // missing, and only then is that set inserted.
                if (BaseDruides.SelectionScalar(SqlDruides.TrsmUrls.SELECT_COUNT_TRSMURLS) == null)
                {
                    BaseDruides.ExecuterRequete(SqlDruides.TrsmUrls.INSERT_BULK_TRSMURLS);
                }
                // The second default set is checked and inserted independently of the first, so a
                // database holding only the first set still receives this one.
                if (BaseDruides.SelectionScalar(SqlDruides.TrsmUrls.SELECT_COUNT_TRSMURLS_V5) == null)
                {
                    BaseDruides.ExecuterRequete(SqlDruides.TrsmUrls.INSERT_BULK_TRSMURLS_V5);
                }
            }
        }

        /// <summary>
        /// Récupère la liste des URLs de transmission.
        /// </summary>
        /// <returns>Retourne une liste de toutes les URLs de transmission.</returns>
        /// <exception cref="Exception">Erreur lors de la sélection</exception>
        public List<TransmissionUrl> ChargerTransmissionUrlTotal()
        {
            List<TransmissionUrl> transmissionUrls = null;

            try
            {
                // The table is created before selecting, so the select can run on a database where
                // the table did not exist yet.
                BaseDruides.CreationNouvelleTable(SqlDruides.TrsmUrls.CREATE_TABLE);

                transmissionUrls = TransformationListObjetMetier(BaseDruides.Selection(SqlDruides.TrsmUrls.SELECT_ALL_WCHISTO_TRSMURLS));
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_SELECTION + ex.Message);
            }

            return transmissionUrls;
        }

        /// <summary>
        /// Récupère la liste des URLs de transmission en fonction des paramètres spécifiés.
        /// </summary>
        /// <param name="finess">Numéro FINESS</param>
        /// <param name="annee">Année</param>
        /// <param name="periode">Période</param>
        /// <param name="champ">Champ</param>
        /// <param name="categorie">Catégorie</param>
        /// <param name="sousCategorie">Sous-catégorie</param>
        /// <returns>Retourne une liste d'URLs de transmission correspondant aux paramètres spécifiés.</returns>
        /// <exception cref="Exception">Erreur lors de la création</exception>
        public List<TransmissionUrl> ChargerTransmissionUrlByKeys(string finess, string annee, string periode, string champ, string categorie, string sousCategorie)
        {
            List<TransmissionUrl> trsmUrls = null;

            try
            {
                // The table is created first, as in the full load. The six keys below do not
                // include FinessData, so entries that differ only in that field are all returned.
                BaseDruides.CreationNouvelleTable(SqlDruides.TrsmUrls.CREATE_TABLE);

                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFiness, 0, 9, DbType.String, finess, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Annee, 0, 4, DbType.String, annee, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Periode, 0, 2, DbType.String, periode, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Formatage, 0, 3, DbType.String, champ, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Categorie, 0, 20, DbType.String, categorie, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.SousCategorie, 0, 20, DbType.String, sousCategorie, null));

                trsmUrls = TransformationListObjetMetier(BaseDruides.Selection(SqlDruides.TrsmUrls.SELECT_BY_KEYS_WCHISTO_TRSMURLS, format));
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_CREATION + ex.Message);
            }

            return trsmUrls;
        }

        /// <summary>
        /// Récupère la liste des URLs de transmission en fonction des paramètres spécifiés.
        /// </summary>
        /// <param name="finess">Numéro FINESS</param>
        /// <param name="annee">Année</param>
        /// <param name="periode">Période</param>
        /// <param name="champ">Champ</param>
        /// <param name="categorie">Catégorie</param>
        /// <param name="sousCategorie">Sous-catégorie</param>
        /// <param name="finessData">Numéro FINESS de données </param>
        /// <returns>Retourne une liste d'URLs de transmission correspondant aux paramètres spécifiés.</returns>
        /// <exception cref="Exception">Erreur lors de la création</exception>
        public List<TransmissionUrl> ChargerTransmissionUrlByKeysFinessData(string finess, string annee, string periode, string champ, string categorie, string sousCategorie, string finessData)
        {
            List<TransmissionUrl> trsmUrls = null;

            try
            {
                // Same search as the previous method, with FinessData added as a seventh key;
                // Enregistrer relies on this method to find duplicates.
                BaseDruides.CreationNouvelleTable(SqlDruides.TrsmUrls.CREATE_TABLE);

                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFiness, 0, 9, DbType.String, finess, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Annee, 0, 4, DbType.String, annee, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Periode, 0, 2, DbType.String, periode, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Formatage, 0, 3, DbType.String, champ, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Categorie, 0, 20, DbType.String, categorie, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.SousCategorie, 0, 20, DbType.String, sousCategorie, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFinessData, 0, 9, DbType.String, finessData, null));

                trsmUrls = TransformationListObjetMetier(BaseDruides.Selection(SqlDruides.TrsmUrls.SELECT_BY_KEYS_FINESSDATA_WCHISTO_TRSMURLS, format));
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_CREATION + ex.Message);
            }

            return trsmUrls;
        }

        /// <summary>
        /// Returns the last identity value generated by the database. The scalar is cast directly
        /// to long.
        /// </summary>
        public long DerniereSequence()
        {
            return (long)BaseDruides.SelectionScalar(SqlDruides.TrsmUrls.SELECT_LAST_IDENTITY);
        }

        /// <summary>
        /// Enregistre l'URL de transmission spécifiée.
        /// </summary>
        /// <param name="trsmUrl">L'URL de transmission à enregistrer.</param>
        /// <exception cref="Exception">Erreur lors de l'enregistrement</exception>
        public void Enregistrer(TransmissionUrl trsmUrl)
        {
            try
            {
                // Création table des urls de transmission
                CreationTable();

                FormatFichier format = new FormatFichier();
                string requeteDML;

                // chercher une url de transmission déjà existant dans la base
                List<TransmissionUrl> transmissionUrlExistantes = ChargerTransmissionUrlByKeysFinessData(trsmUrl.Finess, trsmUrl.Annee, trsmUrl.Periode, trsmUrl.Champ, trsmUrl.Categorie, trsmUrl.SousCategorie, trsmUrl.FinessData);

                // An entry is identified by the seven keys Finess, Annee, Periode, Champ,
                // Categorie, SousCategorie and FinessData. No match leads to an insert; any match
                // leads to an update of that entry.
                if (transmissionUrlExistantes.Count == 0)
                {
                    // Enregistrement nouvelle URL de transmission
                    requeteDML = SqlDruides.TrsmUrls.INSERT;
                }
                else
                {
                    // Modification URL de transmission existante
                    requeteDML = SqlDruides.TrsmUrls.UPDATE;
                    // The Id parameter is added only for the update and is placed before the other
                    // fields. If several entries share the same keys, only the first one returned
                    // is updated.
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Id, 0, 0, DbType.Int64, transmissionUrlExistantes.First().Id, null));
                }

                // The lengths given here are the sizes passed for each field, for example 9 for
                // FINESS numbers, 4 for the year and 2 for the period. The same values are used by
                // the search and delete methods so the keys are built identically.
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFiness, 0, 9, DbType.String, trsmUrl.Finess, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Annee, 0, 4, DbType.String, trsmUrl.Annee, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Periode, 0, 2, DbType.String, trsmUrl.Periode, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Formatage, 0, 3, DbType.String, trsmUrl.Champ, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Categorie, 0, 20, DbType.String, trsmUrl.Categorie, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.SousCategorie, 0, 20, DbType.String, trsmUrl.SousCategorie, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFinessData, 0, 9, DbType.String, trsmUrl.FinessData, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Dialyse, 0, 1, DbType.String, trsmUrl.Dialyse, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.HatUid, 0, 200, DbType.String, trsmUrl.HatUid, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Url, 0, 200, DbType.String, trsmUrl.Url, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.MsgInventaireTrans, 0, 800, DbType.String, trsmUrl.MsgInventaireTrans, null));
                format.ChampsFormat.Add(new ChampFormat(ChampsFormat.DateHeureGene, 0, 20, DbType.String, trsmUrl.DateHeureGene, null));

                // Both the insert and the update go through Insertion; a false result is turned
                // into an exception that names the query.
                if (!BaseDruides.Insertion(requeteDML, format))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requeteDML));
                }
            }
            catch (Exception e)
            {
                // The message and stack trace are shown to the user before the error is wrapped
                // and rethrown, so callers still receive the exception after the dialog closes.
                MessageBox.Show(e.Message + "\n" + e.StackTrace);
                throw new Exception(MessageErreur.ERR_UPDATE_TABLE + e.Message);
            }
        }

        /// <summary>
        /// Met à jour les URL de transmission en fonction des paramètres spécifiés.
        /// </summary>
        /// <param name="finess">Numéro FINESS</param>
        /// <param name="annee">Année</param>
        /// <param name="periode">Période</param>
        /// <param name="champ">Champ</param>
        /// <param name="categorie">Catégorie</param>
        /// <param name="sousCategorie">Sous-catégorie</param>
        /// <param name="msginventaire">Message d'inventaire</param>
        /// <param name="dateheuregene">Date et heure de génération</param>
        /// <exception cref="Exception">Erreur lors de la mise à jour</exception>
        public void UpdateMsgInventTransmissionUrlByKeys(string finess, string annee, string periode, string champ, string categorie, string sousCategorie, string finessdata, string msginventaire, string dateheuregene)
        {
            // Updates only the inventory message and generation time of the entry matching the
            // seven keys. When the table does not exist, the method returns without doing anything
            // and without raising an error.
            try
            {
                if (BaseDruides.VerificationTableExist(NomTables.TRANSMISSION_URLS))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFiness, 0, 9, DbType.String, finess, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Annee, 0, 4, DbType.String, annee, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Periode, 0, 2, DbType.String, periode, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Formatage, 0, 3, DbType.String, champ, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Categorie, 0, 20, DbType.String, categorie, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.SousCategorie, 0, 20, DbType.String, sousCategorie, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.MsgInventaireTrans, 0, 800, DbType.String, msginventaire, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.DateHeureGene, 0, 20, DbType.String, dateheuregene, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFinessData, 0, 9, DbType.String, finessdata, null));

                    // A false result from the query is raised as an error whose message is the
                    // query text, which is then wrapped with the modification error prefix.
                    if (!BaseDruides.ExecuterRequete(SqlDruides.TrsmUrls.UPDATE_WCHISTO_TRSMURLS, format))
                    {
                        throw new Exception(SqlDruides.TrsmUrls.UPDATE_WCHISTO_TRSMURLS);
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.MODIFICATION_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Supprime l'URL de transmission ayant l'identifiant spécifié.
        /// </summary>
        /// <param name="id">L'identifiant de l'URL de transmission à supprimer.</param>
        /// <exception cref="Exception">Erreur lors de la suppression</exception>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist, there is nothing to delete and the method returns
                // without an error.
                if (BaseDruides.VerificationTableExist(NomTables.TRANSMISSION_URLS))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Id, 0, 0, DbType.Int32, id, null));

                    // The query text becomes the error message when execution reports failure.
                    if (!BaseDruides.ExecuterRequete(SqlDruides.TrsmUrls.DELETE, format))
                    {
                        throw new Exception(SqlDruides.TrsmUrls.DELETE);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.SUPPRESSION_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Supprime les URLs de transmission en fonction des paramètres spécifiés.
        /// </summary>
        /// <param name="finess">Numéro FINESS</param>
        /// <param name="annee">Année</param>
        /// <param name="periode">Période</param>
        /// <param name="champ">Champ</param>
        /// <param name="categorie">Catégorie</param>
        /// <param name="sousCategorie">Sous-catégorie</param>
        /// <exception cref="Exception">Erreur lors de la suppression</exception>
        public void SupprimerTransmissionUrlByKeys(string finess, string annee, string periode, string champ, string categorie, string sousCategorie)
        {
            // Deletes every entry matching the six keys, whatever their FinessData value.
            try
            {
                // As with the delete by id, a missing table is treated as nothing to delete.
                if (BaseDruides.VerificationTableExist(NomTables.TRANSMISSION_URLS))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.NumFiness, 0, 9, DbType.String, finess, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Annee, 0, 4, DbType.String, annee, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Periode, 0, 2, DbType.String, periode, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Formatage, 0, 3, DbType.String, champ, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.Categorie, 0, 20, DbType.String, categorie, null));
                    format.ChampsFormat.Add(new ChampFormat(ChampsFormat.SousCategorie, 0, 20, DbType.String, sousCategorie, null));

                    if (!BaseDruides.ExecuterRequete(SqlDruides.TrsmUrls.DELETE_BY_KEYS_WCHISTO_TRSMURLS, format))
                    {
                        throw new Exception(SqlDruides.TrsmUrls.DELETE_BY_KEYS_WCHISTO_TRSMURLS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.SUPPRESSION_BY_KEYS_ERROR + ex.Message);
            }
        }

        /// <summary>
        /// Crée la table des URL de transmission si elle n'existe pas déjà.
        /// </summary>
        private void CreationTable()
        {
            // Creates the table through CreationNouvelleTable; a false return is treated as a
            // failure and reported with the table name.
            try
            {
                if (!BaseDruides.CreationNouvelleTable(SqlDruides.TrsmUrls.CREATE_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, NomTables.TRANSMISSION_URLS));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_CREATION_TABLE + ex.Message);
            }
        }


        /// <summary>
        /// Transforme une liste d'objets en une instance de la classe TransmissionUrl.
        /// </summary>
        /// <param name="donnees">Liste d'objets contenant les propriétés de l'objet TransmissionUrl.</param>
        /// <returns>Une instance de TransmissionUrl.</returns>
        private TransmissionUrl TransformationEnObjetMetier(List<object> donnees)
        {
            // Maps one result row to a TransmissionUrl; any conversion or index failure is
            // rethrown with the transformation error prefix.
            TransmissionUrl trsmUrl = new TransmissionUrl();

            try
            {
                int i = 0;
                // Columns are read strictly by position, so the column order of every SELECT
                // mapped here must follow this sequence exactly: Id, Finess, Annee, Periode,
                // Champ, Categorie, SousCategorie, FinessData, Dialyse, HatUid, Url,
                // MsgInventaireTrans, DateHeureGene. Adding or moving a column in the queries
                // without changing this order shifts every later field.
                trsmUrl.Id = Convert.ToInt64(donnees[i++]);
                trsmUrl.Finess = Convert.ToString(donnees[i++]);
                trsmUrl.Annee = Convert.ToString(donnees[i++]);
                trsmUrl.Periode = Convert.ToString(donnees[i++]);
                trsmUrl.Champ = Convert.ToString(donnees[i++]);
                trsmUrl.Categorie = Convert.ToString(donnees[i++]);
                trsmUrl.SousCategorie = Convert.ToString(donnees[i++]);
                trsmUrl.FinessData = Convert.ToString(donnees[i++]);
                // Dialyse is read back through Convert.ToBoolean, so the stored value must be one
                // that conversion accepts for a bool.
                trsmUrl.Dialyse = Convert.ToBoolean(donnees[i++]);
                trsmUrl.HatUid = Convert.ToString(donnees[i++]);
                trsmUrl.Url = Convert.ToString(donnees[i++]);
                trsmUrl.MsgInventaireTrans = Convert.ToString(donnees[i++]);
                trsmUrl.DateHeureGene = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_TRANSFORMATION + ex.Message);
            }

            return trsmUrl;
        }

        /// <summary>
        /// Transforme une liste de listes d'objets en une liste d'objets métier.
        /// </summary>
        /// <param name="list">La liste de listes d'objets à transformer.</param>
        /// <returns>La liste d'objets métier.</returns>
        private List<TransmissionUrl> TransformationListObjetMetier(List<List<object>> list)
        {
            // An empty input gives an empty list rather than null, so callers such as Enregistrer
            // can test Count directly.
            List<TransmissionUrl> transmissionUrls = new List<TransmissionUrl>();

            try
            {
                // The first row that fails to convert stops the whole transformation, and no
                // partial list is returned.
                foreach (var item in list)
                {
                    transmissionUrls.Add(TransformationEnObjetMetier(item));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ErreursAppli.NOUVELLE_URL_TRANSFORMATION_LIST + ex.Message);
            }

            return transmissionUrls;
        }
    }
}
