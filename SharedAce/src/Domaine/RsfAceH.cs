/*
 * Carries one record as flat string auto-properties behind IRsfAce, shaped like RsfAceC: no logic,
 * null until set, any string accepted. It repeats RsfAceC's first nine properties, its Qte and its
 * NumFacture, but replaces that class's middle block with its own fields from DateDebSej to
 * Indication.
 */
using SharedAce.Models;
using SharedCommon;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SharedAce.Domaine
{
    /// <summary>
    /// Component-model lookups for RsfAceH resolve to RsfAceHTypeConverter, not to the converter
    /// used by RsfAceC, even though both classes implement IRsfAce.
    /// </summary>
    [TypeConverter(typeof(RsfAceHTypeConverter))]
    public class RsfAceH : IRsfAce
    {
        /// <summary>
        /// As in RsfAceC, NoInlining on each accessor keeps the JIT from inlining these gets and
        /// sets into callers.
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
        /// DateDebSej is stored as text; no date parsing or format check happens here.
        /// </summary>
        public string DateDebSej { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CodeUCD { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CoeffFract { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// PrixAchatUnit, the two MntEcartIndemn values, Qte and MntTotFact are independent
        /// strings, so nothing here computes a total or checks that they agree.
        /// </summary>
        public string PrixAchatUnit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntUnitEcartIndemn { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntTotEcartIndemn { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Qte { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MntTotFact { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Indication { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// NumFacture also appears on RsfAceC under the same name.
        /// </summary>
        public string NumFacture { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
