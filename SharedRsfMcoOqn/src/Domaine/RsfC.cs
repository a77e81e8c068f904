/*
 * Holds one record as twenty-six string values, each kept in a private field and read or written
 * through a public property that stores and returns it unchanged, with no parsing, validation or
 * conversion. The type implements IRsf, and its TypeConverter attribute ties it to
 * RsfCTypeConverter, so System.ComponentModel lookups such as TypeDescriptor.GetConverter return
 * that converter for this class. No property reads or updates another, and nothing is shared
 * beyond the instance's own fields, so properties can be set in any order after construction.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Domaine
{
    /// <summary>
    /// TypeDescriptor reads this attribute through reflection; without it, converter lookups for
    /// RsfC would return the default TypeConverter instead of RsfCTypeConverter.
    /// </summary>
    [TypeConverter(typeof(RsfCTypeConverter))]
    public class RsfC : SharedRsfMcoOqn.Domaine.IRsf
    {
        /// <summary>
        /// The constructor assigns nothing, so this field and every field below start as null;
        /// reading a property before its setter has run returns null, not an empty string.
        /// </summary>
        private string typeEnrgt;

        private string finessPmsi;

        private string numRss;

        /// <summary>
        /// This value and CleNumImmat are stored independently, and nothing here checks one against
        /// the other, so a mismatched pair is kept as given.
        /// </summary>
        private string numImmatAss;

        private string cleNumImmat;

        private string rgBenef;

        private string numFact;

        /// <summary>
        /// This pair sits beside NumImmatAss and CleNumImmat in separate fields; the class never
        /// copies, compares or falls back from one pair to the other.
        /// </summary>
        private string numImmatInd;

        private string cleNumImmatInd;

        private string modeTrait;

        private string disciplPrest;

        private string justifExoTM;

        private string specExec;

        /// <summary>
        /// Held as text, so no date format is enforced; an empty or malformed date is stored
        /// exactly as given.
        /// </summary>
        private string dateActe;

        private string codeActe;

        /// <summary>
        /// Qte, Coeff, PrixUnit and the amount fields that follow are strings, so nothing here
        /// multiplies or sums them; for example, Qte "2" and PrixUnit "10.50" stay unrelated text
        /// until a caller parses both.
        /// </summary>
        private string qte;

        private string coeff;

        private string denbmnt;

        private string prixUnit;

        private string mntBaseRemb;

        /// <summary>
        /// No range or decimal separator is checked, so a value such as "100" or "0,8" is held
        /// verbatim.
        /// </summary>
        private string tauxRemb;

        private string mntRembAMO;

        private string mntHono;

        private string mntRembAMC;

        private string mntRembNoemieRet;

        private string natOpeNoemieRet;

        /// <summary>
        /// The empty parameterless constructor lets callers create an instance first and fill it
        /// property by property; NoInlining keeps even this empty body as a real call that the JIT
        /// does not fold into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RsfC()
        {
        }

        public string TypeEnrgt
        {
            // Like every accessor in the class, this getter and setter are marked NoInlining, so
            // each property read or write runs as a separate method call instead of being reduced
            // to a direct field access.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns whatever was last assigned, including null or an empty string, with no
                // trimming or defaulting.
                return typeEnrgt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A later assignment simply replaces the earlier value; no event or notification
                // is raised on change.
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
        /// <summary>
        /// Like every other setter here, this one accepts any string of any length, and the class
        /// places no limit on allowed codes.
        /// </summary>
        public string ModeTrait
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return modeTrait;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                modeTrait = value;
            }
        }
        public string DisciplPrest
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return disciplPrest;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                disciplPrest = value;
            }
        }
        public string JustifExoTM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return justifExoTM;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                justifExoTM = value;
            }
        }
        public string SpecExec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return specExec;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                specExec = value;
            }
        }
        /// <summary>
        /// Because DateActe is a string, ordering or comparing acts by date needs parsing outside
        /// this class; comparing the raw text orders correctly only when every value uses the same
        /// fixed-width layout.
        /// </summary>
        public string DateActe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateActe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateActe = value;
            }
        }
        public string CodeActe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return codeActe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                codeActe = value;
            }
        }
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
        public string Coeff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return coeff;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                coeff = value;
            }
        }
        public string Denbmnt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return denbmnt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                denbmnt = value;
            }
        }
        public string PrixUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return prixUnit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                prixUnit = value;
            }
        }
        /// <summary>
        /// MntBaseRemb, TauxRemb and MntRembAMO are not derived from one another; setting a base
        /// amount and a rate leaves MntRembAMO at whatever was last assigned, or null.
        /// </summary>
        public string MntBaseRemb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntBaseRemb;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntBaseRemb = value;
            }
        }
        public string TauxRemb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return tauxRemb;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                tauxRemb = value;
            }
        }
        public string MntRembAMO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntRembAMO;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntRembAMO = value;
            }
        }
        public string MntHono
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntHono;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntHono = value;
            }
        }
        /// <summary>
        /// MntRembAMC is stored next to MntRembAMO with no sum or cross-check between them.
        /// </summary>
        public string MntRembAMC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntRembAMC;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntRembAMC = value;
            }
        }
        /// <summary>
        /// The last two properties are independent of the earlier amounts as well; writing
        /// MntRembNoemieRet neither adjusts nor reconciles MntRembAMO or MntRembAMC.
        /// </summary>
        public string MntRembNoemieRet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mntRembNoemieRet;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mntRembNoemieRet = value;
            }
        }
        public string NatOpeNoemieRet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return natOpeNoemieRet;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // As with every other setter, assigning null here is accepted and makes the getter
                // return null.
                natOpeNoemieRet = value;
            }
        }
    }
}
