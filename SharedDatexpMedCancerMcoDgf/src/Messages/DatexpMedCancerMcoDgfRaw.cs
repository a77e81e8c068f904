/*
 * Carries the same five identifier strings as the Pub message, but keeps the record as plain text
 * in RawData.
 */
using SharedCommon;

namespace SharedDatexpMedCancerMcoDgf.Messages
{
	public class DatexpMedCancerMcoDgfRaw : IFichPmsi
	{
		public string UidTraitement { get; set ; }
		public string UidDossier { get; set ; }
		public string UidRecord { get; set ; }
		public string FinessEpmsi { get; set ; }
		public string AnneePeriode { get; set ; }
		public string RawData { get; set; }
		public DatexpMedCancerMcoDgfRaw()
		{
		}
	}
}
