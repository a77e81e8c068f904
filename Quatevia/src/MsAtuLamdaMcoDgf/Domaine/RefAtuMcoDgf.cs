using Newtonsoft.Json;
using SharedAtuMcoDgf.Messages;
using System;
using System.Collections.Generic;
namespace MsAtuLamdaMcoDgf.Domaine
{
    /// <summary>
    /// Fichier de référence pour l'utilisation des ATU
    /// </summary>
    public class RefAtuMcoDgf
    {
        /// <summary>
        /// These are plain data holders for Newtonsoft.Json. The JsonProperty names fix the
        /// serialized keys, so renaming a property does not change the format.
        /// </summary>
        private string medAtu7;
        private string medAtu13;
        private DateTime dateDebut;
        private DateTime dateFin;
        /// <summary>
        /// This stays null if the JSON has no "Indications" key, so readers must handle a null list
        /// as well as an empty one.
        /// </summary>
        private List<IndicationUcd> indicationUcds;




        /// <summary>
        /// Code UCD (7 positions)
        /// </summary>
        [JsonProperty(PropertyName = "MedAtu7")]
        public string MedAtu7
        {
            get => medAtu7;
            set => medAtu7 = value;
        }

        /// <summary>
        /// Code UCD (13 positions)
        /// </summary>
        [JsonProperty(PropertyName = "MedAtu13")]
        public string MedAtu13
        {
            get => medAtu13;
            set => medAtu13 = value;
        }




        /// <summary>
        /// 	Date de début de validité
        /// </summary>
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut
        {
            get => dateDebut;
            set => dateDebut = value;
        }

        /// <summary>
        /// 	Date de fin de validité
        /// </summary>
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin
        {
            get => dateFin;
            set => dateFin = value;
        }

        /// <summary>
        /// Conditions de prescription identifiées
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications
        {
            get => indicationUcds;
            set => indicationUcds = value;
        }
    }

    /// <summary>
    /// Indication associée à un code UCD
    /// </summary>
    public class IndicationUcd
    {

        /// <summary>
        /// This has no JsonProperty attribute, so it binds to "Indication" by Newtonsoft's default
        /// name matching.
        /// </summary>
        private string indication;

        /// <summary>
        /// Indication pour laquelle le produit est prescriptible
        /// </summary>
        public string Indication { get => indication; set => indication = value; }
    }

}
