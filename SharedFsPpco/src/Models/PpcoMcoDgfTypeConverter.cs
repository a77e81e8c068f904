/*
 * Parses one fixed-width text line into a PpcoMcoDgf. CanConvertFrom advertises string as a
 * source, and ConvertFrom slices the line using a start and length pair from Constants for each
 * field. The first three fields are taken verbatim, and every count field is trimmed, then
 * left-padded with '0' back to its own width. Inputs that are not strings go to the base
 * TypeConverter. Field positions live only in Constants, so a layout change means editing the POS_
 * and LG_ values there, not this class.
 */
using System;
using System.ComponentModel;
using SharedFsPpco.Domaine;
using SharedFsPpco.Utils;

namespace SharedFsPpco.Models
{
    public class PpcoMcoDgfTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returning true for string lets callers such as TypeDescriptor check before calling
        /// ConvertFrom; other source types fall back to what the base converter accepts.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        // Overrides the ConvertFrom method of TypeConverter.
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A null value does not match this pattern, so it takes the base path below instead of
            // being parsed.
            if (value is string s)
            {
                // Each Substring needs POS plus LG to stay within the line length; a truncated
                // line throws ArgumentOutOfRangeException at the first field in initializer order
                // that runs past the end, and no partial object is returned. Example for a count
                // of width 5: the slice "  42 " trims to "42" and pads to "00042", while "     "
                // becomes "00000". A result never exceeds its width, since Substring already cut
                // the slice to that length.
                return new PpcoMcoDgf
                {
                    FinessEpmsi = s.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                    Annee = s.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
                    Periode = s.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
                    FileActive = s.Substring(Constants.POS_FILEACTIVE, Constants.LG_FILEACTIVE).Trim().PadLeft(Constants.LG_FILEACTIVE, '0'),
                    NbTotalConsult = s.Substring(Constants.POS_NBTOTALCONSULT, Constants.LG_NBTOTALCONSULT).Trim().PadLeft(Constants.LG_NBTOTALCONSULT, '0'),
                    NbConsultVoie4 = s.Substring(Constants.POS_NBCONSULTVOIE4, Constants.LG_NBCONSULTVOIE4).Trim().PadLeft(Constants.LG_NBCONSULTVOIE4, '0'),
                    NbConsultSousCutanee = s.Substring(Constants.POS_NBCONSULTSOUSCUTANEE, Constants.LG_NBCONSULTSOUSCUTANEE).Trim().PadLeft(Constants.LG_NBCONSULTSOUSCUTANEE, '0'),
                    NbConsultInf30 = s.Substring(Constants.POS_NBCONSULTINF30, Constants.LG_NBCONSULTINF30).Trim().PadLeft(Constants.LG_NBCONSULTINF30, '0'),
                    NbConsult60 = s.Substring(Constants.POS_NBCONSULT60, Constants.LG_NBCONSULT60).Trim().PadLeft(Constants.LG_NBCONSULT60, '0'),
                    NbConsult120 = s.Substring(Constants.POS_NBCONSULT120, Constants.LG_NBCONSULT120).Trim().PadLeft(Constants.LG_NBCONSULT120, '0'),
                    NbConsultSup120 = s.Substring(Constants.POS_NBCONSULTSUP120, Constants.LG_NBCONSULTSUP120).Trim().PadLeft(Constants.LG_NBCONSULTSUP120, '0'),
                    NbTotConsultAutreInter = s.Substring(Constants.POS_NBTOTCONSULTAUTREINTER, Constants.LG_NBTOTCONSULTAUTREINTER).Trim().PadLeft(Constants.LG_NBTOTCONSULTAUTREINTER, '0'),
                    NbConsultMedecin = s.Substring(Constants.POS_NBCONSULTMEDECIN, Constants.LG_NBCONSULTMEDECIN).Trim().PadLeft(Constants.LG_NBCONSULTMEDECIN, '0'),
                    NbConsultPharmacien = s.Substring(Constants.POS_NBCONSULTPHARMACIEN, Constants.LG_NBCONSULTPHARMACIEN).Trim().PadLeft(Constants.LG_NBCONSULTPHARMACIEN, '0'),
                    NbConsultInfirmier = s.Substring(Constants.POS_NBCONSULTINFIRMIER, Constants.LG_NBCONSULTINFIRMIER).Trim().PadLeft(Constants.LG_NBCONSULTINFIRMIER, '0'),
                    NbConsultAutreProfSante = s.Substring(Constants.POS_NBCONSULTAUTREPROFSANTE, Constants.LG_NBCONSULTAUTREPROFSANTE).Trim().PadLeft(Constants.LG_NBCONSULTAUTREPROFSANTE, '0'),
                    NbConsultAutreProfHorsSante = s.Substring(Constants.POS_NBCONSULTAUTREPROFHORSSANTE, Constants.LG_NBCONSULTAUTREPROFHORSSANTE).Trim().PadLeft(Constants.LG_NBCONSULTAUTREPROFHORSSANTE, '0'),
                    NbConsultAssistanteSociale = s.Substring(Constants.POS_NBCONSULTASSISTANTESOCIALE, Constants.LG_NBCONSULTASSISTANTESOCIALE).Trim().PadLeft(Constants.LG_NBCONSULTASSISTANTESOCIALE, '0'),
                    NbTotPatient = s.Substring(Constants.POS_NBTOTPATIENT, Constants.LG_NBTOTPATIENT).Trim().PadLeft(Constants.LG_NBTOTPATIENT, '0'),
                    NbPatient1erFois = s.Substring(Constants.POS_NBPATIENT1ERFOIS, Constants.LG_NBPATIENT1ERFOIS).Trim().PadLeft(Constants.LG_NBPATIENT1ERFOIS, '0'),
                    NbPatient1erChimioOral = s.Substring(Constants.POS_NBPATIENT1ERCHIMIOORAL, Constants.LG_NBPATIENT1ERCHIMIOORAL).Trim().PadLeft(Constants.LG_NBPATIENT1ERCHIMIOORAL, '0'),
                    NbPatientCancer1an = s.Substring(Constants.POS_NBPATIENTCANCER1AN, Constants.LG_NBPATIENTCANCER1AN).Trim().PadLeft(Constants.LG_NBPATIENTCANCER1AN, '0'),
                    NbPatientCancer5an = s.Substring(Constants.POS_NBPATIENTCANCER5AN, Constants.LG_NBPATIENTCANCER5AN).Trim().PadLeft(Constants.LG_NBPATIENTCANCER5AN, '0')
                };
            }

            // Any non-string value, null included, is handed to TypeConverter.ConvertFrom, which
            // decides whether it can convert it.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
