// Written from its caller in 002 (MsAnoHospLamdaMco): code of the record integrity failure.
namespace SharedCommon
{
    public static class MessageCode
    {
        public const string IntegrityControlFail = "IntegrityControlFail";
    }
}
