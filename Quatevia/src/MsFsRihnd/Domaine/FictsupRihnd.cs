/*
 * Json.NET data carriers: FinessRef pairs one FinessPmsi string with a list of FinessInfos
 * entries, and each entry holds a dozen string attributes. Every property is a plain wrapper over
 * a private field, and its JSON name is fixed by JsonProperty rather than by the C# name. No value
 * is parsed, checked or defaulted here, so any validation happens in the code that consumes these
 * objects.
 */
using CacheManager.Core;
using Newtonsoft.Json;

namespace MsFsRihnd.Domaine
{
    /// <summary>
    /// The list stays null until a setter or the deserializer assigns it, so a payload without
    /// "FinessInfos" yields a null list rather than an empty one.
    /// </summary>
    public class FinessRef
    {
        private string _finessPmsi;
        private System.Collections.Generic.List<FinessInfos> _finessInfos;
        
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi
        {
            get => _finessPmsi;
            set => _finessPmsi = value;
        }

        /// <summary>
        /// The JSON key "FinessInfos" differs from the C# name listFinessInfos; renaming the
        /// property leaves the wire format unchanged, but editing PropertyName would stop existing
        /// payloads from binding.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public System.Collections.Generic.List<FinessInfos> listFinessInfos
        {
            get => _finessInfos;
            set => _finessInfos = value;
        }
    }

    /// <summary>
    /// All twelve values are strings, including Annee and Niveau, so numeric or date handling is
    /// left to the caller.
    /// </summary>
    public class FinessInfos
    {
        private string _finessJuridique;
        private string _finessGeo;
        private string _raisonSociale;
        private string _mco;
        private string _mcoAce;
        private string _mcoSmur;
        private string _ssr;
        private string _had;
        private string _psy;
        private string _ides;
        private string _niveau;
        private string _annee;
        
        [JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique
        {
            get => _finessJuridique;
            set => _finessJuridique = value;
        }

        [JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo
        {
            get => _finessGeo;
            set => _finessGeo = value;
        }

        [JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale
        {
            get => _raisonSociale;
            set => _raisonSociale = value;
        }

        [JsonProperty(PropertyName = "Mco")]
        public string Mco
        {
            get => _mco;
            set => _mco = value;
        }

        [JsonProperty(PropertyName = "McoAce")]
        public string McoAce
        {
            get => _mcoAce;
            set => _mcoAce = value;
        }

        [JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur
        {
            get => _mcoSmur;
            set => _mcoSmur = value;
        }

        [JsonProperty(PropertyName = "Ssr")]
        public string Ssr
        {
            get => _ssr;
            set => _ssr = value;
        }

        [JsonProperty(PropertyName = "Had")]
        public string Had
        {
            get => _had;
            set => _had = value;
        }

        [JsonProperty(PropertyName = "Psy")]
        public string Psy
        {
            get => _psy;
            set => _psy = value;
        }

        [JsonProperty(PropertyName = "Ides")]
        public string Ides
        {
            get => _ides;
            set => _ides = value;
        }

        [JsonProperty(PropertyName = "Niveau")]
        public string Niveau
        {
            get => _niveau;
            set => _niveau = value;
        }

        /// <summary>
        /// Annee is kept as free text; nothing here enforces a four-digit year.
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee
        {
            get => _annee;
            set => _annee = value;
        }
    }
}
