/*
 * Newtonsoft.Json models for a reference entry: one FinessRef carries a FinessPmsi value and a
 * list of FinessInfos records, each holding descriptive text and per-activity fields, all typed as
 * strings. Every JSON key is fixed by a JsonProperty attribute, so renaming a C# member leaves the
 * wire format unchanged.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public class FinessRef
    {
        string finessPmsi;
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get => finessPmsi; set => finessPmsi = value; }

        /// <summary>
        /// The C# name differs from the JSON key; deserialization fills this list from
        /// "FinessInfos", and it stays null when that key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }

    public class FinessInfos
    {
        string finessJuridique;
        [JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get => finessJuridique; set => finessJuridique = value; }

        string finessGeo;
        [JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get => finessGeo; set => finessGeo = value; }

        string raisonSociale;
        [JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get => raisonSociale; set => raisonSociale = value; }

        string mco;
        [JsonProperty(PropertyName = "Mco")]
        public string Mco { get => mco; set => mco = value; }

        string mcoAce;
        [JsonProperty(PropertyName = "McoAce")]
        public string McoAce { get => mcoAce; set => mcoAce = value; }

        string mcoSmur;
        [JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur { get => mcoSmur; set => mcoSmur = value; }

        string ssr;
        [JsonProperty(PropertyName = "Ssr")]
        public string Ssr { get => ssr; set => ssr = value; }

        string had;
        [JsonProperty(PropertyName = "Had")]
        public string Had { get => had; set => had = value; }

        string psy;
        [JsonProperty(PropertyName = "Psy")]
        public string Psy { get => psy; set => psy = value; }

        string ides;
        [JsonProperty(PropertyName = "Ides")]
        public string Ides { get => ides; set => ides = value; }

        /// <summary>
        /// Niveau and Annee are kept as strings, so no numeric or date parsing happens during
        /// deserialization and any text the source sends is accepted.
        /// </summary>
        string niveau;
        [JsonProperty(PropertyName = "Niveau")]
        public string Niveau { get => niveau; set => niveau = value; }

        string annee;
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get => annee; set => annee = value; }
    }
}
