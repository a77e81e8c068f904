/*
 * Groups several McoSejourDossier entries under one listDossiersId for JSON. Its copy constructor
 * rebuilds the dossier list from per-dossier copies made by McoSejourDossier's copy constructor.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{

    public class McoSejour
    {
        [JsonProperty(PropertyName = "listDossiersId")]
        public string listDossiersId;

        [JsonProperty(PropertyName = "dossiers")]
        public List<McoSejourDossier> dossiers;

        public McoSejour(string id, List<McoSejourDossier> listDoss)
        {
            listDossiersId = id;
            dossiers = listDoss;
        }

        public McoSejour()
        {
        }

        /// <summary>
        /// The copy gets a new list and new dossier objects, but each copied dossier still shares
        /// its rums, iums and other lists with the source. A null dossiers list throws
        /// NullReferenceException in the loop.
        /// </summary>
        public McoSejour(McoSejour mcosej)
        {
            listDossiersId = mcosej.listDossiersId;
            dossiers = DeepCopyListeDossiers(mcosej.dossiers);
        }

        private List<McoSejourDossier> DeepCopyListeDossiers(List<McoSejourDossier> listmcosejdoss)
        {
            List<McoSejourDossier> ResultList = new List<McoSejourDossier>();
            foreach (McoSejourDossier msd in listmcosejdoss)
            {
                McoSejourDossier mcosejourdoss = new McoSejourDossier(msd);
                ResultList.Add(mcosejourdoss);
            }
            return ResultList;

        }
    }
}
