using DruidesClient.Common;
using DruidesClient.Models;
using Quatevia.Security.Cryptography;
using Xunit;
using P = Quatevia.Tests.Network.PlatformFixture;

namespace Quatevia.Tests.Network
{
    /// <summary>
    /// Sign-in against the running stand-in, through the client's own classes. ConnexionSrv.Authentifier/GetProfils can't be
    /// reached: both first set the AES key from a hidden string, which is no valid key here; the connection check can.
    /// </summary>
    public class SignInTests : IClassFixture<PlatformFixture>
    {
        private readonly PlatformFixture platform;

        public SignInTests(PlatformFixture platform) => this.platform = platform;

        [Fact]
        public void ConnectionCheck_AcceptsTheUserWithTheRightPasswordOnly()
        {
            // as ConnexionUI's "test the connection" button: the portal address from the environment, the password RSA-encrypted
            string Check(string pwd) => platform.Call<string>((s, a) => { ConnexionInfos.EnvPmsi = TypeEnv.PROD; return Utils.CheckConnection(P.Login, SecurityUtilsQuatevia.EncryptString_RSA(a)); }, pwd);

            Assert.Contains("Connexion >> demo : 2 FINESS autorisé(s)", Check(P.Pwd));
            var refused = Check("wrong");
            Assert.Contains("L'utilisateur spécifié n'est pas autorisé", refused);
            Assert.DoesNotContain("Connexion", refused);
        }
    }
}
