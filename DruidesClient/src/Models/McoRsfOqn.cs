/*
 * Pairs a dossier id with one McoRsfOqnDossier for JSON, under the keys "DossierId" and "dossier".
 * The parameterless constructor leaves both null.
 */
using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoRsfOqn
    {
        /// <summary>
        /// Stores the given dossier object itself, so later edits made through either reference are
        /// seen by both.
        /// </summary>
        public McoRsfOqn(string id, McoRsfOqnDossier Doss)
        {
            DossierId = id;
            dossier = Doss;
        }
        public McoRsfOqn()
        {
        }
        private string _dossierid;
        [JsonProperty("DossierId")]
        public string DossierId { get => _dossierid; set => _dossierid = value; }
        [JsonProperty(PropertyName = "dossier")]
        public McoRsfOqnDossier dossier;

    }
}
