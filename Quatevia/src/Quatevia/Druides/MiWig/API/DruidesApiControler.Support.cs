// Stand-in written from the callers in the other DruidesApiControler.*.cs pieces: members those pieces read
// that no piece defines.
using Newtonsoft.Json;
using Quatevia.Security.Cryptography;

namespace Quatevia.Druides.MiWig.API
{
    public sealed partial class DruidesApiControler
    {
        /// <summary>Archive type of the RSF OQN detailed result, as ArchiveFiles fetches it ("OQNOS").</summary>
        private const string extDetailedLog = "OQNOS";

        /// <summary>AES key (Base64) of the session: the key the client set before encrypting encodeloginpwd.</summary>
        private string GetLabelText() => SecurityUtilsQuatevia.AesKeyString;
    }

    /// <summary>Validation dates sent as JSON in ValidationStatut.Plusinfos (keys read by the client).</summary>
    public class ValidationDates<THospital, TArs>
    {
        public ValidationDates(THospital hospitalValidationDate, TArs arsValidationDate)
        {
            this.hospitalValidationDate = hospitalValidationDate;
            this.arsValidationDate = arsValidationDate;
        }

        [JsonProperty("hospitalValidationDate")] public THospital hospitalValidationDate { get; }
        [JsonProperty("arsValidationDate")] public TArs arsValidationDate { get; }
    }

    /// <summary>Valuation scenario passed to ValoPeriode (not read there).</summary>
    public class ScenarioValo
    {
    }
}
