/*
 * Holds one record of counts for a period and an establishment identifier, with every value kept
 * as text. The TypeConverter attribute ties the type to PpcoMcoDgfTypeConverter, so TypeDescriptor
 * can turn a fixed-width line into an instance. The JsonProperty names set the lowercase keys used
 * when the record is written to or read from JSON. Nothing here parses or checks values. When the
 * converter builds an instance, the first three fields are copied as found and the others arrive
 * trimmed and zero-padded to their field width.
 */
using System.ComponentModel;
using SharedFsPpco.Models;
using Newtonsoft.Json;

namespace SharedFsPpco.Domaine
{
    /// <summary>
    /// Without this attribute, TypeDescriptor.GetConverter would not find the fixed-width parser
    /// for this type.
    /// </summary>
    [TypeConverter(typeof(PpcoMcoDgfTypeConverter))]
    public class PpcoMcoDgf
    {
        /// <summary>
        /// The converter copies this field and the next two without trimming, so spaces in the
        /// source field are kept.
        /// </summary>
        [JsonProperty(PropertyName = "finessepmsi")]
        public string FinessEpmsi { get; set; }

        [JsonProperty(PropertyName = "annee")]
        public string Annee { get; set; }

        [JsonProperty(PropertyName = "periode")]
        public string Periode { get; set; }

        /// <summary>
        /// From here on, each field built by the converter holds its value left-padded with '0' to
        /// the field width, so a blank source field becomes all zeros rather than an empty string.
        /// </summary>
        [JsonProperty(PropertyName = "fileactive")]
        public string FileActive { get; set; }

        [JsonProperty(PropertyName = "nbtotalconsult")]
        public string NbTotalConsult { get; set; }

        [JsonProperty(PropertyName = "nbconsultvoie4")]
        public string NbConsultVoie4 { get; set; }

        [JsonProperty(PropertyName = "nbconsultsouscutanee")]
        public string NbConsultSousCutanee { get; set; }

        [JsonProperty(PropertyName = "nbconsultinf30")]
        public string NbConsultInf30 { get; set; }

        [JsonProperty(PropertyName = "nbconsult60")]
        public string NbConsult60 { get; set; }

        [JsonProperty(PropertyName = "nbconsult120")]
        public string NbConsult120 { get; set; }

        [JsonProperty(PropertyName = "nbconsultsup120")]
        public string NbConsultSup120 { get; set; }

        [JsonProperty(PropertyName = "nbtotconsultautreinter")]
        public string NbTotConsultAutreInter { get; set; }

        [JsonProperty(PropertyName = "nbconsultmedecin")]
        public string NbConsultMedecin { get; set; }

        [JsonProperty(PropertyName = "nbconsultpharmacien")]
        public string NbConsultPharmacien { get; set; }

        [JsonProperty(PropertyName = "nbconsultinfirmier")]
        public string NbConsultInfirmier { get; set; }

        [JsonProperty(PropertyName = "nbconsultautreprofsante")]
        public string NbConsultAutreProfSante { get; set; }

        [JsonProperty(PropertyName = "nbconsultautreprofhorssante")]
        public string NbConsultAutreProfHorsSante { get; set; }

        [JsonProperty(PropertyName = "nbconsultassistantesociale")]
        public string NbConsultAssistanteSociale { get; set; }

        [JsonProperty(PropertyName = "nbtotpatient")]
        public string NbTotPatient { get; set; }

        [JsonProperty(PropertyName = "nbpatient1erfois")]
        public string NbPatient1erFois { get; set; }

        [JsonProperty(PropertyName = "nbpatient1erchimiooral")]
        public string NbPatient1erChimioOral { get; set; }

        [JsonProperty(PropertyName = "nbpatientcancer1an")]
        public string NbPatientCancer1an { get; set; }

        [JsonProperty(PropertyName = "nbpatientcancer5an")]
        public string NbPatientCancer5an { get; set; }
    }
}
