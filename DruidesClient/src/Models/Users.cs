/*
 * One user record with an Id, a name, a password and a profiles string. Id defaults to 0.
 */
using System.Runtime.ExceptionServices;

namespace DruidesClient.Models
{
    public class Users
    {
        private long id = 0;
        public long Id { get => id; set => id = value; }
        private string user;
        public string User { get => user; set => user = value; }
        private string password;
        public string Password { get => password; set => password = value; }
        /// <summary>
        /// Profile data is kept as an unparsed string.
        /// </summary>
        private string profilsJSon;
        public string ProfilsJSon { get => profilsJSon; set => profilsJSon = value; }
    }
}
