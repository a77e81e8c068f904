// Written for the build: the error type and error codes the MED (DGF) controls put on their errors.
namespace MsMedMcoDgf.Domaine
{
    public static class MessageTypes
    {
        public const string CMM = "CMM";
    }

    public static class ErreurRejetsAS
    {
        public const string DateError = "MED01";
        public const string UcdLengthError = "MED02";
        public const string UcdReferentError = "MED03";
        public const string RefMedOutOfDateError = "MED04";
        public const string QuantiteError = "MED05";
        public const string PUPError = "MED06";
        public const string ValidationError = "MED07";
        public const string RefMedIndispoError = "MED08";
        public const string ConsistenceSejourError = "MED09";
    }
}
