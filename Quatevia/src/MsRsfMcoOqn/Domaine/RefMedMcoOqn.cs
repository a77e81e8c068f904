/*
 * Holds reference entries read from JSON with Newtonsoft.Json. RefMedMcoOqn carries two codes, a
 * validity window and a list of IndicationUcd, and each IndicationUcd has its own validity window
 * and text. Every date property is read through JsonDateTimeConverter, so the accepted date format
 * is the one that converter handles. Each JSON key matches its property name, except that
 * "Indications" maps to listIndications.
 */
using System;
using System.Collections.Generic;
using Common.JSon;
using Newtonsoft.Json;

namespace MsRsfMcoOqn.Domaine
{
    /// <summary>
    /// One reference entry, with its validity given by DateDebut and DateFin.
    /// </summary>
    public class RefMedMcoOqn
    {
        private string ucd7;
        private string ucd13;
        private DateTime dateDebut;
        private DateTime dateFin;
        private List<IndicationUcd> indications;

        [JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7
        {
            get
            {
                return ucd7;
            }            
            set
            {
                ucd7 = value;
            }            
        }

        [JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13
        {
            get
            {
                return ucd13;
            }
            set
            {
                ucd13 = value;
            }
        }

        /// <summary>
        /// Read through JsonDateTimeConverter instead of the default date handling of the
        /// serializer.
        /// </summary>
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut
        {
            get
            {
                return dateDebut;
            }
            set
            {
                dateDebut = value;
            }
        }

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin
        {
            get
            {
                return dateFin;
            }
            set
            {
                dateFin = value;
            }
        }

        /// <summary>
        /// The JSON key "Indications" fills listIndications. If the key is absent, the property
        /// keeps the default null value of the field.
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications
        {
            get
            {
                return indications;
            }
            set
            {
                indications = value;
            }
        }
    }

    /// <summary>
    /// One indication of an entry, with its own validity window, so an indication can be bounded
    /// more narrowly than its parent entry.
    /// </summary>
    public class IndicationUcd
    {
        private DateTime dateDebut;
        private DateTime dateFin;
        private string indication;

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut
        {
            get
            {
                return dateDebut;
            }
            set
            {
                dateDebut = value;
            }
        }

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin
        {
            get
            {
                return dateFin;
            }
            set
            {
                dateFin = value;
            }
        }

        [JsonProperty(PropertyName = "Indication")]
        public string Indication
        {
            get
            {
                return indication;
            }
            set
            {
                indication = value;
            }
        }
    }
}
