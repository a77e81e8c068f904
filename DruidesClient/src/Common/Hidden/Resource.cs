// Stand-in for the coded message table (error, info and timing codes) that McoAgregerJsonSrv
// reads and that came without its texts: each message is its own code. Only the compressed-file
// suffix is a value the code relies on (Compress.CompressFile writes gzip files).
namespace DruidesClient.Services
{
    internal static class Resource
    {
        internal static string extFileNamePrefix => ".gz";
        internal static string FileFormatException => nameof(FileFormatException);
        internal static string e059 => nameof(e059);
        internal static string e060 => nameof(e060);
        internal static string e077 => nameof(e077);
        internal static string e080 => nameof(e080);
        internal static string e139 => nameof(e139);
        internal static string e143 => nameof(e143);
        internal static string e146 => nameof(e146);
        internal static string e164 => nameof(e164);
        internal static string e165 => nameof(e165);
        internal static string e166 => nameof(e166);
        internal static string e167 => nameof(e167);
        internal static string e173 => nameof(e173);
        internal static string e209 => nameof(e209);
        internal static string e212 => nameof(e212);
        internal static string e213 => nameof(e213);
        internal static string erreurAgregationJson => nameof(erreurAgregationJson);
        internal static string i018 => nameof(i018);
        internal static string i019 => nameof(i019);
        internal static string i020 => nameof(i020);
        internal static string i021 => nameof(i021);
        internal static string i022 => nameof(i022);
        internal static string i023 => nameof(i023);
        internal static string me05 => nameof(me05);
        internal static string me10 => nameof(me10);
        internal static string rechercheErreurAgregation => nameof(rechercheErreurAgregation);
        internal static string t017 => nameof(t017);
        internal static string t018 => nameof(t018);
        internal static string t019 => nameof(t019);
        internal static string t020 => nameof(t020);
        internal static string t021 => nameof(t021);
        internal static string t022 => nameof(t022);
        internal static string t023 => nameof(t023);
        internal static string t024 => nameof(t024);
        internal static string t032 => nameof(t032);
        internal static string t033 => nameof(t033);
        internal static string t034 => nameof(t034);
    }
}
