// Written from the callers in Quatevia and this part's Longueur/Position classes (no source for it in the tree).
using System;
using System.ComponentModel;
using System.Globalization;
using SharedDmiMcoDgf.Domaine;
using SharedDmiMcoDgf.Utils;

namespace SharedDmiMcoDgf.Models
{
    /// <summary>Cuts one fixed-width line into its DmiMcoDgf fields; numbers are trimmed and zero-padded to their width.</summary>
    public class DmiMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            return new DmiMcoDgf
            {
                DatePose = s.Substring(PositionDmiMcoDgf.DatePose(), Longueur.LG_DATE_POSE),
                Code = s.Substring(PositionDmiMcoDgf.Code(), Longueur.LG_CODE).Trim(),
                Quantite = s.Substring(PositionDmiMcoDgf.NbPose(), Longueur.LG_NB_POSE).Trim(),
                PrixUnitaireAchat = s.Substring(PositionDmiMcoDgf.MntPaye(), Longueur.LG_MNT_PAYE).Trim()
            };
        }
    }
}
