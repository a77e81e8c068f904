// Written for the build from its callers (MCO FICHSUP screen): the name of the process a request is sent for.
namespace DruidesClient.UI
{
    public partial class ProcessSrv
    {
        public string NomProcessus { get; set; }
        public string LibelleProcessus { get; set; }
    }
}
