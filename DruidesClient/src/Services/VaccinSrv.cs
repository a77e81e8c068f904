/*
 * Stores, reads, deletes, copies and exports vaccination count rows in the Druides local database,
 * with all SQL text and error prefixes taken from `DruidesResources`. The constructor assembles
 * the insert and update statements once from the same comma-separated column list,
 * `LibelleVaccinUpdate`, that `Enregistrer` later uses to build its parameters, so statement
 * placeholders and parameters stay aligned. Database rows come back as lists of objects and are
 * mapped by column position into `Vaccin` or `PeriodeCount` objects. Every public operation
 * catches any exception and rethrows a new one whose message is a resource prefix followed by the
 * inner message, so nested calls stack their prefixes.
 */
using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Policy;
using System.Text;
using DruidesClient.Metier;
using System.IO;

namespace DruidesClient.Services
{
    public class VaccinSrv
    {
        /// <summary>
        /// Encoding for `Exporter`, built with `false` so no byte order mark is written and the
        /// export file starts directly with the first record.
        /// </summary>
        System.Text.Encoding utf8WithoutBom = null;

        /// <summary>
        /// _SELECT_TOTAL : chaine pour le SELECT SQL (paramétrable) sur la table {SQL_TABLE}
        /// </summary>
        string SQL_SELECT_TOTAL;
        /// <summary>
        /// Query used with period and year parameters by `ChargerListeParPeriode`, and therefore
        /// also by `DupliquerParAnnePeriode` and `Exporter`.
        /// </summary>
        string SQL_SELECT_PAR_PERIODE;
        string SQL_SELECT_PERIODE_COUNT;
        /// <summary>
        /// Built in the constructor from the resource column list. `Enregistrer` uses it whenever a
        /// record's `Id` is -1.
        /// </summary>
        string SQL_INSERT;
        /// <summary>
        /// SET and WHERE fragment built in the constructor, used by `Enregistrer` for any record
        /// whose `Id` is not -1.
        /// </summary>
        string SQL_UPDATE;

        /// <summary>
        /// Fixed list of prestation type codes exposed to callers, several of them in pairs that
        /// differ only by a final C or N.
        /// </summary>
        public string[] ItemsTypePresta;
        /// <summary>
        /// Holds a single period code, exposed to callers alongside the type codes.
        /// </summary>
        public string[] ItemsPeriodePresta;

        /// <summary>
        /// Initialisation d'une instance du service métier au format.
        /// </summary>
        public VaccinSrv()
        {
            utf8WithoutBom = new System.Text.UTF8Encoding(false);

            SQL_SELECT_TOTAL = DruidesResources.LibelleVaccinSelectTotal;
            SQL_SELECT_PAR_PERIODE = DruidesResources.LibelleVaccinSelectParPeriod;
            SQL_SELECT_PERIODE_COUNT = DruidesResources.LibelleVaccinSelectPeriodeCount;
            // Wraps the shared column list between the insert prefix and suffix, with each comma
            // replaced by the insert separator. This keeps the insert statement in the same column
            // order as the parameters added in `Enregistrer`.
            SQL_INSERT = DruidesResources.LibelleVaccinInsert + DruidesResources.LibelleVaccinUpdate.Replace(",", DruidesResources.LibelleVaccinInsertSeparateur) + DruidesResources.LibelleVaccinInsertFin;

            ItemsTypePresta = new string[] {
                "74200",
                "74205",
                "74207",
                "74210",
                "74215",
                "74220",
                "74225",
                "74231",
                "74237C",
                "74237N",
                "74241C",
                "74241N",
                "74246C",
                "74246N",
                "74248",
                "74251C",
                "74251N",
                "74253C",
                "74253N",
                "74255C",
                "74255N",
                "74261C",
                "74261N",
                "74263C",
                "74263N",
                "74265C",
                "74265N",
                "74267C",
                "74267N",
                "74269C",
                "74269N",
                "74271C",
                "74271N",
                "74273C",
                "74273N",
                "74281C",
                "74281N",
                "74283C",
                "74283N",
                "74285C",
                "74285N",
                "74291C",
                "74291N",
                "74293C",
                "74293N",
                "74295C",
                "74295N",
                "74297C",
                "74297N",
            };

            ItemsPeriodePresta = new string[]
            { "000000" };

            // Finess and TypeFichier are always written first. Each column from the resource list
            // is then appended as name=@name.
            SQL_UPDATE = "Finess=@Finess,TypeFichier=@TypeFichier,";
            foreach (string item in DruidesResources.LibelleVaccinUpdate.Split(new char[] { ',' }))
            {
                SQL_UPDATE += $"{item}=@{item},";
            }
            // Drops the comma left by the last loop pass. If the list were "A,B", the result would
            // be "Finess=@Finess,TypeFichier=@TypeFichier,A=@A,B=@B WHERE Id=@Id".
            SQL_UPDATE = SQL_UPDATE.TrimEnd(new char[] { ',' });
            SQL_UPDATE += " WHERE Id=@Id";
        }

        /// <summary>
        /// Chargement de la liste des dossiers entier en base.
        /// </summary>
        /// <returns>liste des dossiers.</returns>
        public List<Vaccin> ChargerListe()
        {
            List<Vaccin> liste = null;
            try
            {
                // The boolean result of the table creation call is ignored here, whereas
                // `CreationTable` throws when it returns false.
                BaseDruides.CreationNouvelleTable(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_TABLE);
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception e)
            {
                // Only the inner message is kept in the new exception, so the original exception
                // type and stack trace are lost.
                throw new Exception(DruidesResources.LibelleVaccinErrChargerListe + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Chargement de la liste des dossiers pour la période en base.
        /// </summary>
        /// <param name="periode">Période des dossiers.</param>
        /// <param name="annee">Année des dossiers.</param>
        /// <returns>liste des dossiers pou rla période/année.</returns>
        public List<Vaccin> ChargerListeParPeriode(string periode, string annee)
        {
            List<Vaccin> liste = null;

            try
            {
                BaseDruides.CreationNouvelleTable(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_TABLE);

                FormatFichier format = new FormatFichier();
                // Period and year are passed as string parameters to the select.
                format.ChampsFormat.Add(new ChampFormat(DruidesResources.LibelleChampPeriode, 0, 2, DbType.String, periode));
                format.ChampsFormat.Add(new ChampFormat(DruidesResources.LibelleChampAnnee, 0, 4, DbType.String, annee));

                // If the selection returns no rows, the result is an empty list rather than null.
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, format));
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrChargerListeParPeriode + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Chargement du nombre de dossiers par période en base.
        /// 
        /// </summary>
        /// <returns>nombre de dossiers par période/année.</returns>
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            // Starts as an empty list, but the assignment in the try block replaces it with
            // whatever the transformation returns.
            List<PeriodeCount> liste = new List<PeriodeCount>();

            try
            {
                BaseDruides.CreationNouvelleTable(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_TABLE);
                liste = TransformationListPeriodeCount(BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrChargerCountParPeriode + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Recherche de la dernière séquence en base.
        /// </summary>
        /// <returns>Valeur de la dernière séquence de la table.</returns>
        public long DerniereSequence()
        {
            // The direct cast only succeeds when the scalar comes back boxed as a long. Any other
            // type, or a null result, throws, and this method does not wrap that exception.
            return (long)BaseDruides.SelectionScalar(DruidesResources.CALIBER_SQLite_INSTRUCTION_SELECT_SEQ1);
        }

        /// <summary>
        /// Enregistrement de l'objet en base.
        /// </summary>
        /// <param name="obj">Fichier à enregistrer.</param>
        public void Enregistrer(Vaccin obj)
        {
            try
            {
                // Unlike the loaders, this path throws if the table cannot be created.
                CreationTable();

                FormatFichier format = new FormatFichier();
                string sqlCmd = "";
                // -1 marks a record that is not yet in the database, so it is inserted and the
                // database assigns its key. Any other `Id` updates the existing row with that key.
                if (obj.Id == -1)
                {
                    sqlCmd = SQL_INSERT;
                }
                else
                {
                    sqlCmd = SQL_UPDATE;
                    // The Id parameter is only added for updates, because only `SQL_UPDATE` has
                    // the `WHERE Id=@Id` clause.
                    format.ChampsFormat.Add(new ChampFormat(DruidesResources.CALIBER_SQLite_DATATABLE_PARAM_IDFICHIER, 0, 0, DbType.Int64, obj.Id));
                }

                // One parameter is created per column in the shared list. `CreerChampFormat` reads
                // the matching value from `obj`, so the parameter names match the placeholders
                // built in the constructor.
                foreach (string item in DruidesResources.LibelleVaccinUpdate.Split(new char[] { ',' }))
                {
                    format.ChampsFormat.Add(BaseDruides.CreerChampFormat(item, DruidesResources.LibelleVaccinNomFormat, obj));
                }

                // A false result from `Insertion` is turned into an exception that names the
                // failing statement. This applies to updates as well as inserts.
                if (!BaseDruides.Insertion(sqlCmd, format))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, sqlCmd));
                }

            }
            catch (Exception e)
            {
                throw new Exception($"{DruidesResources.LibelleVaccinErrEnregistrer}{e.Message}");
            }
        }

        /// <summary>
        /// Supprime les dossiers selon l'id passé en paramètre.
        /// </summary>
        /// <param name="id"></param>
        public void SupprimerParId(long id)
        {
            try
            {
                // If the table does not exist, nothing is deleted and no error is raised.
                if (BaseDruides.VerificationTableExist(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_NOM_TABLE))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(DruidesResources.CALIBER_SQLite_DATATABLE_PARAM_IDFICHIER, 0, 0, DbType.Int32, id));

                    if (!BaseDruides.ExecuterRequete(DruidesResources.LibelleVaccinDeleteParId, format))
                    {
                        throw new Exception(DruidesResources.LibelleVaccinDeleteParId);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrDeleteParId + e.Message);
            }
        }

        /// <summary>
        /// Supprime tous les dossiers de la période/année passées en paramètre.
        /// </summary>
        /// <param name="periode">Période des dossiers.</param>
        /// <param name="annee">Année des dossiers.</param>
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                // Like `SupprimerParId`, this silently does nothing when the table is absent.
                if (BaseDruides.VerificationTableExist(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_NOM_TABLE))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(DruidesResources.LibelleParamAnnee, 0, 0, DbType.String, annee));
                    format.ChampsFormat.Add(new ChampFormat(DruidesResources.LibelleParamPeriode, 0, 0, DbType.String, periode));

                    if (!BaseDruides.ExecuterRequete(DruidesResources.LibelleVaccinDeleteParAnneePeriode, format))
                    {
                        throw new Exception(DruidesResources.LibelleVaccinDeleteParId);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrDeleteParAnneePeriode + e.Message);
            }
        }

        /// <summary>
        /// Duplication les dossiers pour la période de synthèse depuis les dossiers de la période source 
        /// passés en paramètre.
        /// </summary>
        /// <param name="periodeDest">Période source des dossiers à dupliquer.</param>
        /// <param name="anneeDest">Annee source des dossiers à dupliquer.</param>
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // A single `Vaccin` instance is reused for every copied row. Each pass overwrites
                // all of its fields before `Enregistrer` runs.
                Vaccin dossier = new Vaccin();

                // The source rows are loaded before the destination rows are deleted.
                var liste = ChargerListeParPeriode(periodeDest, anneeDest);
                // The rows deleted belong to the current global period and year, not to the period
                // and year passed in, so the copies replace the target period's content.
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);
                foreach (var item in liste)
                {
                    // Resetting `Id` to -1 on every pass makes `Enregistrer` insert a new row
                    // instead of updating the row it was copied from.
                    dossier.Id = -1;
                    dossier.Finess = item.Finess;
                    dossier.TypeFichier = item.TypeFichier;
                    // Only the period and year are changed. The other fields are copied from the
                    // source row as they are.
                    dossier.Periode = DruidesInfos.Periode;
                    dossier.Annee = DruidesInfos.Annee;
                    dossier.TypePresta = item.TypePresta;
                    dossier.PeriodePresta = item.PeriodePresta;
                    dossier.NbPresta = item.NbPresta;

                    // A failure partway through leaves the target period holding only the rows
                    // saved so far, because the delete has already run and each save is a separate
                    // call.
                    Enregistrer(dossier);
                }

            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrDupliquer + e.Message);
            }
        }

        #region "procedures privees"
        /// <summary>
        /// Creation de la table
        /// </summary>
        private void CreationTable()
        {
            try
            {
                // A false result becomes an exception naming the table, which the catch below then
                // prefixes again.
                if (!BaseDruides.CreationNouvelleTable(DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, DruidesClient.Metier.DruidesConstantes.KHS_VACCIN_NOM_TABLE));
                }
            }
            catch (Exception e)
            {
                throw new Exception($"{DruidesResources.LibelleVaccinErrCreationTable}{e.Message}");
            }
        }

        /// <summary>
        /// Tranformation des informations en objet métier
        /// </summary>
        /// <param name="donnees">Donnees formattées en lit string pour l'objet</param>
        /// <returns>Objet Vaccin</returns>
        private Vaccin TransformationEnObjetMetier(List<object> donnees)
        {
            Vaccin obj = new Vaccin();
            try
            {
                int indice = 0;
                // Columns are read strictly by position: Id, Finess, TypeFichier, Annee, Periode,
                // TypePresta, PeriodePresta, NbPresta. A row with fewer than eight values throws
                // an index error, which is wrapped with the transformation prefix.
                obj.Id = Convert.ToInt64(donnees[indice++]);
                obj.Finess = Convert.ToString(donnees[indice++]);
                obj.TypeFichier = Convert.ToString(donnees[indice++]);
                obj.Annee = Convert.ToString(donnees[indice++]);
                obj.Periode = Convert.ToString(donnees[indice++]);
                obj.TypePresta = Convert.ToString(donnees[indice++]);
                obj.PeriodePresta = Convert.ToString(donnees[indice++]);
                // NbPresta is kept as text here. It is only parsed as a number in `Exporter`.
                obj.NbPresta = Convert.ToString(donnees[indice++]);
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrTransfoObj + e.Message);
            }

            return obj;
        }

        /// <summary>
        /// Tranformation d'une information en liste d'objet métier.
        /// </summary>
        /// <param name="list">Liste des données formattées en liste string.</param>
        /// <returns>Liste des dossiers vaccin.</returns>
        private List<Vaccin> TransformationListObjetMetier(List<List<object>> list)
        {
            List<Vaccin> liste = new List<Vaccin>();

            try
            {
                foreach (List<object> item in list)
                {
                    // A bad row aborts the whole list, and the error message stacks this method's
                    // prefix on top of the row-level prefix.
                    liste.Add(TransformationEnObjetMetier(item));
                }
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrTransfoList + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Maps a count row by position: year, then period, then an integer count. A count that
        /// cannot be converted to an integer throws, and the exception is wrapped.
        /// </summary>
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount obj = new PeriodeCount();
            try
            {
                int indice = 0;
                obj.Annee = Convert.ToString(donnees[indice++]);
                obj.Periode = Convert.ToString(donnees[indice++]);
                obj.Count = Convert.ToInt32(donnees[indice++]);
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrPeriodeCount + e.Message);
            }

            return obj;
        }
        /// <summary>
        /// Converts every count row in the same way. One failing row aborts the whole list.
        /// </summary>
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> liste = new List<PeriodeCount>();

            try
            {
                foreach (List<object> item in list)
                {
                    liste.Add(TransformationEnPeriodeCount(item));
                }
            }
            catch (Exception e)
            {
                throw new Exception(DruidesResources.LibelleVaccinErrPeriodeCountList + e.Message);
            }

            return liste;
        }

        /// <summary>
        /// Exporter le contenu de la table selon la période/année passées en paramètre vers un fichier.
        /// </summary>
        /// <param name="exportFile"></param>
        public int Exporter(string exportFile, string periode, string annee)
        {
            try
            {
                var liste = ChargerListeParPeriode(periode, annee);
                // Passing `false` overwrites any existing file at this path rather than appending
                // to it.
                using (StreamWriter writer = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (var item in liste)
                    {
                        // The builder is reused across rows and cleared for each record, so every
                        // written line holds exactly one row.
                        builder.Clear();
                        // The four text fields are concatenated with no separator, so the line
                        // layout depends on each stored value already having its expected width.
                        builder.Append(item.Finess);
                        builder.Append(item.TypeFichier);
                        builder.Append(item.TypePresta);
                        builder.Append(item.PeriodePresta);
                        int tmpValeur = 0;
                        // If NbPresta is not a valid integer, `TryParse` leaves 0, so the row is
                        // exported with a count of 0 instead of failing.
                        int.TryParse(item.NbPresta, out tmpValeur);
                        // Right-aligns the count in 10 characters, so 42 becomes eight spaces
                        // followed by "42". A value longer than 10 characters is written in full,
                        // without truncation.
                        builder.Append(tmpValeur.ToString().PadLeft(10, ' '));
                        writer.WriteLine(builder.ToString());
                    }
                }

                // Returns the number of rows loaded, which equals the number of lines written
                // whenever the loop completes.
                return liste.Count();
            }
            catch (Exception e)
            {

                throw new Exception(DruidesResources.LibelleVaccinErrExporter + e.Message);
            }
        }
        #endregion "procedures privees"
    }
}
