/*
 * Carries five identifier strings plus the record as a DatexpMedCancerMcoDgf object, which the
 * type converter can build from a string.
 */
using SharedCommon;
using SharedDatexpMedCancerMcoDgf.Domaine;

namespace SharedDatexpMedCancerMcoDgf.Messages
{
	public class DatexpMedCancerMcoDgfPub : IFichPmsi
	{
		public string UidTraitement { get; set ; }
		public string UidDossier { get; set ; }
		public string UidRecord { get; set ; }
		public string FinessEpmsi { get; set ; }
		public string AnneePeriode { get; set ; }
		public DatexpMedCancerMcoDgf Data { get; set; }
		public DatexpMedCancerMcoDgfPub()
		{
		}
	}
}
