/*
 * Wraps one record's text in a domain object, and its type converter attribute lets strings be
 * converted into it.
 */
using SharedDatexpCarTCellsPatientMcoDgf.Models;
using System.ComponentModel;

namespace SharedDatexpCarTCellsPatientMcoDgf.Domaine
{
    [TypeConverter(typeof(DatexpCarTCellsPatientMcoDgfTypeConverter))]
    public class DatexpCarTCellsPatientMcoDgf
    {
        public string CarTCellsPatient { get; set; }
    }
}
