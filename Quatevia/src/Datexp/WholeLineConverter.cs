// Written for the Shared*McoOqn / DmIntraGhs stand-ins in the MsDatexp* folders: a converter that keeps the line whole.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Datexp
{
    public abstract class WholeLineConverter : TypeConverter
    {
        protected abstract object FromLine(string line);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string s ? FromLine(s) : base.ConvertFrom(context, culture, value);
        }
    }
}
