// Written from its caller in Quatevia (MsAnoHospLamdaMco): code of the record integrity failure.
namespace SharedCommon
{
    public static class MessageCode
    {
        public const string IntegrityControlFail = "IntegrityControlFail";
    }
}
