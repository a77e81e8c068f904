// Written from its callers (the MCO stays screens, ucMcoSejours / ucMcoSejoursLamda): the texts they
// show and the answer status they compare against.
namespace DruidesClient.Models
{
    public static partial class Cst
    {
        /// <summary>Title of the progress bar while a run is going on.</summary>
        public const string LibelleEnCours = "Traitement en cours";

        public static class Messages
        {
            public const string TRANS_CONTROL_MISSING = "Aucun contrôle des séjours n'a été effectué : lancez d'abord le contrôle.";
            public const string PmsiCube_TITLE = "Pmsi";
        }

        /// <summary>Step texts of the stays check.</summary>
        public static class Strings
        {
            public const string TEXTE_ETAPE1 = "Préparation des fichiers en erreurs";
            public const string TEXTE_ETAPE21 = "Agrégation des séjours en cours";
            public const string TEXTE_ETAPE3 = "Contrôle des séjours en cours...";
            public const string TEXTE_ETAPE31 = "Le contrôle des séjours n'est pas terminé.";
        }

        /// <summary>Status of an export answer whose basket holds no file.</summary>
        public static class HTTPRes
        {
            public const string API_ERROR_PANIER_EMPTY = "API_ERROR_PANIER_EMPTY";
        }

        public static class Intitule
        {
            public const string TraitementSejour = "Traitement séjour";
        }
    }
}
