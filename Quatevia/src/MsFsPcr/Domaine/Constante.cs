// Written for the build: the constants the PCR controls read (error type, status values of the
// MCO (public, "ARCC") and OQN ("FINESS") callers, act count pattern).
namespace MsFsPcr.Domaine
{
    public static class Constante
    {
        public const string ERRTYP500 = "500";
        public const string STATUTPUB = "ARCC";
        public const string STATUTRAW = "FINESS";
        /// <summary>A whole number of at least 1.</summary>
        public const string REGX_NBTIRET = "^0*[1-9][0-9]*$";
    }
}
