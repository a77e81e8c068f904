using System;
using System.ComponentModel;
using SharedFsPpco.Domaine;

namespace SharedFsPpco.Models
{
    public class PpcoMcoDgfTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only string input is handled here; every other source type goes to the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        // Overrides the ConvertFrom method of TypeConverter.
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string s)
            {
                // Fixed-width layout: positions 9 to 11 are skipped, and each count field after
                // the period is 10 characters wide, starting at offset 18. The line must hold at
                // least 218 characters or Substring throws ArgumentOutOfRangeException.
                return new PpcoMcoDgf
                {
                    FinessEpmsi = s.Substring(0, 9),
                    Annee = s.Substring(12, 4),
                    Periode = s.Substring(16, 2),
                    FileActive = s.Substring(18, 10).Trim().PadLeft(10, '0'),
                    NbTotalConsult = s.Substring(28, 10).Trim().PadLeft(10, '0'),
                    NbConsultVoie4 = s.Substring(38, 10).Trim().PadLeft(10, '0'),
                    NbConsultSousCutanee = s.Substring(48, 10).Trim().PadLeft(10, '0'),
                    NbConsultInf30 = s.Substring(58, 10).Trim().PadLeft(10, '0'),
                    NbConsult60 = s.Substring(68, 10).Trim().PadLeft(10, '0'),
                    NbConsult120 = s.Substring(78, 10).Trim().PadLeft(10, '0'),
                    NbConsultSup120 = s.Substring(88, 10).Trim().PadLeft(10, '0'),
                    NbTotConsultAutreInter = s.Substring(98, 10).Trim().PadLeft(10, '0'),
                    NbConsultMedecin = s.Substring(108, 10).Trim().PadLeft(10, '0'),
                    NbConsultPharmacien = s.Substring(118, 10).Trim().PadLeft(10, '0'),
                    NbConsultInfirmier = s.Substring(128, 10).Trim().PadLeft(10, '0'),
                    NbConsultAutreProfSante = s.Substring(138, 10).Trim().PadLeft(10, '0'),
                    NbConsultAutreProfHorsSante = s.Substring(148, 10).Trim().PadLeft(10, '0'),
                    NbConsultAssistanteSociale = s.Substring(158, 10).Trim().PadLeft(10, '0'),
                    NbTotPatient = s.Substring(168, 10).Trim().PadLeft(10, '0'),
                    NbPatient1erFois = s.Substring(178, 10).Trim().PadLeft(10, '0'),
                    NbPatient1erChimioOral = s.Substring(188, 10).Trim().PadLeft(10, '0'),
                    NbPatientCancer1an = s.Substring(198, 10).Trim().PadLeft(10, '0'),
                    NbPatientCancer5an = s.Substring(208, 10).Trim().PadLeft(10, '0')
                };
            }

            // Anything that is not a string falls through to the base converter.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
