/*
 * Holds a FINESS code with a user name and password, all set together by the constructor and each
 * changeable afterwards through its property.
 */
namespace DruidesClient.Models
{
    public class FinessUserPwd
    {
        private string finess;
        public string Finess { get => finess; set => finess = value; }

        private string user;
        public string User { get => user; set => user = value; }

        private string password;
        public string Password { get => password; set => password = value; }

        public FinessUserPwd(string finess, string user, string pwd)
        {
            Finess = finess;
            User = user;
            Password = pwd;
        }
    }
}
