// Stand-in for the NuGet package Autoupdater.NET.Official (AutoUpdaterDotNET, not served here):
// reads the update description (<item><version/><url/></item>) at the address given to Start and,
// when its version is newer than the application's, offers to download and run the update.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        private static readonly bool French = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

        /// <summary>Proxy used for the description and the download; the system's when null.</summary>
        public static IWebProxy Proxy;
        /// <summary>Runs the downloaded update with administrator rights.</summary>
        public static bool RunUpdateAsAdmin = true;
        /// <summary>Size of the window offering the update.</summary>
        public static Size? UpdateFormSize;
        /// <summary>The update can't be skipped: the offer has no "later" choice.</summary>
        public static bool Mandatory;

        /// <summary>
        /// Checks in the background; an unreachable address or an unreadable description means no update.
        /// The offer is shown on the caller's UI thread.
        /// </summary>
        public static void Start(string appCast, Assembly myAssembly = null)
        {
            Assembly assembly = myAssembly ?? Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            SynchronizationContext ui = SynchronizationContext.Current;
            Task.Run(() =>
            {
                XElement item;
                try
                {
                    using (var client = NewClient())
                        item = XDocument.Parse(client.DownloadString(appCast)).Root;
                }
                catch (Exception)
                {
                    return;
                }
                var installed = assembly.GetName().Version;
                if (!Version.TryParse(((string)item?.Element("version"))?.Trim() ?? "", out var available) || available <= installed) return;
                string url = ((string)item.Element("url"))?.Trim();
                if (string.IsNullOrEmpty(url)) return;
                string name = assembly.GetName().Name;
                if (ui != null) ui.Post(s => Offer(name, installed, available, url), null);
                else Offer(name, installed, available, url);
            });
        }

        private static WebClient NewClient()
        {
            var client = new WebClient();
            if (Proxy != null) client.Proxy = Proxy;
            return client;
        }

        private static void Offer(string name, Version installed, Version available, string url)
        {
            string text = French
                ? $"Une nouvelle version de {name} est disponible : {available} (version installée : {installed}).\r\n\r\n" + (Mandatory ? "Cette mise à jour est obligatoire." : "Voulez-vous l'installer maintenant ?")
                : $"A new version of {name} is available: {available} (installed: {installed}).\r\n\r\n" + (Mandatory ? "This update is required." : "Do you want to install it now?");
            using (var form = new Form { Text = French ? "Mise à jour disponible" : "Update available", StartPosition = FormStartPosition.CenterScreen,
                MinimizeBox = false, MaximizeBox = false, ControlBox = !Mandatory, ClientSize = UpdateFormSize ?? new Size(480, 180) })
            {
                var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
                if (!Mandatory) bar.Controls.Add(new Button { Text = French ? "Plus tard" : "Later", DialogResult = DialogResult.Cancel, AutoSize = true });
                var update = new Button { Text = French ? "Mettre à jour" : "Update", DialogResult = DialogResult.OK, AutoSize = true };
                bar.Controls.Add(update);
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
                form.Controls.Add(bar);
                form.AcceptButton = update;
                if (form.ShowDialog() != DialogResult.OK) return;
            }
            try
            {
                string file = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
                using (var client = NewClient()) client.DownloadFile(url, file);
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true, Verb = RunUpdateAsAdmin ? "runas" : "" });
                Application.Exit();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, French ? "Échec de la mise à jour" : "Update failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
