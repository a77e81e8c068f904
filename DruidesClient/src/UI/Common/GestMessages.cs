// Written for the build from its callers (MCO FICHSUP screen): the texts its messages ask for by key; an unknown key is shown as is.
using System.Collections.Generic;

namespace DruidesClient.UI
{
    public static partial class GestMessages
    {
        private static readonly Dictionary<string, string> textes = new Dictionary<string, string>
        {
            { "COMMON_MESSAGE_BOX_TITLE_ALERTE", "Alerte" },
            { "MCO_FICHSUP_SELECTION_AUCUNE", "Vous devez sélectionner au moins un fichier" },
            { "MCO_FICHSUP_TITRE_SELECTION_FOLDER_FS", "Choisissez le répertoire d'export des fichiers supplémentaires" },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_RIHN_ABSENT", "Export impossible : l'archive des fichiers RIHN n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_LAC_ABSENT", "Export impossible : l'archive des fichiers Lactarium n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_PPCO_ABSENT", "Export impossible : l'archive des fichiers PPCO n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_SMUR_ABSENT", "Export impossible : l'archive des fichiers SMUR n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_USMP_ABSENT", "Export impossible : l'archive des fichiers USMP n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_PCR_ABSENT", "Export impossible : l'archive des fichiers PCR TAG n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_VACCIN_ABSENT", "Export impossible : l'archive des fichiers Vaccin n'existe pas." },
            { "MCO_FICHSUP_EXPORT_SOUS_CAT_MONKEYPOX_ABSENT", "Export impossible : l'archive des fichiers MonkeyPox n'existe pas." },
        };

        public static string Msg(string cle) => cle != null && textes.TryGetValue(cle, out string t) ? t : cle;
    }
}
