// Written from its callers (the FICHSUP screen ucMcoFichsup, export and processing): the texts it shows.
namespace DruidesClient.Properties
{
    internal partial class Resources
    {
        internal static string SFfichierNonValide => "Fichier supplémentaire non valide : vous devez sélectionner au moins un fichier";
        internal static string MsgNoIdentificDpiToday => "Aucune identification DPI du jour pour la sous-catégorie {0}.";
        internal static string PreparationExportPanierIdentDpi => "Préparation de l'export du panier d'identification DPI {0}...";
        internal static string sousCategorieEchecExportFichSup => "Echec de l'export FichSup {0} : {1}";
        internal static string ErrorNoIddentificDpi => "Aucune identification DPI pour le FINESS {0} ({1}).";
        internal static string MsgErrorRecupTransmissionUrl => "Erreur lors de la récupération des URL de transmission.";
    }
}
