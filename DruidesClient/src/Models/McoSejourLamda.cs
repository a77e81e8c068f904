/*
 * Same grouping as McoSejour, but over McoSejourLamdaDossier: one listDossiersId plus a list of
 * dossiers, read and written by Newtonsoft.Json. Its copy constructor builds new dossier objects
 * through McoSejourLamdaDossier's copy constructor.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoSejourLamda
    {
        [JsonProperty(PropertyName = "listDossiersId")]
        public string listDossiersId;

        [JsonProperty(PropertyName = "dossiers")]
        public List<McoSejourLamdaDossier> dossiers;

        public McoSejourLamda(string id, List<McoSejourLamdaDossier> listDoss)
        {
            listDossiersId = id;
            dossiers = listDoss;
        }

        public McoSejourLamda()
        {
        }

        /// <summary>
        /// Builds a new dossier list of per-dossier copies. Those copies still share their inner
        /// string lists with the source, and a null dossiers list makes the loop throw
        /// NullReferenceException.
        /// </summary>
        public McoSejourLamda(McoSejourLamda mcosej)
        {
            listDossiersId = mcosej.listDossiersId;
            dossiers = DeepCopyListeDossiers(mcosej.dossiers);
        }

        private List<McoSejourLamdaDossier> DeepCopyListeDossiers(List<McoSejourLamdaDossier> listmcosejdoss)
        {
            List<McoSejourLamdaDossier> ResultList = new List<McoSejourLamdaDossier>();
            foreach (McoSejourLamdaDossier msd in listmcosejdoss)
            {
                McoSejourLamdaDossier mcosejourdoss = new McoSejourLamdaDossier(msd);
                ResultList.Add(mcosejourdoss);
            }
            return ResultList;

        }
    }
}
