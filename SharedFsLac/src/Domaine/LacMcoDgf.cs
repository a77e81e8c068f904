/*
 * Holds one record as twelve strings: the two FINESS identifiers, year, period and eight
 * quantities. The TypeConverter attribute lets TypeDescriptor conversion build an instance from a
 * raw text line through LacMcoDgfTypeConverter.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using SharedCommon;

using SharedFsLac.Models;

namespace SharedFsLac.Domaine
{
    [TypeConverter(typeof(LacMcoDgfTypeConverter))]
    public class LacMcoDgf
    {
         public string FinessEpmsi { get; set; }
         public string FinessGeo { get; set; }
         public string Annee { get; set; }
         public string Periode { get; set; }
         /// <summary>
         /// Quantities stay as text; the converter has already zero-padded them to their fixed
         /// width.
         /// </summary>
         public string QteLaitDonPersonalise { get; set; }
         public string QteLaitDonAnonyme { get; set; }
         public string QteLaitCongeleDonPersonnalise { get; set; }
         public string QteLaitCongeleDonAnonyme { get; set; }
         public string QteLaitCongeleTotDonAnonyme { get; set; }
         public string QteLaitCongeleVendu { get; set; }
         public string QteLaitCongeleConso { get; set; }
         public string QteLaitLyoConso { get; set; }
    }
}
