/*
 * Holds another record shape as eighteen string values behind public properties that store and
 * return them unchanged, with no validation or conversion. Its first nine properties, TypeEnrgt
 * through CleNumImmatInd, match RsfC's in name and order, and both types implement IRsf, so code
 * that needs only those shared values can treat either record alike. The TypeConverter attribute
 * binds the class to RsfHTypeConverter for System.ComponentModel lookups, and the constructor and
 * every accessor are marked NoInlining, so each one runs as a separate call.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Domaine
{
    /// <summary>
    /// Without this attribute, TypeDescriptor.GetConverter would return the default TypeConverter
    /// for RsfH instead of RsfHTypeConverter.
    /// </summary>
    [TypeConverter(typeof(RsfHTypeConverter))]
    public class RsfH : SharedRsfMcoOqn.Domaine.IRsf
    {
        /// <summary>
        /// The constructor sets nothing, so this field and every field below start as null until
        /// their setters run.
        /// </summary>
        private string typeEnrgt;

        private string finessPmsi;

        private string numRss;

        private string numImmatAss;

        private string cleNumImmat;

        private string rgBenef;

        private string numFact;

        private string numImmatInd;

        private string cleNumImmatInd;

        /// <summary>
        /// Kept as text with no format check, so an empty or malformed date is stored as given.
        /// </summary>
        private string dateDebSej;

        private string codeUCD;

        private string indication;

        /// <summary>
        /// CoeffFract, PrixAchatUnit, Qte and the amount fields are strings, so no arithmetic links
        /// them inside this class.
        /// </summary>
        private string coeffFract;

        private string prixAchatUnit;

        /// <summary>
        /// The unit and total values are separate fields; the total is never computed from the unit
        /// value and Qte.
        /// </summary>
        private string mntUnitEcartIndemn;

        private string mntTotEcartIndemn;

        private string qte;

        private string mntTotFact;

        /// <summary>
        /// The empty constructor lets an instance be created first and filled property by property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RsfH()
        {
        }

        public string TypeEnrgt
        {
            // NoInlining on both accessors, repeated on every property below, turns each read or
            // write into a separate method call instead of a direct field access.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the last assigned value, including null or an empty string, unchanged.
                return typeEnrgt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A later assignment replaces the earlier value, with no change notification.
                typeEnrgt = value;
            }
        }
        public string FinessPmsi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return finessPmsi;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                finessPmsi = value;
            }
        }
        public string NumRss
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return numRss;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                numRss = value;
            }
        }
        public string NumImmatAss
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return numImmatAss;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                numImmatAss = value;
            }
        }
        public string CleNumImmat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cleNumImmat;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cleNumImmat = value;
            }
        }
        public string RgBenef
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return rgBenef;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                rgBenef = value;
            }
        }
        public string NumFact
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return numFact;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                numFact = value;
            }
        }
        public string NumImmatInd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return numImmatInd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                numImmatInd = value;
            }
        }
        public string CleNumImmatInd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cleNumImmatInd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cleNumImmatInd = value;
            }
        }
        public string DateDebSej
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateDebSej;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateDebSej = value;
            }
        }
        /// <summary>
        /// Any string is accepted; the class checks neither the length nor the content of the code.
        /// </summary>
        public string CodeUCD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return codeUCD;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                codeUCD = value;
            }
        }
        public string Indication
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return indication;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                indication = value;
            }
        }
        public string CoeffFract
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return coeffFract;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                coeffFract = value;
            }
        }
        public string PrixAchatUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return prixAchatUnit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                prixAchatUnit = value;
            }
        }
        public string MntUnitEcartIndemn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntUnitEcartIndemn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntUnitEcartIndemn = value;
            }
        }
        /// <summary>
        /// For example, MntUnitEcartIndemn "1.00" with Qte "3" leaves MntTotEcartIndemn at whatever
        /// was set, or null, and not "3.00".
        /// </summary>
        public string MntTotEcartIndemn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntTotEcartIndemn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntTotEcartIndemn = value;
            }
        }
        /// <summary>
        /// Qte here has the same name as RsfC.Qte but is a separate property, outside the nine that
        /// the two records share in order.
        /// </summary>
        public string Qte
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return qte;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                qte = value;
            }
        }
        /// <summary>
        /// MntTotFact is not derived from PrixAchatUnit, Qte or the gap amounts, so it can disagree
        /// with them and nothing here will notice.
        /// </summary>
        public string MntTotFact
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntTotFact;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // As with every setter in the class, null is accepted and stored as is.
                mntTotFact = value;
            }
        }
    }
}
