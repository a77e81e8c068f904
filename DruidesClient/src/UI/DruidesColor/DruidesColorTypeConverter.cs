// Written for the build from its use ([TypeConverter] on DruidesColor): converts a Druides colour to and from
// the name of its shared field (Bleu, BleuClair, ...).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DruidesClient.UI.DruidesColor
{
    public class DruidesColorTypeConverter : TypeConverter
    {
        private static FieldInfo[] Champs() => typeof(DruidesColor).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(DruidesColor)).ToArray();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string nom)
                return Champs().FirstOrDefault(f => string.Equals(f.Name, nom.Trim(), StringComparison.OrdinalIgnoreCase))?.GetValue(null)
                    ?? throw new FormatException("Couleur Druides inconnue : " + nom);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DruidesColor couleur)
                return Champs().FirstOrDefault(f => ReferenceEquals(f.GetValue(null), couleur))?.Name ?? string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(Champs().Select(f => f.GetValue(null)).ToArray());
    }
}
