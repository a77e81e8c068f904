/*
 * Converts one fixed-width text line into an RsfM object through the TypeConverter mechanism.
 * CanConvertFrom reports String as a valid source. ConvertFrom then cuts every field out of the
 * line with Substring. Each start offset comes from a PositionRsfM method given the line's length,
 * and each width comes from a LongueurRsfM constant. Most fields are copied as they stand, while
 * the RSS number and the sixteen tooth fields are normalised. Any input that is not a string is
 * passed to the base TypeConverter.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    /// RsfTypeConverter creates a new instance for every line whose first character is "M". The
    /// class keeps no fields, so nothing carries over from one conversion to the next.
    /// </summary>
    public class RsfMTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only String is added to the sources the base class already accepts. Every other
            // source type gets the base class's answer unchanged.
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value is not a String, so null takes the base path too and is never parsed.
            if (!(value is String))
            {
                // The base TypeConverter handles this case, and for most values it throws
                // NotSupportedException.
                return base.ConvertFrom(context, culture, value);
            }
            else
            {

                // The is check above has already shown the value to be a non-null string, so this
                // cast cannot produce null. Substring throws ArgumentOutOfRangeException if the
                // line is too short for any field's start plus width. A truncated line therefore
                // makes the whole conversion fail instead of returning a partly filled RsfM.
                string line = value as string;
                // Every offset is computed from line.Length, so where a field starts may depend on
                // the length of the whole line, while its width stays fixed. NumRss is trimmed,
                // upper-cased with the current culture and padded back to full width with spaces.
                // With a width of 10, " ab12     " becomes "AB12" and then "AB12      ". Each
                // tooth field is trimmed and then left-padded with '0'. In a field two characters
                // wide, " 5" gives "05" and a blank "  " gives "00".
                var rsfM = new RsfM
                {
                    TypeEnrgt = line.Substring(PositionRsfM.TypeEnreg(line.Length), LongueurRsfM.LG_TYPEENRGT),     // Type d'enregistrement
                    FinessPmsi = line.Substring(PositionRsfM.FinessPmsi(line.Length), LongueurRsfM.LG_FINESSPMSI),    // Finess PMSI
                    NumRss = line.Substring(PositionRsfM.NumRss(line.Length), LongueurRsfM.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfM.LG_NUMRSS),    // RSS
                    NumImmatAss = line.Substring(PositionRsfM.NumImmat(line.Length), LongueurRsfM.LG_NUMIMMATASS),      // Numéro d'immatriculation de l'assuré
                    CleNumImmat = line.Substring(PositionRsfM.CleNumImmat(line.Length), LongueurRsfM.LG_CLENUMIMMAT),      // Clé du numéro d'immatriculation de l'assuré
                    RgBenef = line.Substring(PositionRsfM.RangBenef(line.Length), LongueurRsfM.LG_RGBENEF),           // Rang bénéficiaire
                    NumFact = line.Substring(PositionRsfM.NumFact(line.Length), LongueurRsfM.LG_NUMFACT),           // Numéro de facture
                    NumImmatInd = line.Substring(PositionRsfM.NumImmatIndivid(line.Length), LongueurRsfM.LG_NUMIMMATIND),     // Numéro d'immatriculation individuel
                    CleNumImmatInd = line.Substring(PositionRsfM.CleNumImmatIndivid(line.Length), LongueurRsfM.LG_CLENUMIMMATIND),  // Clé du numéro d'immatriculation individuel
                    ModeTrait = line.Substring(PositionRsfM.ModeTrait(line.Length), LongueurRsfM.LG_MODETRAIT),        // Mode de traitement de l'acte
                    DisciplPrest = line.Substring(PositionRsfM.DisciplinePresta(line.Length), LongueurRsfM.LG_DISCIPLPREST),    // Discipline de prestation
                    DateActe = line.Substring(PositionRsfM.DateActe(line.Length), LongueurRsfM.LG_DATEACTE),         // Date de l'acte
                    CodeCCAM = line.Substring(PositionRsfM.CodeCCAM(line.Length), LongueurRsfM.LG_CODECCAM),         // Code CCAM
                    ExtDoc = line.Substring(PositionRsfM.ExtDoc(line.Length), LongueurRsfM.LG_EXTDOC),             // Code extension documentaire
                    Activite = line.Substring(PositionRsfM.Activite(line.Length), LongueurRsfM.LG_ACTIVITE),          // Code activité
                    Phase = line.Substring(PositionRsfM.Phase(line.Length), LongueurRsfM.LG_PHASE),             // Code phase
                    Modif1 = line.Substring(PositionRsfM.Modificateur1(line.Length), LongueurRsfM.LG_MODIF1),        // Code modificateur 1
                    Modif2 = line.Substring(PositionRsfM.Modificateur2(line.Length), LongueurRsfM.LG_MODIF2),        // Code modificateur 2
                    Modif3 = line.Substring(PositionRsfM.Modificateur3(line.Length), LongueurRsfM.LG_MODIF3),        // Code modificateur 3
                    Modif4 = line.Substring(PositionRsfM.Modificateur4(line.Length), LongueurRsfM.LG_MODIF4),        // Code modificateur 4
                    CodeAssActeNonPrevu = line.Substring(PositionRsfM.CodeAssActesNonPrevue(line.Length), LongueurRsfM.LG_CODEASSACTENONPREVU),   // Code d'association des actes non prévue sur un acte
                    CodeRembSousCond = line.Substring(PositionRsfM.CodeRembSousCond(line.Length), LongueurRsfM.LG_CODEREMBSOUSCOND),     // Code de remboursement sous condition
                    Dent1 = line.Substring(PositionRsfM.Dent1(line.Length), LongueurRsfM.LG_DENT1).Trim().PadLeft(LongueurRsfM.LG_DENT1, '0'),     // Dent n°1 + padding left for numeric
                    Dent2 = line.Substring(PositionRsfM.Dent2(line.Length), LongueurRsfM.LG_DENT2).Trim().PadLeft(LongueurRsfM.LG_DENT2, '0'),     // Dent n°2
                    Dent3 = line.Substring(PositionRsfM.Dent3(line.Length), LongueurRsfM.LG_DENT3).Trim().PadLeft(LongueurRsfM.LG_DENT3, '0'),     // Dent n°3
                    Dent4 = line.Substring(PositionRsfM.Dent4(line.Length), LongueurRsfM.LG_DENT4).Trim().PadLeft(LongueurRsfM.LG_DENT4, '0'),     // Dent n°4
                    Dent5 = line.Substring(PositionRsfM.Dent5(line.Length), LongueurRsfM.LG_DENT5).Trim().PadLeft(LongueurRsfM.LG_DENT5, '0'),     // Dent n°5
                    Dent6 = line.Substring(PositionRsfM.Dent6(line.Length), LongueurRsfM.LG_DENT6).Trim().PadLeft(LongueurRsfM.LG_DENT6, '0'),     // Dent n°6
                    Dent7 = line.Substring(PositionRsfM.Dent7(line.Length), LongueurRsfM.LG_DENT7).Trim().PadLeft(LongueurRsfM.LG_DENT7, '0'),     // Dent n°7
                    Dent8 = line.Substring(PositionRsfM.Dent8(line.Length), LongueurRsfM.LG_DENT8).Trim().PadLeft(LongueurRsfM.LG_DENT8, '0'),     // Dent n°8
                    Dent9 = line.Substring(PositionRsfM.Dent9(line.Length), LongueurRsfM.LG_DENT9).Trim().PadLeft(LongueurRsfM.LG_DENT9, '0'),     // Dent n°9
                    Dent10 = line.Substring(PositionRsfM.Dent10(line.Length), LongueurRsfM.LG_DENT10).Trim().PadLeft(LongueurRsfM.LG_DENT10, '0'),    // Dent n°10
                    Dent11 = line.Substring(PositionRsfM.Dent11(line.Length), LongueurRsfM.LG_DENT11).Trim().PadLeft(LongueurRsfM.LG_DENT11, '0'),    // Dent n°11
                    Dent12 = line.Substring(PositionRsfM.Dent12(line.Length), LongueurRsfM.LG_DENT12).Trim().PadLeft(LongueurRsfM.LG_DENT12, '0'),    // Dent n°12
                    Dent13 = line.Substring(PositionRsfM.Dent13(line.Length), LongueurRsfM.LG_DENT13).Trim().PadLeft(LongueurRsfM.LG_DENT13, '0'),    // Dent n°13
                    Dent14 = line.Substring(PositionRsfM.Dent14(line.Length), LongueurRsfM.LG_DENT14).Trim().PadLeft(LongueurRsfM.LG_DENT14, '0'),    // Dent n°14
                    Dent15 = line.Substring(PositionRsfM.Dent15(line.Length), LongueurRsfM.LG_DENT15).Trim().PadLeft(LongueurRsfM.LG_DENT15, '0'),    // Dent n°15
                    Dent16 = line.Substring(PositionRsfM.Dent16(line.Length), LongueurRsfM.LG_DENT16).Trim().PadLeft(LongueurRsfM.LG_DENT16, '0')     // Dent n°16
                };
                // All other fields keep their raw characters, spaces included, so any code
                // comparing them has to allow for padding.
                return rsfM;
            }
        }

    }
}
