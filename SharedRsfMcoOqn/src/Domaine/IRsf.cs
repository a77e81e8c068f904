/*
 * Declares a set of string properties that any implementing record exposes for both reading and
 * writing.
 */
using SharedRsfMcoOqn.Models;
using System.ComponentModel;

namespace SharedRsfMcoOqn.Domaine
{
    /// <summary>
    /// Component-model type conversion of this interface goes through RsfTypeConverter.
    /// </summary>
    [TypeConverter(typeof(RsfTypeConverter))]
    public interface IRsf
    {
        string TypeEnrgt { get; set; }
        string FinessPmsi { get; set; }
        string NumRss { get; set; }
        string NumImmatAss { get; set; }
        string CleNumImmat { get; set; }
        string RgBenef { get; set; }
        string NumFact { get; set; }
        string NumImmatInd { get; set; }
        string CleNumImmatInd { get; set; }
    }
}
