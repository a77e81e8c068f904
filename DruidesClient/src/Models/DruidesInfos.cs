/*
 * Holds application-wide state in static fields, so every caller shares one copy and a value set
 * anywhere is seen everywhere. This state covers the selected FINESS, year and period; the
 * working, backup, log, download and database directories; the error limits; the current
 * selections; and references to service objects. Most members are plain getters and setters with
 * nothing derived between them. The two database properties create their GestionBase on first read
 * from Fichier_BDD or Fichier_BDD_User, so those paths must be set before that read. The service
 * references stay null until some other code assigns them.
 */
using DruidesClient.DAL;
using DruidesClient.Services;
using System.Windows.Forms;

namespace DruidesClient.Models
{
    public partial class DruidesInfos
    {

        private static string _FinessPmsi;


        public static string FinessPmsi
        {
            get { return _FinessPmsi; }
            set { _FinessPmsi = value; }
        }

        private static string _Annee;

        public static string Annee
        {
            get { return _Annee; }
            set { _Annee = value; }
        }

        /// <summary>
        /// Stored on its own. Nothing here computes it from Annee, so both must be set separately.
        /// </summary>
        private static string _AnneePrecedente;

        public static string AnneePrecedente
        {
            get { return _AnneePrecedente; }
            set { _AnneePrecedente = value; }
        }


        private static string _Periode;

        public static string Periode
        {
            get { return _Periode; }
            set { _Periode = value; }
        }

        /// <summary>
        /// Kept apart from Periode. Nothing here derives one from the other.
        /// </summary>
        private static string _PeriodeForM0;

        public static string PeriodeForM0
        {
            get { return _PeriodeForM0; }
            set { _PeriodeForM0 = value; }
        }

        private static string _AnneePeriode;

        public static string AnneePeriode
        {
            get { return _AnneePeriode; }
            set { _AnneePeriode = value; }
        }


        private static string _PeriodeLibelle;

        public static string PeriodeLibelle
        {
            get { return _PeriodeLibelle; }
            set { _PeriodeLibelle = value; }
        }

        private static string _BaseUrl;

        public static string BaseUrl
        {
            get { return _BaseUrl; }
            set { _BaseUrl = value; }
        }

        /// <summary>
        /// Exposed as ModeHorsLigne even though the field is named _HorsLigne. It is false until
        /// set.
        /// </summary>
        private static bool _HorsLigne;

        public static bool ModeHorsLigne
        {
            get { return _HorsLigne; }
            set { _HorsLigne = value; }
        }

        /// <summary>
        /// The default and current error limits are two separate ints, both 0 until assigned.
        /// Nothing here copies the default into NbErrAgregMax, so whoever initialises them must do
        /// it.
        /// </summary>
        private static int _NbErrAgregMaxDefaut;

        public static int NbErrAgregMaxDefaut
        {
            get { return _NbErrAgregMaxDefaut; }
            set { _NbErrAgregMaxDefaut = value; }
        }


        private static int _NbErrAgregMax;

        public static int NbErrAgregMax
        {
            get { return _NbErrAgregMax; }
            set { _NbErrAgregMax = value; }
        }

        private static string _urlTelechargementVersion;

        /// <summary>Version de l'application (celle de l'assemblage), montrée dans les rapports.</summary>
        public static string VersionAppli => typeof(DruidesInfos).Assembly.GetName().Version.ToString();

        public static string UrlTelechargementVersion
        {
            get { return _urlTelechargementVersion; }
            set { _urlTelechargementVersion = value; }
        }

        /// <summary>
        /// Has no backing field. Each read calls DruidesInfosSrv.GetSignatureAppli again, so that
        /// call's work is repeated on every access.
        /// </summary>
        public static string SignatureAppli
        {
            get { return DruidesInfosSrv.GetSignatureAppli(); }
        }

        /// <summary>
        /// Each directory kind has up to three independent values (default, current,
        /// FINESS-specific). None is built from another here, so changing a default does not update
        /// the current path.
        /// </summary>
        private static string _RepTravailDefault;

        public static string RepTravailDefault
        {
            get { return _RepTravailDefault; }
            set { _RepTravailDefault = value; }
        }


        private static string _RepTravail;

        public static string RepTravail
        {
            get { return _RepTravail; }
            set { _RepTravail = value; }
        }

        private static string _RepTravailFiness;

        public static string RepTravailFiness
        {
            get { return _RepTravailFiness; }
            set { _RepTravailFiness = value; }
        }

        private static string _RepSauvegardeDefaut;

        public static string RepSauvegardeDefaut
        {
            get { return _RepSauvegardeDefaut; }
            set { _RepSauvegardeDefaut = value; }
        }



        private static string _RepSauvegarde;

        public static string RepSauvegarde
        {
            get { return _RepSauvegarde; }
            set { _RepSauvegarde = value; }
        }

        private static string _RepSauvegardeFiness;

        public static string RepSauvegardeFiness
        {
            get { return _RepSauvegardeFiness; }
            set { _RepSauvegardeFiness = value; }
        }

        private static string _RepLogDefaut;

        public static string RepLogDefaut
        {
            get { return _RepLogDefaut; }
            set { _RepLogDefaut = value; }
        }

        private static string _RepLog;

        public static string RepLog
        {
            get { return _RepLog; }
            set { _RepLog = value; }
        }

        private static string _RepLogFiness;

        public static string RepLogFiness
        {
            get { return _RepLogFiness; }
            set { _RepLogFiness = value; }
        }


        private static string _RepTelechargeDefaut;

        public static string RepTelechargeDefaut
        {
            get { return _RepTelechargeDefaut; }
            set { _RepTelechargeDefaut = value; }
        }


        private static string _RepTelecharge;

        public static string RepTelecharge
        {
            get { return _RepTelecharge; }
            set { _RepTelecharge = value; }
        }

        /// <summary>
        /// False until some caller sets it.
        /// </summary>
        private static bool _DemandTelecharge;

        public static bool DemandTelecharge
        {
            get { return _DemandTelecharge; }
            set { _DemandTelecharge = value; }
        }

        private static string _RepBddDefaut;

        public static string RepBddDefaut
        {
            get { return _RepBddDefaut; }
            set { _RepBddDefaut = value; }
        }



        private static string _RepBdd;

        public static string RepBdd
        {
            get { return _RepBdd; }
            set { _RepBdd = value; }
        }

        private static string _RepBddUser;

        public static string RepBddUser
        {
            get { return _RepBddUser; }
            set { _RepBddUser = value; }
        }


        /// <summary>
        /// The current selections have no initial value here, so each holds its type's default
        /// until assigned.
        /// </summary>
        private static Champs _champSelect;

        public static Champs champSelect
        {
            get { return DruidesInfos._champSelect; }
            set { DruidesInfos._champSelect = value; }
        }

        private static Statuts _statutSelect;

        public static Statuts statutSelect
        {
            get { return DruidesInfos._statutSelect; }
            set { DruidesInfos._statutSelect = value; }
        }

        private static Categories _categorieSelect;

        public static Categories categorieSelect
        {
            get { return DruidesInfos._categorieSelect; }
            set { DruidesInfos._categorieSelect = value; }
        }


        private static string _Nom_BDD;

        public static string Nom_BDD
        {
            get { return _Nom_BDD; }
            set { _Nom_BDD = value; }
        }

        private static string _Fichier_BDD;

        public static string Fichier_BDD
        {
            get { return _Fichier_BDD; }
            set { _Fichier_BDD = value; }
        }


        private static string _Fichier_BDD_User;

        public static string Fichier_BDD_User
        {
            get { return _Fichier_BDD_User; }
            set { _Fichier_BDD_User = value; }
        }

        private static GestionBase _BDD;

        public static GestionBase BaseDruides
        {
            get
            {
                // Lazy creation: the first read builds the base from the value of Fichier_BDD at
                // that moment. Changing Fichier_BDD later has no effect until the setter stores a
                // new instance or null; after null, the next read rebuilds from the current path.
                if (_BDD == null)
                {
                    // The cached object is whatever TablesLocales.Creer returns for this new
                    // GestionBase and the Druides table set, not necessarily the instance passed
                    // in.
                    _BDD = TablesLocales.Creer(new GestionBase(Fichier_BDD), TablesLocales.Druides);
                }
                return DruidesInfos._BDD;
            }
            set { DruidesInfos._BDD = value; }
        }

        private static GestionBase _BDD_User;

        public static GestionBase BaseDruidesUser
        {
            get
            {
                // Same lazy pattern as BaseDruides, but driven by Fichier_BDD_User and the User
                // table set. The two bases are cached independently.
                if (_BDD_User == null)
                {
                    _BDD_User = TablesLocales.Creer(new GestionBase(Fichier_BDD_User), TablesLocales.User);
                }
                return DruidesInfos._BDD_User;
            }
            set { DruidesInfos._BDD_User = value; }
        }

        /// <summary>
        /// The service holders are never created in this class. Reading one before it is assigned
        /// returns null.
        /// </summary>
        private static TransmissionSrv _TransSrv;

        public static TransmissionSrv TransSrv
        {
            get { return DruidesInfos._TransSrv; }
            set { DruidesInfos._TransSrv = value; }
        }

        private static TraitementSrv _TraitSrv;

        public static TraitementSrv TraitSrv
        {
            get { return DruidesInfos._TraitSrv; }
            set { DruidesInfos._TraitSrv = value; }
        }

        private static ResultatsOvalideSrv _ResultOvalideSrv;

        public static ResultatsOvalideSrv ResultOvalideSrv
        {
            get { return DruidesInfos._ResultOvalideSrv; }
            set { DruidesInfos._ResultOvalideSrv = value; }
        }

        private static ValidationSrv _ValidSrv;

        public static ValidationSrv ValidSrv
        {
            get { return DruidesInfos._ValidSrv; }
            set { DruidesInfos._ValidSrv = value; }
        }

        private static VisualValoSrv _visualValoSrv;

        public static VisualValoSrv VisualValoSrv
        {
            get { return DruidesInfos._visualValoSrv; }
            set { DruidesInfos._visualValoSrv = value; }
        }

        

        /// <summary>
        /// A public field rather than a property, so any code can flip it directly. It starts
        /// false.
        /// </summary>
        public static bool TokenControleEnCours = false;
    }
}
