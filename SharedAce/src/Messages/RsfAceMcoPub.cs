using SharedAce.Domaine;
using SharedAce.Models;
using SharedCommon;
using System.Collections.Generic;

namespace SharedAce.Messages
{
    /// <summary>
    /// Typed message: Data holds already parsed records of mixed kinds, all seen through IRsfAce.
    /// Converting the whole message goes through RsfAceTypeConverter, not through the per-record
    /// converters.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(RsfAceTypeConverter))]
    public class RsfAceMcoPub : IFichPmsi
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// UidTraitement
        /// </summary>
        public string UidTraitement { get; set; }

        /// <summary>
        /// UidDossier
        /// </summary>
        public string UidDossier { get; set; }

        /// <summary>
        /// UidRecord
        /// </summary>
        public string UidRecord { get; set; }

        /// <summary>
        /// FinessEpmsi
        /// </summary>
        public string FinessEpmsi { get; set; }

        /// <summary>
        /// Propriété contenant les données sous forme typée à partager avec WAA
        /// </summary>
        public List<IRsfAce> Data { get; set; }

    }

    /// <summary>
    /// Raw counterpart of RsfAceMcoPub: the lines travel unparsed in RawData, and Annee is carried
    /// alongside, as in the example 2014, in its place.
    /// </summary>
    public class RsfAceMcoRaw : IFichPmsi
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// UidTraitement
        /// </summary>
        public string UidTraitement { get; set; }

        /// <summary>
        /// UidDossier
        /// </summary>
        public string UidDossier { get; set; }

        /// <summary>
        /// UidRecord
        /// </summary>
        public string UidRecord { get; set; }

        /// <summary>
        /// FinessEpmsi
        /// </summary>
        public string FinessEpmsi { get; set; }

        /// <summary>
        /// Année ex 2014
        /// </summary>
        public string Annee {get;set;}

        /// <summary>
        /// Propriété contenant les données brutes à partager avec WAA
        /// </summary>
        public List<string> RawData { get; set; }
    }
}
