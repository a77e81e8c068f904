/*
 * Turns strings into domain records by copying the whole string into CarTCellsPatient, and passes
 * any other source type to the base converter.
 */
using SharedDatexpCarTCellsPatientMcoDgf.Domaine;
using System;
using System.ComponentModel;
using System.Globalization;

namespace SharedDatexpCarTCellsPatientMcoDgf.Models
{
    /// <summary>
    /// Converter pour la recopie des fichiers PMSI
    /// </summary>
    public class DatexpCarTCellsPatientMcoDgfTypeConverter : TypeConverter
    {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts strings as well as anything the base converter accepts, which matches the
            // two branches in ConvertFrom.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;

            // Input that is not a string, including null, goes to the base converter.
            if (str == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // No parsing or validation happens here, so an empty string still yields a record with
            // an empty CarTCellsPatient.
            return new DatexpCarTCellsPatientMcoDgf
            {
                CarTCellsPatient = str
            };
        }
    }
}
