/*
 * Holds a single string value, CarTCellsSuivi, and can be built straight from a string through the
 * converter attached below.
 */
using SharedDatexpCarTCellsSuiviMcoDgf.Models;
using System.ComponentModel;

namespace SharedDatexpCarTCellsSuiviMcoDgf.Domaine
{
    [TypeConverter(typeof(DatexpCarTCellsSuiviMcoDgfTypeConverter))]
    public class DatexpCarTCellsSuiviMcoDgf
    {
        public string CarTCellsSuivi { get; set; }
    }
}
