// Written for the build: where the reference files the DATEXP and PORG loaders read lie,
// relative to the working directory.
namespace SharedCommon
{
    public static class PathProvider
    {
        public static class FilesPath
        {
            public const string FinessRef = @"Referentiels/RefFiness.json";
            public const string RefUmMcoDgfPath = @"Referentiels/RefDmIntraGhsMcoDgf.json";
            public const string RefPorgMcoDgfPath = @"Referentiels/RefPorgMcoDgf.json";
        }
    }
}
