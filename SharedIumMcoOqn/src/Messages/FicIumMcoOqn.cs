/*
 * Two message shapes implement IFichPmsi with the same identifying fields.
 * HospitalAuthorizationPublication carries a parsed HospitalAuthorization, while FicIumMcoOqnRaw
 * keeps the unparsed text as one string.
 */
using SharedCommon;
using SharedIumMcoOqn.Domaine;

namespace SharedIumMcoOqn.Messages
{
    public class HospitalAuthorizationPublication : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string Annee { get; set; }
        /// <summary>
        /// Serializes with the lowercase property names declared on HospitalAuthorization.
        /// </summary>
        public HospitalAuthorization Data { get; set; }
    }

    public class FicIumMcoOqnRaw : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string Annee { get; set; }
        /// <summary>
        /// Kept as one string; nothing in this class parses it.
        /// </summary>
        public string RawData { get; set; }
    }
}
