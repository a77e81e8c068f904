/*
 * Turns one fixed-width text line into a LacMcoDgf by cutting each field at the position and
 * length defined in Constants. The attribute on LacMcoDgf registers this converter, so a
 * TypeDescriptor lookup for that type reaches ConvertFrom.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsLac.Domaine;
using SharedFsLac.Utils;

namespace SharedFsLac.Models
{
    public class LacMcoDgfTypeConverter : TypeConverter
    {
        /// <summary>
        /// Accepts string sources as well as anything the base converter accepts.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
        {
            // Null and non-string values go to the base class, which throws NotSupportedException
            // for types it cannot convert. The culture argument is not used when parsing strings.
            if (value is not string valeur)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Substring throws ArgumentOutOfRangeException when the line is shorter than a field's
            // position plus length, so a short line fails instead of giving a partial record.
            // Identifier, year and period fields are copied unchanged. Each quantity is trimmed,
            // then left-padded with '0' to its field width. For example, a 5-wide field holding "
            // 12 " becomes "00012", and an all-blank field becomes "00000".
            return new LacMcoDgf
            {
                FinessEpmsi = valeur.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                FinessGeo = valeur.Substring(Constants.POS_FINESS_GEO, Constants.LG_FINESS_GEO),
                Annee = valeur.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
                Periode = valeur.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
                QteLaitDonPersonalise = valeur.Substring(Constants.POS_QTELAITDONPERSONALISE, Constants.LG_QTELAITDONPERSONALISE).Trim().PadLeft(Constants.LG_QTELAITDONPERSONALISE, '0'),
                QteLaitDonAnonyme = valeur.Substring(Constants.POS_QTELAITDONANONYME, Constants.LG_QTELAITDONANONYME).Trim().PadLeft(Constants.LG_QTELAITDONANONYME, '0'),
                QteLaitCongeleDonPersonnalise = valeur.Substring(Constants.POS_QTELAITCONGELEDONPERSONNALISE, Constants.LG_QTELAITCONGELEDONPERSONNALISE).Trim().PadLeft(Constants.LG_QTELAITCONGELEDONPERSONNALISE, '0'),
                QteLaitCongeleDonAnonyme = valeur.Substring(Constants.POS_QTELAITCONGELEDONANONYME, Constants.LG_QTELAITCONGELEDONANONYME).Trim().PadLeft(Constants.LG_QTELAITCONGELEDONANONYME, '0'),
                QteLaitCongeleTotDonAnonyme = valeur.Substring(Constants.POS_QTELAITCONGELETOTDONANONYME, Constants.LG_QTELAITCONGELETOTDONANONYME).Trim().PadLeft(Constants.LG_QTELAITCONGELETOTDONANONYME, '0'),
                QteLaitCongeleVendu = valeur.Substring(Constants.POS_QTELAITCONGELEVENDU, Constants.LG_QTELAITCONGELEVENDU).Trim().PadLeft(Constants.LG_QTELAITCONGELEVENDU, '0'),
                QteLaitCongeleConso = valeur.Substring(Constants.POS_QTELAITCONGELECONSO, Constants.LG_QTELAITCONGELECONSO).Trim().PadLeft(Constants.LG_QTELAITCONGELECONSO, '0'),
                QteLaitLyoConso = valeur.Substring(Constants.POS_QTELAITLYOCONSO, Constants.LG_QTELAITLYOCONSO).Trim().PadLeft(Constants.LG_QTELAITLYOCONSO, '0'),
            };
        }
    }
}
