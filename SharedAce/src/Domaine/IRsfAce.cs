/*
 * Ten string fields whose widths are declared in every LongueurRsfAce class, exposed as get/set
 * properties.
 */
using System.ComponentModel;
using SharedAce.Models;

namespace SharedAce.Domaine
{
  /// <summary>
  /// Makes TypeDescriptor.GetConverter return RsfAceTypeConverter for this interface type.
  /// </summary>
  [TypeConverter(typeof(RsfAceTypeConverter))]
  public interface IRsfAce
  {
    string TypeEnrgt { get; set; }

    string FinessPmsi { get; set; }

    string FinessGeo { get; set; }

    string NumImmatAss { get; set; }

    string CleNumImmat { get; set; }

    string RgBenef { get; set; }

    string NumEnt { get; set; }

    string NumImmatInd { get; set; }

    string CleNumImmatInd { get; set; }

    string NumFacture { get; set; }
  }
}
