// Written from its callers (ConnexionUI): the texts of the sign-in screen's checks and tooltips.
namespace DruidesClient.Properties
{
    internal partial class Resources
    {
        internal static string ENTREZ_FINESS_PMSI => "Veuillez saisir le FINESS PMSI";
        internal static string FINESS_PMSI_INCOMPLET => "Le FINESS PMSI doit comporter 9 chiffres";
        internal static string FINESS_NON_AUTORISE => "Ce FINESS PMSI n'est pas autorisé pour cet utilisateur";
        internal static string ENTREZ_IDENT => "Veuillez saisir votre identifiant";
        internal static string ENTREZ_MDP => "Veuillez saisir votre mot de passe";
        internal static string Connexion => "Se connecter";
        internal static string ValiderFiness => "Valider le FINESS PMSI";
        internal static string Horsligne => "Travailler en mode hors ligne";
    }
}
