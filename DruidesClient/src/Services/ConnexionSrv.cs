/*
 * Signs a user in and loads their establishment profiles, either by posting HTTPS forms to the
 * server or, in offline mode, by checking locally stored users whose login, password hash and
 * profile JSON are AES-encrypted with the TopSecret key. Authentifier checks credentials, and
 * offline it keeps the matched Users record in userConnecte, so offline callers must authenticate
 * before calling GetProfils. Online, GetProfils parses the returned profile JSON and saves an
 * encrypted copy through UserSrv for later offline sessions. Both paths filter each profile's
 * entries by end date and refill the shared Profils.LstProfils. GetConnected resends stored
 * credentials to renew the server session.
 */
using Quatevia.Security.Cryptography;
using DruidesClient.Common;
using DruidesClient.Models;
using static ClientStrings.HiddenStringTable;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DruidesClient.Services
{
  public class ConnexionSrv
  {
    /// <summary>
    /// Set only by a successful offline Authentifier. Offline GetProfils reads its encrypted
    /// ProfilsJSon and fails while it is still null.
    /// </summary>
    private Users userConnecte;

    /// <summary>
    /// AES key for every encrypt and decrypt here. It is also assigned to
    /// SecurityUtilsQuatevia.AesKeyString before the encrypt calls that take no key argument.
    /// </summary>
    private string TopSecret
    {
      get
      {
        return Lookup(2290);
      }
    }

    /// <summary>
    /// Every path either returns true or throws, so callers learn of a failure only through the
    /// exception. Offline, a known login with a wrong password throws one message, and an unknown
    /// login throws another. Online, the outcome is read from the first line of the response body.
    /// </summary>
    public async Task<bool> Authentifier(string login, string mdp)
    {
      try
      {
        SecurityUtilsQuatevia.AesKeyString = TopSecret;
        if (DruidesInfos.ModeHorsLigne)
        {
          UserSrv userSrv = new UserSrv();
          List<Users> lstUsers = new List<Users>();
          lstUsers = userSrv.ChargerUsersTotal();
          bool utilisateurTrouve = false;
          if (lstUsers.Count > 0)
          {
            // Stops at the first user whose decrypted login equals login, so with duplicate logins
            // only the first stored record is checked.
            using (List<Users>.Enumerator enumerator = lstUsers.GetEnumerator())
            {
              while (enumerator.MoveNext())
              {
                Users current = enumerator.Current;
                if (SecurityUtilsQuatevia.DecryptString_AES(current.User, TopSecret) == login)
                {
                  utilisateurTrouve = true;
                  // The stored password is an AES-encrypted SHA-256 hash, as GetProfils writes it,
                  // so the typed password is hashed before comparing.
                  if (SecurityUtilsQuatevia.DecryptString_AES(current.Password, TopSecret) == SecurityUtilsQuatevia.HashString_SHA256(mdp))
                  {
                    this.userConnecte = current;
                    return await Task.FromResult<bool>(true);
                  }
                  else
                    throw new Exception(Lookup(159620));
                }
              }
            }
            if (!utilisateurTrouve)
              throw new Exception(Lookup(159682));
            return true;
          }
          // An empty local user list gives the same message as an unknown login.
          throw new Exception(Lookup(159682));
        }
        else
        {
          // Three form fields: a fixed value, the login, and the password RSA-encrypted.
          // GetConnected posts the same shape to the same path.
          FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>()
          {
            [Lookup(130940)] = Lookup(130956),
            [Lookup(60756)] = login,
            [Lookup(130992)] = SecurityUtilsQuatevia.EncryptString_RSA(mdp)
          });
          // Sets TLS 1.2 process-wide through ServicePointManager before any request is sent.
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
          using (HttpClient client = Utils.GetConnectionInfos())
          {
            // Fifty seconds, as in GetConnected. A timeout surfaces as an exception.
            client.Timeout = new TimeSpan(0, 0, 50);
            client.BaseAddress = new Uri(ConnexionInfos.Url);
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Lookup(131048)))
            {
              request.Version = HttpVersion.Version11;
              request.Content = content;
              using (HttpResponseMessage httpResponseMessage = await client.SendAsync(request, CancellationToken.None).ConfigureAwait(false))
              {
                // Non-success status codes throw HttpRequestException before the body is read.
                httpResponseMessage.EnsureSuccessStatusCode();
                // The body is line-based. Split always returns at least one element, so an empty
                // body becomes one empty status and reaches the generic error below.
                string[] lignesReponse = (await httpResponseMessage.Content.ReadAsStringAsync()).Split('\n');
                if (lignesReponse.Count<string>() <= 0)
                  throw new Exception(Lookup(131350));
                string statut = lignesReponse[0];
                // Three outcomes: the error status throws with the server's second line as
                // message, the success status returns true, and anything else throws a generic
                // message.
                if (!(statut == Lookup(131090)))
                {
                  if (statut == Lookup(2196))
                    return await Task.FromResult<bool>(true);
                  throw new Exception(Lookup(131350));
                }
                else
                  throw new Exception(lignesReponse[1]);
              }
            }
          }
        }
      }
      catch (HttpRequestException ex)
      {
        throw ex;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Clears Profils.LstProfils first, so a failure midway leaves it empty or partly filled.
    /// Online it uses login and mdp. Offline it ignores them and uses userConnecte.
    /// </summary>
    public async Task<bool> GetProfils(string login, string mdp)
    {
      try
      {
        Profils.LstProfils = new List<Profil>();
        List<ProfilIpeJson> profilIpeJsonList = null;
        UserSrv userSrv = new UserSrv();
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        SecurityUtilsQuatevia.AesKeyString = TopSecret;
        using (HttpClient client = Utils.GetConnectionInfos())
        {
          if (!DruidesInfos.ModeHorsLigne)
          {
            client.BaseAddress = new Uri(ConnexionInfos.Url);
            // No timeout here, unlike Authentifier's fifty seconds, so the call waits as long as
            // the server takes.
            client.Timeout = Timeout.InfiniteTimeSpan;
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
              [Lookup(130940)] = Lookup(159866),
              [Lookup(159920)] = Lookup(159932),
              [Lookup(60756)] = login,
              [Lookup(130992)] = SecurityUtilsQuatevia.EncryptString_RSA(mdp)
            };
            // The status code is not checked. The body is parsed whatever it is, and the catch
            // below decides how to report text that is not profile JSON.
            using (HttpResponseMessage httpResponseMessage = await client.PostAsync(Lookup(159940), new FormUrlEncodedContent(dictionary)).ConfigureAwait(false))
            {
              string jsonProfils = await httpResponseMessage.Content.ReadAsStringAsync();
              try
              {
                profilIpeJsonList = JsonConvert.DeserializeObject<List<ProfilIpeJson>>(jsonProfils.ToString());
                // The user is cached only after the JSON parses. The login, the hashed password
                // and the raw profile JSON are each AES-encrypted, the format that Authentifier
                // and offline GetProfils read back.
                Users users = new Users();
                users.User = SecurityUtilsQuatevia.EncryptString_AES(login);
                users.Password = SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(mdp));
                users.ProfilsJSon = SecurityUtilsQuatevia.EncryptString_AES(jsonProfils);
                userSrv.Enregistrer(users, login);
              }
              catch (Exception ex)
              {
                // A body starting with neither prefix is reported with only its first line
                // appended to a message. Otherwise the parse error itself is rethrown.
                if (!jsonProfils.StartsWith(Lookup(159984)) && !jsonProfils.StartsWith(Lookup(159990)))
                  throw new Exception(Lookup(159996) + jsonProfils.Split('\n')[0]);
                throw ex;
              }
            }
          }
          else
          {
            try
            {
              if (this.userConnecte != null)
                profilIpeJsonList = JsonConvert.DeserializeObject<List<ProfilIpeJson>>(SecurityUtilsQuatevia.DecryptString_AES(this.userConnecte.ProfilsJSon, this.TopSecret));
              else
                throw new Exception(Lookup(160070));
            }
            catch (Exception ex)
            {
              // Replaces the error with the message at 160070 only when a user is set and its
              // stored text starts with the first prefix but not the second. Otherwise the
              // original error propagates.
              if (this.userConnecte == null || !this.userConnecte.ProfilsJSon.StartsWith(Lookup(159984)) || this.userConnecte.ProfilsJSon.StartsWith(Lookup(159990)))
                throw ex;
              throw new Exception(Lookup(160070));
            }
          }
          // The three lists below share one filter. An entry counts when its endDate equals the
          // marker at 160136, or when it parses with the format at 160148 to the current or
          // previous year. If the current year is Y, years Y and Y-1 pass, Y-2 is skipped, and
          // unparsable dates are skipped.
          foreach (ProfilIpeJson profilIpeJson1 in profilIpeJsonList)
          {
            ProfilIpeJson profilIpeJson = profilIpeJson1;
            Profil profil = new Profil()
            {
              RaisonSociale = profilIpeJson.raisonSociale
            };
            foreach (InfoProfilIpeJson infoProfilIpeJson in profilIpeJson.finessPmsiList)
            {
              if (!(infoProfilIpeJson.endDate == Lookup(160136)))
              {
                DateTime result;
                if (DateTime.TryParseExact(infoProfilIpeJson.endDate, Lookup(160148), (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                  int year = result.Year;
                  DateTime now = DateTime.Now;
                  if (year != now.Year - 1)
                  {
                    int year2 = result.Year;
                    now = DateTime.Now;
                    if (year2 != now.Year)
                      continue;
                  }
                }
                else
                  continue;
              }
              // Later valid entries overwrite earlier ones, so Finess ends as the last valid label
              // in the list.
              profil.Finess = infoProfilIpeJson.label;
            }
            foreach (InfoProfilIpeJson infoProfilIpeJson in profilIpeJson.statutList)
            {
              if (!(infoProfilIpeJson.endDate == Lookup(160136)))
              {
                DateTime result;
                if (DateTime.TryParseExact(infoProfilIpeJson.endDate, Lookup(160148), (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                  int year = result.Year;
                  DateTime now = DateTime.Now;
                  if (year != now.Year - 1)
                  {
                    int year2 = result.Year;
                    now = DateTime.Now;
                    if (year2 != now.Year)
                      continue;
                  }
                }
                else
                  continue;
              }
              // Labels are lowercased and matched exactly. A label matching neither value is
              // ignored, and a repeated label adds the same status twice.
              if (infoProfilIpeJson.label.ToLower() == Lookup(160172))
                profil.LstStatuts.Add(Statuts.DGF);
              if (infoProfilIpeJson.label.ToLower() == Lookup(160182))
                profil.LstStatuts.Add(Statuts.OQN);
            }
            foreach (InfoProfilIpeJson infoProfilIpeJson in profilIpeJson.champList)
            {
              if (!(infoProfilIpeJson.endDate == Lookup(160136)))
              {
                DateTime result;
                if (DateTime.TryParseExact(infoProfilIpeJson.endDate, Lookup(160148), (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                  int year = result.Year;
                  DateTime now = DateTime.Now;
                  if (year != now.Year - 1)
                  {
                    int year2 = result.Year;
                    now = DateTime.Now;
                    if (year2 != now.Year)
                      continue;
                  }
                }
                else
                  continue;
              }
              // Same matching for the four Champs values. Each valid entry adds at most one of
              // them.
              if (infoProfilIpeJson.label.ToLower() == Lookup(160192))
                profil.LstChamps.Add(Champs.MCO);
              if (infoProfilIpeJson.label.ToLower() == Lookup(160202))
                profil.LstChamps.Add(Champs.SSR);
              if (infoProfilIpeJson.label.ToLower() == Lookup(160212))
                profil.LstChamps.Add(Champs.HAD);
              if (infoProfilIpeJson.label.ToLower() == Lookup(160222))
                profil.LstChamps.Add(Champs.PSY);
            }
            // Profiles with no valid Finess entry are dropped, which also keeps the sort below
            // from comparing null Finess values.
            if (!string.IsNullOrEmpty(profil.Finess))
              Profils.LstProfils.Add(profil);
          }
          // string.CompareTo orders by the current culture's rules.
          Profils.LstProfils.Sort((Comparison<Profil>) ((a, b) => a.Finess.CompareTo(b.Finess)));
          return await Task.FromResult<bool>(true);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Renews the server session (and so its token) with the credentials kept in
    /// ConnexionInfos.EncodeLoginPwd, whose password is already RSA-encrypted. Offline or with
    /// nobody connected there is nothing to renew. Failures give false, shown when asked.
    /// </summary>
    public static async Task<bool> GetConnected(bool afficherErreur)
    {
      if (DruidesInfos.ModeHorsLigne || string.IsNullOrEmpty(ConnexionInfos.EncodeLoginPwd))
        return false;
      try
      {
        // EncodeLoginPwd is unwrapped in three layers: AES-decrypt with a fresh instance's key,
        // Base64-decode to UTF-8 text, then deserialize the JSON into FinessUserPwd. A malformed
        // value throws into the catch and returns false.
        FinessUserPwd cred = JsonConvert.DeserializeObject<FinessUserPwd>(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(ConnexionInfos.EncodeLoginPwd, new ConnexionSrv().TopSecret))));
        FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>()
        {
          [Lookup(130940)] = Lookup(130956),
          [Lookup(60756)] = cred.User,
          [Lookup(130992)] = cred.Password
        });
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        using (HttpClient client = Utils.GetConnectionInfos())
        {
          client.Timeout = new TimeSpan(0, 0, 50);
          client.BaseAddress = new Uri(ConnexionInfos.Url);
          using (HttpResponseMessage response = await client.PostAsync(Lookup(131048), content).ConfigureAwait(false))
          {
            response.EnsureSuccessStatusCode();
            // Only the first line matters. The result is true exactly when it equals the success
            // status Authentifier accepts.
            return (await response.Content.ReadAsStringAsync()).Split('\n')[0] == Lookup(2196);
          }
        }
      }
      catch (Exception ex)
      {
        // Every failure ends here, including decoding errors, non-success codes and timeouts.
        if (afficherErreur)
          System.Windows.Forms.MessageBox.Show(ex.Message);
        return false;
      }
    }
  }
}
