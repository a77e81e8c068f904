// Written for the build: the error codes, message and date format the PORG (DGF) controls read.
namespace MsPorgMcoDgf.Domaine
{
    public static class ErrorCode
    {
        public const string ERR_CONTROL = "ERR_CONTROL";
        public const string ERR_DATECONSIS = "ERR_DATECONSIS";
        public const string ERR_ARG_ERR = "ERR_ARG_ERR";
        public const string ERR_PRESTA = "ERR_PRESTA";
        public const string ERR_VALUE = "ERR_VALUE";
        public const string ERR_START_DATE = "ERR_START_DATE";
        public const string ERR_CLO_SNK = "ERR_CLO_SNK";
        public const string ERR_CLO_SXX = "ERR_CLO_SXX";
    }

    public static class ErrorMessageAndType
    {
        public const string DateSortieBeforeStartDateRule = "La date de prélèvement est antérieure à la date d'entrée du séjour.";
    }

    public static class MessageResource
    {
        public const string DateFormatSlash = "dd/MM/yyyy";
    }
}

// The controls name the error type SharedCommon.SharedCommon.TypeError; within MsPorgMcoDgf it
// resolves here.
namespace MsPorgMcoDgf.SharedCommon
{
    public static class SharedCommon
    {
        public const string TypeError = "ERROR";
    }
}
