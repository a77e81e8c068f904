/*
 * Parses one fixed-width line into an RsfAceM record. ConvertFrom takes each field with Substring,
 * starting at an offset PositionRsfAceM computes from the line's length and spanning a
 * LongueurRsfAceM width. Most columns are copied verbatim. CodeCCAM is upper-cased, trimmed and
 * space-padded back to its width, and the sixteen Dent columns are trimmed and zero-padded.
 * NumFacture is read only when the line is not exactly LG_ENREG_2021 characters long.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Keeps no state between calls, so one instance can convert any number of lines.
    /// </summary>
    public class RsfAceMTypeConverter : TypeConverter
    {
        /// <summary>
        /// NoInlining prevents the JIT from inlining this override, so it keeps its own stack
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // True for string sources; for any other type the answer comes from the base
            // TypeConverter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // A null or non-string value is handed to the base converter, so everything below
            // works on a non-null string ls.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // CodeCCAM keeps its width but changes case and alignment. With a width of 10, '
            // abcd123 ' becomes '  ABCD123 ' after ToUpper, 'ABCD123' after Trim and 'ABCD123   '
            // after PadRight, so the code ends left-aligned with trailing spaces. ToUpper without
            // an argument follows the current culture. Each Dent column goes the other way: with a
            // width of 2, ' 7' becomes '07' and a blank column becomes '00'. ExtDoc, Activite,
            // Phase, Modif1 to Modif4, CodeAssActeNonPrevu and CodeRembSousCond keep the line's
            // raw text, spaces included.
            RsfAceM lm = new RsfAceM()
            {                    
                TypeEnrgt                     = ls.Substring(PositionRsfAceM.TypeEnreg(ls.Length), LongueurRsfAceM.LG_TYPEENRGT)                          //Type enregistrement
                  , FinessPmsi                  = ls.Substring(PositionRsfAceM.FinessPmsi(ls.Length), LongueurRsfAceM.LG_FINESSPMSI)                         //Numéro Finess établissement (PSPMSI)
                  , FinessGeo                   = ls.Substring(PositionRsfAceM.FinessGeo(ls.Length), LongueurRsfAceM.LG_FINESSGEO)                          //Numéro Finess établissement (FINEG)
                  , NumImmatAss                 = ls.Substring(PositionRsfAceM.NumImmat(ls.Length), LongueurRsfAceM.LG_NUMIMMATASS)                          //Numéro d'immatriculation de l'assuré social du bénéficiaire des soins
                  , CleNumImmat                 = ls.Substring(PositionRsfAceM.CleNumImmat(ls.Length), LongueurRsfAceM.LG_CLENUMIMMAT)                        //Clé du numéro d'immatriculation du bénéficiaire des soins
                  , RgBenef                     = ls.Substring(PositionRsfAceM.RangBenef(ls.Length), LongueurRsfAceM.LG_RGBENEF)                          //Rang du bénéficiaire des soins
                  , NumEnt                      = ls.Substring(PositionRsfAceM.NumEntree(ls.Length), LongueurRsfAceM.LG_NUMENT)                          //Numéro d'entrée
                  , NumImmatInd                 = ls.Substring(PositionRsfAceM.NumImmatIndivid(ls.Length), LongueurRsfAceM.LG_NUMIMMATIND)                   //Numéro d'immatriculation de l'individu
                  , CleNumImmatInd              = ls.Substring(PositionRsfAceM.CleNumImmatIndivid(ls.Length), LongueurRsfAceM.LG_CLENUMIMMATIND)                 //Clé du numéro d'immatriculation de l'individu
                  , ModeTrait                   = ls.Substring(PositionRsfAceM.ModeTrait(ls.Length), LongueurRsfAceM.LG_MODETRAIT)                          //Mode de traitement
                  ,DisciplPrest                 = ls.Substring(PositionRsfAceM.DisciplinePresta(ls.Length), LongueurRsfAceM.LG_DISCIPLPREST)                   //Discipline des prestations
                  ,DateActe                     = ls.Substring(PositionRsfAceM.DateActe(ls.Length), LongueurRsfAceM.LG_DATEACTE)                           //Date d'acte
                  ,CodeCCAM                     = ls.Substring(PositionRsfAceM.CodeCCAM(ls.Length), LongueurRsfAceM.LG_CODECCAM).ToUpper().Trim().PadRight(LongueurRsfAceM.LG_CODECCAM) //Code CCAM
                  ,ExtDoc                       = ls.Substring(PositionRsfAceM.ExtDoc(ls.Length), LongueurRsfAceM.LG_EXTDOC)                             //Extention documentaire
                  ,Activite                     = ls.Substring(PositionRsfAceM.Activite(ls.Length), LongueurRsfAceM.LG_ACTIVITE)                           //Activité
                  ,Phase                        = ls.Substring(PositionRsfAceM.Phase(ls.Length), LongueurRsfAceM.LG_PHASE)                              //Phase
                  ,Modif1                       = ls.Substring(PositionRsfAceM.Modificateur1(ls.Length), LongueurRsfAceM.LG_MODIF1)                          //Modificateur 1
                  ,Modif2                       = ls.Substring(PositionRsfAceM.Modificateur2(ls.Length), LongueurRsfAceM.LG_MODIF2)                          //Modificateur 2
                  ,Modif3                       = ls.Substring(PositionRsfAceM.Modificateur3(ls.Length), LongueurRsfAceM.LG_MODIF3)                          //Modificateur 3
                  ,Modif4                       = ls.Substring(PositionRsfAceM.Modificateur4(ls.Length), LongueurRsfAceM.LG_MODIF4)                          //Modificateur 4
                  ,CodeAssActeNonPrevu          = ls.Substring(PositionRsfAceM.CodeAssActesNonPrevue(ls.Length), LongueurRsfAceM.LG_CODEASSACTENONPREVU)              //Code association d'actes non prévue par la nomenclature
                  ,CodeRembSousCond             = ls.Substring(PositionRsfAceM.CoderenbSousCond(ls.Length), LongueurRsfAceM.LG_CODEREMBSOUSCOND)                   //Code remboursement sous condition
                  ,Dent1                        = ls.Substring(PositionRsfAceM.Dent1(ls.Length), LongueurRsfAceM.LG_DENT1).Trim().PadLeft(LongueurRsfAceM.LG_DENT1, '0')      //Numéro dent 1
                  ,Dent2                        = ls.Substring(PositionRsfAceM.Dent2(ls.Length), LongueurRsfAceM.LG_DENT2).Trim().PadLeft(LongueurRsfAceM.LG_DENT2, '0')       //Numéro dent 2
                  ,Dent3                        = ls.Substring(PositionRsfAceM.Dent3(ls.Length), LongueurRsfAceM.LG_DENT3).Trim().PadLeft(LongueurRsfAceM.LG_DENT3, '0')       //Numéro dent 3
                  ,Dent4                        = ls.Substring(PositionRsfAceM.Dent4(ls.Length), LongueurRsfAceM.LG_DENT4).Trim().PadLeft(LongueurRsfAceM.LG_DENT4, '0')       //Numéro dent 4
                  ,Dent5                        = ls.Substring(PositionRsfAceM.Dent5(ls.Length), LongueurRsfAceM.LG_DENT5).Trim().PadLeft(LongueurRsfAceM.LG_DENT5, '0')       //Numéro dent 5
                  ,Dent6                        = ls.Substring(PositionRsfAceM.Dent6(ls.Length), LongueurRsfAceM.LG_DENT6).Trim().PadLeft(LongueurRsfAceM.LG_DENT6, '0')       //Numéro dent 6
                  ,Dent7                        = ls.Substring(PositionRsfAceM.Dent7(ls.Length), LongueurRsfAceM.LG_DENT7).Trim().PadLeft(LongueurRsfAceM.LG_DENT7, '0')       //Numéro dent 7
                  ,Dent8                        = ls.Substring(PositionRsfAceM.Dent8(ls.Length), LongueurRsfAceM.LG_DENT8).Trim().PadLeft(LongueurRsfAceM.LG_DENT8, '0')       //Numéro dent 8
                  ,Dent9                        = ls.Substring(PositionRsfAceM.Dent9(ls.Length), LongueurRsfAceM.LG_DENT9).Trim().PadLeft(LongueurRsfAceM.LG_DENT9, '0')       //Numéro dent 9
                  ,Dent10                       = ls.Substring(PositionRsfAceM.Dent10(ls.Length), LongueurRsfAceM.LG_DENT10).Trim().PadLeft(LongueurRsfAceM.LG_DENT10, '0')      //Numéro dent 10
                  ,Dent11                       = ls.Substring(PositionRsfAceM.Dent11(ls.Length), LongueurRsfAceM.LG_DENT11).Trim().PadLeft(LongueurRsfAceM.LG_DENT11, '0')      //Numéro dent 11
                  ,Dent12                       = ls.Substring(PositionRsfAceM.Dent12(ls.Length), LongueurRsfAceM.LG_DENT12).Trim().PadLeft(LongueurRsfAceM.LG_DENT12, '0')      //Numéro dent 12
                  ,Dent13                       = ls.Substring(PositionRsfAceM.Dent13(ls.Length), LongueurRsfAceM.LG_DENT13).Trim().PadLeft(LongueurRsfAceM.LG_DENT13, '0')      //Numéro dent 13
                  ,Dent14                       = ls.Substring(PositionRsfAceM.Dent14(ls.Length), LongueurRsfAceM.LG_DENT14).Trim().PadLeft(LongueurRsfAceM.LG_DENT14, '0')      //Numéro dent 14
                  ,Dent15                       = ls.Substring(PositionRsfAceM.Dent15(ls.Length), LongueurRsfAceM.LG_DENT15).Trim().PadLeft(LongueurRsfAceM.LG_DENT15, '0')      //Numéro dent 15
                  ,Dent16                       = ls.Substring(PositionRsfAceM.Dent16(ls.Length), LongueurRsfAceM.LG_DENT16).Trim().PadLeft(LongueurRsfAceM.LG_DENT16, '0')      //Numéro dent 16
                  ,NumFacture                   = (ls.Length == LongueurRsfAceM.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceM.NumFacture(ls.Length), LongueurRsfAceM.LG_NUMFACT)                                          //Numéro de facture
        };
                
            // On return every padded column has exactly its declared width, because Trim only
            // shortens and both PadLeft and PadRight only lengthen. A blank Dent column and one
            // holding '00' look the same to callers. If any start plus width passes the end of the
            // line, Substring throws ArgumentOutOfRangeException before this return, so no partly
            // read record leaves the method. For lines of exactly LG_ENREG_2021 characters,
            // NumFacture is string.Empty and its offset is never asked of PositionRsfAceM.
            return lm;
#pragma warning restore format
        }
    }
}
