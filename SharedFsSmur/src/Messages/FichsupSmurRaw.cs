/*
 * Message carrying one unparsed record line in RawData, with the same identifiers as the parsed
 * message.
 */
using SharedCommon;

namespace SharedFsSmur.Messages
{
	public class FichsupSmurRaw: IFichPmsi
    {
		public string UidTraitement { get; set; }
		public string UidDossier { get; set; }
		public string UidRecord { get; set; }
		public string RawData { get; set; }
		public string IdPeriode { get; set; }
    }
}
