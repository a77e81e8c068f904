// Stand-in for the Visual Studio generated user settings (no Settings.settings came with the
// project): the user-scoped values the callers read and save.
namespace DruidesClient.Properties
{
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")]
        public string IdentPlage { get => (string)this[nameof(IdentPlage)]; set => this[nameof(IdentPlage)] = value; }

        [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")]
        public string FinessSaisi { get => (string)this[nameof(FinessSaisi)]; set => this[nameof(FinessSaisi)] = value; }

        [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("1")]
        public string Periode { get => (string)this[nameof(Periode)]; set => this[nameof(Periode)] = value; }

        [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")]
        public string Annee { get => (string)this[nameof(Annee)]; set => this[nameof(Annee)] = value; }

        [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")]
        public string PeriodeForM0 { get => (string)this[nameof(PeriodeForM0)]; set => this[nameof(PeriodeForM0)] = value; }
    }
}
