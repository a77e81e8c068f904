// Stand-in platform (see Program.cs): the sign-in portal (login form, profile list, connection check) for the users of
// users.json, and the update description read by the AutoUpdater stand-in.
using System;
using System.Globalization;
using System.Linq;
using System.Security;

namespace PlatformServer
{
    static partial class Platform
    {
        /// <summary>Login form (ConnexionSrv.Authentifier, GetConnected): first line "signed in", or "refused" then the reason.</summary>
        static Reply SignIn(Req r) => Auth(r.F(Hidden.Login), r.F(Hidden.Password)) != null
            ? Reply.Text(Hidden.SignedIn + "\n")
            : Reply.Text(Hidden.Refused + "\nIdentifiant ou mot de passe incorrect.\n");

        /// <summary>Profile request (ConnexionSrv.GetProfils): the user's profiles in the ProfilIpeJson shape.</summary>
        static Reply Profiles(Req r)
        {
            var u = Auth(r.F(Hidden.Login), r.F(Hidden.Password));
            if (u == null) return Reply.Text(Hidden.Refused + "\nIdentifiant ou mot de passe incorrect.\n");
            return Reply.Json(u.Profiles.Select(p => new
            {
                ipe = p.Ipe,
                raisonSociale = p.RaisonSociale,
                finessPmsiList = p.Finess.Select(d => Entry(d, d.Label)),
                statutList = p.Statuts.Select(d => Entry(d, Hidden.Labels.TryGetValue(d.Label, out var l) ? l : d.Label)),
                champList = p.Champs.Select(d => Entry(d, Hidden.Labels.TryGetValue(d.Label, out var l) ? l : d.Label)),
            }));
        }

        /// <summary>A dated entry; an open end is the client's "no end" mark, a date is written in the client's date format.</summary>
        static object Entry(Dated d, string label) => new
        {
            label,
            startDate = d.StartDate,
            endDate = string.IsNullOrEmpty(d.EndDate) ? Hidden.OpenEnd
                : DateTime.TryParse(d.EndDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var end) ? end.ToString(Hidden.DateFormat, CultureInfo.InvariantCulture) : d.EndDate,
        };

        /// <summary>Connection check (Utils.CheckConnection): "OK" and a line about the user, or "KO".</summary>
        static Reply CheckLogin(Req r)
        {
            if (r.F("method") != "CHECKLOGIN") return Reply.Text("Unknown method", 400);
            var u = Auth(r.F("id"), r.F("mdc"));
            return Reply.Text(u == null ? "KO\n" : $"OK\n{u.Login} : {u.Profiles.Sum(p => p.Finess.Count)} FINESS autorisé(s)\n");
        }

        /// <summary>Update description stating the running version (query "version", else the settings), so no update is offered.</summary>
        static Reply UpdateDescription(Req r)
        {
            string version = r.Query["version"] ?? Settings.UpdateVersion ?? "0.0.0.0";
            return Reply.Bytes(System.Text.Encoding.UTF8.GetBytes(
                $"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<item>\n  <version>{SecurityElement.Escape(version)}</version>\n  <url>{SecurityElement.Escape(r.Url.AbsoluteUri)}</url>\n  <mandatory>false</mandatory>\n</item>\n"),
                "text/xml; charset=utf-8");
        }
    }
}
