/*
 * Wraps one SQLite database file, given at construction, behind methods that create or drop
 * tables, run statements, insert rows and read results. Each method opens its own connection from
 * the stored connection string and disposes it before returning, so no connection or transaction
 * outlives a call. Field values travel in FormatFichier objects. CreerParametreSQL turns each
 * ChampsFormat entry into a named parameter and converts its raw value to the field's DbType. Bulk
 * loads read text lines and cut each one into fields, by fixed width or by ';', through
 * RecupererValeurParametreSQL. All the lines of a load go in one transaction that is either
 * committed whole or rolled back.
 */
namespace DruidesClient.DAL
{
    using DruidesClient.Models;
    using Microsoft.Data.Sqlite;
    using Microsoft.Extensions.Configuration;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    public class GestionBase
    {
        /// <summary>
        /// Built once in the constructor from the file path. Every method creates a fresh
        /// SqliteConnection from it, so the instance holds no open connection between calls.
        /// </summary>
        private string _strconnexion;
        /// <summary>
        /// The path exactly as passed to the constructor. VerificationBaseExist checks it on disk
        /// and FichierBaseEnCours exposes it.
        /// </summary>
        private string _fichierBase;

        /// <summary>
        /// Fichier de la base en cours
        /// </summary>
        public string FichierBaseEnCours
        {
            // Read-only, and the field is assigned only in the constructor, so one instance always
            // targets the same file.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _fichierBase; }
        }

        /// <summary>
        /// Static, so no instance is needed. Each read calls GetDbSecret again instead of caching
        /// the value.
        /// </summary>
        public static string DbSecret
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetDbSecret(); }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetDbSecret()
        {
            return "<DB_SECRET>";
        }

        #region "Constructeurs"

        /// <param name="fichierBase">fichier de la base Type.sqlite3 chargé</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GestionBase(string fichierBase)
        {
            _strconnexion = "";
            _fichierBase = fichierBase;
            // The string array binds as the format's argument list, so the file path becomes
            // argument {0} of the CONNEX_SOURCE_1 pattern.
            _strconnexion = string.Format(DruidesClient.Properties.Resources.CONNEX_SOURCE_1, new string[] { _fichierBase });
            // The connection is opened and disposed at once so that a bad path or connection
            // string fails here, in the constructor, and not at the first query.
            using (SqliteConnection conn = new SqliteConnection(_strconnexion))
            {
                conn.Open();
            }
        }

        #endregion "Constructeurs"

        /// <summary>
        /// Vérifier si la table existe
        /// </summary>
        /// <param name="NomTable">Nom de la table</param>
        /// <returns>true if exists</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool VerificationTableExist(string NomTable)
        {
            bool retour = false;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // sqlite_master lists the schema, and one row of type 'table' with the
                        // given name means the table exists. Example: NomTable 'patients' is bound
                        // as 'PATIENTS' and still matches a table stored as 'Patients'.
                        command.CommandText = "SELECT name from sqlite_master WHERE type = 'table' AND name = @nomTable COLLATE NOCASE;";
                        // Table names are case-insensitive in SQLite, so the upper-cased name is
                        // compared without regard to case.
                        command.Parameters.AddWithValue("@nomTable", NomTable.ToUpper());
                        // ExecuteScalar returns null when the query yields no row, which here
                        // means there is no such table.
                        if (command.ExecuteScalar() == null)
                        {
                            retour = false;
                        }
                        else
                        {
                            retour = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("VerificationTableExist() : " + NomTable + " - Source :" + ex.Message);
                // Any error while opening or querying gives false, the same result as a missing
                // table.
                retour = false;
            }
            return retour;
        }

        /// <summary>
        /// Vérifier si le fichier de la base existe
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool VerificationBaseExist()
        {
            bool retour = false;
            try
            {
                // File.Exists returns false instead of throwing for a null, empty or inaccessible
                // path. This checks only that the file is visible on disk and never opens the
                // database.
                if (File.Exists(_fichierBase)) { retour = true; }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("VerificationBaseExist : " + _fichierBase + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        /// <summary>
        /// Création de la table indiquée en paramètre
        /// </summary>
        /// <param name="Requete">Requete StrSqlite prédéfinie</param>
        /// <returns>true si charge ok</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CreationNouvelleTable(string Requete)
        {
            bool creation = false;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // Requete runs as given, without parameters, so any SQL statement works
                        // here, not only CREATE TABLE.
                        command.CommandText = Requete;
                        command.ExecuteNonQuery();
                        // Reached only if ExecuteNonQuery didn't throw, and every failure leaves
                        // through the catch, so the method returns true or throws.
                        creation = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure shows a message box with the message and stack trace before the
                // exception propagates. The call therefore has a UI side effect even for callers
                // that handle the error.
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
                Exception exception = new Exception("CreationNouvelleTable() requete : " + Requete + " - Source : " + ex.Message);
                throw ex;
            }
            return creation;
        }

        /// <summary>
        /// Suppression d'une table si elle existe
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DropTable(string Requete)
        {
            bool creation = false;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // Same path as CreationNouvelleTable but without the message box. The SQL
                        // is whatever the caller passes, so an 'IF EXISTS' clause in that text is
                        // what gives the 'if it exists' behaviour.
                        command.CommandText = Requete;
                        command.ExecuteNonQuery();
                        creation = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("DropTable() requete : " + Requete + " - Source : " + ex.Message);
                throw ex;
            }
            return creation;
        }

        /// <summary>
        /// Excution de la requête passée en paramètre
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExecuterRequete(string requete)
        {
            // Passing null means no parameters are added, a case the two-argument overload checks
            // for.
            return ExecuterRequete(requete, null);
        }

        /// <summary>
        /// Excution de la requête passée en paramètre
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExecuterRequete(string requete, FormatFichier format)
        {
            bool retour = false;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // Each field becomes one named parameter, built by CreerParametreSQL from
                        // the field's current Valeur. Adding the parameters before setting the
                        // command text is fine because they are bound only when the command runs.
                        if (format != null)
                        {
                            for (int i = 0; i < format.ChampsFormat.Count; i++)
                            {
                                command.Parameters.Add(CreerParametreSQL(format.ChampsFormat[i]));
                            }
                        }
                        command.CommandText = requete;
                        command.ExecuteNonQuery();
                        // Set only after ExecuteNonQuery succeeds, and every failure is rethrown,
                        // so this method never returns false.
                        retour = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("ExecuterRequete() requete : " + requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        /// <summary>
        /// Execution de la requête d'insertion
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Insertion(string requete)
        {
            // A new FormatFichier is passed, not null, because the two-argument overload reads
            // format.ChampsFormat without a null check.
            return Insertion(requete, new FormatFichier());
        }

        /// <summary>
        /// Execution de la requête d'insertion
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Insertion(string requete, FormatFichier format)
        {
            bool retour = false;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // -- Ajout des paramètres
                        for (int i = 0; i < format.ChampsFormat.Count; i++)
                        {
                            command.Parameters.Add(CreerParametreSQL(format.ChampsFormat[i]));
                        }
                        // --

                        command.CommandText = requete;

                        // A result of -1 counts as a failed insert and raises the
                        // ERR_INSERTION_TABLE message, which the catch below rethrows. A result of
                        // 0 passes here, unlike in InsertionParFichierParFormat.
                        if (command.ExecuteNonQuery() == -1)
                        {
                            throw new Exception(string.Format(Druides.Resources.MessageErreur.ERR_INSERTION_TABLE, command.CommandText + command.Parameters.ToString()));
                        }
                        retour = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("Insertion() requete : " + requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        /// <summary>
        /// Execution de la requête d'insertion en masse par fichier
        /// </summary>
        /// <param name="Requete"></param>
        /// <param name="reader"></param>
        /// <param name="format"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool InsertionParFichierParFormat(string Requete, StreamReader reader, FormatFichier format)
        {
            // Defaults to a file with no header line, so the first line is inserted as data.
            return InsertionParFichierParFormat(Requete, reader, format, false);
        }

        /// <summary>
        /// Execution de la requête d'insertion en masse par fichier
        /// </summary>
        /// <returns>true if succes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool InsertionParFichierParFormat(string Requete, StreamReader reader, FormatFichier format, bool entetePremiereLigne)
        {
            bool retour = false;

            try
            {
                using (SqliteConnection connection = new SqliteConnection(_strconnexion))
                {
                    connection.Open();

                    // One transaction covers every line of the file, so either all the rows are
                    // committed or none of them are.
                    using (SqliteTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (SqliteCommand command = connection.CreateCommand())
                            {
                                command.CommandText = Requete;

                                string ligne = "";

                                // -- Ajout des paramètres
                                command.Parameters.Clear();
                                // Parameters are created once, in ChampsFormat order, so
                                // Parameters[i] matches ChampsFormat[i] in the per-line loop
                                // below. Their first values come from whatever Valeur each field
                                // holds before the load.
                                for (int i = 0; i < format.ChampsFormat.Count; i++)
                                {
                                    command.Parameters.Add(CreerParametreSQL(format.ChampsFormat[i]));
                                }
                                // --

                                command.Prepare();

                                // With a header, the first line is read and dropped before the
                                // loop, so it is never inserted.
                                if (entetePremiereLigne)
                                {
                                    ligne = reader.ReadLine();
                                }

                                // Reads until the end of the stream. The reader is consumed but
                                // not closed here, so the caller keeps ownership of it.
                                while ((ligne = reader.ReadLine()) != null)
                                {
                                    // Empty lines are skipped without error. A line of only spaces
                                    // is not empty, so it is processed.
                                    if (ligne != string.Empty)
                                    {
                                        // -- Affectation des valeurs aux parmètres
                                        for (int i = 0; i < format.ChampsFormat.Count; i++)
                                        {
                                            // RecupererValeurParametreSQL also stores the cut-out
                                            // text in the field's Valeur. After the load, the
                                            // format's fields therefore hold the raw values of the
                                            // last data line.
                                            command.Parameters[i].Value = RecupererValeurParametreSQL(format.ChampsFormat[i], ligne);
                                        }
                                        // --

                                        if (command.ExecuteNonQuery() == 0)
                                        {
                                            // -- retour en erreur
                                            throw new Exception(string.Format(Druides.Resources.MessageErreur.ERR_INSERTION_TABLE, command.CommandText + command.Parameters.ToString()));
                                        }
                                    }
                                }
                            }

                            // Reached only when every data line was inserted. An insert that
                            // affects 0 rows, a conversion error or any other exception jumps to
                            // the inner catch instead.
                            retour = true;
                            transaction.Commit();
                        }
                        catch
                        {
                            // The inner catch swallows the error after rolling back, so a failed
                            // load returns false instead of throwing. Only errors from opening the
                            // connection or starting the transaction reach the outer catch.
                            transaction.Rollback();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("InsertionParFichierParFormat() requete : " + Requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        /// <summary>
        /// Execution de la requete
        /// </summary>
        /// <param name="Requete">Requete Sqlite type à utiliser</param>
        /// <param name="lstformat">liste de champ du FromatFichier</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Insertion(string Requete, List<DruidesClient.Models.FormatFichier> lstformat)
        {
            bool retour = false;

            try
            {
                using (SqliteConnection connection = new SqliteConnection(_strconnexion))
                {
                    connection.Open();

                    using (SqliteTransaction transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (SqliteCommand command = connection.CreateCommand())
                            {
                                // An empty list runs no statement, but it still commits and
                                // returns true.
                                if (lstformat.Count > 0)
                                {
                                    // Parameters are built from the first format only, so every
                                    // format in the list must list its fields in the same order:
                                    // Parameters[i] is reused for field i of each format.
                                    for (int i = 0; i < lstformat[0].ChampsFormat.Count; i++)
                                    {
                                        command.Parameters.Add(CreerParametreSQL(lstformat[0].ChampsFormat[i]));
                                    }

                                    command.CommandText = Requete;

                                    // Each format is one row. Its values are assigned raw from
                                    // Valeur, without the conversion CreerParametreSQL applied to
                                    // the first format, while each parameter keeps the DbType set
                                    // from the first format. Example: three formats of two fields
                                    // run the statement three times on the same two parameters.
                                    foreach (DruidesClient.Models.FormatFichier format in lstformat)
                                    {
                                        // -- Affectation des paramètres
                                        for (int i = 0; i < format.ChampsFormat.Count; i++)
                                        {
                                            // -- Mets à jour la valeur du paramètre
                                            command.Parameters[i].Value = format.ChampsFormat[i].Valeur;
                                        }
                                        // --

                                        // -- Execution
                                        if (command.ExecuteNonQuery() == -1)
                                        {
                                            throw new Exception(string.Format(Druides.Resources.MessageErreur.ERR_INSERTION_TABLE, command.CommandText + command.Parameters.ToString()));
                                        }
                                    }
                                }

                                retour = true;
                                transaction.Commit();
                            }
                        }
                        catch
                        {
                            // As in InsertionParFichierParFormat, any failure rolls back every row
                            // and the method returns false instead of throwing.
                            transaction.Rollback();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("Insertion() requete : " + Requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<List<object>> Selection(string requete)
        {
            // Null means the query runs without parameters.
            return Selection(requete, null);
        }

        /// <summary>
        /// Affectation des paramêtres au objet SqliteCommand
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<List<object>> Selection(string requete, FormatFichier format)
        {
            List<List<object>> retour = new List<List<object>>();
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        if (format != null)
                        {
                            for (int i = 0; i < format.ChampsFormat.Count; i++)
                            {
                                command.Parameters.Add(CreerParametreSQL(format.ChampsFormat[i]));
                            }
                        }

                        command.CommandText = requete;
                        command.Prepare();

                        // Every row is copied into memory before the connection closes, so the
                        // returned lists stay usable after the call. A query with no rows gives an
                        // empty list, not null.
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            if (reader == null)
                            {
                                throw new Exception(string.Format(Druides.Resources.MessageErreur.ERR_SELECTION_TABLE, requete));
                            }

                            while (reader.Read())
                            {
                                // Columns keep their SELECT order. SQL NULL comes back as
                                // DBNull.Value and other values as the provider maps them, for
                                // example INTEGER as long.
                                List<object> valeur = new List<object>(reader.FieldCount);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    valeur.Add(reader.GetValue(i));
                                }
                                retour.Add(valeur);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("Selection() requete : " + requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object SelectionScalar(string requete)
        {
            // Null means the query runs without parameters.
            return SelectionScalar(requete, null);
        }

        /// <summary>
        /// Execution de la requete
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object SelectionScalar(string requete, FormatFichier format)
        {
            object retour = null;
            try
            {
                using (SqliteConnection conn = new SqliteConnection(_strconnexion))
                {
                    conn.Open();

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        if (format != null)
                        {
                            for (int i = 0; i < format.ChampsFormat.Count; i++)
                            {
                                command.Parameters.Add(CreerParametreSQL(format.ChampsFormat[i]));
                            }
                        }

                        command.CommandText = requete;
                        // ExecuteScalar returns the first column of the first row. It gives null
                        // when there is no row and DBNull.Value when that value is SQL NULL.
                        retour = command.ExecuteScalar();
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("SelectionScalar() requete : " + requete + " - Source : " + ex.Message);
                throw ex;
            }
            return retour;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SelectionCount(string Requete)
        {
            // Passes a new FormatFichier, because SelectionCount passes its format on to
            // SelectionScalar, which adds a parameter for each field the format holds.
            return SelectionCount(Requete, new FormatFichier());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SelectionCount(string Requete, FormatFichier format)
        {
            // Convert.ToInt32 turns a null result (no row) into 0. A COUNT(*) result arrives as a
            // long, so 42 becomes 42. A value above int.MaxValue throws OverflowException, and
            // DBNull throws InvalidCastException.
            return Convert.ToInt32(SelectionScalar(Requete, format));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DruidesClient.Models.ChampFormat CreerChampFormat(string nomChp, string typePropriete, object obj)
        {
            try
            {
                // Reflection reads the public property named nomChp from obj. If there is no such
                // property, GetProperty returns null, and the exception that follows is rewrapped
                // below with its message only.
                var valeurChampsDossier = obj.GetType().GetProperty(nomChp).GetValue(obj, null);
                DbType typeChpFormat = DbType.String;

                // typePropriete is matched by substring against the resource values in the order
                // Int64, Int32, Boolean, and the first hit wins. Any other type is sent as String.
                if (typePropriete.Contains(Druides.Resources.MessageErreur.NAMESPACE_INT64))
                {
                    typeChpFormat = DbType.Int64;
                }
                else if (typePropriete.Contains(Druides.Resources.MessageErreur.NAMESPACE_INT32))
                {
                    typeChpFormat = DbType.Int32;
                }
                else if (typePropriete.Contains(Druides.Resources.MessageErreur.NAMESPACE_BOOLEAN))
                {
                    typeChpFormat = DbType.Boolean;
                }

                // The value is stored as read, without conversion. CreerParametreSQL converts it
                // later according to the DbType chosen here.
                return new ChampFormat(nomChp, 0, 0, typeChpFormat, valeurChampsDossier, null);
            }
            catch (Exception ex)
            {
                throw new Exception("CreerChampFormat() :  " + ex.Message);
            }
        }

        /// <summary>
        /// Same, the type being the one of the property itself.
        /// </summary>
        public DruidesClient.Models.ChampFormat CreerChampFormat(string nomChp, object obj)
        {
            // PropertyType.ToString() gives the full type name, for example System.Int32 for an
            // int property. A missing property passes an empty string, and the three-argument
            // overload then fails when it reads the property.
            return CreerChampFormat(nomChp, obj.GetType().GetProperty(nomChp)?.PropertyType.ToString() ?? "", obj);
        }

        /// <summary>
        /// Same, the type being the one the format gives the field of that name (String if absent).
        /// </summary>
        public DruidesClient.Models.ChampFormat CreerChampFormat(string nomChp, FormatFichier format, object obj)
        {
            // The empty type string first gives String. The type is then replaced by that of the
            // first format field whose Nom equals nomChp exactly (case-sensitive), or set to
            // String when none matches.
            DruidesClient.Models.ChampFormat champ = CreerChampFormat(nomChp, "", obj);
            champ.TypeDonnees = format.ChampsFormat.Find(c => c.Nom == nomChp)?.TypeDonnees ?? DbType.String;
            return champ;
        }

        /// <summary>
        /// Creation de paramètre SQL
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqliteParameter CreerParametreSQL(IChampFormat iChampFormat, string ligne)
        {
            // Longueur > 0 means a fixed-width record, with Position as the 0-based start.
            // Example: Position 3 and Longueur 5 on 'ABC12345XY' give '12345'.
            if (iChampFormat.Longueur > 0)
            {
                iChampFormat.Valeur = ligne.Substring(iChampFormat.Position, iChampFormat.Longueur);
            }
            else
            {
                // Otherwise the line is split on ';' and Position is the 0-based field index, so
                // Position 1 on 'A;B;C' gives 'B'. An index past the last field throws
                // IndexOutOfRangeException here, unlike RecupererValeurParametreSQL.
                iChampFormat.Valeur = ligne.Split(new char[] { ';' })[iChampFormat.Position];
            }

            // The cut-out text stays in the field's Valeur after the call, because it is stored
            // there before the parameter is built.
            return CreerParametreSQL(iChampFormat);
        }

        /// <summary>
        /// Récupérer la valeur du paramètre
        /// </summary>
        /// <param name="iChampFormat">Contient la valeur à convertir</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object RecupererValeurParametreSQL(IChampFormat iChampFormat, string ligne)
        {
            // Cuts the line the same way as CreerParametreSQL(iChampFormat, ligne) but returns
            // only the converted value, for parameters that are created once and refilled per
            // line. A fixed-width line shorter than Position + Longueur makes Substring throw
            // ArgumentOutOfRangeException.
            if (iChampFormat.Longueur > 0)
            {
                iChampFormat.Valeur = ligne.Substring(iChampFormat.Position, iChampFormat.Longueur);
            }
            else
            {
                string[] array = ligne.Split(new char[] { ';' });

                // A negative Position leaves Valeur unchanged, so the previous line's value, or
                // the value the field started with, is converted again.
                if (iChampFormat.Position >= 0)
                {
                    // A missing trailing field becomes an empty string: Position 4 on 'A;B;C'
                    // gives ''. That converts to DBNull for dates, integers and decimals, and to
                    // '' for strings.
                    if (array.Length > iChampFormat.Position)
                    {
                        iChampFormat.Valeur = array[iChampFormat.Position];
                    }
                    else
                    {
                        iChampFormat.Valeur = "";
                    }
                }

                return RecupererValeurType(iChampFormat);
            }

            return RecupererValeurType(iChampFormat);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqliteParameter CreerParametreSQL(IChampFormat iChampFormat)
        {
            SqliteParameter parametre = new SqliteParameter();

            try
            {
                parametre.DbType = iChampFormat.TypeDonnees;
                // The parameter name is the SEPARATEUR_PARAM_INPUT resource followed by the
                // field's Nom, so the SQL text must use the same prefix and name for the value to
                // bind.
                parametre.ParameterName = Druides.Resources.SeparateurFichier.SEPARATEUR_PARAM_INPUT + iChampFormat.Nom;

                // A null value is sent as SQL NULL, whatever the DbType.
                if (iChampFormat.Valeur == null)
                {
                    parametre.Value = DBNull.Value;
                }
                else if (iChampFormat.TypeDonnees == DbType.DateTime)
                {
                    if (iChampFormat.Valeur.ToString() == string.Empty)
                    {
                        parametre.Value = DBNull.Value;
                    }
                    else
                    {
                        try
                        {
                            // DateTime.Parse follows the current culture. When it rejects the
                            // text, the fallback below tries the compact form.
                            parametre.Value = DateTime.Parse(iChampFormat.Valeur.ToString());
                        }
                        catch (FormatException fex)
                        {
                            // -- Date en format string JJMMAAAA
                            try
                            {
                                // The first two characters, the next two and the next four are
                                // joined with SEPARATEUR_DATE_SLASH and parsed again. Text shorter
                                // than eight characters makes Substring throw
                                // ArgumentOutOfRangeException, which isn't caught here and
                                // propagates.
                                parametre.Value = DateTime.Parse(iChampFormat.Valeur.ToString().Substring(0, 2) + Druides.Resources.SeparateurFichier.SEPARATEUR_DATE_SLASH + iChampFormat.Valeur.ToString().Substring(2, 2) + Druides.Resources.SeparateurFichier.SEPARATEUR_DATE_SLASH + iChampFormat.Valeur.ToString().Substring(4, 4));
                            }
                            catch (FormatException)
                            {
                                parametre.Value = DBNull.Value;
                            }
                        }
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Int32))
                {
                    try
                    {
                        // Only FormatException turns into NULL. Text such as 'abc' gives DBNull,
                        // but a number outside the int range throws OverflowException, which
                        // propagates.
                        parametre.Value = int.Parse(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        parametre.Value = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Int64))
                {
                    try
                    {
                        // Same rule as Int32, with the long range.
                        parametre.Value = long.Parse(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        parametre.Value = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Decimal))
                {
                    try
                    {
                        // Convert.ToDecimal parses with the current culture, so the decimal
                        // separator depends on the machine's settings.
                        parametre.Value = Convert.ToDecimal(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        parametre.Value = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Double))
                {
                    try
                    {
                        parametre.Value = Convert.ToDouble(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        parametre.Value = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Boolean))
                {
                    // bool.Parse accepts only True or False, in any case and with surrounding
                    // spaces. The result is stored as 1 or 0. Any other text throws
                    // FormatException, which isn't caught here.
                    if (bool.Parse(iChampFormat.Valeur.ToString()))
                    {
                        parametre.Value = 1 ;
                    }
                    else
                    {
                        parametre.Value = 0;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Binary))
                {
                    // Binary values are passed through as the object held, without conversion.
                    parametre.Value = iChampFormat.Valeur;
                }
                else
                {
                    // Every other DbType, String included, sends the value's ToString() text.
                    parametre.Value = iChampFormat.Valeur.ToString();
                }

                return parametre;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Retourne la valeur dans le type défini
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object RecupererValeurType(IChampFormat iChampFormat)
        {
            // Same conversions as CreerParametreSQL, returning the value alone for assignment to
            // an existing parameter. There is no Double branch, so a Double field is returned as
            // its string text.
            object valeur = null;
            try
            {
                if (iChampFormat.Valeur == null)
                {
                    valeur = DBNull.Value;
                }
                else if (iChampFormat.TypeDonnees == DbType.DateTime)
                {
                    if (iChampFormat.Valeur.ToString() == string.Empty)
                    {
                        valeur = DBNull.Value;
                    }
                    else
                    {
                        try
                        {
                            // Same culture-dependent parse and eight-character fallback as in
                            // CreerParametreSQL.
                            valeur = DateTime.Parse(iChampFormat.Valeur.ToString());
                        }
                        catch (FormatException fex)
                        {
                            // -- Date en format string JJMMAAAA
                            try
                            {
                                valeur = DateTime.Parse(iChampFormat.Valeur.ToString().Substring(0, 2) + Druides.Resources.SeparateurFichier.SEPARATEUR_DATE_SLASH + iChampFormat.Valeur.ToString().Substring(2, 2) + Druides.Resources.SeparateurFichier.SEPARATEUR_DATE_SLASH + iChampFormat.Valeur.ToString().Substring(4, 4));
                            }
                            catch (FormatException)
                            {
                                valeur = DBNull.Value;
                            }
                        }
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Int32))
                {
                    try
                    {
                        valeur = int.Parse(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        valeur = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Int64))
                {
                    try
                    {
                        valeur = long.Parse(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        valeur = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Decimal))
                {
                    try
                    {
                        valeur = Convert.ToDecimal(iChampFormat.Valeur.ToString());
                    }
                    catch (FormatException fex)
                    {
                        valeur = DBNull.Value;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Boolean))
                {
                    if (bool.Parse(iChampFormat.Valeur.ToString()))
                    {
                        valeur = 1;
                    }
                    else
                    {
                        valeur = 0;
                    }
                }
                else if ((iChampFormat.TypeDonnees == DbType.Binary))
                {
                    // The cast needs Valeur to already be a byte[]. Text cut from a line is a
                    // string, so it throws InvalidCastException.
                    valeur = (byte[])iChampFormat.Valeur;
                }
                else
                {
                    // Other types, String included, return the ToString() text.
                    valeur = iChampFormat.Valeur.ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return valeur;
        }
    }
}
