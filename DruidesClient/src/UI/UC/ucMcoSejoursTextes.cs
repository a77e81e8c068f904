// Written from their callers (ucMcoSejours.Transmission/.Traitement, ucMcoSejoursLamda.Traitement): the texts and name parts the
// stays screens show or build file names with.
using DruidesClient.Models;

namespace DruidesClient.UI.UC
{
    /// <summary>Messages of the stays transmission (SendSejours).</summary>
    internal static class Messages
    {
        internal const string ErrAjoutToutesProcessA = "Aucune transmission disponible pour la sous-catégorie ";
        internal const string ErrAjoutToutesProcessB = " : lancez d'abord le contrôle des séjours.";
        internal const string ErrCategorieManquanteTitleB = "Transmission {0}";
        internal const string InfoCompressionDonnee = "Compression des données en cours...";
        internal const string ErrUrlsVides = "Aucune adresse de transmission";
        internal const string ErrUrlsVidesFinessA = "Aucune adresse de transmission pour le FINESS ";
        internal const string ErrUrlsVidesFinessB = " : ";
        internal const string ErrUrlsVidesFinessC = ".";
        internal const string SeparateurSousCategorie = " - ";
        internal const string InfoTransmission = "Transmission";
        internal const string ErrTransparInMemoire = "Un traitement est en cours ou déjà validé : transmission non possible.";
    }

    /// <summary>Parts of the working file names: {0} period key, {1} category, {2} sub-category, {3} generation time.</summary>
    internal static class ConstantesGlobales
    {
        internal const string FormatNameSejour = "{0}_{1}_{2}_{3}";
        internal const string Underscore = "_";
        internal const string GZip = ".gz";
        internal const string ZipExt = ".zip";
    }

    /// <summary>Messages of the stays processing (CheckTraitement).</summary>
    internal static class Msg
    {
        internal const string StatutT1Invalide = "Le traitement ne peut pas être lancé : l'état du traitement en cours ne le permet pas.";
        internal const string FluxTransmisEnCours = " : traitement en cours...";
        internal const string AnalyseMCODebutE1_2001 = "Le traitement des séjours pour le FINESS ";
        internal const string AnalyseMco_Reussie = " s'est terminé avec succès.";
        internal const string AnalyseMco_Echec = " a échoué, état : ";
    }

    internal static class VersionInfo
    {
        internal const string DruidesTitle = "Druides";
        internal static string Version => DruidesInfos.VersionAppli;
    }

    internal static class Constants
    {
        internal static class Common
        {
            internal const string BarreProgress = "Traitement en cours";
        }
    }
}
