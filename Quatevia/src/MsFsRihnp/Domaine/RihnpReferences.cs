// Written for the build: the reference entries (FINESS, RIHN producer codes), cache regions and
// error type the RIHN (producteur) controls and the RIHN loader use (the record type under which
// FichSupMcoProcess.BuildArchives reads the run's correct producteur lines).
using System;
using System.Collections.Generic;
using Common.JSon;
using Newtonsoft.Json;

namespace MsFsRihnp.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")] public string FinessPmsi { get; set; }
        [JsonProperty(PropertyName = "FinessInfos")] public List<FinessInfos> listFinessInfos { get; set; }
    }

    public class FinessInfos
    {
        [JsonProperty(PropertyName = "FinessJuridique")] public string FinessJuridique { get; set; }
        [JsonProperty(PropertyName = "FinessGeo")] public string FinessGeo { get; set; }
        [JsonProperty(PropertyName = "RaisonSociale")] public string RaisonSociale { get; set; }
        [JsonProperty(PropertyName = "Mco")] public string Mco { get; set; }
        [JsonProperty(PropertyName = "Annee")] public string Annee { get; set; }
    }

    /// <summary>One RIHN producer code with its validity window (both dates included).</summary>
    public class RihnLcProducteurMcoDgfRef
    {
        [JsonProperty(PropertyName = "CodeRihn")] public string CodeRihn { get; set; }
        [JsonProperty(PropertyName = "Libelle")] public string Libelle { get; set; }
        [JsonProperty(PropertyName = "DateDebut"), JsonConverter(typeof(JsonDateTimeConverter))] public DateTime DateDebut { get; set; }
        [JsonProperty(PropertyName = "DateFin"), JsonConverter(typeof(JsonDateTimeConverter))] public DateTime DateFin { get; set; }
    }

    public static class MsFsRihnpDomaineConstants
    {
        public const string CACHE_REGION_FINESRS = "RIHNP_REF_FINESS";
        /// <summary>The region the controls read producer codes from.</summary>
        public const string CACHE_REGION_RIHNLC_PRODUCTEURS = "fichierRihnpData";
    }

    public static class ErrorType
    {
        public const string Error = "fichsuprihnp";
    }
}
