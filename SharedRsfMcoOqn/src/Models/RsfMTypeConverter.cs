using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    /// Parses one medical act line into an RsfM. Field offsets come from PositionRsfM and depend on
    /// the line length, so the same converter reads every line width PositionRsfM supports.
    /// </summary>
    public class RsfMTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only strings are claimed here; any other source type falls through to the base
        /// TypeConverter, which decides whether it can convert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // Non-string input goes to the base converter, which throws NotSupportedException for
            // types it cannot handle.
            if (!(value is String))
            {
                return base.ConvertFrom(context, culture, value);
            }
            else
            {

                // A line shorter than an offset plus its width makes Substring throw
                // ArgumentOutOfRangeException, and a null line throws NullReferenceException on
                // line.Length. No field is defaulted.
                string line = value as string;
                // NumRss is trimmed, upper-cased and right-padded back to 20 so that RSS numbers
                // differing only in case or surrounding spaces compare equal. The Dent fields are
                // trimmed and left-padded with '0', so a blank tooth field becomes "00" and " 7"
                // becomes "07". Every other field keeps its raw characters, spaces included.
                var rsfM = new RsfM
                {
                    TypeEnrgt = line.Substring(PositionRsfM.TypeEnreg(line.Length), 1),     // Type d'enregistrement
                    FinessPmsi = line.Substring(PositionRsfM.FinessPmsi(line.Length), 9),    // Finess PMSI
                    NumRss = line.Substring(PositionRsfM.NumRss(line.Length), 20).Trim().ToUpper().PadRight(20),    // RSS
                    NumImmatAss = line.Substring(PositionRsfM.NumImmat(line.Length), 13),      // Numéro d'immatriculation de l'assuré
                    CleNumImmat = line.Substring(PositionRsfM.CleNumImmat(line.Length), 2),      // Clé du numéro d'immatriculation de l'assuré
                    RgBenef = line.Substring(PositionRsfM.RangBenef(line.Length), 3),           // Rang bénéficiaire
                    NumFact = line.Substring(PositionRsfM.NumFact(line.Length), 9),           // Numéro de facture
                    NumImmatInd = line.Substring(PositionRsfM.NumImmatIndivid(line.Length), 13),     // Numéro d'immatriculation individuel
                    CleNumImmatInd = line.Substring(PositionRsfM.CleNumImmatIndivid(line.Length), 2),  // Clé du numéro d'immatriculation individuel
                    ModeTrait = line.Substring(PositionRsfM.ModeTrait(line.Length), 2),        // Mode de traitement de l'acte
                    DisciplPrest = line.Substring(PositionRsfM.DisciplinePresta(line.Length), 3),    // Discipline de prestation
                    DateActe = line.Substring(PositionRsfM.DateActe(line.Length), 8),         // Date de l'acte
                    CodeCCAM = line.Substring(PositionRsfM.CodeCCAM(line.Length), 13),         // Code CCAM
                    ExtDoc = line.Substring(PositionRsfM.ExtDoc(line.Length), 1),             // Code extension documentaire
                    Activite = line.Substring(PositionRsfM.Activite(line.Length), 1),          // Code activité
                    Phase = line.Substring(PositionRsfM.Phase(line.Length), 1),             // Code phase
                    Modif1 = line.Substring(PositionRsfM.Modificateur1(line.Length), 1),        // Code modificateur 1
                    Modif2 = line.Substring(PositionRsfM.Modificateur2(line.Length), 1),        // Code modificateur 2
                    Modif3 = line.Substring(PositionRsfM.Modificateur3(line.Length), 1),        // Code modificateur 3
                    Modif4 = line.Substring(PositionRsfM.Modificateur4(line.Length), 1),        // Code modificateur 4
                    CodeAssActeNonPrevu = line.Substring(PositionRsfM.CodeAssActesNonPrevue(line.Length), 1),   // Code d'association des actes non prévue sur un acte
                    CodeRembSousCond = line.Substring(PositionRsfM.CodeRembSousCond(line.Length), 1),     // Code de remboursement sous condition
                    Dent1 = line.Substring(PositionRsfM.Dent1(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°1 + padding left for numeric
                    Dent2 = line.Substring(PositionRsfM.Dent2(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°2
                    Dent3 = line.Substring(PositionRsfM.Dent3(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°3
                    Dent4 = line.Substring(PositionRsfM.Dent4(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°4
                    Dent5 = line.Substring(PositionRsfM.Dent5(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°5
                    Dent6 = line.Substring(PositionRsfM.Dent6(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°6
                    Dent7 = line.Substring(PositionRsfM.Dent7(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°7
                    Dent8 = line.Substring(PositionRsfM.Dent8(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°8
                    Dent9 = line.Substring(PositionRsfM.Dent9(line.Length), 2).Trim().PadLeft(2, '0'),     // Dent n°9
                    Dent10 = line.Substring(PositionRsfM.Dent10(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°10
                    Dent11 = line.Substring(PositionRsfM.Dent11(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°11
                    Dent12 = line.Substring(PositionRsfM.Dent12(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°12
                    Dent13 = line.Substring(PositionRsfM.Dent13(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°13
                    Dent14 = line.Substring(PositionRsfM.Dent14(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°14
                    Dent15 = line.Substring(PositionRsfM.Dent15(line.Length), 2).Trim().PadLeft(2, '0'),    // Dent n°15
                    Dent16 = line.Substring(PositionRsfM.Dent16(line.Length), 2).Trim().PadLeft(2, '0')     // Dent n°16
                };
                // The result is always a fully populated RsfM; no field is checked for content.
                return rsfM;
            }
        }

    }
}
