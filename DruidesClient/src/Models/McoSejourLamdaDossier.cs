/*
 * Models one dossier for JSON, like McoSejourDossier, but with an ivgs list and without
 * topTransposeSU or dmintraghs. Dates go through DruidesClient.Common.JsonDateTimeConverter. The
 * id constructor and the copy constructor, which McoSejourLamda calls when copying, are the two
 * declared ways to build one. DeepCopyRums returns a separate list holding the same strings.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoSejourLamdaDossier
    {
        [JsonProperty(PropertyName = "dossierId")]
        public string dossierId;

        /// <summary>
        /// A date absent from the JSON stays default(DateTime), 0001-01-01.
        /// </summary>
        [JsonProperty(PropertyName = "dateEntreeSejour")]
        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        public DateTime DateEntree;

        [JsonProperty(PropertyName = "dateSortieSejour")]
        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        public DateTime DateSortie;
        [JsonProperty(PropertyName = "dateNaissance")]
        [JsonConverter(typeof(DruidesClient.Common.JsonDateTimeConverter))]
        public DateTime DateNaissance;
        private string _Sexe;

        [JsonProperty(PropertyName = "sexe")]
        public string Sexe { get => _Sexe; set => _Sexe = value; }
        private bool _EstDecede;

        [JsonProperty(PropertyName = "estDecede")]
        public bool EstDecede { get => _EstDecede; set => _EstDecede = value; }

        [JsonProperty(PropertyName = "topmaisnais")]
        public bool topmaisnais;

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
        [JsonProperty(PropertyName = "ivgs")]
        public List<string> ivgs;
        [JsonProperty(PropertyName = "maisnaiss")]
        public List<string> maisnaiss;
        [JsonProperty(PropertyName = "transps")]
        public List<string> transps;
        [JsonProperty(PropertyName = "immunos")]
        public List<string> immunos;

        /// <summary>
        /// Only rums and iums start as empty lists; the other nine lists, ivgs included, remain
        /// null until assigned or deserialized.
        /// </summary>
        public McoSejourLamdaDossier(string id)
        {
            rums = new List<string>();
            iums = new List<string>();
            dossierId = id;
        }

        /// <summary>
        /// rums, iums, immunos and the other lists are shared with the source.
        /// </summary>
        public McoSejourLamdaDossier(McoSejourLamdaDossier mcosejdoss)
        {
            // These lists are overwritten below by the source's rums and iums. The new dossier and
            // the source therefore add to the same two lists.
            rums = new List<string>();
            iums = new List<string>();
            dossierId = mcosejdoss.dossierId;
            DateEntree = mcosejdoss.DateEntree;
            DateNaissance = mcosejdoss.DateNaissance;
            DateSortie = mcosejdoss.DateSortie;
            Sexe = mcosejdoss.Sexe;
            EstDecede = mcosejdoss.EstDecede;
            topmaisnais = mcosejdoss.topmaisnais;
            DateEntree = mcosejdoss.DateEntree;
            rums = mcosejdoss.rums;
            iums = mcosejdoss.iums;
            immunos = mcosejdoss.immunos;
            anohosp = mcosejdoss.anohosp;
            meds = mcosejdoss.meds;
            dmis = mcosejdoss.dmis;
            porgs = mcosejdoss.porgs;
            pies = mcosejdoss.pies;
            dips = mcosejdoss.dips;
            ivgs = mcosejdoss.ivgs;
            maisnaiss = mcosejdoss.maisnaiss;
            transps = mcosejdoss.transps;
        }

        /// <summary>
        /// The parameter hides the rums field, so the list passed in is copied, not the field. For
        /// ["x"] it returns a new one-item list; adding to it leaves the source at one item. A null
        /// argument throws NullReferenceException.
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
