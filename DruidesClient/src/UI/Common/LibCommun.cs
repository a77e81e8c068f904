// Written for the build from its callers (MCO FICHSUP OQN screen): the texts its messages ask for by key; an unknown key is shown as is.
using System.Collections.Generic;

namespace DruidesClient.UI.LibCommun
{
    public static partial class Localization
    {
        private static readonly Dictionary<string, string> textes = new Dictionary<string, string>
        {
            { "InfoTitle", "Information" },
            { "ErrFsOqnFicNull", "Vous devez sélectionner au moins un fichier" },
            { "SelOutputDirQuest", "Choisissez le répertoire d'export" },
            { "ImpossibleExportFilRdv", "Export impossible : l'archive des fichiers RIHN n'existe pas." },
            { "ImpossibleExportFilPpco", "Export impossible : l'archive des fichiers PPCO n'existe pas." },
            { "ImpossibleExportFilPcr", "Export impossible : l'archive des fichiers PCR TAG n'existe pas." },
            { "ImpossibleExportFilVaccin", "Export impossible : l'archive des fichiers Vaccin n'existe pas." },
            { "ImpossibleExportFilMonkeyPox", "Export impossible : l'archive des fichiers MonkeyPox n'existe pas." },
        };

        public static string DemanderLaLangue(string cle) => cle != null && textes.TryGetValue(cle, out string t) ? t : cle;
    }
}
