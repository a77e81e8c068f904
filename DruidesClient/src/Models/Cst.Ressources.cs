// Written from its callers (the FICHSUP OQN screen, sending and finalising): the texts of its messages.
namespace DruidesClient.Models
{
    public static partial class Cst
    {
        public static class Ressources
        {
            public const string ErreurSaisieParametre = "Vous devez cocher au moins l'un des fichiers à controler/transmettre";
            public const string DemnderGenererFichierRegroupement = "Le fichier regroupé n'existe pas : veuillez d'abord contrôler les fichiers.";
            public const string EnvoiFichiersMCO = "Envoi des fichiers MCO";
        }
    }
}
