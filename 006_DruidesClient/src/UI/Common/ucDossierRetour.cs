// Written for the build from its callers (MCO FICHSUP screen): keeps the return file ("Retour" of the control answer) in the work folder.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DruidesClient.Models;

namespace DruidesClient.UI
{
    public partial class ucDossierRetour
    {
        public string DernierFichierRetour { get; private set; }

        /// <summary>Writes the answer's "Retour" lines ('#' between fields becomes ';') to Retours\RetourControle_*.csv; nothing when empty.</summary>
        public async Task RecupererFichierRetourControle(string json)
        {
            string retour = Util.Util.GetStringValuebyName(json, "Retour");
            if (string.IsNullOrEmpty(retour)) return;
            string dossier = Path.Combine(DruidesInfos.RepTravail ?? string.Empty, "Retours");
            Directory.CreateDirectory(dossier);
            DernierFichierRetour = Path.Combine(dossier, $"RetourControle_{DateTime.Now:yyyyMMddHHmmssfff}.csv");
            using (var sw = new StreamWriter(DernierFichierRetour, false, Encoding.UTF8))
                await sw.WriteAsync(retour.Replace("#", ";"));
        }
    }
}
