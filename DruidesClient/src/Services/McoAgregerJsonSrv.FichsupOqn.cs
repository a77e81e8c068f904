// Written from its caller (ucMcoFichsupOqn, check of the OQN FICHSUP files): builds the grouped gzip file the control
// (Quatevia's FichSupOqnMcoProcess) reads: QuickType.FichSupOqn.FichSup objects ({"fichsups":[lines]}), one per selected file,
// from its ANSI copy. A selected file that is missing or unreadable gives an error record instead.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DruidesClient.Models;
using Newtonsoft.Json;
using Oqn = DruidesClient.Models.McoInfos.FichsupOqn;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        public Task<List<Record>> AgregerFichsupOqnToJson() => Task.Run(() =>
        {
            var erreurs = new List<Record>();
            var sources = new[]
            {
                (Oqn.RihnProducteurSelected, Oqn.FichierRihnProducteur, Oqn.FichierRihnProducteurAnsi, SousCategories.RIHN, Oqn.FichierRegroupRihn, Oqn.FichierRegroupRihnGZip),
                (Oqn.RihnDemandeurSelected, Oqn.FichierRihnDemandeur, Oqn.FichierRihnDemandeurAnsi, SousCategories.RIHN, Oqn.FichierRegroupRihn, Oqn.FichierRegroupRihnGZip),
                (Oqn.PpcoSelected, Oqn.FichierPpco, Oqn.FichierPpcoAnsi, SousCategories.PPCO, Oqn.FichierRegroupPpco, Oqn.FichierRegroupPpcoGZip),
                (Oqn.PcrSelected, Oqn.FichierPcr, Oqn.FichierPcrAnsi, SousCategories.PCR, Oqn.FichierRegroupPcr, Oqn.FichierRegroupPcrGZip),
                (Oqn.VaccinSelected, Oqn.FichierVaccin, Oqn.FichierVaccinAnsi, SousCategories.VACCIN, Oqn.FichierRegroupVaccin, Oqn.FichierRegroupVaccinGZip),
                (Oqn.MonkeyPoxSelected, Oqn.FichierMonkeyPox, Oqn.FichierMonkeyPoxAnsi, SousCategories.MONKEYPOX, Oqn.FichierRegroupMonkeyPox, Oqn.FichierRegroupMonkeyPoxGZip),
            };
            // Files left by an earlier run are removed, so a grouped file exists only for what is aggregated now.
            foreach (var f in sources.SelectMany(s => new[] { s.Item5, s.Item6 }).Distinct())
                if (File.Exists(f)) File.Delete(f);

            var lots = new List<(string gzip, QuickType.FichSupOqn.FichSup lot)>();
            foreach (var (selection, fichier, ansi, sousCategorie, _, gzip) in sources.Where(s => s.Item1))
            {
                if (!File.Exists(fichier) || DruidesClient.Common.Utils.any2ansi(fichier, ansi) != 0)
                {
                    erreurs.Add(new Record
                    {
                        Type = sousCategorie.ToString(), IsItOK = false, Data = new List<string> { fichier },
                        Categorie = Categories.FICHSUPOQN, SousCategorie = sousCategorie,
                        Errors = new List<RecordError> { new RecordError { Type = sousCategorie.ToString(), Code = "_file", Message = "Fichier absent ou illisible", PlusInfos = fichier } }
                    });
                    continue;
                }
                var lignes = File.ReadAllLines(ansi, Encoding.Default).Where(l => l.Length > 0).ToList();
                if (lignes.Count > 0) lots.Add((gzip, new QuickType.FichSupOqn.FichSup { Fichsups = lignes }));
            }

            // Sub-categories whose grouped names are the same share one file, one object per source file.
            foreach (var groupe in lots.GroupBy(l => l.gzip))
                using (var gz = new GZipStream(File.Create(groupe.Key), CompressionMode.Compress))
                using (var writer = new StreamWriter(gz, new UTF8Encoding(false)))
                    foreach (var l in groupe) writer.WriteLine(JsonConvert.SerializeObject(l.lot));
            return erreurs;
        });
    }
}
