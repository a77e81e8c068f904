/*
 * Holds one reference entry: a code together with the first and last dates of its validity.
 * Newtonsoft.Json maps it to and from JSON under the same property names, and both dates pass
 * through JsonDateTimeConverter.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;

namespace RefDmIntraGhsMcoOqn.Domaine
{
    public class RefDmIntraMcoOqn
    {
        #region « Instruction-membres »

        #region Champs

        private string _Code;
        /// <summary>
        /// A date absent from the JSON stays at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private DateTime _DateDebut;
        private DateTime _DateFin;

        #endregion

        #region Propriétés

        /// <summary>
        /// Code DM (ex:1111111, 1111112)
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        /// <summary>
        /// Date de début de validité
        /// </summary>
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut
        {
            get { return _DateDebut; }
            set { _DateDebut = value; }
        }

        /// <summary>
        /// Date de fin de validité
        /// </summary>
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin
        {
            get { return _DateFin; }
            set { _DateFin = value; }
        }

        #endregion

        #endregion

        #region « Instruction-membres externes non héritées »

        #region Constructeurs

        /// <summary>
        /// The parameterless constructor lets the JSON deserializer create the object before
        /// filling it through the property setters.
        /// </summary>
        public RefDmIntraMcoOqn()
        {
        }

        #endregion

        #endregion

    }
}
