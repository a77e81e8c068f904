using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Converts one fixed-width billing line of kind M into an RsfAceM, with offsets from
    /// PositionRsfAceM for the line length.
    /// </summary>
    public class RsfAceMTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are parsed; any other source type is decided by the base TypeConverter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Non-string values go to the base converter, which throws NotSupportedException for
            // types it cannot convert.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // Each field is cut at a position that depends on the line length, so the same field
            // sits at different offsets in the older and newer layouts. Substring throws
            // ArgumentOutOfRangeException when the line is shorter than an offset plus its width.
            // The CCAM code is upper-cased with the current culture, trimmed, then right-padded
            // with spaces back to 13, so "abc 1" becomes "ABC 1" followed by spaces up to 13
            // characters. Its width stays fixed while case and inner spacing become consistent.
            // Tooth numbers are trimmed and zero-padded to 2, so a blank tooth slot becomes "00"
            // and " 7" becomes "07". The sixteen slots are independent and none is checked against
            // another. The single-character codes, such as activity, phase and the four modifiers,
            // keep their raw character, a space included. A length of 128 is the older layout,
            // where NumFacture is empty; any other length must reach the invoice offset plus 9.
            RsfAceM lm = new RsfAceM()
            {                    
                TypeEnrgt                     = ls.Substring(PositionRsfAceM.TypeEnreg(ls.Length), 1)                          //Type enregistrement
                  , FinessPmsi                  = ls.Substring(PositionRsfAceM.FinessPmsi(ls.Length), 9)                         //Numéro Finess établissement (PSPMSI)
                  , FinessGeo                   = ls.Substring(PositionRsfAceM.FinessGeo(ls.Length), 9)                          //Numéro Finess établissement (FINEG)
                  , NumImmatAss                 = ls.Substring(PositionRsfAceM.NumImmat(ls.Length), 13)                          //Numéro d'immatriculation de l'assuré social du bénéficiaire des soins
                  , CleNumImmat                 = ls.Substring(PositionRsfAceM.CleNumImmat(ls.Length), 2)                        //Clé du numéro d'immatriculation du bénéficiaire des soins
                  , RgBenef                     = ls.Substring(PositionRsfAceM.RangBenef(ls.Length), 3)                          //Rang du bénéficiaire des soins
                  , NumEnt                      = ls.Substring(PositionRsfAceM.NumEntree(ls.Length), 9)                          //Numéro d'entrée
                  , NumImmatInd                 = ls.Substring(PositionRsfAceM.NumImmatIndivid(ls.Length), 13)                   //Numéro d'immatriculation de l'individu
                  , CleNumImmatInd              = ls.Substring(PositionRsfAceM.CleNumImmatIndivid(ls.Length), 2)                 //Clé du numéro d'immatriculation de l'individu
                  , ModeTrait                   = ls.Substring(PositionRsfAceM.ModeTrait(ls.Length), 2)                          //Mode de traitement
                  ,DisciplPrest                 = ls.Substring(PositionRsfAceM.DisciplinePresta(ls.Length), 3)                   //Discipline des prestations
                  ,DateActe                     = ls.Substring(PositionRsfAceM.DateActe(ls.Length), 8)                           //Date d'acte
                  ,CodeCCAM                     = ls.Substring(PositionRsfAceM.CodeCCAM(ls.Length), 13).ToUpper().Trim().PadRight(13) //Code CCAM
                  ,ExtDoc                       = ls.Substring(PositionRsfAceM.ExtDoc(ls.Length), 1)                             //Extention documentaire
                  ,Activite                     = ls.Substring(PositionRsfAceM.Activite(ls.Length), 1)                           //Activité
                  ,Phase                        = ls.Substring(PositionRsfAceM.Phase(ls.Length), 1)                              //Phase
                  ,Modif1                       = ls.Substring(PositionRsfAceM.Modificateur1(ls.Length), 1)                          //Modificateur 1
                  ,Modif2                       = ls.Substring(PositionRsfAceM.Modificateur2(ls.Length), 1)                          //Modificateur 2
                  ,Modif3                       = ls.Substring(PositionRsfAceM.Modificateur3(ls.Length), 1)                          //Modificateur 3
                  ,Modif4                       = ls.Substring(PositionRsfAceM.Modificateur4(ls.Length), 1)                          //Modificateur 4
                  ,CodeAssActeNonPrevu          = ls.Substring(PositionRsfAceM.CodeAssActesNonPrevue(ls.Length), 1)              //Code association d'actes non prévue par la nomenclature
                  ,CodeRembSousCond             = ls.Substring(PositionRsfAceM.CoderenbSousCond(ls.Length), 1)                   //Code remboursement sous condition
                  ,Dent1                        = ls.Substring(PositionRsfAceM.Dent1(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 1
                  ,Dent2                        = ls.Substring(PositionRsfAceM.Dent2(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 2
                  ,Dent3                        = ls.Substring(PositionRsfAceM.Dent3(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 3
                  ,Dent4                        = ls.Substring(PositionRsfAceM.Dent4(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 4
                  ,Dent5                        = ls.Substring(PositionRsfAceM.Dent5(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 5
                  ,Dent6                        = ls.Substring(PositionRsfAceM.Dent6(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 6
                  ,Dent7                        = ls.Substring(PositionRsfAceM.Dent7(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 7
                  ,Dent8                        = ls.Substring(PositionRsfAceM.Dent8(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 8
                  ,Dent9                        = ls.Substring(PositionRsfAceM.Dent9(ls.Length), 2).Trim().PadLeft(2, '0')       //Numéro dent 9
                  ,Dent10                       = ls.Substring(PositionRsfAceM.Dent10(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 10
                  ,Dent11                       = ls.Substring(PositionRsfAceM.Dent11(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 11
                  ,Dent12                       = ls.Substring(PositionRsfAceM.Dent12(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 12
                  ,Dent13                       = ls.Substring(PositionRsfAceM.Dent13(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 13
                  ,Dent14                       = ls.Substring(PositionRsfAceM.Dent14(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 14
                  ,Dent15                       = ls.Substring(PositionRsfAceM.Dent15(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 15
                  ,Dent16                       = ls.Substring(PositionRsfAceM.Dent16(ls.Length), 2).Trim().PadLeft(2, '0')      //Numéro dent 16
                  ,NumFacture                   = (ls.Length == LongueurRsfAceM.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceM.NumFacture(ls.Length), 9)                                          //Numéro de facture
        };
                
            // The record is returned with every field set, NumFacture included.
            return lm;
#pragma warning restore format
        }
    }
}
