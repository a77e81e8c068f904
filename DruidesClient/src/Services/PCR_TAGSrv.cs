/*
 * Manages the PCR_TAG records in the local database: loading them all, by year and period, or as
 * per-period counts; saving; deleting; copying one period into the current one; and exporting a
 * period to a fixed-width text file. Every read and write goes through BaseDruides. Rows come back
 * as positional lists of objects, which the private Transformation methods map by index, so the
 * column order of each SELECT must match the order those methods read. Saving picks INSERT or
 * UPDATE from the record's Id, using statements built from the shared field list in Constantes.
 * The class also supplies the code lists that the two Filtrer methods offer to callers.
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
using System.Windows.Forms;

namespace DruidesClient.Services
{
    public class PCR_TAGSrv
    {
        #region "Attributs privés"

        /// <summary>
        /// Passing false suppresses the byte order mark, so the file written by Exporter starts
        /// directly with the first record's data.
        /// </summary>
        private Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);

        /// <summary>
        /// The nine columns are listed in the exact order TransformationEnObjetMetier reads them by
        /// index (Id at 0, NbActesReal at 8); reordering them here without changing that method
        /// misassigns fields.
        /// </summary>
        private string SQL_SELECT_TOTAL = ""
              + " SELECT ID"
              + " , Finess"
              + " , TypeFichier"
              + " , Annee"
              + " , Periode"
              + " , TypeTest"
              + " , CodeActe"
              + " , PeriodeExec"
              + " , NbActesReal"
              + " FROM PCR_TAG"
              ;

        /// <summary>
        /// ChargerListeParPeriode adds periode first and annee second, which matches the order of
        /// the two ? placeholders here. The ORDER BY also fixes the line order of the file written
        /// by Exporter.
        /// </summary>
        private string SQL_SELECT_PAR_PERIODE = ""
              + " SELECT ID"
              + " , Finess"
              + " , TypeFichier"
              + " , Annee"
              + " , Periode"
              + " , TypeTest"
              + " , CodeActe"
              + " , PeriodeExec"
              + " , NbActesReal"
              + " FROM PCR_TAG"
              + " WHERE Periode = ? AND Annee = ?"
              + " ORDER BY TypeTest, CodeActe, ID"
              ;

        /// <summary>
        /// Newest year first, then newest period within a year; TransformationEnPeriodeCount reads
        /// Annee, Periode and the count at indexes 0, 1 and 2.
        /// </summary>
        private string SQL_SELECT_PERIODE_COUNT = ""
              + " SELECT Annee"
              + " , Periode"
              + " , Count(*) as count"
              + " FROM PCR_TAG"
              + " GROUP BY Annee, Periode"
              + " ORDER BY Annee DESC, Periode DESC"
              ;


        private string SQL_INSERT = ""
                    + " INSERT INTO PCR_TAG"
                    + "( " + Constantes.SQL_CHAMPS_ENREG_PCR_TAG_INSERT + " )"
                    + " VALUES(@"
                    + Constantes.SQL_CHAMPS_ENREG_PCR_TAG_INSERT.Replace(",", ",@")
                    + ")"
                    ;


        /// <summary>
        /// Placeholder only; the constructor replaces it with the full statement built from the
        /// same field list as SQL_INSERT.
        /// </summary>
        private string SQL_UPDATE = ""
            + " UPDATE PCR_TAG SET "
            ;

        #endregion

        #region "Attributs public"

        public string[] ItemsTypeTestDgf = new string[] { "AG", "FV", "PC" };
        public string[] ItemsTypeTestOqn = new string[] { "FV" };

        /// <summary>
        /// Base list of 27 act codes, shared by both tracking types in
        /// FiltrerCodesActe_Modificateur.
        /// </summary>
        public List<string> ItemsCodeActe_PCR_TAG_1 = new List<string>
        {
            "DROA001",
            "DROA002",
            "DROA003",
            "DROC001",
            "DROC002",
            "DROC003",
            "DROC004",
            "DROC005",
            "DROC006",
            "DROC010",
            "DROC011",
            "DROC012",
            "DROC013",
            "DROC014",
            "DROC020",
            "DROC021",
            "DROC022",
            "DROE001",
            "DROE002",
            "DROE003",
            "DROE004",
            "DROE005",
            "DROM001",
            "DROM002",
            "DROM003",
            "DROM004",
            "DROV001",
        };

        /// <summary>
        /// Added to the base list only for test types that start with
        /// Constantes.DRUGS_TRACKING_DEVICE.
        /// </summary>
        public List<string> ItemsCodeActe_PCR_Plus = new List<string>
        {
            "DRQF001",
            "DRQF002",
            "DRQF003",
            "DRQF004",
        };
        /// <summary>
        /// Added to the base list only for test types that start with Constantes.TOXICO_TAG_PLUS.
        /// </summary>
        public List<string> ItemsCodeActe_TAG_Plus = new List<string>
        {
            "DROA006"
        };
        public List<string> ItemsCodeActe_NA = new List<string>
        {
            "N/A"
        };


        #endregion

        #region "Méthodes Public"

        /// <summary>
        /// Builds the act codes allowed for a test type by matching its prefix, and the first
        /// prefix that matches wins. For example, a DRUGS_TRACKING_DEVICE type gives 27 + 4 = 31
        /// codes and a TOXICO_TAG_PLUS type gives 27 + 1 = 28. A type matching none of the prefixes
        /// gives an empty list, and a null typeTest throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> FiltrerCodesActe_Modificateur(string typeTest)
        {
            List<string> list = new List<string>();

            if (typeTest.StartsWith(Constantes.DRUGS_TRACKING_DEVICE))
            {
                list.AddRange(ItemsCodeActe_PCR_TAG_1);
                list.AddRange(ItemsCodeActe_PCR_Plus);

            }
            else if (typeTest.StartsWith(Constantes.TOXICO_TAG_PLUS))
            {
                list.AddRange(ItemsCodeActe_PCR_TAG_1);
                list.AddRange(ItemsCodeActe_TAG_Plus);
            }
            else if (typeTest.StartsWith(Constantes.NO_TRACKING))
            {
                // Returns the field itself rather than a new list, so a caller that modifies the
                // result also changes ItemsCodeActe_NA for later calls.
                return ItemsCodeActe_NA;
            }

            return list;
        }


        /// <summary>
        /// Picks the execution-period choice from the first three characters of the act code. For
        /// "N/A" the prefix is "N/A", which gives the 90-day constant; for "DROA001" it is "DRO",
        /// which gives the 180-day constant. An empty string also gives the 180-day constant.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> FiltrerPeriodeExec(string codeActePlusModif)
        {
            // Substring(0, 3) throws for strings of length 1 or 2, and a null argument throws on
            // Length; only the empty string is handled before the Substring.
            string typePeriodicite = codeActePlusModif.Length > 0 ? codeActePlusModif.Substring(0, 3) : "";

            List<string> list = new List<string>();
            if (typePeriodicite == "N/A")
            {
                list.Add(Constantes.periodeExecutionMoins90Jours);
            }
            else
            {
                list.Add(Constantes.periodeExecutionMoins180Jours);
            }
            return list;
        }

        /// <summary>
        /// aregrement : création de l'objet
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PCR_TAGSrv()
        {
            // Resets the statement before appending, so it is built from scratch each time an
            // instance is created.
            SQL_UPDATE = " UPDATE PCR_TAG SET ";
            foreach (string item in Constantes.SQL_CHAMPS_ENREG_PCR_TAG_INSERT.Split(','))
            {
                SQL_UPDATE = SQL_UPDATE + item + " = @" + item + ",";
            }
            // For a field list "A,B" the loop builds " UPDATE PCR_TAG SET A = @A,B = @B," and
            // TrimEnd removes the last comma before the key condition is added. Enregistrer must
            // therefore also supply an ID parameter for updates.
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE ID = @ID";
        }

        /// <summary>
        /// data : Récupération de tous les enregistrements
        /// </summary>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<PCR_TAG> ChargerListe()
        {
            // Reads the whole table with no ordering clause.
            List<PCR_TAG> list = null;
            try
            {
                // Creates the table when needed before the select, so the first read on a new
                // database returns an empty list instead of failing; the boolean result is not
                // checked here.
                BaseDruides.CreationNouvelleTable(Constantes.SQL_CREATION_PCR_TAG);
                list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception x)
            {
                // Only the original message is kept: the new exception has no InnerException, so
                // the original type and stack trace are lost for every read failure.
                throw new Exception(MessageErreur.ERR_LECTURE_TABLE + x.Message);
            }

            return list;
        }


        /// <summary>
        /// data : Récupération de tous les enregistrements associés à une période donnée
        /// </summary>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<PCR_TAG> ChargerListeParPeriode(string periode, string annee)
        {
            List<PCR_TAG> list = null;
            try
            {

                BaseDruides.CreationNouvelleTable(Constantes.SQL_CREATION_PCR_TAG);

                // The FormatFichier here only carries the query parameters: a name, two numeric
                // arguments, a type and a value for each one.
                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat(Constantes.GENERIC_ANNEE, 0, 2, DbType.String, periode, null));
                format.ChampsFormat.Add(new ChampFormat(Constantes.GENERIC_PERIODE, 0, 4, DbType.String, annee, null));

                list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, format));

            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_LECTURE_TABLE + x.Message);
            }

            return list;
        }



        /// <summary>
        /// data : Récupération du nombre d'enregistrements par année et période
        /// </summary>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<PeriodeCount> ChargerCountParPeriode()

        {
            // This initial empty list is replaced by the result of the conversion; a failure
            // throws instead of returning it.
            List<PeriodeCount> list = new List<PeriodeCount>();
            try
            {

                BaseDruides.CreationNouvelleTable(Constantes.SQL_CREATION_PCR_TAG);

                list = TransformationListPeriodeCount(BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));

            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_LECTURE_TABLE + x.Message);
            }

            return list;
        }


        /// <summary>
        /// data : Retourner la séquence maximale
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long DerniereSequence()
        {
            // Unlike the read methods, this does not create the table first. The unboxing cast
            // works only if the scalar is a boxed long; a null or any other boxed type makes it
            // throw.
            return (long)BaseDruides.SelectionScalar(Constantes.SQL_SELECT_MAX + Constantes.GENERIC_ID + " FROM " + Constantes.TABLE_PCR_TAG);
        }

        /// <summary>
        /// data : Création ou enregistrement en base de données
        /// </summary>
        /// <param name="obj"></param>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Enregistrer(PCR_TAG obj)
        {
            // Inserts when obj.Id is -1 and otherwise updates the row with that Id; any failure is
            // rethrown with the ERR_ENREGISTRER prefix.
            try
            {
                // Unlike the read methods, saving stops with an error if the table creation call
                // reports failure.
                CreationTable();

                FormatFichier FormatSQL = new FormatFichier();

                string requete = "";
                if (obj.Id == -1)
                {
                    requete = SQL_INSERT;
                }
                else
                {
                    requete = SQL_UPDATE;

                    // Only updates get the ID parameter, which the WHERE ID = @ID condition built
                    // in the constructor needs. It is added before the data fields.
                    FormatSQL.ChampsFormat.Add(new ChampFormat(Constantes.NOM_CHAMP_PCR_TAG_ID, 0, 0, DbType.Int64, obj.Id));
                }
                // Ajout des champs
                foreach (string item in Constantes.SQL_CHAMPS_ENREG_PCR_TAG_INSERT.Split(','))
                {
                    // One parameter per name in the same field list used to build SQL_INSERT and
                    // SQL_UPDATE, so parameter names always match the statement's @ names. Dates
                    // are formatted with FORMAT_DATE_SORTIE_EN_BD.
                    FormatSQL.ChampsFormat.Add((ChampFormat)BaseDruides.CreerChampFormat(item, Constantes.FORMAT_DATE_SORTIE_EN_BD, obj));
                }




                // A false result from Insertion is turned into an exception that carries the
                // statement text; it is then wrapped again by the catch below.
                if (!(BaseDruides.Insertion(requete, FormatSQL)))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }

            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_ENREGISTRER + x.Message);
            }
        }


        /// <summary>
        /// data : Supprimer un enregistrement par sa clé primaire
        /// </summary>
        /// <param name="id"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist, nothing is deleted and no error is raised.
                if (BaseDruides.VerificationTableExist(Constantes.TABLE_PCR_TAG))
                {
                    FormatFichier FormatSQL = new FormatFichier();

                    // Ajout des champs
                    FormatSQL.ChampsFormat.Add(new ChampFormat(Constantes.NOM_CHAMP_PCR_TAG_ID, 0, 0, DbType.Int32, id));

                    if (!(BaseDruides.ExecuterRequete(Constantes.SQL_DELETE_PCR_TAG_ID, FormatSQL)))
                    {
                        // The message of this exception is the DELETE statement text, which the
                        // catch then prefixes with ERR_SUPPRIMER_BD.
                        throw new Exception(Constantes.SQL_DELETE_PCR_TAG_ID);
                    }
                }
            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_SUPPRIMER_BD + x.Message);
            }
        }

        /// <summary>
        /// data : Supprimer les enregistrements par année + periode
        /// </summary>
        /// <param name="periode"></param>
        /// <param name="annee"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                // As in SupprimerParId, a missing table makes this a silent no-op.
                if (BaseDruides.VerificationTableExist(Constantes.TABLE_PCR_TAG))
                {
                    FormatFichier FormatSQL = new FormatFichier();

                    // Ajout des champs
                    FormatSQL.ChampsFormat.Add(new ChampFormat(Constantes.GENERIC_ANNEE, 0, 0, DbType.String, annee));
                    // Annee is added before Periode; the parameters go into the delete statement
                    // in this order.
                    FormatSQL.ChampsFormat.Add(new ChampFormat(Constantes.GENERIC_PERIODE, 0, 0, DbType.String, periode));

                    if (!(BaseDruides.ExecuterRequete(Constantes.SQL_DELETE_PCR_TAG_PERIODE, FormatSQL)))
                    {
                        throw new Exception(Constantes.SQL_DELETE_PCR_TAG_ID);
                    }
                }
            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_SUPPRIMER_BD + x.Message);
            }
        }



        /// <summary>
        /// data : Dupliquer les enregistrements d'une année/période vers l'année/période courante
        /// </summary>
        /// <param name="periodeDest"></param>
        /// <param name="anneeDest"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {

            // Copies the records of the given year/period into the current DruidesInfos
            // year/period, replacing what was there. The steps are not all-or-nothing: if a save
            // fails partway, the current period's old records are already deleted and only some
            // copies exist.
            try
            {
                // One object is reused for every row. Each field is reassigned before each
                // Enregistrer call, so only the values present at that call are saved.
                PCR_TAG item_dest = new PCR_TAG();

                // The source is loaded before the delete, so when the source is the current period
                // itself its rows are already held in memory and are written back with new Ids.
                var source = ChargerListeParPeriode(periodeDest, anneeDest);

                // Supprimer les tags présents sur l'année/période courante (si déjà présents)
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);

                // Recopier les tags de la période source (en les associant à l'année/période courante)
                foreach (var item in source)
                {
                    // Setting Id to -1 makes Enregistrer use SQL_INSERT, so every copy becomes a
                    // new row instead of updating the source row.
                    item_dest.Id = -1; // Préparer pour l'insert
                    item_dest.Finess = item.Finess;
                    item_dest.TypeFichier = item.TypeFichier;
                    item_dest.Periode = DruidesInfos.Periode;
                    item_dest.Annee = DruidesInfos.Annee;
                    item_dest.TypeTest = item.TypeTest;
                    item_dest.CodeActe = item.CodeActe;
                    item_dest.PeriodeExec = item.PeriodeExec;
                    item_dest.NbActesReal = item.NbActesReal;
                    Enregistrer(item_dest);
                }
            }
            catch (Exception x)
            {
                // Errors from loading and saving are also reported with the ERR_SUPPRIMER_BD
                // prefix.
                throw new Exception(MessageErreur.ERR_SUPPRIMER_BD + x.Message);
            }
        }

        #endregion

        #region "Méthodes private"


        /// <summary>
        /// aregrement : Création de la table
        /// </summary>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreationTable()
        {
            // Used only by Enregistrer; the read methods call CreationNouvelleTable directly and
            // ignore its result.
            try
            {
                // A chaque fois on initialise la table car il se peut que la personne dans une même session modifie la table dbf à partir de dbfview par exemple
                // de ce fait il serrait possible de récupérer la modification à condition que la fenêtre reste ouverte durant toute l'opération
                if (!BaseDruides.CreationNouvelleTable(Constantes.SQL_CREATION_PCR_TAG))
                {
                    // A false result is rethrown, and the catch below prefixes it again, so the
                    // final message carries both the ERR_CREATION_NOUVEAU_TABLE and
                    // ERR_CREATION_TABLE texts.
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, Constantes.TABLE_PCR_TAG));
                }
            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_CREATION_NOUVEAU_TABLE + x.Message);
            }
        }

        /// <summary>
        /// donnees : Affectation à l'objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PCR_TAG TransformationEnObjetMetier(List<object> donnees)
        {
            PCR_TAG objet = new PCR_TAG();

            try
            {
                // Fields are read by a running index in the order of the SELECT column lists. A
                // row with fewer than nine values throws ArgumentOutOfRangeException, which is
                // wrapped with ERR_TRANSFORM_LIST_OBJET.
                int index = 0;

                // Convert.ToInt64 throws on DBNull, so a row without an ID fails. The
                // Convert.ToString calls below turn null into an empty string.
                objet.Id = Convert.ToInt64(donnees[index++]);
                objet.Finess = Convert.ToString(donnees[index++]);
                objet.TypeFichier = Convert.ToString(donnees[index++]);
                objet.Annee = Convert.ToString(donnees[index++]);
                objet.Periode = Convert.ToString(donnees[index++]);
                objet.TypeTest = Convert.ToString(donnees[index++]);
                objet.CodeActe = Convert.ToString(donnees[index++]);
                objet.PeriodeExec = Convert.ToString(donnees[index++]);
                objet.NbActesReal = Convert.ToString(donnees[index++]);
            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_TRANSFORM_LIST_OBJET + x.Message);
            }
            return objet;

        }

        /// <summary>
        /// list : Lecture en masse dans la table d'enregistrements
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<PCR_TAG> TransformationListObjetMetier(List<List<object>> list)
        {
            List<PCR_TAG> donnees = new List<PCR_TAG>();
            try
            {
                // A single row that fails to convert aborts the whole list, and its message then
                // carries both the ERR_TRANSFORM_OBJET and ERR_TRANSFORM_LIST_OBJET prefixes.
                foreach (List<object> l in list)
                {
                    donnees.Add(TransformationEnObjetMetier(l));
                }

            }
            catch (Exception x)
            {
                throw new Exception(MessageErreur.ERR_TRANSFORM_OBJET + x.Message);
            }

            return donnees;
        }

        /*-----------------------------KPeriodeCount-----------------------------------*/

        /// <summary>
        /// donnees : Affectation à l'objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            var objet = new PeriodeCount();

            try
            {
                int index = 0;

                objet.Annee = Convert.ToString(donnees[index++]);
                objet.Periode = Convert.ToString(donnees[index++]);
                // Convert.ToInt32 accepts the count whether the provider returns it as int or
                // long, but throws OverflowException above int.MaxValue.
                objet.Count = Convert.ToInt32(donnees[index++]);
            }
            catch (Exception x)
            {
                throw new Exception("PeriodeCount, Erreur TransformationEnObjetMetier : " + x.Message);
            }
            return objet;

        }


        /// <summary>
        /// list : Lecture en masse dans la table d'enregistrements
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> donnees = new List<PeriodeCount>();
            try
            {
                // As with TransformationListObjetMetier, a single bad row discards the whole
                // result.
                foreach (List<object> l in list)
                {
                    donnees.Add(TransformationEnPeriodeCount(l));
                }

            }
            catch (Exception x)
            {
                throw new Exception("PeriodeCount, Erreur TransformationListObjetMetier : " + x.Message);
            }

            return donnees;
        }

        /// <summary>
        /// Méthode pour exporter les PCR_TAG dans un fichier texte 
        /// </summary>
        /// <param name="exportFile"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Exporter(string exportFile, string periode, string annee)
        {
            // Writes one fixed-width line per record of the period and returns how many lines were
            // written. The file is overwritten (append: false), so a period with no records leaves
            // an empty file.
            try
            {
                List<PCR_TAG> liste = ChargerListeParPeriode(periode, annee);


                using (var writer = new StreamWriter(exportFile, append: false, utf8WithoutBom))
                {
                    var line = new StringBuilder();

                    foreach (var item in liste)
                    {
                        line.Clear();
                        // Finess, TypeFichier and TypeTest are written exactly as stored, with no
                        // padding, so the column positions hold only if those stored values always
                        // have the same length.
                        line.Append(item.Finess);
                        line.Append(item.TypeFichier);
                        line.Append(item.TypeTest);
                        // The code is padded to 7 characters: "N/A" becomes "N/A" followed by four
                        // spaces, and a longer code is written whole, which shifts the rest of the
                        // line.
                        line.Append(item.CodeActe.PadRight(7, ' '));
                        line.Append(item.PeriodeExec);
                        int nb = 0;
                        // A value that is not numeric, such as an empty string, fails TryParse and
                        // is written as 0 instead of stopping the export.
                        int.TryParse(item.NbActesReal, out nb);
                        // Right-aligned in 10 characters, so 12 becomes eight spaces followed by
                        // "12".
                        line.Append(nb.ToString().PadLeft(10, ' '));
                        writer.WriteLine(line.ToString());
                    }

                }

                return liste.Count();
            }
            catch (Exception x)
            {
                // This message also wraps errors raised while loading the period, not only errors
                // writing the file.
                throw new Exception("Probleme d'écriture dans le répertoire " + x.Message);
            }

        }

        #endregion

    }
}
