/*
 * Row model and SQL text for the IMPORT_OPTIONS table of a SQLite database; the properties hold
 * one option and the constants create, fill and empty the table.
 */
using System;

namespace DruidesClient.Models
{
    public class ImportOptions
    {
        public int Id { get; set; }
        public TypeOption TypeOption { get; set; }
        public Champs ChampImportOpt { get; set; }
        public Statuts StatutImportOpt { get; set; }
        public Categories CategorieImportOpt { get; set; }
        public String Valeur { get; set; }

        // Table des options d'import de DruidesBD.sqlite (written from ImportOptionsSrv)
        public const string TABLE = "IMPORT_OPTIONS";
        public const string NOM_TABLE = TABLE;
        /// <summary>
        /// Id is left out because AUTOINCREMENT lets SQLite assign it; values must follow this
        /// five-column order.
        /// </summary>
        public const string CHAMPS_INSERTION = "CleDictionnaire,Champ,Statut,Categorie,Valeur";
        public const string CHAMPS_CREATION = "CREATE TABLE IF NOT EXISTS " + TABLE + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, CleDictionnaire TEXT, Champ TEXT, Statut TEXT, Categorie TEXT, Valeur TEXT)";
        /// <summary>
        /// Removes every row but keeps the table; with AUTOINCREMENT, SQLite does not reuse old Id
        /// values afterwards.
        /// </summary>
        public const string SQL_VIDER = "DELETE FROM " + TABLE;
        // Séparateur des parties de CleDictionnaire, relu par TransformationEnObjetMetier
        public const string SEPARTION_MERGE_LIGNE = "|";
    }
}
