/*
 * Holds one immunization value as a string; the attached type converter lets a plain string be
 * turned directly into this type.
 */
using SharedDatexpImmunoMcoDgf.Models;

using System.ComponentModel;

namespace SharedDatexpImmunoMcoDgf.Domaine
{
    //Document https://www.quatevia.sante.fr/les-vaccinations-contre-la-covid-19-dans-le-pmsi-chir-return-et-had-recommandations
    [TypeConverter(typeof(DatexpImmunoMcoDgfTypeConverter))]
    public class DatexpImmunoMcoDgf
    {
        public string Immuno { get; set; }
    }
}
