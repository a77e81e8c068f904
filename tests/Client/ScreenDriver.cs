using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;

namespace Druides.Tests.Client
{
    /// <summary>
    /// Drives the program's screens as a user would: handlers are called as their click calls them, and every modal box
    /// the program opens (message boxes, file dialogs) is answered, its texts kept in Seen.
    /// </summary>
    internal sealed class ScreenDriver : IDisposable
    {
        public readonly ConcurrentQueue<string> Seen = new ConcurrentQueue<string>();
        public DialogResult Answer = DialogResult.Yes;
        public readonly string Rep = Path.Combine(Path.GetTempPath(), "druides-screens-" + Guid.NewGuid().ToString("N"));
        public const string Finess = "123456789";
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly System.Threading.Timer timer;

        public ScreenDriver()
        {
            Directory.CreateDirectory(Rep);
            DruidesInfos.FinessPmsi = Finess;
            DruidesInfos.Annee = "2023";
            DruidesInfos.Periode = "3";
            DruidesInfos.AnneePeriode = "2023-03";
            DruidesInfos.PeriodeForM0 = "3";
            DruidesInfos.ModeHorsLigne = false;
            DruidesInfos.TokenControleEnCours = false;
            DruidesInfos.NbErrAgregMax = 1000;
            DruidesInfos.RepBddUser = Rep;
            DruidesInfos.Fichier_BDD_User = Path.Combine(Rep, Cst.Nom_BDD_User);
            DruidesInfos.BaseDruidesUser = null;
            // The folders as the settings screen saves them (the facility's report folders are made there)
            foreach (var d in new[] { "travail", "sauv", "log", "telech" }) Directory.CreateDirectory(Path.Combine(Rep, d));
            DruidesInfosSrv.InitRepertoires(Path.Combine(Rep, "travail"), Path.Combine(Rep, "sauv"), Path.Combine(Rep, "log"), Path.Combine(Rep, "telech"), false, 1000);
            // Nothing ticked on the FICHSUP screens, as at a first start
            foreach (var t in new[] { typeof(McoInfos.Fichsup), typeof(McoInfos.FichsupOqn) })
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(bool) && p.Name.EndsWith("Selected")))
                    p.SetValue(null, false);
            timer = new System.Threading.Timer(_ => AnswerOpenBoxes(), null, 200, 200);
        }

        public void Dispose()
        {
            timer.Dispose();
            DruidesInfos.BaseDruides = null;
            DruidesInfos.BaseDruidesUser = null;
            try { Directory.Delete(Rep, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        void AnswerOpenBoxes()
        {
            Form[] open;
            try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return; }
            foreach (var f in open.Where(f => f.Modal && f.IsHandleCreated && !answered.Contains(f)))
            {
                try
                {
                    f.BeginInvoke(new Action(() =>
                    {
                        Seen.Enqueue(Texts(f));
                        var buttons = All(f).OfType<Button>().ToList();
                        var b = buttons.FirstOrDefault(x => x.DialogResult == Answer) ?? f.AcceptButton as Button;
                        if (b != null) b.PerformClick(); else f.DialogResult = DialogResult.OK;
                    }));
                    answered.Add(f);
                }
                catch (InvalidOperationException) { }
            }
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        // Mono's message box draws its text itself: its string fields are read too
        static string Texts(Form f) => f.Text + "|" + string.Join("|", All(f).Select(c => c.Text)
            .Concat(f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f)))
            .Where(t => !string.IsNullOrEmpty(t)));

        public bool SawText(string part) => Seen.Any(s => s.Contains(part));

        /// <summary>Shows c (in a window of its own when it is not one), as the main window shows its screens.</summary>
        public static Form Show(Control c)
        {
            var f = c as Form;
            if (f == null) { f = new Form { Width = 1200, Height = 900 }; c.Dock = DockStyle.Fill; f.Controls.Add(c); }
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>Runs the UI thread's messages until done holds (the screens' background work calls back through Invoke).</summary>
        public static bool Until(Func<bool> done, int seconds = 120)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// A file the program reads beside its executable (here the test runner), put there for the test's time when absent.
        /// </summary>
        public static IDisposable BesideExecutable(string relative, string content)
        {
            string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), relative);
            if (File.Exists(path)) return new Disposer(() => { });
            string dir = Path.GetDirectoryName(path);
            bool dirAjoute = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, content);
            return new Disposer(() => { File.Delete(path); if (dirAjoute) Directory.Delete(dir); });
        }

        sealed class Disposer : IDisposable { readonly Action a; public Disposer(Action a) { this.a = a; } public void Dispose() => a(); }

        public static void Pump(int ms) { var end = DateTime.Now.AddMilliseconds(ms); while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); } }

        public static object Call(object o, string method, params object[] args)
        {
            try { return Member(o.GetType(), t => t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>What a click on the control's button runs.</summary>
        public static void Click(object o, string handler) => Call(o, handler, null, EventArgs.Empty);

        public static T Get<T>(object o, string field) =>
            (T)Member(o.GetType(), t => t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)).GetValue(o);

        static TM Member<TM>(Type t, Func<Type, TM> find) where TM : class
        {
            for (; t != null; t = t.BaseType) { var m = find(t); if (m != null) return m; }
            throw new MissingMemberException();
        }
    }
}
