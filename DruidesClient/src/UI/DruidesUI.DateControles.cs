// Written from its caller (DruidesUI.cbPeriode_SelectedIndexChanged): the MCO tab shows the period newly chosen.
using System.Threading.Tasks;

namespace DruidesClient.UI
{
    public partial class DruidesUI
    {
        private Task InitializeDateControles()
        {
            ucMco1.InitializeMeta();
            return Task.CompletedTask;
        }
    }
}
