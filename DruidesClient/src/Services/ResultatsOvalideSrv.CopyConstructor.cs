// Written for ValidationValoSrv (DruidesUI.Valider): a results service made on the connection of another.
namespace DruidesClient.Services
{
    public partial class ResultatsOvalideSrv
    {
        protected ResultatsOvalideSrv(ResultatsOvalideSrv courant) : this(courant?._druidesapi) { }
    }
}
