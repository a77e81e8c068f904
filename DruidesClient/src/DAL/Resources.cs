// Stand-in for the Druides.Resources string tables that GestionBase reads (no resource file came
// with the project): written from the callers.
namespace Druides.Resources
{
    public static class MessageErreur
    {
        public const string ERR_INSERTION_TABLE = "Erreur d'insertion dans la table : {0}";
        public const string ERR_SELECTION_TABLE = "Erreur de sélection dans la table : {0}";
        // Matched against the property type name (Type.ToString()) in CreerChampFormat
        public const string NAMESPACE_INT64 = "System.Int64";
        public const string NAMESPACE_INT32 = "System.Int32";
        public const string NAMESPACE_BOOLEAN = "System.Boolean";
    }

    public static class SeparateurFichier
    {
        // Bare names: Microsoft.Data.Sqlite binds them to @name, :name or $name in the SQL text
        public const string SEPARATEUR_PARAM_INPUT = "";
        public const string SEPARATEUR_DATE_SLASH = "/";
    }
}
