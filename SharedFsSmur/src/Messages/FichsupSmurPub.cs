/*
 * Message carrying one parsed SmurMcoDgf record with its processing, folder, record and period
 * identifiers.
 */
using SharedCommon;
using SharedFsSmur.Domaine;

namespace SharedFsSmur.Messages
{
	public class FichsupSmurPub : IFichPmsi
	{
		public string UidTraitement { get; set; }
		public string UidDossier { get; set; }
		public string UidRecord { get; set; }
		public string IdPeriode { get; set; }
		public SmurMcoDgf Data { get; set; }
	}
}
