/*
 * Holds one string, MedCancer; the attached type converter builds an instance from a plain string.
 */
using System.ComponentModel;
using SharedDatexpMedCancerMcoDgf.Models;

namespace SharedDatexpMedCancerMcoDgf.Domaine
{
	[TypeConverter(typeof(DatexpMedCancerMcoDgfTypeConverter))]
	public class DatexpMedCancerMcoDgf
	{
		public string MedCancer { get; set; }
		public DatexpMedCancerMcoDgf()
		{
		}
	}
}
