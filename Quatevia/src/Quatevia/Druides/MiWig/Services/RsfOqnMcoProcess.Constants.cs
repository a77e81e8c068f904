// Written for the build: values the RsfOqnMcoProcess pieces read unqualified and that no part holds (their static
// usings named namespaces nothing holds), and the string hash the compiled switch of .RecordRouting was written with.
namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>Record type of the rows a previous run left in the temp base (length/count rejections).</summary>
        private const string CtFinessGeoTagRecordType = "00";
        /// <summary>Separator between the Guid and the IUM head in an IUM record id.</summary>
        private const string TransfertCount = "@";
        /// <summary>Stay types read at 9..10 of a FICHCOMP MED OQN line.</summary>
        private const string MedTypeMedOqnHospit = "1A";
        private const string MedTypeMedOqnAmbulatoire = "28";
        private const string TypePmsiMcoR = SharedMedMcoOqn.Utils.Constants.RECORD_TYPE;
    }

    /// <summary>The hash C# switches on strings use (FNV-1a, 32 bits).</summary>
    internal static class StringHasher
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hash = 2166136261u;
            if (s != null)
                foreach (char c in s) hash = (c ^ hash) * 16777619u;
            return hash;
        }
    }
}
