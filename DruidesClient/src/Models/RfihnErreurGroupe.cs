/*
 * Error summary readable and writable both by XmlSerializer, under root element ErreurListe, and
 * by Newtonsoft.Json: one category plus groups of errors, each with a code, message and count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DruidesClient.Models
{
    [XmlRoot("ErreurListe")]
    [XmlInclude(typeof(ErreurGroupe))]
    public class RapportErreurGroupe
    {
        [XmlElement("Categorie")]
        [JsonProperty(PropertyName = "Categorie")]
        public string Categorie;

        /// <summary>
        /// With no XmlArray attribute, XmlSerializer wraps the items in an element named ErrGroupe,
        /// each child being an ErreurGroupe element.
        /// </summary>
        [XmlArrayItem("ErreurGroupe")]
        [JsonProperty(PropertyName = "ErreurGroupe")]
        public List<ErreurGroupe> ErrGroupe;
    }

    [XmlType("ErreurGroupe")]
    public class ErreurGroupe
    {
        [XmlAttribute(AttributeName = "Code", DataType = "string")]
        [JsonProperty(PropertyName = "Code")]
        public string Code;

        [JsonProperty(PropertyName = "Message")]
        [XmlAttribute(AttributeName = "Message", DataType = "string")]
        public string Message;

        [XmlAttribute(AttributeName = "Nombre", DataType = "int")]
        [JsonProperty(PropertyName = "Nombre")]
        public int Nombre;
    }
}
