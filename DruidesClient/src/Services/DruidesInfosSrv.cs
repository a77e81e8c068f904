/*
 * Loads, saves and creates the per-user folder settings of the client, keeping them in the shared
 * static DruidesInfos state. InitDruidesInfos runs the startup sequence. It reads the reference
 * years, builds default folders under the roaming application-data folder and creates them. Each
 * Get* method then reads the user's stored value through ParamRepertoiresSrv, keyed by
 * Environment.UserName and a ParamRep name, and falls back to the default (saving it) when the
 * value is empty. Each Set* method updates DruidesInfos, saves the record, then recomputes the
 * facility-specific paths with its InitArbo* method. A missing folder is reported in a message box
 * and the user's AFFICHE_PARAM record is set to true.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using DruidesClient.Models;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.WindowsAPICodePack.Dialogs;

using MsTransmit.Transmit;


namespace DruidesClient.Services
{
    /// <remarks>
    /// nécessite une configuration minimale
    /// Bibliothèque partagée Druides Client
    /// Stockage des infos de l'utilisateur connecté
    /// - repertoires de travail, sauvegarde, log et téléchargements
    /// </remarks>
    public static partial class DruidesInfosSrv
    {
        /// <summary>
        /// Startup sequence; the order matters. The defaults must be built and created before the
        /// Get* calls, because those calls may fall back to a default and then test it with
        /// Directory.Exists. The Get* calls must run before CreerRepertoireDruidesInfos, which
        /// creates the folders they resolved. NbErrAgregMaxDefaut must be set before GetNbMaxErr,
        /// which falls back to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitDruidesInfos()
        {
            try
            {
                // Fills DruidesInfos.Annee and AnneePrecedente first; GetPeriodesListe and other
                // code read them from there.
                GetAnnee();

                // Each default is the application-data folder, plus Cst.repDruides, plus one
                // relative part, joined by plain concatenation. Separators must therefore already
                // be inside the Cst values.
                DruidesInfos.RepTravailDefault = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Cst.repDruides + Cst.repRelatifWork;
                DruidesInfos.RepSauvegardeDefaut = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Cst.repDruides + Cst.repRelatifSauv;
                DruidesInfos.RepLogDefaut = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Cst.repDruides + Cst.repRelatifLog;
                DruidesInfos.RepTelechargeDefaut = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Cst.repDruides + Cst.repRelatifTelecharge;
                // The default database folder sits under the default working folder, not beside
                // it, so it must be built after RepTravailDefault.
                DruidesInfos.RepBddDefaut = DruidesInfos.RepTravailDefault + Cst.repRelatifBd;

                // Creates the defaults up front, so a fallback chosen by the Get* methods below
                // already exists and passes their Directory.Exists check.
                CreerRepertoireDefautDruidesInfos();

                GetRepTravail();

                GetRepSauvegarde();

                GetRepLog();

                GetRepTelechargement();

                // Creates the folders now held in DruidesInfos. RepTravailFiness,
                // RepSauvegardeFiness and RepLogFiness are derived only when the Get* methods
                // found their base folder present.
                CreerRepertoireDruidesInfos();

                DruidesInfos.NbErrAgregMaxDefaut = Cst.NbErrAgregMaxDefault;
                GetNbMaxErr();
                // The server address comes from CacheCmd rather than from the per-user records.
                DruidesInfos.BaseUrl = CacheCmd.GetValue("ServerDruidesLib");
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Computes a version signature from the executable and from the checksum file next to it.
        /// The checksum file's name comes from the NomFichierChecksum setting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSignatureAppli()
        {
            try
            {
                // Folder of the running executable; the checksum file is looked up there and
                // nowhere else.
                string F = new FileInfo(Application.ExecutablePath).DirectoryName;
                return ControlIntegrite.CalculVersion(new[] { Application.ExecutablePath, Path.Combine(F, CacheCmd.GetValue("NomFichierChecksum")) });
            }
            catch (Exception ex)
            {
                // The new exception carries the localized prefix and the original message text. It
                // passes on the original's own inner exception, not the original itself.
                throw new Exception(CacheCmd.GetValue("DruidesInfosSrv.MsgSignatureApplie") + Environment.NewLine + ex.Message, ex.InnerException);
            }
            finally { }
        }
        /// <summary>
        /// Reads both reference years from the application settings into DruidesInfos and returns
        /// the current one. Each value goes through Convert.ToInt32 and back to text, so "007" is
        /// stored as "7". A missing key gives null, which Convert.ToInt32 turns into 0, so "0".
        /// Non-numeric text raises a FormatException, which is wrapped with a localized message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAnnee()
        {
            NameValueCollection appSettings = null;
            try
            {
                appSettings = ConfigurationManager.AppSettings;
                DruidesInfos.Annee = Convert.ToInt32(appSettings[Cst.AnneeRef]).ToString();
                DruidesInfos.AnneePrecedente = Convert.ToInt32(appSettings[Cst.AnneePrecRef]).ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(CacheCmd.GetValue("DruidesInfosSrv.MsgErrGetAnnee") + Environment.NewLine + ex.Message, ex.InnerException);
            }

            return DruidesInfos.Annee;
        }
        /// <summary>
        /// Builds twelve cumulative period labels for the year in DruidesInfos.Annee, so GetAnnee
        /// must have run first. Every label starts at the first month, Cst.Mois[0], and ends on the
        /// last day of month i+1. For i = 1 the end day is DateTime.DaysInMonth(year, 2), which is
        /// 28 or 29 depending on the year, followed by Cst.Mois[1] and the period number 2.
        /// Cst.Mois needs at least twelve entries. An Annee of "0" makes DaysInMonth throw, and
        /// that is wrapped like any other failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetPeriodesListe()
        {
            int nbPeriodes = 12;
            List<string> periodesListe = new List<string>();

            try
            {
                // loopTo is 11, so the loop runs for i = 0 to 11 inclusive, one label per month.
                for (int i = 0, loopTo = nbPeriodes - 1; i <= loopTo; i++)
                    periodesListe.Add(CacheCmd.GetValue("DruidesInfosSrv.LibelleDe") + Cst.Mois[0] + CacheCmd.GetValue("DruidesInfosSrv.LibelleAu") + DateTime.DaysInMonth(Convert.ToInt32(DruidesInfos.Annee), i + 1).ToString() + " " + Cst.Mois[i] + CacheCmd.GetValue("DruidesInfosSrv.LibelleTraitePeriode") + Convert.ToString((i + 1).ToString() + CacheCmd.GetValue("DruidesInfosSrv.LibelleTraitePeriode2")));
            }
            catch (Exception ex)
            {
                throw new Exception(CacheCmd.GetValue("DruidesInfosSrv.MsgErrGetPeriodesListe") + Environment.NewLine + ex.Message, ex.InnerException);
            }
            return periodesListe;
        }
        /// <summary>
        /// Loads the user's stored limit on aggregation errors. When it is empty, the default is
        /// applied and saved straight back, so the next start finds a value. A non-numeric stored
        /// value makes Convert.ToInt32 throw here, and the exception is not caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetNbMaxErr()
        {
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            // The result of the lookup is used directly, so the lookup is expected to return a
            // record even when nothing is stored yet.
            string dbValue = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.NB_MAX_ERR_AGREG.ToString()).Value;
            if (dbValue == null || string.IsNullOrEmpty(dbValue))
            {
                DruidesInfos.NbErrAgregMax = DruidesInfos.NbErrAgregMaxDefaut;
                SetNbMaxErr(DruidesInfos.NbErrAgregMax);
            }
            else
                DruidesInfos.NbErrAgregMax = Convert.ToInt32(dbValue);
        }
        /// <summary>
        /// Updates the in-memory limit first, then loads the user's record for the same key, writes
        /// the number as text and saves it. Enregistrer takes the record by ref, so the variable
        /// may point to a different object after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetNbMaxErr(int nbMaxErr)
        {
            DruidesInfos.NbErrAgregMax = nbMaxErr;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.NB_MAX_ERR_AGREG.ToString());
            paramRep.Value = nbMaxErr.ToString();
            paramRepSrv.Enregistrer(ref paramRep);
        }
        /// <summary>
        /// Resolves the working folder. The stored value is used first; the default is used and
        /// saved when that is empty. If the folder exists, the facility paths are derived.
        /// Otherwise the user is warned and AFFICHE_PARAM is saved as true. Errors are shown, not
        /// rethrown, so startup goes on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRepTravail()
        {
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            DruidesInfos.RepTravail = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.TRAVAIL.ToString()).Value;
            if (DruidesInfos.RepTravail == null || string.IsNullOrEmpty(DruidesInfos.RepTravail))
            {
                DruidesInfos.RepTravail = DruidesInfos.RepTravailDefault;
                // SetRepTravail already runs InitArboRepTravail, so on this fallback path the
                // arborescence is derived twice. That is harmless, because it only assigns fields.
                SetRepTravail(DruidesInfos.RepTravail);
            }
            try
            {
                // InitArboRepTravail is skipped when the folder is missing, so the facility and
                // database paths keep whatever values they held before.
                if (Directory.Exists(DruidesInfos.RepTravail))
                    InitArboRepTravail();
                else
                {
                    MessageBox.Show(CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepTravail") + Environment.NewLine + CacheCmd.GetValue("DruidesInfosSrv.MsgErrInitialisationRep"), CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepTravail"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Records "True" (bool.ToString) under AFFICHE_PARAM for this user, after the
                    // warning box is closed.
                    ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                    paramRep.Value = true.ToString();
                    paramRepSrv.Enregistrer(ref paramRep);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepTravail"));
            }
        }
        /// <summary>
        /// Persists a new working folder under the TRAVAIL key and recomputes the dependent paths.
        /// It neither creates the folder nor checks that it exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRepTravail(string repTravail)
        {
            DruidesInfos.RepTravail = repTravail;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.TRAVAIL.ToString());
            paramRep.Value = repTravail;
            paramRepSrv.Enregistrer(ref paramRep);
            InitArboRepTravail();
        }
        /// <summary>
        /// Derives the facility working folder, then its database folder, then the database file
        /// path, each from the previous one. For example, RepTravail W and facility F give W +
        /// sep_slash + F, then that + repRelatifBd, then that + sep_slash + Nom_BDD. Any value in
        /// BaseDruides is dropped each time these paths are recomputed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitArboRepTravail()
        {
            DruidesInfos.RepTravailFiness = DruidesInfos.RepTravail + Cst.sep_slash + DruidesInfos.FinessPmsi;
            DruidesInfos.RepBdd = DruidesInfos.RepTravailFiness + Cst.repRelatifBd;
            DruidesInfos.Fichier_BDD = DruidesInfos.RepBdd + Cst.sep_slash + Cst.Nom_BDD;
            DruidesInfos.BaseDruides = null;
        }
        /// <summary>
        /// Same resolution as GetRepTravail, for the backup folder under the SAUVEGARDE key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRepSauvegarde()
        {
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            DruidesInfos.RepSauvegarde = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.SAUVEGARDE.ToString()).Value;
            if (DruidesInfos.RepSauvegarde == null || string.IsNullOrEmpty(DruidesInfos.RepSauvegarde))
            {
                DruidesInfos.RepSauvegarde = DruidesInfos.RepSauvegardeDefaut;
                SetRepSauvegarde(DruidesInfos.RepSauvegarde);
            }
            try
            {
                // The existence check uses the folder just resolved, which can be the default
                // created at startup.
                if (Directory.Exists(DruidesInfos.RepSauvegarde))
                    InitArboRepSauvegarde();
                else
                {
                    MessageBox.Show(CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepSauvegarde") + Environment.NewLine + CacheCmd.GetValue("DruidesInfosSrv.MsgErrInitialisationRep"), CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepSauvegarde"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                    paramRep.Value = true.ToString();
                    paramRepSrv.Enregistrer(ref paramRep);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepSauvegarde"));
            }
        }
        /// <summary>
        /// Persists the backup folder and recomputes its facility subfolder, without creating
        /// anything on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRepSauvegarde(string repSauvegarde)
        {
            DruidesInfos.RepSauvegarde = repSauvegarde;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.SAUVEGARDE.ToString());
            paramRep.Value = repSauvegarde;
            paramRepSrv.Enregistrer(ref paramRep);
            InitArboRepSauvegarde();
        }
        /// <summary>
        /// Only derives the facility backup path; CreerRepertoireDruidesInfos creates it later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitArboRepSauvegarde()
        {
            DruidesInfos.RepSauvegardeFiness = DruidesInfos.RepSauvegarde + Cst.sep_slash + DruidesInfos.FinessPmsi;
        }
        /// <summary>
        /// Same resolution pattern for the log folder, stored under the RAPPORT key rather than a
        /// key named after logs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRepLog()
        {
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            DruidesInfos.RepLog = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.RAPPORT.ToString()).Value;
            if (DruidesInfos.RepLog == null || string.IsNullOrEmpty(DruidesInfos.RepLog))
            {
                DruidesInfos.RepLog = DruidesInfos.RepLogDefaut;
                SetRepLog(DruidesInfos.RepLog);
            }
            try
            {
                if (Directory.Exists(DruidesInfos.RepLog))
                    InitArboRepLog();
                else
                {
                    MessageBox.Show(CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepLog") + Environment.NewLine + CacheCmd.GetValue("DruidesInfosSrv.MsgErrInitialisationRep"), CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepLog"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                    paramRep.Value = true.ToString();
                    paramRepSrv.Enregistrer(ref paramRep);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepLog"));
            }
        }
        /// <summary>
        /// Persists the log folder under RAPPORT, then runs InitArboRepLog. Unlike the other Set*
        /// methods, that call creates folders on disk, so it can throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRepLog(string repLog)
        {
            DruidesInfos.RepLog = repLog;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.RAPPORT.ToString());
            paramRep.Value = repLog;
            paramRepSrv.Enregistrer(ref paramRep);
            InitArboRepLog();
        }
        /// <summary>
        /// Sets the facility log path, then creates every result and report subfolder listed in the
        /// McoInfos groups. Directory.CreateDirectory also creates missing parent folders, so the
        /// order of the calls does not matter. The first folder that cannot be created stops the
        /// sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitArboRepLog()
        {
            try
            {
                // Assigned before any subfolder is created.
                DruidesInfos.RepLogFiness = DruidesInfos.RepLog + Cst.sep_slash + DruidesInfos.FinessPmsi;

                #region "Arbo de fichiers SEJ"
                CreerRepertoire(McoInfos.Sejours.RepResultLogSejour);
                CreerRepertoire(McoInfos.Sejours.RepResultLogSejourCrGlobaux);
                CreerRepertoire(McoInfos.Sejours.RepResultLogSejourCrDetail);
                #endregion

                #region "Arbo de fichiers ACE VT"
                CreerRepertoire(McoInfos.RsfAce.RepResultLogRsfAce);
                CreerRepertoire(McoInfos.RsfAce.RepResultLogRsfAceCrGlobaux);
                CreerRepertoire(McoInfos.RsfAce.RepResultLogRsfAceCrDetail);
                #endregion

                #region "Arbo de fichiers RSF"
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsf);
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsfCrGlobaux);
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsfCrDetail);
                #endregion

                #region "Arbo de fichiers RSF Dialyses"
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsfDialyses);
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsfDialysesCrGlobaux);
                CreerRepertoire(McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail);
                CreerRepertoire(McoInfos.RsfOqn.RepRegroupRsfDialyses);
                CreerRepertoire(McoInfos.RsfOqn.RepLogRsfDialyses);
                #endregion

                #region "Arbo de fichiers fichsup"
                CreerRepertoire(McoInfos.Fichsup.RepResultLogLac);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogLacCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogLacCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogRihn);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogRihnCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogRihnCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPpco);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPpcoCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPpcoCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogSmur);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogSmurCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogSmurCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogUsmp);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogUsmpCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogUsmpCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPcr);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPcrCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogPcrCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogVaccin);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogVaccinCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogVaccinCrDetail);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogMonkeyPox);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogMonkeyPoxCrGlobaux);
                CreerRepertoire(McoInfos.Fichsup.RepResultLogMonkeyPoxCrDetail);
                #endregion


                #region "Arbo de fichiers SEJ Lamda"
                // The Lamda groups get the same three-level layout as their non-Lamda
                // counterparts: result, global reports and detailed reports.
                CreerRepertoire(McoInfos.SejoursLamda.RepResultLogSejourLamda);
                CreerRepertoire(McoInfos.SejoursLamda.RepResultLogSejourLamdaCrGlobaux);
                CreerRepertoire(McoInfos.SejoursLamda.RepResultLogSejourLamdaCrDetail);
                #endregion

                #region "Arbo de fichiers ACE VT Lamda"
                CreerRepertoire(McoInfos.RsfAceLamda.RepResultLogRsfAceLamda);
                CreerRepertoire(McoInfos.RsfAceLamda.RepResultLogRsfAceLamdaCrGlobaux);
                CreerRepertoire(McoInfos.RsfAceLamda.RepResultLogRsfAceLamdaCrDetail);
                #endregion

                #region "Arbo de fichiers fichsup Lamda"
                // The Lamda fichsup group uses McoInfos.FichsupOqn and has no LAC, SMUR or USMP
                // folders, unlike the group above.
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogRihn);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogRihnCrGlobaux);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogRihnCrDetail);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPpco);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPpcoCrGlobaux);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPpcoCrDetail);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPcr);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPcrCrGlobaux);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogPcrCrDetail);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogVaccin);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogVaccinCrGlobaux);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogVaccinCrDetail);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogMonkeyPox);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogMonkeyPoxCrGlobaux);
                CreerRepertoire(McoInfos.FichsupOqn.RepResultLogMonkeyPoxCrDetail);
                #endregion
            }
            catch (Exception ex)
            {
                // Wraps the failure with a localized prefix and only the original message text; no
                // inner exception is kept.
                throw new Exception(CacheCmd.GetValue("DruidesInfosSrv.ErMsgInitArboLog") + Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Resolves the download folder and whether downloading is requested. The folder comes from
        /// TELECHARGE and the flag from CHECK_TELECHARGE. An empty flag means false. A null flag
        /// also gives false through Convert.ToBoolean. Text other than "true" or "false" in any
        /// letter case throws before the try block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRepTelechargement()
        {
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            DruidesInfos.RepTelecharge = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.TELECHARGE.ToString()).Value;
            string value = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_TELECHARGE.ToString()).Value;
            DruidesInfos.DemandTelecharge = !(value == string.Empty) && Convert.ToBoolean(value);
            if (DruidesInfos.RepTelecharge == null || string.IsNullOrEmpty(DruidesInfos.RepTelecharge))
            {
                DruidesInfos.RepTelecharge = DruidesInfos.RepTelechargeDefaut;
                // The fallback saves the default folder together with the flag just read, so the
                // flag is written back unchanged.
                SetRepTelechargement(DruidesInfos.RepTelecharge, DruidesInfos.DemandTelecharge);
            }
            try
            {
                // The folder is checked only when downloading is requested, so a missing folder
                // goes unreported while the flag is off.
                if (DruidesInfos.DemandTelecharge)
                {
                    if (Directory.Exists(DruidesInfos.RepTelecharge))
                        InitArboRepTelecharge();
                    else
                    {
                        MessageBox.Show(CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepTelecharge") + Environment.NewLine + CacheCmd.GetValue("DruidesInfosSrv.MsgErrInitialisationRep"), CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepTelecharge"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                        paramRep.Value = true.ToString();
                        paramRepSrv.Enregistrer(ref paramRep);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreRepTelecharge"));
            }
        }
        /// <summary>
        /// Saves the folder and the flag as two separate records, reusing one variable for both
        /// loads. A failure on the second save leaves the folder saved but the flag unsaved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRepTelechargement(string repTelecharg, bool demandTelecharge)
        {
            DruidesInfos.RepTelecharge = repTelecharg;
            DruidesInfos.DemandTelecharge = demandTelecharge;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.TELECHARGE.ToString());
            paramRep.Value = repTelecharg;
            paramRepSrv.Enregistrer(ref paramRep);
            paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_TELECHARGE.ToString());
            paramRep.Value = demandTelecharge.ToString();
            paramRepSrv.Enregistrer(ref paramRep);
            InitArboRepTelecharge();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitArboRepTelecharge()
        {
        }
        /// <summary>
        /// Creates the effective folders held in DruidesInfos; CreerRepertoire skips any that
        /// already exist. The download folder is created only when it is non-blank; it can be empty
        /// after the picker is cancelled in RechercheRepTelechargement.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreerRepertoireDruidesInfos()
        {
            CreerRepertoire(DruidesInfos.RepTravail);
            CreerRepertoire(DruidesInfos.RepTravailFiness);
            CreerRepertoire(DruidesInfos.RepSauvegarde);
            CreerRepertoire(DruidesInfos.RepSauvegardeFiness);
            CreerRepertoire(DruidesInfos.RepLog);
            CreerRepertoire(DruidesInfos.RepLogFiness);
            CreerRepertoire(DruidesInfos.RepBdd);
            CreerRepertoire(DruidesInfos.RepBddUser);
            if (DruidesInfos.RepTelecharge != null && DruidesInfos.RepTelecharge.Trim() != "")
                CreerRepertoire(DruidesInfos.RepTelecharge);
        }
        /// <summary>
        /// Creates every default folder, including the download one, whether or not downloading is
        /// requested.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreerRepertoireDefautDruidesInfos()
        {
            CreerRepertoire(DruidesInfos.RepTravailDefault);
            CreerRepertoire(DruidesInfos.RepSauvegardeDefaut);
            CreerRepertoire(DruidesInfos.RepLogDefaut);
            CreerRepertoire(DruidesInfos.RepBddDefaut);
            CreerRepertoire(DruidesInfos.RepTelechargeDefaut);
        }
        /// <summary>
        /// Applies a full set of folder settings chosen by the user. Each value is saved and its
        /// paths are recomputed before the folders are created. Only the log setter creates folders
        /// along the way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitRepertoires(string repTravail, string repSauv, string repLog, string repTelecharg, bool demandTelecharge, int nbMaxErr)
        {
            SetRepTravail(repTravail);
            SetRepSauvegarde(repSauv);
            SetRepLog(repLog);
            SetRepTelechargement(repTelecharg, demandTelecharge);
            SetNbMaxErr(nbMaxErr);
            CreerRepertoireDruidesInfos();
        }
        /// <summary>
        /// Resets every folder and the error limit to their defaults. The current download flag is
        /// kept as it is, not reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitRepertoiresDefaut()
        {
            SetRepTravail(DruidesInfos.RepTravailDefault);
            SetRepSauvegarde(DruidesInfos.RepSauvegardeDefaut);
            SetRepLog(DruidesInfos.RepLogDefaut);
            SetRepTelechargement(DruidesInfos.RepTelechargeDefaut, DruidesInfos.DemandTelecharge);
            SetNbMaxErr(DruidesInfos.NbErrAgregMaxDefaut);
            CreerRepertoireDruidesInfos();
        }
        /// <summary>
        /// Creates a folder when it is missing. Any failure is replaced by a localized message that
        /// contains the path, and the original exception is not attached. Directory.Exists returns
        /// false for null or empty text, so such a path reaches CreateDirectory and fails there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreerRepertoire(string rep)
        {
            try
            {
                if (!Directory.Exists(rep))
                {
                    Directory.CreateDirectory(rep);
                }
            }
            catch
            {
                throw new Exception(CacheCmd.GetValue("DruidesInfosSrv.MsgErrcreationRAcine") + rep + CacheCmd.GetValue("DruidesInfosSrv.MsgErrAbonnezVousMail"));
            }
        }
        /// <summary>
        /// Lets the user pick a download folder, but only while downloading is requested. Otherwise
        /// the current folder is returned unchanged. Cancelling returns an empty string. Nothing is
        /// saved here; the caller has to pass the result to SetRepTelechargement.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RechercheRepTelechargement()
        {
            var oFD = new CommonOpenFileDialog()
            {
                IsFolderPicker = true,
                Title = CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepTelechargement")
            };
            string repTelecharg = DruidesInfos.RepTelecharge;
            if (DruidesInfos.DemandTelecharge)
            {
                try
                {
                    if (oFD.ShowDialog() == CommonFileDialogResult.Ok)
                        repTelecharg = oFD.FileName;
                    else
                        repTelecharg = string.Empty;
                }
                catch (Exception ex)
                {
                    // The error is shown to the user and then also rethrown to the caller.
                    MessageBox.Show(ex.Message, CacheCmd.GetValue("DruidesInfosSrv.Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    throw ex;
                }
            }
            return repTelecharg;
        }
        /// <summary>
        /// Checks only the folders whose flag is true. It collects one line per missing folder into
        /// a single message, so several problems are reported in one box. When any check fails,
        /// AFFICHE_PARAM is saved as true. Returns true when no checked folder is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ValiderParamRep(bool repTravail, bool repSauvegarde, bool repLog, bool repTelecharge)
        {
            bool valide = true;
            string msg = CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepExiste") + Environment.NewLine;
            ParamRepertoiresSrv paramRepSrv = new ParamRepertoiresSrv();
            if (repTravail && !Directory.Exists(DruidesInfos.RepTravail))
            {
                msg = msg + CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepTravail") + DruidesInfos.RepTravail + CacheCmd.GetValue("DruidesInfosSrv.MsgErrNExistePasA") + Environment.NewLine;
                valide = false;
            }
            if (repSauvegarde && !Directory.Exists(DruidesInfos.RepSauvegarde))
            {
                msg = msg + CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepSauvegarde") + DruidesInfos.RepSauvegarde + CacheCmd.GetValue("DruidesInfosSrv.MsgErrNExistePasA") + Environment.NewLine;
                valide = false;
            }
            if (repLog && !Directory.Exists(DruidesInfos.RepLog))
            {
                msg = msg + CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepLog") + DruidesInfos.RepLog + CacheCmd.GetValue("DruidesInfosSrv.MsgErrNExistePasA") + Environment.NewLine;
                valide = false;
            }

            // The download folder takes part in this check only when repTelecharge is true and
            // DemandTelecharge is false.
            if (repTelecharge && !DruidesInfos.DemandTelecharge && !Directory.Exists(DruidesInfos.RepTelecharge))
            {
                msg = msg + CacheCmd.GetValue("DruidesInfosSrv.MsgErrRepTelechargement") + DruidesInfos.RepTelecharge + CacheCmd.GetValue("DruidesInfosSrv.MsgErrNExistePasA") + Environment.NewLine;
                valide = false;
            }
            if (!valide)
            {
                MessageBox.Show(msg, CacheCmd.GetValue("DruidesInfosSrv.MsgErrTitreExiste"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ParamRepertoires paramRep = paramRepSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                paramRep.Value = true.ToString();
                paramRepSrv.Enregistrer(ref paramRep);
            }
            return valide;
        }

        /// <summary>
        /// Opens, with the program the system associates with it, the gpmeta text file of the
        /// facility's working folder; tells the user when there is none.
        /// </summary>
        public static async Task OpenFileTxtGpmeta()
        {
            // The folder scan runs on the thread pool. The await brings execution back to the
            // caller's context for the message box and for starting the process. Only the top
            // level of the facility working folder is searched, and the first match returned by
            // GetFiles is used. A missing folder is reported the same way as a missing file.
            string fichier = await Task.Run(() => Directory.Exists(DruidesInfos.RepTravailFiness)
                ? Directory.GetFiles(DruidesInfos.RepTravailFiness, "*gpmeta*.txt", SearchOption.TopDirectoryOnly).FirstOrDefault() : null);
            if (fichier == null)
                MessageBox.Show(CacheCmd.GetValue("DruidesInfosSrv.MsgErrGpmetaAbsent") + " " + DruidesInfos.RepTravailFiness, CacheCmd.GetValue("DruidesInfosSrv.Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                System.Diagnostics.Process.Start(fichier);
        }
    }
}
