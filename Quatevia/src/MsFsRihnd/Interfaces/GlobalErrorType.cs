// Written for the build: the type the RIHN (demandeur) controls put on their statuses and errors, the record type under
// which FichSupMcoProcess.BuildArchives reads the run's correct demandeur lines.
namespace MsFsRihnd.Interfaces
{
    public static class GlobalErrorType
    {
        public const string FIRST_LAYER = "fichsuprihnd";
    }
}
