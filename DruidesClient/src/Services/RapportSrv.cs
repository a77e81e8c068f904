/*
 * Cleans up the output of a control run, turns a raw JSON control result into per-type counters
 * and CSV detail files, and writes summary reports as HTML, CSV, JSON and XML. DeserialiserCtlRes
 * streams records from the JSON result and then from a list of aggregate records, adding to the
 * shared count dictionaries and writing the detail lines. CreerRapportGlobalElement then reads
 * those dictionaries for a group of types, writes one HTML section and returns a
 * RapportErreurGroupe. A list of these goes to CreerRapportsGlobalJson, CreerRapportsGlobalXml and
 * CreerRapportsGlobalCsv, and each of them writes its file and passes it to Compress.ZipFile. No
 * method here clears the dictionaries, so counts keep growing across calls on the same instance,
 * and a global section only reflects data deserialised before it is built. SupprimerRapports picks
 * the files to delete from the static selection held in DruidesInfos and McoInfos.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DruidesClient.Services
{
    /// <summary>
    /// Within this class, DeserialiserCtlRes fills the count dictionaries declared below and
    /// CreerRapportGlobalElement reads them. The outer keys are record Type strings taken verbatim
    /// from the JSON. The inner keys of the detail dictionaries are Code + ";" + Message. The
    /// dictionaries with Ium in their name are keyed by the second '@'-separated part of UidRecord
    /// and only ever receive the value 1, so they act as sets of rhs/drhs identifiers that have
    /// already been counted.
    /// </summary>
    public class RapportSrv
    {
        /// <summary>
        /// No method of this class assigns lstRecord. CreerRapportsDetailElement reads it and
        /// writes nothing when it is null.
        /// </summary>
        protected List<Record> lstRecord;
        /// <summary>
        /// Dictionnaire contenant le nombre total d'enregistrements par type
        /// </summary>
        protected Dictionary<string, int> dicDossierCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre total d'enregistrements différents (IPP ou NumAdmin) par type
        /// </summary>
        protected Dictionary<string, int> dicDossierIumCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements en erreurs par type
        /// </summary>
        protected Dictionary<string, int> dicErreurCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements différents (IPP ou NumAdmin) en erreurs par type
        /// </summary>
        protected Dictionary<string, int> dicErreurIumCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements en signal par type
        /// </summary>
        protected Dictionary<string, int> dicSignalCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements différents (IPP ou NumAdmin) en signal par type
        /// </summary>
        protected Dictionary<string, int> dicSignalIumCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre  d'enregistrements en erreurs pour l'agrégat
        /// </summary>
        protected Dictionary<string, int> dicErreurAgregCount = new Dictionary<string, int>();

        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements en erreurs par type et code d'erreur
        /// </summary>
        protected Dictionary<string, Dictionary<string, int>> dicErreurDetailCount = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Dictionnaire des enregistrements différents (IPP ou NumAdmin) déjà décomptés dans le détail des erreurs
        /// </summary>
        protected Dictionary<string, int> dicErreurIumDetailCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements en signal par type et code d'erreur
        /// </summary>
        protected Dictionary<string, Dictionary<string, int>> dicSignalDetailCount = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Dictionnaire des enregistrements différents (IPP ou NumAdmin) déjà décomptés dans le détail des signaux
        /// </summary>
        protected Dictionary<string, int> dicSignalIumDetailCount = new Dictionary<string, int>();
        /// <summary>
        /// Dictionnaire contenant le nombre d'enregistrements en erreurs pour l'agrégat par type et code d'erreur
        /// </summary>
        protected Dictionary<string, Dictionary<string, int>> dicErreurAgregDetailCount = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// CreerMsgInventaireTransmis rebuilds this from scratch. It holds one "label : counter"
        /// line per object in the counter file, each ending with Environment.NewLine, and it is
        /// empty when that file does not exist.
        /// </summary>
        public string MsgInventaireTrans = string.Empty;
        /// <summary>
        /// Passing false to UTF8Encoding suppresses the byte order mark, so files written with it
        /// start directly with their content. It is used to read the style sheet and the counter
        /// file and to write the JSON and CSV global reports. Both detail CSV files use code page
        /// 1252 instead.
        /// </summary>
        protected Encoding utf8WithoutBom = new UTF8Encoding(false);

        /// <summary>
        /// Efface les rapports et fichiers résultants d'un processus de contrôle
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SupprimerRapports()
        {
            // An exception from any single deletion stops all deletions after it. The catch shows
            // it to the user and rethrows it, so files deleted before the failure stay deleted and
            // the later ones stay on disk.
            try
            {
                // The file set depends on static selections. DruidesInfos.champSelect picks the
                // field, and for MCO the `when` guards test DruidesInfos.categorieSelect. An MCO
                // selection whose category matches none of the guards falls through to default and
                // deletes nothing. SSR, HAD and PSY also delete nothing.
                switch (DruidesInfos.champSelect)
                {
                    // Séjours: the temporary log directory is emptied first, and then each output
                    // file is deleted only after File.Exists confirms it is there. File.Delete
                    // throws DirectoryNotFoundException when the folder of the path is missing but
                    // ignores a missing file in an existing folder. Because of the check, a run
                    // that never produced a given file is not treated as an error.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.SEJOURS:
                        //Répertoire temporaire de logs
                        SupprimerFichiersDirectory(McoInfos.Sejours.RepResultLogSejour);

                        //Fichier log gzip temporaire
                        if (File.Exists(McoInfos.Sejours.FichierResultLogSejourGZip))
                        {
                            // The compressed temporary log is a separate file from the log
                            // directory above, so emptying that directory does not remove it.
                            File.Delete(McoInfos.Sejours.FichierResultLogSejourGZip);
                        }
                        //Fichier rapport détaillé brut
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourDetailCsv))
                        {
                            // Two raw CSV reports follow: the per-record detail and the aggregate
                            // detail. Neither is ever compressed, so no compressed copy of either
                            // is looked for further down.
                            File.Delete(McoInfos.Sejours.FichierRapportSejourDetailCsv);
                        }
                        //Fichier rapport agrégé détaillé brut
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourAgregDetailCsv))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourAgregDetailCsv);
                        }

                        //Fichier HTML de bilan
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobal))
                        {
                            // The bilan exists in four formats: HTML, CSV, JSON and XML. These
                            // match the formats this class writes, through
                            // CreerRapportGlobalElement for the HTML sections and the
                            // CreerRapportsGlobal* methods for the other three.
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobal);
                        }
                        //Fichier CSV de bilan
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalCsv))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalCsv);
                        }
                        //Fichier JSON de bilan
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalJson))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalJson);
                        }
                        //Fichier XML de bilan
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalXml))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalXml);
                        }
                        //Fichiers gzip de transmission
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        // Same test for the JSON bilan. If the configured extension were, say,
                        // ".gz", the file tested here would be the JSON bilan path followed by
                        // ".gz".
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        // Last compressed copy of this category, the one for the XML bilan.
                        if (File.Exists(McoInfos.Sejours.FichierRapportSejourGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.Sejours.FichierRapportSejourGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        // Leaves the switch, so exactly one case does its work per call.
                        break;
                    // Séjours LAMDA: the same order as for Séjours, applied to the paths in
                    // McoInfos.SejoursLamda. The order is the log directory, the gzip log, both
                    // detail CSVs, the four bilan files and their three compressed copies.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA:
                        //Répertoire temporaire de logs
                        SupprimerFichiersDirectory(McoInfos.SejoursLamda.RepResultLogSejourLamda);
                        //Fichier log gzip temporaire
                        if (File.Exists(McoInfos.SejoursLamda.FichierResultLogSejourLamdaGZip))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierResultLogSejourLamdaGZip);
                        }
                        //Fichier rapport détaillé brut
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv))
                        {
                            // Same existence test before each delete, for the same reason as in
                            // the Séjours case.
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv);
                        }
                        //Fichier rapport agrégé détaillé brut
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv);
                        }


                        //Fichier HTML de bilan
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal);
                        }
                        //Fichier CSV de bilan
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
                        }
                        //Fichier JSON de bilan
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson);
                        }
                        //Fichier XML de bilan
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml);
                        }
                        //Fichiers gzip de transmission
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        break;
                    // FICHSUP: several sub-selections can be active at once. Each flag is tested
                    // on its own, and every selected one gets its own log directory emptied and
                    // its own ten files removed. With no flag set, this case deletes nothing. RIHN
                    // uses a single file set for both the demandeur and the producteur selections,
                    // so selecting either one cleans it.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.FICHSUP:
                        //Fichiers RIHN
                        if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogRihn);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogRihnGZip))
                            {
                                // RIHN paths come from McoInfos.Fichsup under the Rihn and FsRihn
                                // names. The gzip log and the directory emptied just above hold
                                // temporary products; the other files are reports.
                                File.Delete(McoInfos.Fichsup.FichierResultLogRihnGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers LACTARIUM
                        if (McoInfos.Fichsup.LactariumSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogLac);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogLacGZip))
                            {
                                // LACTARIUM: entered on McoInfos.Fichsup.LactariumSelected alone,
                                // after and independently of the RIHN block. It runs the same
                                // ten-file sequence on the Lac and FsLac paths.
                                File.Delete(McoInfos.Fichsup.FichierResultLogLacGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsLacGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers PPCO ACU
                        if (McoInfos.Fichsup.PpcoSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogPpco);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogPpcoGZip))
                            {
                                // PPCO: entered on McoInfos.Fichsup.PpcoSelected. Its log
                                // directory and files are separate from the other sub-selections,
                                // so cleaning it leaves them untouched.
                                File.Delete(McoInfos.Fichsup.FichierResultLogPpcoGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers SMUR ACU
                        if (McoInfos.Fichsup.SmurSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogSmur);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogSmurGZip))
                            {
                                // SMUR: entered on McoInfos.Fichsup.SmurSelected, with the Smur
                                // and FsSmur paths, in the same order as the blocks above.
                                File.Delete(McoInfos.Fichsup.FichierResultLogSmurGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers USMP
                        if (McoInfos.Fichsup.UsmpSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogUsmp);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogUsmpGZip))
                            {
                                // USMP: entered on McoInfos.Fichsup.UsmpSelected. Like every block
                                // here, a failing deletion stops this block and also every block
                                // after it, because the whole method shares one catch.
                                File.Delete(McoInfos.Fichsup.FichierResultLogUsmpGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers PCR
                        if (McoInfos.Fichsup.PcrSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogPcr);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogPcrGZip))
                            {
                                // PCR: entered on McoInfos.Fichsup.PcrSelected, with the Pcr and
                                // FsPcr paths.
                                File.Delete(McoInfos.Fichsup.FichierResultLogPcrGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers VACCIN
                        if (McoInfos.Fichsup.VaccinSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogVaccin);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogVaccinGZip))
                            {
                                // VACCIN: entered on McoInfos.Fichsup.VaccinSelected, with the
                                // Vaccin and FsVaccin paths.
                                File.Delete(McoInfos.Fichsup.FichierResultLogVaccinGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers MonkeyPox
                        if (McoInfos.Fichsup.MonkeyPoxSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.Fichsup.RepResultLogMonkeyPox);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.Fichsup.FichierResultLogMonkeyPoxGZip))
                            {
                                // MonkeyPox: the last FICHSUP block, entered on
                                // McoInfos.Fichsup.MonkeyPoxSelected.
                                File.Delete(McoInfos.Fichsup.FichierResultLogMonkeyPoxGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        // The blocks above run in a fixed order: RIHN, LACTARIUM, PPCO, SMUR,
                        // USMP, PCR, VACCIN, MonkeyPox. An error in an early block therefore
                        // leaves the files of the later selected blocks in place.
                        break;
                    // RSFACE: one fixed file set from McoInfos.RsfAce, with no sub-selection
                    // flags. It runs the same directory-then-ten-files order as Séjours.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.RSFACE:
                        //Répertoire temporaire de logs
                        SupprimerFichiersDirectory(McoInfos.RsfAce.RepResultLogRsfAce);
                        //Fichier log gzip temporaire
                        if (File.Exists(McoInfos.RsfAce.FichierResultLogRsfAceGZip))
                        {
                            File.Delete(McoInfos.RsfAce.FichierResultLogRsfAceGZip);
                        }
                        //Fichier rapport détaillé brut
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceDetailCsv))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceDetailCsv);
                        }
                        //Fichier rapport agrégé détaillé brut
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv);
                        }

                        //Fichier HTML de bilan
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobal))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobal);
                        }
                        //Fichier CSV de bilan
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv);
                        }
                        //Fichier JSON de bilan
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson);
                        }
                        //Fichier XML de bilan
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml);
                        }
                        //Fichiers gzip de transmission
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        break;
                    // RSFACE LAMDA: the same sequence on the paths in McoInfos.RsfAceLamda.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.RSFACE_LAMDA:
                        //Répertoire temporaire de logs
                        SupprimerFichiersDirectory(McoInfos.RsfAceLamda.RepResultLogRsfAceLamda);
                        //Fichier log gzip temporaire
                        if (File.Exists(McoInfos.RsfAceLamda.FichierResultLogRsfAceLamdaGZip))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierResultLogRsfAceLamdaGZip);
                        }
                        //Fichier rapport détaillé brut
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv);
                        }
                        //Fichier rapport agrégé détaillé brut
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv);
                        }

                        //Fichier HTML de bilan
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal);
                        }
                        //Fichier CSV de bilan
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv);
                        }
                        //Fichier JSON de bilan
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson);
                        }
                        //Fichier XML de bilan
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml);
                        }
                        //Fichiers gzip de transmission
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        break;
                    // RSFOQN: five log directories are emptied instead of one, the main RSF one
                    // and four dialysis ones. A sixth directory, RepRapportRsfOqnDialyses, is
                    // emptied after the gzip log. SupprimerFichiersDirectory only removes files
                    // directly inside each directory, so any subfolders and their content remain.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.RSFOQN:
                        //Répertoire temporaire de logs
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepResultLogRsf);
                        // Each of these calls returns silently when its directory does not exist,
                        // so a run that produced no dialysis output is not an error.
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepResultLogRsfDialyses);
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepResultLogRsfDialysesCrGlobaux);
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail);
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepLogRsfDialyses);
                        //Fichier log gzip temporaire
                        if (File.Exists(McoInfos.RsfOqn.FichierResultLogRsfGZip))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierResultLogRsfGZip);
                        }
                        // The dialysis report directory is emptied between the gzip log and the
                        // detail CSVs. These deletions do not depend on each other, so their order
                        // only decides what is left on disk if one of them fails.
                        SupprimerFichiersDirectory(McoInfos.RsfOqn.RepRapportRsfOqnDialyses);
                        //Fichier rapport détaillé brut
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv);
                        }
                        //Fichier rapport agrégé détaillé brut
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv);
                        }

                        //Fichier HTML de bilan
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobal))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobal);
                        }
                        //Fichier CSV de bilan
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv);
                        }
                        //Fichier JSON de bilan
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson);
                        }
                        //Fichier XML de bilan
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml);
                        }
                        //Fichiers gzip de transmission
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        if (File.Exists(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                        {
                            File.Delete(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                        }
                        break;
                    // FICHSUPOQN: mirrors FICHSUP for RIHN, PPCO, PCR, VACCIN and MonkeyPox, with
                    // paths from McoInfos.FichsupOqn and the FsOqn name prefix. It has no
                    // LACTARIUM, SMUR or USMP block. Each block has its own condition, so any
                    // combination can run in one call.
                    case Champs.MCO when DruidesInfos.categorieSelect == Categories.FICHSUPOQN:
                        //Fichiers RIHN
                        if (McoInfos.FichsupOqn.RihnDemandeurSelected || McoInfos.FichsupOqn.RihnProducteurSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.FichsupOqn.RepResultLogRihn);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.FichsupOqn.FichierResultLogRihnGZip))
                            {
                                // RIHN files of this category, again shared by the demandeur and
                                // producteur selections tested just above.
                                File.Delete(McoInfos.FichsupOqn.FichierResultLogRihnGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers PPCO ACU
                        if (McoInfos.Fichsup.PpcoSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.FichsupOqn.RepResultLogPpco);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.FichsupOqn.FichierResultLogPpcoGZip))
                            {
                                // PPCO paths here are the FichsupOqn ones, with FsOqnPpco report
                                // names.
                                File.Delete(McoInfos.FichsupOqn.FichierResultLogPpcoGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers PCR
                        if (McoInfos.FichsupOqn.PcrSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.FichsupOqn.RepResultLogPcr);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.FichsupOqn.FichierResultLogPcrGZip))
                            {
                                // PCR: entered on McoInfos.FichsupOqn.PcrSelected, and deletes the
                                // FsOqnPcr files.
                                File.Delete(McoInfos.FichsupOqn.FichierResultLogPcrGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers VACCIN
                        if (McoInfos.FichsupOqn.VaccinSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.FichsupOqn.RepResultLogVaccin);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.FichsupOqn.FichierResultLogVaccinGZip))
                            {
                                // VACCIN: entered on McoInfos.FichsupOqn.VaccinSelected, and
                                // deletes the FsOqnVaccin files.
                                File.Delete(McoInfos.FichsupOqn.FichierResultLogVaccinGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        //Fichiers MonkeyPox
                        if (McoInfos.FichsupOqn.MonkeyPoxSelected)
                        {
                            //Répertoire temporaire de logs
                            SupprimerFichiersDirectory(McoInfos.FichsupOqn.RepResultLogMonkeyPox);
                            //Fichier log gzip temporaire
                            if (File.Exists(McoInfos.FichsupOqn.FichierResultLogMonkeyPoxGZip))
                            {
                                // MonkeyPox: the last block of this category, entered on
                                // McoInfos.FichsupOqn.MonkeyPoxSelected.
                                File.Delete(McoInfos.FichsupOqn.FichierResultLogMonkeyPoxGZip);
                            }
                            //Fichier rapport détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv);
                            }
                            //Fichier rapport agrégé détaillé brut
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv);
                            }

                            //Fichier HTML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal);
                            }
                            //Fichier CSV de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv);
                            }
                            //Fichier JSON de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson);
                            }
                            //Fichier XML de bilan
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml);
                            }
                            //Fichiers gzip de transmission
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                            if (File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse)))
                            {
                                File.Delete(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml + ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));
                            }
                        }
                        // Like FICHSUP, this case runs all its selected blocks before leaving the
                        // switch.
                        break;
                    // No report files are deleted for SSR. The HAD, PSY and default branches below
                    // do the same, so for these fields the method has no effect.
                    case Champs.SSR:
                        break;
                    case Champs.HAD:
                        break;
                    case Champs.PSY:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message is shown with an OK button and an error icon, and the caption is
                // R.S("ErrorMessageBox"). The dialog blocks the calling thread until the user
                // closes it, and the exception is only rethrown after that.
                MessageBox.Show(ex.Message, R.S("ErrorMessageBox"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Rethrows the same exception object, so the caller still sees the failure after
                // the user has been shown it.
                throw ex;
            }
        }

        /// <summary>
        /// Supprime les fichiers dans le répertoire indiqué
        /// </summary>
        /// <param name="directory"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SupprimerFichiersDirectory(string directory)
        {
            //Existance du répertoire de log
            if (Directory.Exists(directory))
            {
                // Directory.GetFiles with no pattern lists only the files directly in the folder,
                // not those in subfolders, and the folder itself is kept. A missing folder is
                // skipped by the Exists test above. A file that cannot be deleted, for example
                // because it is still open, throws and leaves the files listed after it.
                foreach (string file in Directory.GetFiles(directory))
                {
                    File.Delete(file);
                }

            }
        }

        /// <summary>
        /// Insère le style CSS dans le flux spécifié
        /// </summary>
        /// <param name="swhtml">Flux d'écriture</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsererStyle(StreamWriter swhtml)
        {
            // The whole style sheet is copied inline into the page being written, so the produced
            // HTML file carries its styles with it.
            try
            {
                // Holds one line of the sheet at a time. ReadLine returns null at end of file,
                // which ends the copy loop.
                string response = string.Empty;
                //Ajout du style dans le rapport
                using (StreamReader srstyle = new StreamReader(@"" + new FileInfo(Application.ExecutablePath).DirectoryName + @"\Source\StyleC4Druides.css", utf8WithoutBom))
                {
                    // The sheet is read from Source\StyleC4Druides.css under the folder of
                    // Application.ExecutablePath, decoded as UTF-8 without BOM. If it is missing,
                    // the StreamReader constructor throws before this line, so not even the
                    // opening style tag is written. swhtml belongs to the caller and stays open.
                    swhtml.WriteLine("<style>");
                    // Lines are copied unchanged and in order, each followed by the writer's own
                    // line terminator.
                    while ((response = srstyle.ReadLine()) != null)
                    {
                        swhtml.WriteLine(response);
                    }
                    // Closes the style element even for an empty sheet, which produces an empty
                    // style block.
                    swhtml.WriteLine("</style>");
                }
            }
            catch (Exception ex)
            {
                // Rethrows the original exception unchanged, including a missing-file error.
                throw ex;
            }
        }

        /// <summary>
        /// Création des lignes de synthèse globaux et détaillés d'un type d'enregistrement
        /// </summary>
        /// <param name="titre">Libellé du paragraphe</param>
        /// <param name="ancre">Identifiant du paragraphe dans le rapport global</param>
        /// <param name="nomelt">Libellé du type d'enregistrement</param>
        /// <param name="typesElement">Liste des types d'enregistrement mère</param>
        /// <param name="swRapportGlobal">Flux pour le rapport global</param>
        /// <param name="nbMaisNaiss">Nombre d'enregistrements retenu pour le paragraphe des dossiers</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RapportErreurGroupe CreerRapportGlobalElement(string titre, string ancre, string nomelt, List<string> typesElement, StreamWriter swRapportGlobal, long nbMaisNaiss = 0)
        {
            // Sums the counters that DeserialiserCtlRes gathered for every type in typesElement,
            // writes one HTML section to swRapportGlobal and returns the same codes in a
            // RapportErreurGroupe whose Categorie is ancre. It must run after the data has been
            // deserialised, because with empty dictionaries every count is zero and the code
            // tables are left out. typesElement must not be null, since it is enumerated directly.
            try
            {
                // The totals are long while the dictionaries hold int, so adding several types
                // together cannot overflow even if each per-type count is large.
                long nbDossier = 0;
                long nbErreurgroupe = 0;
                long nbAlert = 0;
                long nbErreur = 0;

                // rapport collects the codes for the JSON, XML and CSV global reports; the HTML is
                // written directly to the stream.
                RapportErreurGroupe rapport = new RapportErreurGroupe();
                // liste takes error codes, listeSignal alert codes and listeErreurAgreg
                // aggregate-error codes. Entries from different types are appended, not merged, so
                // a code present under two types appears twice with separate counts.
                List<ErreurGroupe> liste = new List<ErreurGroupe>();
                List<ErreurGroupe> listeSignal = new List<ErreurGroupe>();
                List<ErreurGroupe> listeErreurAgreg = new List<ErreurGroupe>();
                //Cumul le nombre total d'enregistrements par type mère
                foreach (string typeelt in typesElement)
                {
                    // A type missing from a dictionary adds nothing, so an unknown or unused type
                    // name contributes zero instead of failing.
                    if (dicDossierCount.ContainsKey(typeelt))
                    {
                        nbDossier = nbDossier + dicDossierCount[typeelt];
                    }
                    if (dicErreurAgregCount.ContainsKey(typeelt))
                    {
                        nbErreurgroupe = nbErreurgroupe + dicErreurAgregCount[typeelt];
                    }
                    if (dicErreurCount.ContainsKey(typeelt))
                    {
                        nbErreur = nbErreur + dicErreurCount[typeelt];
                    }


                    // Error details exist only for types that had at least one record with IsItOK
                    // false and a non-null Errors list.
                    if (dicErreurDetailCount.ContainsKey(typeelt))
                    {

                        foreach (KeyValuePair<string, int> keyValuePair in dicErreurDetailCount[typeelt])
                        {
                            ErreurGroupe erreur = new ErreurGroupe();
                            string[] strings;
                            // Detail keys were built as Code + ";" + Message, so the first part is
                            // the code and the second the message. For example, a key "E01;Date
                            // absente" with value 4 gives Code "E01", Message "Date absente" and
                            // Nombre 4. A message that itself contains ';' keeps only its text
                            // before that separator.
                            strings = keyValuePair.Key.Split(new char[] { ';' });
                            erreur.Code = strings[0];
                            erreur.Message = strings[1];
                            erreur.Nombre = keyValuePair.Value;
                            liste.Add(erreur);
                        }
                    }

                    //Signalements détaillés dans le rapport idoine
                    if (dicSignalDetailCount.ContainsKey(typeelt))
                    {
                        // Alerts come from dicSignalDetailCount, which DeserialiserCtlRes fills
                        // from records whose IsItOK is true. Their keys are split the same way as
                        // error keys.
                        foreach (KeyValuePair<string, int> keyValuePair in dicSignalDetailCount[typeelt])
                        {
                            ErreurGroupe erreur = new ErreurGroupe();
                            string[] strings;
                            strings = keyValuePair.Key.Split(new char[] { ';' });
                            erreur.Code = strings[0];
                            erreur.Message = strings[1];
                            erreur.Nombre = keyValuePair.Value;
                            listeSignal.Add(erreur);
                        }
                    }

                    if (dicErreurAgregDetailCount.ContainsKey(typeelt))
                    {
                        // Aggregate errors come from dicErreurAgregDetailCount, which counts every
                        // error of every aggregate record with no deduplication.
                        foreach (KeyValuePair<string, int> keyValuePair in dicErreurAgregDetailCount[typeelt])
                        {
                            ErreurGroupe erreur = new ErreurGroupe();
                            string[] strings;
                            strings = keyValuePair.Key.Split(new char[] { ';' });
                            erreur.Code = strings[0];
                            erreur.Message = strings[1];
                            erreur.Nombre = keyValuePair.Value;
                            listeErreurAgreg.Add(erreur);
                        }
                    }
                }

                // For the "dossier" section, the summed dicDossierCount total is replaced by the
                // caller's nbMaisNaiss. If that is left at its default of 0, the section reports 0
                // dossiers and the indemne count below is also 0.
                if (ancre == "dossier")
                {
                    nbDossier = nbMaisNaiss;
                }

                // The returned list puts aggregate errors first, then errors, then alerts, each in
                // the order read from its dictionary rather than sorted by code. The CSV, JSON and
                // XML global reports keep this order, whereas the HTML tables below are sorted.
                rapport.ErrGroupe = listeErreurAgreg.Concat(liste).ToList().Concat(listeSignal).ToList();
                // Categorie carries ancre, which becomes the first column of each line in the
                // global CSV.
                rapport.Categorie = ancre;

                // The section is written hidden (display:none) with ancre as its id, so each ancre
                // should differ between the sections written into one page.
                swRapportGlobal.WriteLine("<div id=\"" + ancre + "\" style=\"display:none;font-weight:bold;color:black\">");
                swRapportGlobal.WriteLine("<font class=\"titre\">" + titre + "</font><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                // The first table holds one counter: the dossier total, or nbMaisNaiss for
                // "dossier", labelled with nomelt and titre.
                swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Nombre de type " + nomelt + " de niveau " + titre + "</th></tr><tr><td class=\"Compteur\">" + nbDossier.ToString() + "</td>");
                swRapportGlobal.WriteLine("</tr>");

                // The aggregate table is written only when at least one aggregate error exists.
                // The "</table><table…>" pair closes the counter table and opens a new one, so
                // each block sits in its own table. listeErreurAgreg is created above and is never
                // null here.
                if (listeErreurAgreg != null && listeErreurAgreg.Count > 0)
                {
                    swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                    swRapportGlobal.WriteLine("<tr>");
                    swRapportGlobal.WriteLine("<th>Code erreur</th>");
                    swRapportGlobal.WriteLine("<th>Libellé erreur</th>");
                    swRapportGlobal.WriteLine("<th>Nombre</th>");
                    swRapportGlobal.WriteLine("</tr>");
                    // Sorted by Code with the default string comparer, so "E10" comes before "E2".
                    foreach (ErreurGroupe rp in listeErreurAgreg.OrderBy(o => o.Code))
                    {
                        swRapportGlobal.WriteLine("<tr>");
                        swRapportGlobal.WriteLine("<td >" + rp.Code.ToString() + "</td>");
                        swRapportGlobal.WriteLine("<td >" + rp.Message.ToString() + "</td>");
                        swRapportGlobal.WriteLine("<td >" + rp.Nombre.ToString() + "</td>");
                        swRapportGlobal.WriteLine("</tr>");
                    }
                    swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                }

                // Counts the records of these types that carry at least one aggregate error, taken
                // from dicErreurAgregCount.
                swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Nombre de " + nomelt + " contenant des erreurs d'agrégat</th></tr><tr><td class=\"Compteur\">" + nbErreurgroupe.ToString() + "</td></tr>");
                // Indemnes are dossiers minus aggregate-error records, with a floor of 0. For
                // example, 120 dossiers with 15 aggregate-error records give 105. If
                // aggregate-error records outnumber dossiers, the cell shows 0 instead of a
                // negative number.
                swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Nombre de " + nomelt + " indemnes d'erreur d'agrégat</th></tr><tr><td class=\"Compteur\">" + (nbDossier - nbErreurgroupe >= 0 ? nbDossier - nbErreurgroupe : 0).ToString() + "</td></tr>");

                // The "dossier" section leaves out the alert and error detail and the two error
                // counters, and keeps only the dossier and aggregate figures.
                if (ancre != "dossier")
                {
                    swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Détail des alertes et des erreurs</th></tr>");
                    // The alert table comes before the error table, and each appears only when its
                    // list has entries. The heading row "Détail des alertes et des erreurs" is
                    // written even when both lists are empty.
                    if (listeSignal != null && listeSignal.Any())
                    {
                        swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Alertes</th></tr>");
                        swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                        swRapportGlobal.WriteLine("<tr>");
                        swRapportGlobal.WriteLine("<th>Code erreur</th>");
                        swRapportGlobal.WriteLine("<th>Libellé erreur</th>");
                        swRapportGlobal.WriteLine("<th>Nombre</th>");
                        swRapportGlobal.WriteLine("</tr>");
                        // Alerts are sorted by Code in the same way as the aggregate errors.
                        foreach (ErreurGroupe rp in listeSignal.OrderBy(o => o.Code))
                        {
                            swRapportGlobal.WriteLine("<tr>");
                            swRapportGlobal.WriteLine("<td >" + rp.Code.ToString() + "</td>");
                            swRapportGlobal.WriteLine("<td >" + rp.Message.ToString() + "</td>");
                            swRapportGlobal.WriteLine("<td >" + rp.Nombre.ToString() + "</td>");
                            swRapportGlobal.WriteLine("</tr>");
                        }
                        swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                    }
                    // The error table follows the same pattern and closes by reopening a table, so
                    // the counters below have a table to go into.
                    if (liste != null && liste.Any())
                    {
                        swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Erreurs</th></tr>");
                        swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                        swRapportGlobal.WriteLine("<tr>");
                        swRapportGlobal.WriteLine("<th>Code erreur</th>");
                        swRapportGlobal.WriteLine("<th>Libellé erreur</th>");
                        swRapportGlobal.WriteLine("<th>Nombre</th>");
                        swRapportGlobal.WriteLine("</tr>");
                        foreach (ErreurGroupe rp in liste.OrderBy(o => o.Code))
                        {
                            swRapportGlobal.WriteLine("<tr>");
                            swRapportGlobal.WriteLine("<td >" + rp.Code.ToString() + "</td>");
                            swRapportGlobal.WriteLine("<td >" + rp.Message.ToString() + "</td>");
                            swRapportGlobal.WriteLine("<td >" + rp.Nombre.ToString() + "</td>");
                            swRapportGlobal.WriteLine("</tr>");
                        }
                        swRapportGlobal.WriteLine("</table><table class=\"tableau\" cellpadding=\"5\" cellspacing=\"0\">");
                    }
                    // Despite its name, nbAlert holds the error-free count: dossiers minus
                    // aggregate-error records minus error records, with a floor of 0. With 100
                    // dossiers, 5 aggregate-error records and 20 error records it is 75. Records
                    // that carry only alerts are not subtracted, so they count as indemnes.
                    nbAlert = nbDossier - nbErreurgroupe - nbErreur >= 0 ? nbDossier - nbErreurgroupe - nbErreur : 0;
                    // nbErreur comes from dicErreurCount, which counts records with at least one
                    // error and IsItOK false. For rhs and drhs, each UidRecord key is counted only
                    // once.
                    swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Nombre de " + nomelt + " contenant des erreurs constatées</th></tr><tr><td class=\"Compteur\">" + nbErreur.ToString() + "</td></tr>");
                    swRapportGlobal.WriteLine("<tr><th class=\"cellule Compteur\">Nombre de " + nomelt + " indemnes d'erreur</th></tr><tr><td class=\"Compteur\">" + nbAlert.ToString() + "</td></tr>");
                }

                // Closes the last open table and then the div opened at the start of the section.
                swRapportGlobal.WriteLine("</table>");
                swRapportGlobal.WriteLine("</font></div>");

                // The caller collects this result for the global JSON, XML and CSV reports.
                return rapport;

            }
            catch (Exception ex)
            {
                // Rethrows unchanged, so anything already written to swRapportGlobal stays in the
                // stream.
                throw ex;
            }
        }

        /// <summary>
        /// Création des rapport détaillés d'un type d'enregistrement
        /// </summary>
        /// <param name="titre">Libellé du paragraphe</param>
        /// <param name="typeElement">Types d'enregistrement mère</param>
        /// <param name="swRapportDetailCsv">Flux du fichier de rapport détaillé</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsDetailElement(string titre, string typeElement, StreamWriter swRapportDetailCsv)
        {
            // Writes one CSV line per error of each record in lstRecord whose Type is found in
            // typeElement, to a stream the caller opened and still owns. No header is written
            // here, and nothing is written when lstRecord is null or no record matches.
            string ligne = string.Empty;
            // These four identity values are reassigned for every record that has an Id, so a
            // record with a short Id never reuses the columns of the record before it.
            string sejour = string.Empty;
            string sejourFinPeriode = string.Empty;
            string rssMumero = string.Empty;
            string rssFinPeriode = string.Empty;

            try
            {
                // A null lstRecord produces no output and no exception.
                if (lstRecord != null)
                {
                    // typeElement is a single string, so typeElement.Contains(e.Type) is a
                    // substring test. With typeElement "rhs;drhs", records of type "rhs", "drhs"
                    // and also "hs" all match. Records whose Errors list is null are skipped. The
                    // Count check only decides whether to enter the loop, and the ToList below
                    // runs the same filter again.
                    if (lstRecord.Where(e => typeElement.Contains(e.Type) && e.Errors != null).Count() > 0)
                    {
                        foreach (Record record in lstRecord.Where(e => typeElement.Contains(e.Type) && e.Errors != null).ToList())
                        {
                            #region Traces

                            // If titre contains "doublon" in any letter case, or the record has no
                            // Id, its lines are written without the four identity columns.
                            if (titre.ToLower().Contains("doublon") || record.Id == null)
                            {
                                foreach (RecordError recorderror in record.Errors)
                                {
                                    // The line layout is error Type;Code;PlusInfos, followed by
                                    // each Data value with a ';' before it. The error Message is
                                    // not included here, unlike the lines DeserialiserCtlRes
                                    // writes.
                                    ligne = recorderror.Type + ";" + recorderror.Code + ";" + recorderror.PlusInfos;
                                    if (record.Data != null)
                                    {
                                        foreach (string strdata in record.Data)
                                        {
                                            ligne = ligne + ";" + strdata;
                                        }
                                    }

                                    swRapportDetailCsv.WriteLine(ligne);
                                }
                            }
                            else
                            {
                                // Id is expected to be a set of '@'-separated parts. With four or
                                // more parts, the first four fill sejour, sejourFinPeriode
                                // (prefixed with R.S("TypeEltHospi")), rssMumero and
                                // rssFinPeriode, and any further parts are ignored. For example,
                                // "S1@P1@R7@P2@X" gives S1, the prefix plus P1, R7 and P2.
                                string[] id = record.Id.Split(new char[] { '@' });
                                if (id.Count() > 3)
                                {
                                    sejour = id[0];
                                    sejourFinPeriode = R.S("TypeEltHospi") + id[1];
                                    rssMumero = id[2];
                                    rssFinPeriode = id[3];
                                }
                                else
                                {
                                    // With fewer than four parts, all four identity columns are
                                    // left empty rather than only some of them, so the line still
                                    // has seven leading fields.
                                    sejour = string.Empty;
                                    sejourFinPeriode = string.Empty;
                                    rssMumero = string.Empty;
                                    rssFinPeriode = string.Empty;

                                }


                                foreach (RecordError recorderror in record.Errors)
                                {
                                    // Seven fixed fields come first: error Type, Code, PlusInfos
                                    // and the four identity values. The record's Data values
                                    // follow.
                                    ligne = recorderror.Type + ";" + recorderror.Code + ";" + recorderror.PlusInfos + ";" +
                                            sejour + ";" + sejourFinPeriode + ";" + rssMumero + ";" + rssFinPeriode;
                                    if (record.Data != null)
                                    {
                                        foreach (string strdata in record.Data)
                                        {
                                            ligne = ligne + ";" + strdata;
                                        }
                                    }

                                    swRapportDetailCsv.WriteLine(ligne);
                                }
                            }

                            #endregion Traces
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows unchanged. Lines already written stay in the caller's stream.
                throw ex;
            }
        }

        /// <summary>
        /// Création du rapport global Json
        /// </summary>
        /// <param name="lstRappErrGroup">Liste des rapports d'erreurs groupés par catégorie</param>
        /// <param name="filename">Emplacement du fichier</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsGlobalJson(List<RapportErreurGroupe> lstRappErrGroup, string filename)
        {
            // The writer is opened before the try, so a failure to create the file propagates as
            // is, without the R.S("MsgErreurCreateLogGlobalJson") prefix. Passing false for append
            // overwrites any existing file.
            StreamWriter swResultLog = new StreamWriter(filename, false, utf8WithoutBom);

            try
            {
                // NullValueHandling.Ignore leaves out properties whose value is null instead of
                // writing them as null.
                JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                // Serialises the whole list as one JSON array of RapportErreurGroupe objects, in
                // list order.
                serializer.Serialize(swResultLog, lstRappErrGroup);

                // The writer must be closed before compression, so that its buffered content is
                // flushed and the file handle released before Compress.ZipFile reads the file. The
                // finally block closes it a second time, which is harmless for a StreamWriter that
                // is already closed.
                if (swResultLog != null)
                {
                    swResultLog.Close();
                }

                //Compression du json global
                Compress.ZipFile(filename, ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));

                return;
            }
            catch (Exception ex)
            {
                // Wraps any failure, including one from Compress.ZipFile, in a new exception whose
                // message is R.S("MsgErreurCreateLogGlobalJson") followed by the original message.
                throw new Exception(R.S("MsgErreurCreateLogGlobalJson") + ex.Message);
            }
            finally
            {
                // Runs on both the success and the failure path, so the file is never left open.
                if (swResultLog != null)
                {
                    swResultLog.Close();
                }
            }
        }

        /// <summary>
        /// Création du rapport global Xml
        /// </summary>
        /// <param name="lstRappErrGroup">Liste des rapports d'erreurs groupés par catégorie</param>
        /// <param name="filename">Emplacement du fichier</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsGlobalXml(List<RapportErreurGroupe> lstRappErrGroup, string filename)
        {
            // FileMode.Create truncates an existing file or creates a new one. FileShare.None
            // stops other opens of the file until it is closed. The stream is opened before the
            // try, so a failure here is not wrapped.
            Stream tw = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);

            try
            {
                // The extra types tell XmlSerializer about RapportErreurGroupe and ErreurGroupe.
                // By default the root element for a List<RapportErreurGroupe> is
                // ArrayOfRapportErreurGroupe.
                XmlSerializer xs = new XmlSerializer(typeof(List<RapportErreurGroupe>), new Type[] { typeof(RapportErreurGroupe), typeof(ErreurGroupe) });
                xs.Serialize(tw, lstRappErrGroup);

                // Closing first writes all the XML to disk before the file is compressed.
                if (tw != null)
                {
                    tw.Close();
                }

                //Compression du xml global
                Compress.ZipFile(filename, ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));

                return;
            }
            catch (Exception ex)
            {
                // The new exception's message is R.S("MsgErreurCreateLogGlobalXml") followed by
                // the original message.
                throw new Exception(R.S("MsgErreurCreateLogGlobalXml") + ex.Message);
            }
            finally
            {
                // Closing an already closed FileStream has no effect, so this second close does
                // nothing on the success path.
                if (tw != null)
                {
                    tw.Close();
                }
            }
        }

        /// <summary>
        /// Création du rapport global Csv
        /// </summary>
        /// <param name="lstRappErrGroup">Liste des rapports d'erreurs groupés par catégorie</param>
        /// <param name="filename">Emplacement du fichier</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsGlobalCsv(List<RapportErreurGroupe> lstRappErrGroup, string filename)
        {
            // Opened before the try with append set to false, so an existing global CSV is
            // replaced and an open failure is not wrapped.
            StreamWriter swResultLog = new StreamWriter(filename, false, utf8WithoutBom);

            try
            {
                // The first line is a French descriptive sentence, not column names. Data lines
                // have four ';'-separated fields: Categorie;Code;Message;Nombre. For example,
                // category "sejour", code "E01", message "Date absente" and count 4 give
                // "sejour;E01;Date absente;4".
                swResultLog.WriteLine("Cette table permet de connaître le nombre d'erreurs/d'alert par Tarif, par code erreur et par cellule en erreurs de synthèse de l'ensemble des codes erreurs.");
                foreach (RapportErreurGroupe rapportErreurGroupe in lstRappErrGroup)
                {
                    // Reports with a null ErrGroupe are skipped. A null lstRappErrGroup fails in
                    // the foreach and is wrapped by the catch.
                    if (rapportErreurGroupe.ErrGroupe != null)
                    {
                        foreach (ErreurGroupe erreurGroupe in rapportErreurGroupe.ErrGroupe)
                        {
                            swResultLog.WriteLine(rapportErreurGroupe.Categorie + ";" + erreurGroupe.Code + ";" + erreurGroupe.Message + ";" + erreurGroupe.Nombre.ToString());
                        }
                    }
                }
                // Closed before compression so the file on disk is complete.
                if (swResultLog != null)
                {
                    swResultLog.Close();
                }

                //Compression du csv global
                Compress.ZipFile(filename, ConfigurationSrv.ValeurConfiguration(Parametres.ExtensionFichierCompresse));

                return;
            }
            catch (Exception ex)
            {
                // The new exception's message is R.S("MsgErreurCreateLogGlobalCsv") followed by
                // the original message.
                throw new Exception(R.S("MsgErreurCreateLogGlobalCsv") + ex.Message);
            }
            finally
            {
                if (swResultLog != null)
                {
                    swResultLog.Close();
                }
            }
        }

        /// <summary>
        /// Méthode générale de désérialisation du résultat de contrôle
        /// </summary>
        /// <param name="fichierCtlRes">Fichier json brut du résultat de contrôle</param>
        /// <param name="lstErrAgreg">Liste des éléments agrégés</param>
        /// <param name="fichierRapportDetail">Fichier du rapport détaillé</param>
        /// <param name="fichierRapportAgregDetail">Fichier du rapport agrégé détaillé</param>
        /// <param name="entete">Entête du rapport détaillé</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DeserialiserCtlRes(string fichierCtlRes, List<Record> lstErrAgreg, string fichierRapportDetail, string fichierRapportAgregDetail, string entete)
        {
            // Streams the raw JSON control result and then the aggregate records, adding to the
            // shared count dictionaries and writing two ';'-separated files. The detail file gets
            // one line per error of each result record, and the aggregate detail file one line per
            // error of each aggregate record. Both files are written in code page 1252 and
            // overwritten. Any exception is rethrown as a new one whose message is prefixed with
            // R.S("MsgErreurCreateLog").
            string ligne = string.Empty;

            try
            {
                // A null or empty result path skips the detail file entirely, and the file is not
                // even created. The aggregate part below still runs.
                if (!string.IsNullOrEmpty(fichierCtlRes))
                {
                    // The detail file is written in code page 1252, not in the UTF-8 used for the
                    // global reports.
                    using (StreamWriter swRapportDetailCsv = new StreamWriter(fichierRapportDetail, false, Encoding.GetEncoding(1252)))
                    {
                        // entete is written unchanged as the first line.
                        swRapportDetailCsv.WriteLine(entete);

                        //Désérialisation du fichier json brut
                        using (StreamReader sr = new StreamReader(fichierCtlRes))
                        using (JsonTextReader reader = new JsonTextReader(sr))
                        {
                            // A plain JsonSerializer with default settings turns each object into
                            // a Record.
                            JsonSerializer serializer = new JsonSerializer();

                            // Reading token by token avoids loading the whole result file into
                            // memory at once.
                            while (reader.Read())
                            {
                                // Each StartObject the outer loop meets is read as a complete
                                // Record. Deserialize leaves the reader at the end of that object,
                                // so objects nested inside a record are consumed with it and never
                                // read as records of their own.
                                if (reader.TokenType == JsonToken.StartObject)
                                {
                                    Record record = serializer.Deserialize<Record>(reader);

                                    // A record is ignored entirely, neither counted nor written,
                                    // only when its Type is "STAT_PIXP01" and its Id starts with
                                    // "PSY_EXT". For any other Type the short-circuit means the Id
                                    // is not examined here.
                                    if (record.Type != "STAT_PIXP01" || !record.Id.StartsWith("PSY_EXT"))
                                    {
                                        #region Décompte des enregistrements par type

                                        //Comptage des enregistrements par type
                                        if (record.Type == "rhs" || record.Type == "drhs")
                                        {
                                            // For rhs and drhs, the second '@'-separated part of
                                            // UidRecord identifies the item, and only its first
                                            // occurrence is counted. Two rhs records with
                                            // UidRecord "a@42@b" and "c@42@d" add 1, not 2. rhs
                                            // and drhs share one seen-set, so a drhs whose key was
                                            // already seen through an rhs adds nothing. A
                                            // UidRecord with no '@' makes types[1] throw, which
                                            // ends the whole method through the catch.
                                            var types = record.UidRecord.Split(new char[] { '@' });
                                            if (!dicDossierIumCount.ContainsKey(types[1]))
                                            {
                                                dicDossierIumCount.Add(types[1], 1);
                                                if (dicDossierCount.ContainsKey(record.Type))
                                                {
                                                    dicDossierCount[record.Type] += 1;
                                                }
                                                else
                                                {
                                                    dicDossierCount.Add(record.Type, 1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Every other type counts each record once, with no
                                            // deduplication.
                                            if (dicDossierCount.ContainsKey(record.Type))
                                            {
                                                dicDossierCount[record.Type] += 1;
                                            }
                                            else
                                            {
                                                dicDossierCount.Add(record.Type, 1);
                                            }
                                        }
                                        #endregion Décompte des enregistrements par type

                                        #region Comptage des erreurs par type

                                        // Error records have a non-empty Errors list and IsItOK
                                        // false. The alert block below takes such records when
                                        // IsItOK is true, so a record with errors is counted as an
                                        // error or as an alert, never both. dicErreurIumCount is a
                                        // seen-set of its own, so an rhs key already counted as a
                                        // dossier is still counted once here.
                                        if (record.Errors != null && record.Errors.Count > 0 && record.IsItOK==false)
                                        {
                                            if (record.Type == "rhs" || record.Type == "drhs")
                                            {
                                                var types = record.UidRecord.Split(new char[] { '@' });
                                                if (!dicErreurIumCount.ContainsKey(types[1]))
                                                {
                                                    dicErreurIumCount.Add(types[1], 1);
                                                    if (dicErreurCount.ContainsKey(record.Type))
                                                    {
                                                        dicErreurCount[record.Type] += 1;
                                                    }
                                                    else
                                                    {
                                                        dicErreurCount.Add(record.Type, 1);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (dicErreurCount.ContainsKey(record.Type))
                                                {
                                                    dicErreurCount[record.Type] += 1;
                                                }
                                                else
                                                {
                                                    dicErreurCount.Add(record.Type, 1);
                                                }
                                            }
                                        }
                                        #endregion Comptage des erreurs par type

                                        #region Comptage des alertes par type

                                        // Alert records have a non-empty Errors list and IsItOK
                                        // true. For rhs and drhs, deduplication uses its own
                                        // seen-set, dicSignalIumCount.
                                        if (record.Errors != null && record.Errors.Count > 0 && record.IsItOK)
                                        {
                                            if (record.Type == "rhs" || record.Type == "drhs")
                                            {
                                                var types = record.UidRecord.Split(new char[] { '@' });
                                                if (!dicSignalIumCount.ContainsKey(types[1]))
                                                {
                                                    dicSignalIumCount.Add(types[1], 1);
                                                    if (dicSignalCount.ContainsKey(record.Type))
                                                    {
                                                        dicSignalCount[record.Type] += 1;
                                                    }
                                                    else
                                                    {
                                                        dicSignalCount.Add(record.Type, 1);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (dicSignalCount.ContainsKey(record.Type))
                                                {
                                                    dicSignalCount[record.Type] += 1;
                                                }
                                                else
                                                {
                                                    dicSignalCount.Add(record.Type, 1);
                                                }
                                            }
                                        }
                                        #endregion Comptage des alertes par type

                                        #region Comptage des erreurs dédupliquées

                                        // Per-code error detail: each error of the record adds 1
                                        // under Code + ";" + Message, so two identical errors in
                                        // one record add 2. For rhs and drhs, only the first
                                        // record with a given key contributes, tracked in
                                        // dicErreurIumDetailCount. Here Errors only has to be
                                        // non-null, and an empty list adds no codes.
                                        if (record.Errors != null &&  record.IsItOK==false)
                                        {
                                            if (record.Type == "rhs" || record.Type == "drhs")
                                            {
                                                var types = record.UidRecord.Split(new char[] { '@' });
                                                if (!dicErreurIumDetailCount.ContainsKey(types[1]))
                                                {
                                                    dicErreurIumDetailCount.Add(types[1], 1);
                                                    foreach (RecordError error in record.Errors)
                                                    {
                                                        if (dicErreurDetailCount.ContainsKey(record.Type))
                                                        {

                                                            if (dicErreurDetailCount[record.Type].ContainsKey(error.Code + ";" + error.Message))
                                                            {
                                                                dicErreurDetailCount[record.Type][error.Code + ";" + error.Message] += 1;
                                                            }
                                                            else
                                                            {
                                                                dicErreurDetailCount[record.Type].Add(error.Code + ";" + error.Message, 1);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The first error seen for a type creates that
                                                            // type's inner dictionary with this key already at
                                                            // 1.
                                                            Dictionary<string, int> dic = new Dictionary<string, int>();
                                                            dic.Add(error.Code + ";" + error.Message, 1);
                                                            dicErreurDetailCount.Add(record.Type, dic);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (RecordError error in record.Errors)
                                                {
                                                    if (dicErreurDetailCount.ContainsKey(record.Type))
                                                    {

                                                        // This key is the one CreerRapportGlobalElement
                                                        // later splits on ';' to get the code and message
                                                        // back.
                                                        if (dicErreurDetailCount[record.Type].ContainsKey(error.Code + ";" + error.Message))
                                                        {
                                                            dicErreurDetailCount[record.Type][error.Code + ";" + error.Message] += 1;
                                                        }
                                                        else
                                                        {
                                                            dicErreurDetailCount[record.Type].Add(error.Code + ";" + error.Message, 1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Dictionary<string, int> dic = new Dictionary<string, int>();
                                                        dic.Add(error.Code + ";" + error.Message, 1);
                                                        dicErreurDetailCount.Add(record.Type, dic);
                                                    }
                                                }
                                            }
                                        }

                                        #endregion Comptage des erreurs dédupliquées

                                        #region Comptage des alertes dédupliquées

                                        // Per-code alert detail, built the same way into
                                        // dicSignalDetailCount, with dicSignalIumDetailCount as
                                        // the rhs/drhs seen-set.
                                        if (record.Errors != null && record.IsItOK )
                                        {
                                            if (record.Type == "rhs" || record.Type == "drhs")
                                            {
                                                var types = record.UidRecord.Split(new char[] { '@' });
                                                if (!dicSignalIumDetailCount.ContainsKey(types[1]))
                                                {
                                                    dicSignalIumDetailCount.Add(types[1], 1);
                                                    foreach (RecordError error in record.Errors)
                                                    {
                                                        if (dicSignalDetailCount.ContainsKey(record.Type))
                                                        {

                                                            if (dicSignalDetailCount[record.Type].ContainsKey(error.Code + ";" + error.Message))
                                                            {
                                                                dicSignalDetailCount[record.Type][error.Code + ";" + error.Message] += 1;
                                                            }
                                                            else
                                                            {
                                                                dicSignalDetailCount[record.Type].Add(error.Code + ";" + error.Message, 1);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            Dictionary<string, int> dic = new Dictionary<string, int>();
                                                            dic.Add(error.Code + ";" + error.Message, 1);
                                                            dicSignalDetailCount.Add(record.Type, dic);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (RecordError error in record.Errors)
                                                {
                                                    if (dicSignalDetailCount.ContainsKey(record.Type))
                                                    {

                                                        if (dicSignalDetailCount[record.Type].ContainsKey(error.Code + ";" + error.Message))
                                                        {
                                                            dicSignalDetailCount[record.Type][error.Code + ";" + error.Message] += 1;
                                                        }
                                                        else
                                                        {
                                                            dicSignalDetailCount[record.Type].Add(error.Code + ";" + error.Message, 1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Dictionary<string, int> dic = new Dictionary<string, int>();
                                                        dic.Add(error.Code + ";" + error.Message, 1);
                                                        dicSignalDetailCount.Add(record.Type, dic);
                                                    }
                                                }
                                            }
                                        }

                                        #endregion Comptage des alertes dédupliquées

                                        #region StepTraces

                                        // Detail lines are written for every record with a
                                        // non-null Errors list, whatever its IsItOK value, so
                                        // alerts and errors go to the same file. Records already
                                        // counted through a duplicate rhs/drhs key are still
                                        // written.
                                        if (record.Errors != null)
                                        {
                                            // Here the doublon test is made on the record's Type,
                                            // in any letter case, whereas
                                            // CreerRapportsDetailElement makes it on its titre.
                                            if (record.Type.ToLower().Contains("doublon") || record.Id == null)
                                            {
                                                foreach (RecordError recorderror in record.Errors)
                                                {
                                                    // The layout is error Type;Code;Message;PlusInfos,
                                                    // followed by each Data value with a ';' before it.
                                                    ligne = recorderror.Type + ";" + recorderror.Code + ";" + recorderror.Message + ";" + recorderror.PlusInfos;
                                                    if (record.Data != null)
                                                    {
                                                        foreach (string strdata in record.Data)
                                                        {
                                                            ligne = ligne + ";" + strdata;
                                                        }
                                                    }
                                                    swRapportDetailCsv.WriteLine(ligne);
                                                }
                                            }
                                            else
                                            {
                                                // Every '@' part of Id becomes a column, so the
                                                // number of identity columns varies with the Id.
                                                string[] id = record.Id.Split(new char[] { '@' });

                                                foreach (RecordError recorderror in record.Errors)
                                                {
                                                    // For example, Id "A@B" and Data ["d1"] give
                                                    // "T;C;M;P;A;B;;d1". Each Id part is followed by ';'
                                                    // and each Data value is preceded by one, which
                                                    // creates the empty field between them.
                                                    ligne = recorderror.Type + ";" + recorderror.Code + ";" + recorderror.Message + ";" + recorderror.PlusInfos + ";";
                                                    foreach (string iddata in id)
                                                    {
                                                        ligne = ligne + iddata + ";";
                                                    }
                                                    if (record.Data != null)
                                                    {
                                                        foreach (string strdata in record.Data)
                                                        {
                                                            ligne = ligne + ";" + strdata;
                                                        }
                                                    }
                                                    swRapportDetailCsv.WriteLine(ligne);
                                                }
                                            }
                                        }
                                        #endregion StepTraces
                                    }
                                }
                            }
                        }
                    }
                }
                //Eléments agrégés
                using (StreamWriter swRapportAgregDetailCsv = new StreamWriter(fichierRapportAgregDetail, false, Encoding.GetEncoding(1252)))
                {
                    // The Cst.MCO.EnteteRapportAgregDetail header is written whatever field is
                    // selected, and the file is created even when lstErrAgreg is empty. A null
                    // lstErrAgreg fails in the loop and is wrapped by the catch.
                    swRapportAgregDetailCsv.WriteLine(Cst.MCO.EnteteRapportAgregDetail);

                    // Aggregate records are counted into the same dicDossierCount as result
                    // records, so a type that appears in both places is added up.
                    foreach (Record record in lstErrAgreg)
                    {
                        #region Décompte des éléments agrégés par type

                        // STAT_PIXP02 records are left out of only the dossier and aggregate-error
                        // counts. Their errors still reach dicErreurAgregDetailCount and the file.
                        if (record.Type != "STAT_PIXP02")
                        {
                            if (dicDossierCount.ContainsKey(record.Type))
                            {
                                dicDossierCount[record.Type] += 1;
                            }
                            else
                            {
                                dicDossierCount.Add(record.Type, 1);
                            }

                            // A record counts once in dicErreurAgregCount when it has any error.
                            // IsItOK is not checked, and there is no deduplication by UidRecord.
                            if (record.Errors != null && record.Errors.Count > 0)
                            {
                                if (dicErreurAgregCount.ContainsKey(record.Type))
                                {
                                    dicErreurAgregCount[record.Type] += 1;
                                }
                                else
                                {
                                    dicErreurAgregCount.Add(record.Type, 1);
                                }
                            }
                        }
                        #endregion Décompte des éléments agrégés par type

                        // Each error adds 1 under Code + ";" + Message, the same key format the
                        // other detail dictionaries use.
                        if (record.Errors != null) {
                            foreach (RecordError recorderror in record.Errors)
                            {
                                if (dicErreurAgregDetailCount.ContainsKey(record.Type))
                                {

                                    if (dicErreurAgregDetailCount[record.Type].ContainsKey(recorderror.Code + ";" + recorderror.Message))
                                    {
                                        dicErreurAgregDetailCount[record.Type][recorderror.Code + ";" + recorderror.Message] += 1;
                                    }
                                    else
                                    {
                                        dicErreurAgregDetailCount[record.Type].Add(recorderror.Code + ";" + recorderror.Message, 1);
                                    }
                                }
                                else
                                {
                                    Dictionary<string, int> dic = new Dictionary<string, int>();
                                    dic.Add(recorderror.Code + ";" + recorderror.Message, 1);
                                    dicErreurAgregDetailCount.Add(record.Type, dic);
                                }

                            }
                        }

                        if (record.Errors != null)
                        {
                            foreach (RecordError recorderror in record.Errors)
                            {

                                #region Creation ligne rapport

                                // The aggregate layout is error Type;Code;Message;PlusInfos,
                                // followed by the Data values, with no identity columns.
                                ligne = recorderror.Type + ";" + recorderror.Code + ";" + recorderror.Message + ";" + recorderror.PlusInfos;
                                if (record.Data != null)
                                {
                                    foreach (string strdata in record.Data)
                                    {
                                        ligne = ligne + ";" + strdata;
                                    }
                                }
                                swRapportAgregDetailCsv.WriteLine(ligne);
                                #endregion Creation ligne rapport

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception's message is R.S("MsgErreurCreateLog") followed by the
                // original message. Lines already written stay in the files closed by the using
                // blocks.
                throw new Exception(R.S("MsgErreurCreateLog") + ex.Message);
            }
            
        }

        /// <summary>
        /// Reads the counter JSON file and builds MsgInventaireTrans from it, with one "label :
        /// counter" line per object in file order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CreerMsgInventaireTransmis(string fileCounter)
        {
            string libelleType = string.Empty;
            // Reset first so that a second call, or a missing file, never keeps text from a
            // previous run.
            MsgInventaireTrans = string.Empty;

            // A missing file is not an error and simply leaves the message empty.
            if (File.Exists(fileCounter))
            {
                using (StreamReader sr = new StreamReader(fileCounter, utf8WithoutBom))
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    while (reader.Read())
                    {
                        // Each object is read whole as SharedCommon.DataCounter, the same
                        // token-by-token approach DeserialiserCtlRes uses.
                        if (reader.TokenType == JsonToken.StartObject)
                        {
                            SharedCommon.DataCounter dataCounter = serializer.Deserialize<SharedCommon.DataCounter>(reader);

                            // A recordtype with no matching case gives an empty label.
                            libelleType = GetLibelleRecordtype(dataCounter.recordtype);

                            // For example, a recordtype whose label is "ACE", with counter 12,
                            // adds "ACE : 12" and a newline. An unknown recordtype with counter 12
                            // adds " : 12".
                            MsgInventaireTrans = MsgInventaireTrans + libelleType + " : " + dataCounter.counter + Environment.NewLine;

                        }
                    }
                }
            }
            else
            {
                // Same empty value as the reset above, set again for the missing-file case.
                MsgInventaireTrans = string.Empty;
            }
        }

        /// <summary>
        /// Maps a schema file name to a display label by exact, case-sensitive string match.
        /// Unknown names, and null, reach default and return an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLibelleRecordtype(string recordType)
        {
            switch (recordType)
            {
                // The keys are compared exactly as written, including the "msdata/" folder prefix
                // some of them carry and their version suffixes.
                case "ano_ORBIS_cio_rsp-v001.xsd":
                    return "Demandeurs RIHN";
                case "ano_ORBIS_med_rsp-v001.xsd":
                    return "Medicaments ANO";
                case "ano_ORBIS_mes_rsp-v001.xsd":
                    return "Prestations sup. ANO";
                case "ano_ORBIS_ssr_rsf_rsp-v001.xsd":
                    return "Référence ANO";
                case "ano_ORBIS_mco_rsf_rsp-v001.xsd":
                    return "Séjours RDR";
                case "ano_ORBIS_ssr_rsf_pat_rsp-v002.xsd":
                    return "Patients SSR Pathologies";
                case "ano_ORBIS_sqne_tra_rsp-v001.xsd":
                    return "Séquences de transferts MCO";
                case "ano_ORBIS_ssr_rsf_que_rsp-v001.xsd":
                    return "Questionnaire SSR";
                case "ano_ORBIS_asc_rsp-v001.xsd":
                    return "Ascendants RIHN";
                case "ano_ORBIS_dlr_rsp-v001.xsd":
                    return "Liens temporels MCO";
                case "ano_ORBIS_cas_rsp-v001.xsd":
                    return "Prélèvements organes RIHN";
                case "ano_ORBIS_gac_rsp-v001.xsd":
                    return "Donneurs ANO";
                case "ano_ORBIS_ghv_rsp-v001.xsd":
                    return "Groupes Hépat. Viral ANO";
                case "ano_ORBIS_ldm_rsp-v001.xsd":
                    return "Ligne de médicaments ANO";
                case "ano_ORBIS_prsi_rsp-v001.xsd":
                    return "Perfusion séance ANO";
                case "ano_ORBIS_pat_rsp-v001.xsd":
                    return "Patient RIHN";
                case "ano_ORBIS_rfr_gho_rsp-v001.xsd":
                    return "RFR Hépatites ANO";
                case "ano_ORBIS_crur_outil02_mco_rsp-v001.xsd":
                    return "Rapport CRUR";
                case "atu_mco_tra_r_rsp-v001.xsd":
                    return "Transports ATU";
                case "atu_mco_med_r_rsp-v001.xsd":
                    return "Médicaments ATU";
                case "atu_mco_liste_rsp-v001.xsd":
                    return "Liste ATU";
                case "delunico_dip_rsp-v001.xsd":
                    return "DMIP";
                case "delunico_dmi_rsp-v001.xsd":
                    return "DMI";
                case "f_mco_per_rsp-v001.xsd":
                    return "Accidents du travail RSF";
                case "f_mco_unv_rsp-v001.xsd":
                    return "Statistiques RSF";
                case "f_mco_cns_rsp-v001.xsd":
                    return "Consultations externes RSF";
                case "f_mco_sjc_rsp-v001.xsd":
                    return "Sejour et Ambulatoire RSF";
                case "f_mco_vlu_rsp-v001.xsd":
                    return "Valorisations hebdomadaires RSF";
                case "msdata/f_mco_age_rsp.xsd":
                    return "Age gestationnel RSF";
                case "msdata/f_mco_sej_rsp.xsd":
                    return "Diagnostics RSF";
                case "msdata/f_mco_zec_rsp.xsd":
                    return "Sessions ZEC RSF";
                case "msdata/f_mco_zod_rsp.xsd":
                    return "Operations ZEC dialyse RSF";
                case "msdata/f_mco_zon_rsp.xsd":
                    return "Operations ZEC nutrition RSF";
                case "msdata/f_mco_zot_rsp.xsd":
                    return "Operations ZEC RSF";
                case "msdata/f_mco_zp_rsp.xsd":
                    return "Passages ZEC RSF";
                case "msdata/f_mco_zs_rsp.xsd":
                    return "Seances ZEC RSF";
                case "msdata/f_mco_s_rsp.xsd":
                    return "Seances RSF";
                case "msdata/f_mco_sqne_rsp.xsd":
                    return "Sequences RSF";
                case "medcancer-e_rsp-v001.xsd":
                    return "Demandeurs MED_Cancer-e";
                case "medcancer-l_rsp-v001.xsd":
                    return "Lignes MED_Cancer-e";
                case "medcancer-med_rsp-v001.xsd":
                    return "Médicaments MED_Cancer-e";
                case "medcancer-p_rsp-v001.xsd":
                    return "Producteurs MED_Cancer-e";
                case "medcancer-t-v002.xsd":
                    return "Bilan lignes MED_Cancer-e";
                case "medcancer-t_rsp-v001.xsd":
                    return "Traitements MED_Cancer-e";
                case "delunico_maisonnaissance_rsp-v001.xsd":
                    return "Maison naissance";
                case "mcopsy_data_rsp-v001.xsd":
                    return "PSY MCO";
                case "shs_ace_rsp-v001.xsd":
                    return "ACE";
                case "shs_med_rps-v001.xsd":
                    return "Demandeurs MED_Ano";
                case "shs_cns_rsp-v001.xsd":
                    return "Consultations externes RDR";
                case "shs_dal_rsp-v001.xsd":
                    return "Liste des documents STD";
                case "shs_gco_rsp-v001.xsd":
                    return "Informations sur les GHM";
                case "shs_hsp_rsp-v001.xsd":
                    return "Hôtels des urgences";
                case "shs_nsr_rsp-v001.xsd":
                    return "Niveaux de soins RDR";
                case "shs_pcp_rsp-v001.xsd":
                    return "Présents des urgences";
                case "shs_rfr_rsp-v001.xsd":
                    return "REF STD Mco";
                case "shs_rsf_rsp-v001.xsd":
                    return "Séjour RDR";
                case "shs_sq_rsp-v001.xsd":
                    return "Séquences STD";
                case "shs_srv_rsp-v001.xsd":
                    return "Services RDR";
                case "shs_urg_rsp-v001.xsd":
                    return "Sejour idConsLab STD";
                case "shs_vlu_rsp-v001.xsd":
                    return "Valorisations RDR";
                // The empty string lets an unknown type still produce a line in
                // MsgInventaireTrans, just without a label.
                default:
                    return string.Empty;
            }
        }
    }
}
