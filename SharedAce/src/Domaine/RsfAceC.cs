/*
 * Carries one record as a flat set of string auto-properties behind the IRsfAce interface, with no
 * parsing, validation or computation of its own. Every property starts as null until assigned, and
 * each setter accepts any string, empty or null included. The first nine properties (TypeEnrgt
 * through CleNumImmatInd), plus Qte and NumFacture, also exist under the same names on RsfAceH.
 * Conversion through the component model goes to the converter named on the class attribute.
 */
using SharedAce.Models;
using SharedCommon;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SharedAce.Domaine
{
    /// <summary>
    /// Because of this attribute, TypeDescriptor.GetConverter and other component-model lookups for
    /// RsfAceC return an RsfAceCTypeConverter instead of the default converter.
    /// </summary>
    [TypeConverter(typeof(RsfAceCTypeConverter))]
    public class RsfAceC : IRsfAce
    {
        /// <summary>
        /// Every get and set in this class carries NoInlining, so the JIT compiles each accessor as
        /// its own call and never inlines it into the caller; the stored value is unaffected.
        /// </summary>
        public string TypeEnrgt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string FinessPmsi { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string FinessGeo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string NumImmatAss { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CleNumImmat { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string RgBenef { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string NumEnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string NumImmatInd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CleNumImmatInd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// From here on the properties belong to this class only; RsfAceH keeps the same leading
        /// block but has a different set after it.
        /// </summary>
        public string ModeTrait { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string DisciplPrest { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string JustifExoTM { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string SpecExec { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// DateSoins is plain text; no date format is parsed or checked when it is set.
        /// </summary>
        public string DateSoins { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CodeActe { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Qte, Coeff, Denbmnt, PrixUnit, TauxPrest and the Mnt properties are all strings, so no
        /// arithmetic or range check happens here, and nothing in this class derives one from
        /// another or checks that they agree.
        /// </summary>
        public string Qte { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Coeff { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Denbmnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string PrixUnit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntBaseRemb { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string TauxPrest { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntRembAMO { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntTotDep { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntRembAMC { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// TypeUnitConsult and CoeffMCO are just as unchecked; CoeffMCO is a separate property from
        /// Coeff, and nothing here links their values.
        /// </summary>
        public string TypeUnitConsult { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CoeffMCO { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// NumFacture also appears on RsfAceH under the same name.
        /// </summary>
        public string NumFacture { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
