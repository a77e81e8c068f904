// Written for the build from its caller (DruidesUI.RefreshDruideUI): the settings common to all users, read
// from the application configuration.
using System.Collections.Generic;
using System.Configuration;

namespace DruidesClient.UI
{
    public class ParametrageCommunDAO
    {
        public Dictionary<string, string> GetData()
        {
            var parametres = new Dictionary<string, string>();
            foreach (string cle in ConfigurationManager.AppSettings.AllKeys)
                parametres[cle] = ConfigurationManager.AppSettings[cle];
            return parametres;
        }
    }
}
