using System;

namespace DruidesClient.Models
{
    /// <summary>
    /// One import filter; Valeur is free text read according to TypeOption and the selected field.
    /// </summary>
    public class ImportOptions
    {
        public int Id { get; set; }
        public TypeOption TypeOption { get; set; }
        public Champs ChampImportOpt { get; set; }
        public Statuts StatutImportOpt { get; set; }
        public Categories CategorieImportOpt { get; set; }
        public String Valeur { get; set; }
    }
}
