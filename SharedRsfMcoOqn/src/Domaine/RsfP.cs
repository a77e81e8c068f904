/*
 * Holds one record as seventeen string properties with public getters and setters. It implements
 * IRsf, so it can go wherever an IRsf is expected, such as the Data list of RsfOqnMcoPub. The
 * attribute routes type conversion to RsfPTypeConverter.
 */
using SharedRsfMcoOqn.Models;
using System.ComponentModel;

namespace SharedRsfMcoOqn.Domaine
{
    [TypeConverter(typeof(RsfPTypeConverter))]
    public class RsfP: IRsf
    {
        public string TypeEnrgt { get; set ; }
        public string FinessPmsi { get; set; }
        public string NumRss { get; set; }
        public string NumImmatAss { get; set; }
        public string CleNumImmat { get; set; }
        public string RgBenef { get; set; }
        public string NumFact { get; set; }
        public string NumImmatInd { get; set; }
        public string CleNumImmatInd { get; set; }
        public string DateDebSej { get; set; }
        public string CodeLPP { get; set; }
        /// <summary>
        /// Qte and the amount fields are kept as strings, and nothing here parses or checks them.
        /// </summary>
        public string Qte { get; set; }
        public string TarifLPP { get; set; }
        public string MntTotFact { get; set; }
        public string PrixAchatUnit { get; set; }
        public string MntUnitIndem { get; set; }
        public string MntTotIndem { get; set; }

    }

}
