/*
 * Lets TypeDescriptor-based conversion turn a string into a DatexpMedCancerMcoDgf by storing the
 * whole string in MedCancer, while other source types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedDatexpMedCancerMcoDgf.Domaine;

namespace SharedDatexpMedCancerMcoDgf.Models
{
	public class DatexpMedCancerMcoDgfTypeConverter : TypeConverter
	{
		/// <summary>
        /// CanConvertFrom
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Adds string to whatever source types the base converter accepts.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
		/// <summary>
        /// ConvertFrom
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string stringValue)
            {
                // No splitting or checking is done, so an empty string gives an empty MedCancer;
                // null fails the pattern match and reaches the base.
                return new DatexpMedCancerMcoDgf() { MedCancer = stringValue };
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
	}
}
