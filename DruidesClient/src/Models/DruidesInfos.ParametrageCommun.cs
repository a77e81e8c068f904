// Written from its caller (DruidesUI.RefreshDruideUI): the shared settings loaded when the screen is refreshed.
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public partial class DruidesInfos
    {
        public static Dictionary<string, string> ParametrageCommun { get; set; } = new Dictionary<string, string>();
    }
}
