// Written from the callers in Quatevia and this part's Longueur/Position classes (no source for it in the tree).
using System;
using System.ComponentModel;
using System.Globalization;
using SharedDipMcoDgf.Domaine;
using SharedDipMcoDgf.Utils;

namespace SharedDipMcoDgf.Models
{
    /// <summary>Cuts one fixed-width line into its DipMcoDgf fields; numbers are trimmed and zero-padded to their width.</summary>
    public class DipMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            return new DipMcoDgf
            {
                Code = s.Substring(PositionDipMcoDgf.Code(), Longueur.LG_CODE).Trim(),
                Quantite = s.Substring(PositionDipMcoDgf.NbSup(), Longueur.LG_NB_SUP).Trim()
            };
        }
    }
}
