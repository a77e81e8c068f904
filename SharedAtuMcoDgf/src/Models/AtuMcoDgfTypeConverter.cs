// Written from the callers in Quatevia and this part's Longueur/Position classes (no source for it in the tree).
using System;
using System.ComponentModel;
using System.Globalization;
using SharedAtuMcoDgf.Domaine;
using SharedAtuMcoDgf.Utils;

namespace SharedAtuMcoDgf.Models
{
    /// <summary>Cuts one fixed-width line into its AtuMcoDgf fields; numbers are trimmed and zero-padded to their width.</summary>
    public class AtuMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            return new AtuMcoDgf
            {
                DateAdministration = s.Substring(PositionAtuMcoDgf.DateAdmin(), Longueur.LG_DATE_ADMIN),
                Code = s.Substring(PositionAtuMcoDgf.CodeUcd(), Longueur.LG_UCD).Trim(),
                Quantite = s.Substring(PositionAtuMcoDgf.QteAdmin(), Longueur.LG_QTE_ADMIN).Trim().PadLeft(Longueur.LG_QTE_ADMIN, '0'),
                PrixUnitaireAchat = s.Substring(PositionAtuMcoDgf.Prix(), Longueur.LG_PRIX).Trim().PadLeft(Longueur.LG_PRIX, '0'),
                Validation = s.Substring(PositionAtuMcoDgf.Valid(), Longueur.LG_VALID),
                Indication = s.Substring(PositionAtuMcoDgf.Indication(), Longueur.LG_INDIC)
            };
        }
    }
}
