// Written for the build: reads a FICHCOMP MED cancer (OQN) line laid out as Utils.Longueur gives
// (finess, type, admission number, date, UCD, quantity, price, validation, indication).
using System;
using System.ComponentModel;
using System.Globalization;
using SharedMedCancerMcoOqn.Domaine;
using static SharedMedCancerMcoOqn.Utils.Longueur;

namespace SharedMedCancerMcoOqn.Models
{
    public class MedCancerMcoOqnTypeConverter : TypeConverter
    {
        public const int POS_DATE_ADMIN = LG_FINESS_PMSI + LG_TYP_PRESTA + LG_NUM_ADMIN;
        public const int POS_UCD = POS_DATE_ADMIN + LG_DATE_ADMIN;
        public const int POS_QTE_ADMIN = POS_UCD + LG_UCD;
        public const int POS_PRIX = POS_QTE_ADMIN + LG_QTE_ADMIN;
        public const int POS_VALID = POS_PRIX + LG_PRIX;
        public const int POS_INDIC = POS_VALID + LG_VALID;

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            return new MedCancerMcoOqn
            {
                DateAdministration = s.Substring(POS_DATE_ADMIN, LG_DATE_ADMIN),
                Code = s.Substring(POS_UCD, LG_UCD).Trim(),
                Quantite = s.Substring(POS_QTE_ADMIN, LG_QTE_ADMIN).Trim().PadLeft(LG_QTE_ADMIN, '0'),
                PrixUnitaireAchat = s.Substring(POS_PRIX, LG_PRIX).Trim().PadLeft(LG_PRIX, '0'),
                Validation = s.Substring(POS_VALID, LG_VALID),
                Indication = s.Substring(POS_INDIC, LG_INDIC),
            };
        }
    }
}
