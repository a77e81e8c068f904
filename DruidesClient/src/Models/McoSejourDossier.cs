/*
 * Models one dossier for JSON: an id, three dates parsed through
 * DruidesClient.Common.JsonDateTimeConverter, sexe, flags, anohosp and eleven string lists. It is
 * built either from an id or by copying another dossier, which McoSejour does when it copies its
 * list. DeepCopyRums returns a separate list holding the same strings.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{

    public class McoSejourDossier
    {
        [JsonProperty(PropertyName = "dossierId")]
        public string dossierId;

        /// <summary>
        /// A date absent from the JSON stays default(DateTime), 0001-01-01, and is not
        /// distinguishable from a real value of that date.
        /// </summary>
        [JsonProperty(PropertyName = "dateEntreeSejour")]
        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        public DateTime DateEntree;

        [JsonProperty(PropertyName = "dateSortieSejour")]
        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        public DateTime DateSortie;

        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "dateNaissance")]
        public DateTime DateNaissance;
        private string _Sexe;

        [JsonProperty(PropertyName = "sexe")]
        public string Sexe { get => _Sexe; set => _Sexe = value; }
        private bool _EstDecede;

        [JsonProperty(PropertyName = "estDecede")]
        public bool EstDecede { get => _EstDecede; set => _EstDecede = value; }

        [JsonProperty(PropertyName = "topmaisnais")]
        public bool topmaisnais;

        [JsonProperty(PropertyName = "topTransposeSU")]
        public bool toptransposesu;
        [JsonProperty(PropertyName = "anohosp")]
        public string anohosp;

        [JsonProperty(PropertyName = "rums")]
        public List<string> rums;
        [JsonProperty(PropertyName = "iums")]
        public List<string> iums;
        [JsonProperty(PropertyName = "meds")]
        public List<string> meds;
        [JsonProperty(PropertyName = "dmis")]
        public List<string> dmis;
        [JsonProperty(PropertyName = "porgs")]
        public List<string> porgs;
        [JsonProperty(PropertyName = "pies")]
        public List<string> pies;
        [JsonProperty(PropertyName = "dips")]
        public List<string> dips;
        [JsonProperty(PropertyName = "maisnaiss")]
        public List<string> maisnaiss;
        [JsonProperty(PropertyName = "transps")]
        public List<string> transps;
        [JsonProperty(PropertyName = "immunos")]
        public List<string> immunos;
        [JsonProperty(PropertyName = "dmintraghs")]
        public List<string> dmintraghs;

        /// <summary>
        /// Only rums and iums start as empty lists; the other nine lists stay null until assigned
        /// or deserialized, so code adding to meds, dmis and the rest must create them first.
        /// </summary>
        public McoSejourDossier(string id)
        {
            rums = new List<string>();
            iums = new List<string>();
            dossierId = id;
        }

        /// <summary>
        /// Copies fields one by one: the lists are shared with
        /// the source, not duplicated, so adding to one shows in both.
        /// </summary>
        public McoSejourDossier(McoSejourDossier mcosejdoss)
        {
            // These two fresh lists are replaced further down by the source's own rums and iums.
            // As a result, the new dossier and the source end up adding to the same two lists.
            rums = new List<string>();
            iums = new List<string>();
            dossierId = mcosejdoss.dossierId;
            DateEntree = mcosejdoss.DateEntree;
            DateNaissance = mcosejdoss.DateNaissance;
            DateSortie = mcosejdoss.DateSortie;
            Sexe = mcosejdoss.Sexe;
            EstDecede = mcosejdoss.EstDecede;
            topmaisnais = mcosejdoss.topmaisnais;
            toptransposesu = mcosejdoss.toptransposesu;
            DateEntree = mcosejdoss.DateEntree;
            rums = mcosejdoss.rums;
            iums = mcosejdoss.iums;
            immunos = mcosejdoss.immunos;
            dmintraghs = mcosejdoss.dmintraghs;
            anohosp = mcosejdoss.anohosp;
            meds = mcosejdoss.meds;
            dmis = mcosejdoss.dmis;
            porgs = mcosejdoss.porgs;
            pies = mcosejdoss.pies;
            dips = mcosejdoss.dips;
            maisnaiss = mcosejdoss.maisnaiss;
            transps = mcosejdoss.transps;
        }

        /// <summary>
        /// The parameter hides the rums field, so this copies whatever list is passed, not the
        /// field. For ["a","b"] it returns a new two-item list, and adding to that list leaves the
        /// source at two items. The string objects are shared, but strings cannot be changed in
        /// place. A null argument throws NullReferenceException in the foreach.
        /// </summary>
        public List<string> DeepCopyRums(List<string> rums)
        {
            List<string> ResultList = new List<string>();
            foreach (string s in rums)
            {
                ResultList.Add(s);
            }
            return ResultList;
        }

    }
}
