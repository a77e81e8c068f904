namespace SharedRsfMcoOqnDispatch.Utils
{
    public static class Constants
    {
        /// <summary>
        /// Topic name shared by sender and receiver; both sides must use this exact string or
        /// requests go unrouted.
        /// </summary>
        public const string MESSAGE_TOPIC = "RSFMCOOQNCMDINFOS.ORIGINAL";
        public const string EXTENSIONVERSIGNATURE = ".ver";
        public static string DATASIGN_SECRET { get; } = "354F17986AA89F6C7DFB939315557F2FF40536E7DE785E99A1A3197DC352F4B0";
    }
}
