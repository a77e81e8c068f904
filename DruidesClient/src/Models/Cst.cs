/*
 * Holds the program's shared names as public static values: month labels, reference years,
 * relative folder names, database, Docker and data-file names, report file names, CSV header
 * lines, process codes and the relative paths for transmissions, processing files and results.
 * Nothing here runs logic; other code reads these values to build paths and file names, so editing
 * a value here renames the matching file or folder for its users. Most members are mutable static
 * fields whose initialisers run once, in the order written, when their class is first used, so
 * derived names are fixed at that moment. Cst and its nested MCO class are both partial, so more
 * members can be declared in other files.
 */
namespace DruidesClient.Models
{
    public static partial class Cst
    {
        /// <summary>
        /// Index 0 holds JANVIER, so a month number m from 1 to 12 maps to Mois[m - 1]; for example
        /// month 8 reads Mois[7], which is AOUT. Labels are upper case and carry no accents, so an
        /// ordinal comparison with an accented or lower-case month name does not match unless the
        /// caller normalises it first. The array is a public field, so any caller can overwrite its
        /// items.
        /// </summary>
        public static string[] Mois = { "JANVIER", "FEVRIER", "MARS", "AVRIL", "MAI", "JUIN", "JUILLET", "AOUT", "SEPTEMBRE", "OCTOBRE", "NOVEMBRE", "DECEMBRE" };
        /// <summary>
        /// Both reference years are strings, not numbers, and nothing derives AnneePrecRef from
        /// AnneeRef: moving to a new reference year means editing the two fields together so the
        /// previous-year value stays exactly one below.
        /// </summary>
        public static string AnneeRef = "2024";
        public static string AnneePrecRef = "2023"; // pour calculer les DMS d'un chainage - on a besoin des données de l'année d'avant

        // Répertoire où l'on réside
        public static string repDruides = "DRUIDES\\DruidesClient";

        // Hidden strings of the RSF ACE report under constant names (stand-ins: the number as text)
        public static string CONST_37060 => "37060";
        /// <summary>
        /// These expression-bodied properties, like the one just above, return their literal on
        /// every read and have no setter, so unlike the public fields around them they cannot be
        /// reassigned at run time.
        /// </summary>
        public static string CONST_37131 => "37131";
        public static string CONST_37567 => "37567";
        public static string CONST_38088 => "38088";

        // Séparateur des chemins
        public static string sep_slash = "\\";

        // Répertoire relatif des "livraison en cours de travail"
        public static string repRelatifWork = "\\Work\\";
        // Répertoire relatif des sauvegardes
        public static string repRelatifSauv = "\\Sauvegardes\\";
        // Répertoire relatif des fichiers LOG
        public static string repRelatifLog = "\\Logs\\";
        // Répertoire relatif de l'endroit où l'on telecharge en public
        public static string repRelatifTelecharge = "\\Telecharge\\";

        // Répertoire relatif de la BDD (MCO)
        public static string repRelatifBd = "\\BD\\";

        //=======================================
        // Bases de données
        //========================================
        public static string Nom_BDD = "DruidesBD.sqlite";
        /// <summary>
        /// Both database names are bare file names with no folder part. If one is joined to
        /// repRelatifBd, which starts and ends with a backslash, plain concatenation gives the
        /// expected path, while Path.Combine on Windows treats a segment starting with a backslash
        /// as rooted and drops whatever came before it.
        /// </summary>
        public static string Nom_BDD_User = "DruidesBD_user.sqlite";

        //======================================
        // Docker
        //======================================
        public static string NomBatchServicesDocker = "BatchServicesDocker";
        /// <summary>
        /// A full Windows path to the command interpreter rather than a bare name, so Process.Start
        /// given this value does not search the PATH variable; it does rely on the system folder
        /// being at exactly this location.
        /// </summary>
        public static string FullPathCmdExe = "C:\\windows\\system32\\cmd.exe";
        /// <summary>
        /// The compose file names are bare names with no folder. docker-compose.yml is one of the
        /// names docker compose finds by itself in its working folder, whereas the artifactory and
        /// binaires variants are only read when passed explicitly, for example with the -f option.
        /// </summary>
        public static string NomDockerCompose = "docker-compose.yml";           // Nom du fichier
        public static string NomDockerComposeRefArtifactory = "docker-compose-artifactory.yml";   // Nom du fichier
        public static string NomDockerComposeRefBinaires = "docker-compose-binaires.yml";   // Nom du fichier
        /// <summary>
        /// The environment file is not named .env, so docker compose does not load it by default;
        /// it has to be named explicitly, for example through --env-file or an env_file entry in a
        /// compose file.
        /// </summary>
        public static string NomDruidesEnv = "druides-env.env";                 // Nom du fichier

        //=======================================
        // Pour gérer les chainages
        //======================================
        public static int NbErrAgregMaxDefault = 10000;

        public static string UrlArtifactoryBinaire = "";

        //=======================================
        // Etats des transmissions
        //======================================
        public static string EtatTransAutorisee = "";
        public static string EtatTransBloquee = "";
        public static string EtatTransFermee = "";

        //=======================================
        // Les noms des fichiers / répertoires utilisés
        //=======================================
        public static partial class MCO
        {
            //
            //------- Les extensions des fichiers PMSI MCO

            public static string ExtensionAnoHosp = ".h";
            public static string ExtensionHospPmsi = ".h";
            /// <summary>
            /// Several extensions here span more than one dot or start with a dash, so they can
            /// only be matched as the ending of a whole file name: Path.GetExtension on a name
            /// ending in 0.mono2.xml returns just .xml and would never equal this value.
            /// </summary>
            public static string ExtensionRss = "0.mono2.xml";
            public static string ExtensionUm = ".dm";
            public static string ExtensionUmCoresp = "-cor.dra";

            /// <summary>
            /// The .fc. values carry two dots, so for a name such as x.fc.dip Path.GetExtension
            /// yields .dip; only a check on the full suffix, such as EndsWith, tells the .fc.dip
            /// kind from any other name ending in .dip.
            /// </summary>
            public static string ExtensionFcDip = ".fc.dip";
            public static string ExtensionFcDmi = ".fc.dmi";
            /// <summary>
            /// The medication forms are bracketed by dashes, so they sit inside a name rather than
            /// at its end. A name containing -fc-med-acan- or -fc-med-atu- also contains -fc-med-,
            /// so a plain Contains test for this value matches all three kinds unless the acan and
            /// atu forms are tested first.
            /// </summary>
            public static string ExtensionFcMed = "-fc-med-";
            public static string ExtensionFcMedAcan = "-fc-med-acan-";
            public static string ExtensionFcMedAtu = "-fc-med-atu-";
            public static string ExtensionFcPie = ".fc.pie";
            public static string ExtensionFcPorg = ".fc.porg";
            public static string ExtensionFcTransp = ".fc.transp";
            public static string ExtensionFcMaisNais = ".fc.maisnais";
            public static string ExtensionFcIvg = ".fc.ivg";

            /// <summary>
            /// These extensions have a single dot, so each equals what Path.GetExtension returns
            /// for a matching name. All are lower case: Windows file names ignore case, but an
            /// ordinal string comparison against these values does not.
            /// </summary>
            public static string ExtensionDxpCartTCellPat = ".dxpcarttcellpat";
            public static string ExtensionDxpCartTCellSuiv = ".dxpcarttcellsuiv";
            public static string ExtensionDxpMedCancer = ".dxpmedcancer";
            public static string ExtensionDxpImmuno = ".dxpimmuno";
            public static string ExtensionDxpDmIntraGhs = ".dxpdmintraghs";

            public static string ExtensionRsfAce = ".ace";
            public static string ExtensionRsfOqn = ".ace";
            public static string ExtensionTra = ".tra";

            // Copies ANSI des fichiers d'entrée, dans le répertoire de travail
            public static string NomRssAnsi = "rss_ansi.txt";
            /// <summary>
            /// The working-copy names are fixed, with no period, sequence or source part, so two
            /// inputs of the same kind copied into one folder under these names land on the same
            /// file, the later copy replacing the earlier one.
            /// </summary>
            public static string NomUmAnsi = "um_ansi.txt";
            public static string NomAnohospAnsi = "anohosp_ansi.txt";
            public static string NomHospPmsiAnsi = "hosppmsi_ansi.txt";
            public static string NomFcMedAnsi = "fc_med_ansi.txt";
            public static string NomFcMedapacAnsi = "fc_med_apac_ansi.txt";
            public static string NomFcMedacanAnsi = "fc_med_acan_ansi.txt";
            public static string NomFcDmiAnsi = "fc_dmi_ansi.txt";
            public static string NomFcPoAnsi = "fc_porg_ansi.txt";
            public static string NomFcPieAnsi = "fc_pie_ansi.txt";
            public static string NomFcDipAnsi = "fc_dip_ansi.txt";
            public static string NomFcMaisNaissAnsi = "fc_maisnais_ansi.txt";
            public static string NomFcTranspAnsi = "fc_transp_ansi.txt";
            /// <summary>
            /// The dxp_ names share their stems with the .dxp extensions above, and the fs_ names
            /// share theirs with the Fs folder, archive and report fields further down in this
            /// class.
            /// </summary>
            public static string NomCarTCellsPatientAnsi = "dxp_cartcellpat_ansi.txt";
            public static string NomCarTCellsSuiviAnsi = "dxp_cartcellsuiv_ansi.txt";
            public static string NomMedCancersAnsi = "dxp_medcancer_ansi.txt";
            public static string NomImmuno = "dxp_immuno_ansi.txt";
            public static string NomDmIntraGhsAnsi = "dxp_dmintraghs_ansi.txt";
            public static string NomRsfAceAnsi = "rsface_ansi.txt";
            public static string NomRsfOqnAnsi = "rsfoqn_ansi.txt";
            public static string NomRsfOqnDialysesAnsi = "rsfoqn_dia_ansi.txt";
            /// <summary>
            /// Rihn has two working copies here, fs_rihnp and fs_rihnd, while the folder, archive,
            /// log, counter and report groups further down have a single Rihn entry each.
            /// </summary>
            public static string NomRihnProducteurAnsi = "fs_rihnp_ansi.txt";
            public static string NomRihnDemandeurAnsi = "fs_rihnd_ansi.txt";
            public static string NomLactariumAnsi = "fs_lac_ansi.txt";
            public static string NomPpcoAnsi = "fs_ppco_ansi.txt";
            public static string NomSmurAnsi = "fs_smur_ansi.txt";
            public static string NomUsmpAnsi = "fs_usmp_ansi.txt";
            public static string NomPcrAnsi = "fs_pcr_ansi.txt";
            public static string NomVaccinPcrAnsi = "fs_vaccin_ansi.txt";
            public static string NomMonkeyPoxAnsi = "fs_monkeypox_ansi.txt";

            // Pour mettre toutes les lignes Rsface Lamda ensemble
            public static string NomFichierConcatRsfAceLamda = "rsfaceLamda_concat.txt";
            // Pour mettre tout les fichiers Sejour Lamda (ligne rss, ligne rum, ligne z17, ligne ad0) ensemble
            public static string NomFichierConcatSejoursLamdaRss = "SejourLamda_ligne_rss_concat.txt";
            /// <summary>
            /// Each concatenation target is one fixed name per line kind, with no period or
            /// sequence part, so every line of that kind gathered in a folder goes into the same
            /// file.
            /// </summary>
            public static string NomFichierConcatSejoursLamdaHospPmsi = "SejourLamda_ligne_hosppmsi_concat.txt";
            public static string NomFichierConcatSejoursLamdaUm = "SejourLamda_ligne_um_concat.txt";
            public static string NomFichierConcatSejoursLamdaAnohosp = "SejourLamda_ligne_anohosp_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcMed = "SejourLamda_ligne_fc_med_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcMedApac = "SejourLamda_ligne_fc_med_apac_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcMedAcan = "SejourLamda_ligne_fc_med_acan_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcDmi = "SejourLamda_ligne_fc_dmi_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcDip = "SejourLamda_ligne_fc_dip_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcPie = "SejourLamda_ligne_fc_pie_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcPo = "SejourLamda_ligne_fc_porg_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcMaisnais = "SejourLamda_ligne_fc_maisnais_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcTransp = "SejourLamda_ligne_fc_transp_concat.txt";
            public static string NomFichierConcatSejoursLamdaFcIvg = "SejourLamda_ligne_fc_ivg_concat.txt";
            public static string NomFichierConcatSejoursLamdaDxpImmuno = "SejourLamda_ligne_dxp_immuno_concat.txt";

            // Le répertoire où l'ont va accumuler le RSFace
            public static string NomRegroupRsfOqnBase = "rsfOqn";
            /// <summary>
            /// rsfOqn_dia is a name of its own at the top level, not a child of
            /// NomRegroupRsfOqnBase, whereas the mco and mco_datexp folders just below are built as
            /// children of rsfOqn.
            /// </summary>
            public static string RepRsfOqnDialyses = "rsfOqn_dia";
            public static string NomRegroupSejour = "sejour";
            public static string NomRegroupSejourDatexp = "sejourDatexp";
            public static string NomRegroupSejourLamda = "sejourLamda";
            public static string NomRegroupRsfAce = "rsfAce";
            public static string NomRegroupRsfAceLamda = "rsfAceLamda";
            /// <summary>
            /// Built from NomRegroupRsfOqnBase when MCO is initialised, giving rsfOqn\mco with a
            /// Windows backslash. Static initialisers run in text order, so the base must stay
            /// declared above: if it came after, it would still be null here and the concatenation
            /// would give \mco. Reassigning the base later leaves this value unchanged.
            /// </summary>
            public static string NomRegroupRsfOqn = NomRegroupRsfOqnBase + "\\" + "mco";
            public static string NomRegroupRsfOqnDatexp = NomRegroupRsfOqnBase + "\\" +  "mco_datexp";
            //
            public static string NomRegroupFsRihn = "fichesup"; // Grippe et Sars-Cov-2
            /// <summary>
            /// All eight supplementary kinds share the folder name fichesup, and the five Oqn kinds
            /// share fichesupOqn, so their outputs gather in one folder per group and can only be
            /// told apart by file name.
            /// </summary>
            public static string NomRegroupFsLac = "fichesup"; // Lavage broncho-alvélaire
            public static string NomRegroupFsPpco = "fichesup"; // Infection respiratoire basse
            public static string NomRegroupFsSmur = "fichesup"; // Missions de SMUR
            public static string NomRegroupFsUsmp = "fichesup";
            public static string NomRegroupFsPcr = "fichesup"; // Test Grippe et Covid
            public static string NomRegroupFsVaccin = "fichesup"; // TestGrippe et VaccincovidEtFrance
            public static string NomRegroupFsMonkeyPox = "fichesup"; // Surveillance variole du singe
            //
            public static string NomRegroupFsOqnRihn = "fichesupOqn"; // Grippe et Sars-Cov-2
            public static string NomRegroupFsOqnPpco = "fichesupOqn"; // Infection respiratoire basse
            public static string NomRegroupFsOqnPcr = "fichesupOqn"; // Test Grippe et Covid
            public static string NomRegroupFsOqnVaccin = "fichesupOqn"; // TestGrippe et VaccincovidEtFrance
            public static string NomRegroupFsOqnMonkeyPox = "fichesupOqn"; // Surveillance variole du singe
            //==========

            public static string NomRegroupSejourGZip = "sejour.tar.gz";
            /// <summary>
            /// Each archive name equals its folder name plus .tar.gz, e.g. sejourDatexp gives
            /// sejourDatexp.tar.gz, but most are separate literals, so renaming a folder field does
            /// not rename its archive.
            /// </summary>
            public static string NomRegroupSejourDatexpGZip = "sejourDatexp.tar.gz";
            public static string NomRegroupSejourLamdaGZip = "sejourLamda.tar.gz";
            public static string NomRegroupRsfAceGZip = "rsfAce.tar.gz";
            public static string NomRegroupRsfAceLamdaGZip = "rsfAceLamda.tar.gz";
            /// <summary>
            /// Derived like the folders above: rsfOqn plus a backslash plus mco.tar.gz gives
            /// rsfOqn\mco.tar.gz, an archive placed inside the rsfOqn folder rather than beside it;
            /// the base must stay declared above for the same initialisation-order reason.
            /// </summary>
            public static string NomRegroupRsfOqnGZip = NomRegroupRsfOqnBase + "\\" + "mco.tar.gz";
            public static string NomRegroupRsfOqnDatexpGZip = NomRegroupRsfOqnBase + "\\" +  "mco_datexp.tar.gz";
            /// <summary>
            /// RepRsfOqnDialyses is declared earlier in MCO, so it is already set when this line
            /// runs; the result, rsfOqn_dia.tar.gz, sits at the top level like the sejour and
            /// rsfAce archives.
            /// </summary>
            public static string NomRegroupRsfOqnDialysesGZip = RepRsfOqnDialyses + ".tar.gz";
            //
            public static string NomRegroupFsRihnGZip = "fichesup.tar.gz"; // Grippe et Sars-Cov-2
            /// <summary>
            /// As with the folders, the eight supplementary kinds all map to the one archive name
            /// fichesup.tar.gz, and the Oqn kinds to fichesupOqn.tar.gz, so these fields name a
            /// single shared archive per group rather than one per kind.
            /// </summary>
            public static string NomRegroupFsLacGZip =  "fichesup.tar.gz"; // Lavage broncho-alvélaire
            public static string NomRegroupFsPpcoGZip = "fichesup.tar.gz"; // Infection respiratoire basse
            public static string NomRegroupFsSmurGZip = "fichesup.tar.gz"; // Missions de SMUR
            public static string NomRegroupFsUsmpGZip = "fichesup.tar.gz";
            public static string NomRegroupFsPcrGZip =  "fichesup.tar.gz"; // Test Grippe et Covid
            public static string NomRegroupFsVaccinGZip = "fichesup.tar.gz"; // TestGrippe et VaccincovidEtFrance
            public static string NomRegroupFsMonkeyPoxGZip = "fichesup.tar.gz"; // Surveillance variole du singe
            //
            public static string NomRegroupFsOqnRihnGZip = "fichesupOqn.tar.gz"; // Grippe et Sars-Cov-2
            public static string NomRegroupFsOqnPpcoGZip = "fichesupOqn.tar.gz"; // Infection respiratoire basse
            public static string NomRegroupFsOqnPcrGZip = "fichesupOqn.tar.gz"; // Test Grippe et Covid
            public static string NomRegroupFsOqnVaccinGZip = "fichesupOqn.tar.gz"; // TestGrippe et VaccincovidEtFrance
            public static string NomRegroupFsOqnMonkeyPoxGZip = "fichesupOqn.tar.gz"; // Surveillance variole du singe

            // Le repertoire où l'ont va mettre le résultat de la transformation à plat.
            public static string NomOrigineSejourZip = "Sejour.zip";
            /// <summary>
            /// Unlike the shared regroup archives, each kind here has its own zip name, including
            /// one FsX.zip and one FsOqnX.zip per supplementary kind. These use .zip while the
            /// regroup archives above use .tar.gz, so the two families are different archive
            /// formats.
            /// </summary>
            public static string NomOrigineSejourDatexpZip = "Sejour_datexp.zip";
            public static string NomOrigineSejourLamdaZip = "SejourLamda.zip";
            public static string NomOrigineRsfAceZip = "RsfAce.zip";
            public static string NomOrigineRsfAceLamdaZip = "RsfAceLamda.zip";
            public static string NomOrigineRsfOqnZip = "RsfOqn.zip";
            //
            public static string NomOrigineFsRihnZip = "FsRihn.zip"; // Grippe et Sars-Cov-2
            public static string NomOrigineFsLacZip = "FsLac.zip";  // Lavage broncho-alvélaire
            public static string NomOrigineFsPpcoZip = "FsPpco.zip"; // Infection respiratoire basse
            public static string NomOrigineFsSmurZip = "FsSmur.zip"; // Missions de SMUR
            public static string NomOrigineFsUsmpZip = "FsUsmp.zip";
            public static string NomOrigineFsPcrZip = "FsPcr.zip";  // Test Grippe et Covid
            public static string NomOrigineFsVaccinZip = "FsVaccin.zip"; // TestGrippe et VaccincovidEtFrance
            public static string NomOrigineFsMonkeyPoxZip = "FsMonkeyPox.zip";   // Test Monkey Pox = variole du singe
            //
            public static string NomOrigineFsOqnRihnZip = "FsOqnRihn.zip"; // Grippe et Sars-Cov-2
            public static string NomOrigineFsOqnPpcoZip = "FsOqnPpco.zip"; // Infection respiratoire basse
            public static string NomOrigineFsOqnPcrZip = "FsOqnPcr.zip";  // Test Grippe et Covid
            public static string NomOrigineFsOqnVaccinZip = "FsOqnVaccin.zip"; // TestGrippe et VaccincovidEtFrance
            public static string NomOrigineFsOqnMonkeyPoxZip = "FsOqnMonkeyPox.zip";   // Test Monkey Pox = variole du singe

            // Le repertoire où l'ont va mettre les fichiers log des transf à plat et les fichiers de comptage id-facturé.
            public static string RepResultLogSejour = "log_sejour";
            /// <summary>
            /// Each log folder name has a matching archive name in the next group equal to the
            /// folder name plus .tar.gz, for example log_fsLac and log_fsLac.tar.gz. The pairs are
            /// separate literals, so a rename has to touch both fields.
            /// </summary>
            public static string RepResultLogSejourLamda = "log_sejourLamda";
            public static string RepResultLogRsfAce = "log_sejourRsfAce";
            public static string RepResultLogRsfAceLamda = "log_sejourRsfAceLamda";
            public static string RepResultLogRsfOqn = "log_sejourRsfOqn";
            public static string RepResultLogRsfOqnDialyses = "log_sejourRsfOqn_dia";
            //
            public static string RepResultLogFsRihn = "log_fsRihn";
            public static string RepResultLogFsLac = "log_fsLac";
            public static string RepResultLogFsPpco = "log_fsPpco";
            public static string RepResultLogFsSmur = "log_fsSmur";
            public static string RepResultLogFsUsmp = "log_fsUsmp";
            public static string RepResultLogFsPcr = "log_fsPcr";
            public static string RepResultLogFsVaccin = "log_fsVaccin";
            public static string RepResultLogFsMonkeyPox = "log_fsMonkeyPox";
            //
            public static string RepResultLogFsOqnRihn = "log_fsOqnRihn";
            public static string RepResultLogFsOqnPpco = "log_fsOqnPpco";
            public static string RepResultLogFsOqnPcr = "log_fsOqnPcr";
            public static string RepResultLogFsOqnVaccin = "log_fsOqnVaccin";
            public static string RepResultLogFsOqnMonkeyPox = "log_fsOqnMonkeyPox";
            //
            public static string RepResultLogCrGlobaux = "log_CrGlobaux";
            public static string RepResultLogCrDetails = "log_CrDetails";

            // Nom des fichiers Zip
            public static string NomResultLogSejourGZip = "log_sejour.tar.gz";
            public static string NomResultLogSejourLamdaGZip = "log_sejourLamda.tar.gz";
            public static string NomResultLogRsfAceGZip = "log_sejourRsfAce.tar.gz";
            public static string NomResultLogRsfAceLamdaGZip = "log_sejourRsfAceLamda.tar.gz";
            /// <summary>
            /// NomResultLogRsfOqnBase repeats the value of RepResultLogRsfOqn as a field of its
            /// own, and the two RsfOqn archive names just below are built from it; static
            /// initialisers run in text order, so it must stay declared above them.
            /// </summary>
            public static string NomResultLogRsfOqnBase = "log_sejourRsfOqn";
            public static string NomResultLogRsfOqnGZip = NomResultLogRsfOqnBase + ".tar.gz";
            /// <summary>
            /// Worked value: log_sejourRsfOqn plus _dia.tar.gz gives log_sejourRsfOqn_dia.tar.gz,
            /// which equals RepResultLogRsfOqnDialyses plus .tar.gz even though the two fields are
            /// defined independently.
            /// </summary>
            public static string NomResultLogRsfOqnDialysesGZip = NomResultLogRsfOqnBase + "_dia.tar.gz";
            //
            public static string NomResultLogFsRihnGZip = "log_fsRihn.tar.gz";
            public static string NomResultLogFsLacGZip = "log_fsLac.tar.gz";
            public static string NomResultLogFsPpcoGZip = "log_fsPpco.tar.gz";
            public static string NomResultLogFsSmurGZip = "log_fsSmur.tar.gz";
            public static string NomResultLogFsUsmpGZip = "log_fsUsmp.tar.gz";
            public static string NomResultLogFsPcrGZip = "log_fsPcr.tar.gz";
            public static string NomResultLogFsVaccinGZip = "log_fsVaccin.tar.gz";
            public static string NomResultLogFsMonkeyPoxGZip = "log_fsMonkeyPox.tar.gz";
            //
            public static string NomResultLogFsOqnRihnGZip = "log_fsOqnRihn.tar.gz";
            public static string NomResultLogFsOqnPpcoGZip = "log_fsOqnPpco.tar.gz";
            public static string NomResultLogFsOqnPcrGZip = "log_fsOqnPcr.tar.gz";
            public static string NomResultLogFsOqnVaccinGZip = "log_fsOqnVaccin.tar.gz";
            public static string NomResultLogFsOqnMonkeyPoxGZip = "log_fsOqnMonkeyPox.tar.gz";

            // Le repertoire où l'ont va mettre le résultat du comptage du nb de lignes par transaction
            public static string NomResultCounterSejour = "counter_sejour.csv";
            /// <summary>
            /// Counter names are CSV file names with no folder part, one per kind, whereas the
            /// supplementary regroup folders above are shared between kinds.
            /// </summary>
            public static string NomResultCounterSejourLamda = "counter_sejourLamda.csv";
            public static string NomResultCounterRsfAce = "counter_sejourRsfAce.csv";
            public static string NomResultCounterRsfAceLamda = "counter_sejourRsfAceLamda.csv";
            public static string NomResultCounterRsfOqnBase = "counter_sejourRsfOqn";
            /// <summary>
            /// Gives counter_sejourRsfOqn.csv from its base; the base must be declared first, for
            /// the same initialisation-order reason as the other derived names.
            /// </summary>
            public static string NomResultCounterRsfOqn = NomResultCounterRsfOqnBase + ".csv";
            public static string NomResultCounterRsfOqnDialyses = "_dia.csv";
            //
            public static string NomResultCounterFsRihn = "counter_fsRihn.csv";
            public static string NomResultCounterFsLac = "counter_fsLac.csv";
            public static string NomResultCounterFsPpco = "counter_fsPpco.csv";
            public static string NomResultCounterFsSmur = "counter_fsSmur.csv";
            public static string NomResultCounterFsUsmp = "counter_fsUsmp.csv";
            public static string NomResultCounterFsPcr = "counter_fsPcr.csv";
            public static string NomResultCounterFsVaccin = "counter_fsVaccin.csv";
            public static string NomResultCounterFsMonkeyPox = "counter_fsMonkeyPox.csv";
            //
            public static string NomResultCounterFsOqnRihn = "counter_fsOqnRihn.csv";
            public static string NomResultCounterFsOqnPpco = "counter_fsOqnPpco.csv";
            public static string NomResultCounterFsOqnPcr = "counter_fsOqnPcr.csv";
            public static string NomResultCounterFsOqnVaccin = "counter_fsOqnVaccin.csv";
            public static string NomResultCounterFsOqnMonkeyPox = "counter_fsOqnMonkeyPox.csv";

            //-------
            public static string BaseNomPub = "druides_public";
            public static string BaseNomPriv = "druides_prive";
            /// <summary>
            /// Public and private result names share one stem each and differ only by extension;
            /// e.g. druides_public plus .tar.gz gives druides_public.tar.gz. Editing the BaseNomPub
            /// literal renames all five public files, but assigning BaseNomPub at run time does
            /// not, since these values are computed once when MCO is initialised.
            /// </summary>
            public static string NomPubResultOvalidZip = BaseNomPub + ".tar.gz";
            public static string NomPubResultOvalidXml = BaseNomPub + ".xml";
            public static string NomPubResultOvalidJson = BaseNomPub + ".json";
            public static string NomPubResultOvalidCsv = BaseNomPub + ".csv";
            public static string NomPubResultOvalidXls = BaseNomPub + ".csv"; // Pas de .xls en csharp pour l'instant
            //
            public static string NomPrivResultOvalidZip = BaseNomPriv + ".tar.gz";
            public static string NomPrivResultOvalidXml = BaseNomPriv + ".xml";
            public static string NomPrivResultOvalidJson = BaseNomPriv + ".json";
            public static string NomPrivResultOvalidCsv = BaseNomPriv + ".csv";
            public static string NomPrivResultOvalidXls = BaseNomPriv + ".csv"; // Pas de .xls en csharp pour l'instant

            // Le repertoire où l'ont va mettre le résultats pour VisualVal
            public static string TypeFichierVisualValoSejour = "valoUM";
            public static string TypeFichierVisualValoSejourLamda = "valoUM_Lamda";
            public static string TypeFichierVisualValoAce = "valoOQN";
            public static string TypeFichierVisualValoQualite = "qualite";
            public static string TypeFichierVisualValoNonValo = "qualiteNonVal";
            //--------
            public static string NomVisualValoSejour = TypeFichierVisualValoSejour + ".csv";
            public static string NomVisualValoSejourLamda = TypeFichierVisualValoSejourLamda + ".csv";
            public static string NomVisualValoAce = TypeFichierVisualValoAce + ".csv";
            public static string NomVisualValoQualite = TypeFichierVisualValoQualite + ".csv";
            public static string NomVisualValoNonValo = TypeFichierVisualValoNonValo + ".csv";

            // Les rapports globaux
            //---
            // Cf la classeFileReportGlobalManager

            public static string NomRapportSejourGlobal = "rapport_global_sejour.html";
            /// <summary>
            /// Each report family has six names: global reports in HTML, JSON, XML and CSV, plus a
            /// detailed CSV and an aggregated detailed CSV. Header strings with matching family
            /// names appear further down, among the Entete fields.
            /// </summary>
            public static string NomRapportSejourGlobalJson = "rapport_global_sejour.json";
            public static string NomRapportSejourGlobalXml = "rapport_global_sejour.xml";
            public static string NomRapportSejourGlobalCsv = "rapport_global_sejour.csv";
            public static string NomRapportSejourDetailCsv = "rapport_detaille_sejour.csv";
            public static string NomRapportSejourAgregDetailCsv = "rapport_agreg_detaille_sejour.csv";

            public static string NomRapportSejourLamdaGlobal = "rapport_global_sejour_lamda.html";
            public static string NomRapportSejourLamdaGlobalJson = "rapport_global_sejour_lamda.json";
            public static string NomRapportSejourLamdaGlobalXml = "rapport_global_sejour_lamda.xml";
            public static string NomRapportSejourLamdaGlobalCsv = "rapport_global_sejour_lamda.csv";
            public static string NomRapportSejourLamdaDetailCsv = "rapport_detaille_sejour_lamda.csv";
            public static string NomRapportSejourLamdaAgregDetailCsv = "rapport_agreg_detaille_sejour_lamda.csv";

            public static string NomRapportRsfAceGlobal = "rapport_global_rsfAce.html";
            public static string NomRapportRsfAceGlobalJson = "rapport_global_rsfAce.json";
            public static string NomRapportRsfAceGlobalXml = "rapport_global_rsfAce.xml";
            public static string NomRapportRsfAceGlobalCsv = "rapport_global_rsfAce.csv";
            public static string NomRapportRsfAceDetailCsv = "rapport_detaille_rsfAce.csv";
            public static string NomRapportRsfAceAgregDetailCsv = "rapport_agreg_detaille_rsfAce.csv";

            public static string NomRapportRsfAceLamdaGlobal = "rapport_global_rsfAce_lamda.html";
            public static string NomRapportRsfAceLamdaGlobalJson = "rapport_global_rsfAce_lamda.json";
            public static string NomRapportRsfAceLamdaGlobalXml = "rapport_global_rsfAce_lamda.xml";
            public static string NomRapportRsfAceLamdaGlobalCsv = "rapport_global_rsfAce_lamda.csv";
            public static string NomRapportRsfAceLamdaDetailCsv = "rapport_detaille_rsfAce_lamda.csv";
            public static string NomRapportRsfAceLamdaAgregDetailCsv = "rapport_agreg_detaille_rsfAce_lamda.csv";

            public static string NomRapportRsfOqnBase = "rapport_global_rsfOqn";
            /// <summary>
            /// The RsfOqn report names are all built from one base, so their pattern differs from
            /// the literal families: the detail file is rapport_global_rsfOqn_detaille.csv rather
            /// than rapport_detaille_rsfOqn.csv, and the aggregated one is
            /// rapport_global_rsfOqn_agreg_detaille.csv. A search by the rapport_detaille_ prefix
            /// would not find them.
            /// </summary>
            public static string NomRapportRsfOqnGlobal = NomRapportRsfOqnBase + ".html";
            public static string NomRapportRsfOqnDialysesGlobal = "dia.html";
            public static string NomRapportRsfOqnGlobalJson = NomRapportRsfOqnBase + ".json";
            public static string NomRapportRsfOqnGlobalXml = NomRapportRsfOqnBase + ".xml";
            public static string NomRapportRsfOqnGlobalCsv = NomRapportRsfOqnBase + ".csv";
            public static string NomRapportRsfOqnDetailCsv = NomRapportRsfOqnBase + "_detaille.csv";
            public static string NomRapportRsfOqnAgregDetailCsv = NomRapportRsfOqnBase + "_agreg_detaille.csv";

            /// <summary>
            /// From here on there is one family per supplementary kind, each written as literals in
            /// the pattern rapport_global_X with four extensions, rapport_detaille_X.csv and
            /// rapport_agreg_detaille_X.csv; adding a kind means adding all six names.
            /// </summary>
            public static string NomRapportFsRihnGlobal = "rapport_global_fsRihn.html";
            public static string NomRapportFsRihnGlobalJson = "rapport_global_fsRihn.json";
            public static string NomRapportFsRihnGlobalXml = "rapport_global_fsRihn.xml";
            public static string NomRapportFsRihnGlobalCsv = "rapport_global_fsRihn.csv";
            public static string NomRapportFsRihnDetailCsv = "rapport_detaille_fsRihn.csv";
            public static string NomRapportFsRihnAgregDetailCsv = "rapport_agreg_detaille_fsRihn.csv";

            public static string NomRapportFsLacGlobal = "rapport_global_fsLac.html";
            public static string NomRapportFsLacGlobalJson = "rapport_global_fsLac.json";
            public static string NomRapportFsLacGlobalXml = "rapport_global_fsLac.xml";
            public static string NomRapportFsLacGlobalCsv = "rapport_global_fsLac.csv";
            public static string NomRapportFsLacDetailCsv = "rapport_detaille_fsLac.csv";
            public static string NomRapportFsLacAgregDetailCsv = "rapport_agreg_detaille_fsLac.csv";

            public static string NomRapportFsPpcoGlobal = "rapport_global_fsPpco.html";
            public static string NomRapportFsPpcoGlobalJson = "rapport_global_fsPpco.json";
            public static string NomRapportFsPpcoGlobalXml = "rapport_global_fsPpco.xml";
            public static string NomRapportFsPpcoGlobalCsv = "rapport_global_fsPpco.csv";
            public static string NomRapportFsPpcoDetailCsv = "rapport_detaille_fsPpco.csv";
            public static string NomRapportFsPpcoAgregDetailCsv = "rapport_agreg_detaille_fsPpco.csv";

            public static string NomRapportFsSmurGlobal = "rapport_global_fsSmur.html";
            public static string NomRapportFsSmurGlobalJson = "rapport_global_fsSmur.json";
            public static string NomRapportFsSmurGlobalXml = "rapport_global_fsSmur.xml";
            public static string NomRapportFsSmurGlobalCsv = "rapport_global_fsSmur.csv";
            public static string NomRapportFsSmurDetailCsv = "rapport_detaille_fsSmur.csv";
            public static string NomRapportFsSmurAgregDetailCsv = "rapport_agreg_detaille_fsSmur.csv";

            public static string NomRapportFsUsmpGlobal = "rapport_global_fsUsmp.html";
            public static string NomRapportFsUsmpGlobalJson = "rapport_global_fsUsmp.json";
            public static string NomRapportFsUsmpGlobalXml = "rapport_global_fsUsmp.xml";
            public static string NomRapportFsUsmpGlobalCsv = "rapport_global_fsUsmp.csv";
            public static string NomRapportFsUsmpDetailCsv = "rapport_detaille_fsUsmp.csv";
            public static string NomRapportFsUsmpAgregDetailCsv = "rapport_agreg_detaille_fsUsmp.csv";
            //
            public static string NomRapportFsPcrGlobal = "rapport_global_fsPcr.html";
            public static string NomRapportFsPcrGlobalJson = "rapport_global_fsPcr.json";
            public static string NomRapportFsPcrGlobalXml = "rapport_global_fsPcr.xml";
            public static string NomRapportFsPcrGlobalCsv = "rapport_global_fsPcr.csv";
            public static string NomRapportFsPcrDetailCsv = "rapport_detaille_fsPcr.csv";
            public static string NomRapportFsPcrAgregDetailCsv = "rapport_agreg_detaille_fsPcr.csv";
            //
            public static string NomRapportFsVaccinGlobal = "rapport_global_fsVaccin.html";
            public static string NomRapportFsVaccinGlobalJson = "rapport_global_fsVaccin.json";
            public static string NomRapportFsVaccinGlobalXml = "rapport_global_fsVaccin.xml";
            public static string NomRapportFsVaccinGlobalCsv = "rapport_global_fsVaccin.csv";
            public static string NomRapportFsVaccinDetailCsv = "rapport_detaille_fsVaccin.csv";
            public static string NomRapportFsVaccinAgregDetailCsv = "rapport_agreg_detaille_fsVaccin.csv";
            //
            public static string NomRapportFsMonkeyPoxGlobal = "rapport_global_fsMonkeyPox.html";
            public static string NomRapportFsMonkeyPoxGlobalJson = "rapport_global_fsMonkeyPox.json";
            public static string NomRapportFsMonkeyPoxGlobalXml = "rapport_global_fsMonkeyPox.xml";
            public static string NomRapportFsMonkeyPoxGlobalCsv = "rapport_global_fsMonkeyPox.csv";
            public static string NomRapportFsMonkeyPoxDetailCsv = "rapport_detaille_fsMonkeyPox.csv";
            public static string NomRapportFsMonkeyPoxAgregDetailCsv = "rapport_agreg_detaille_fsMonkeyPox.csv";
            //---
            public static string NomRapportFsOqnRihnGlobal = "rapport_global_fsOqnRihn.html";
            public static string NomRapportFsOqnRihnGlobalJson = "rapport_global_fsOqnRihn.json";
            public static string NomRapportFsOqnRihnGlobalXml = "rapport_global_fsOqnRihn.xml";
            public static string NomRapportFsOqnRihnGlobalCsv = "rapport_global_fsOqnRihn.csv";
            public static string NomRapportFsOqnRihnDetailCsv = "rapport_detaille_fsOqnRihn.csv";
            public static string NomRapportFsOqnRihnAgregDetailCsv = "rapport_agreg_detaille_fsOqnRihn.csv";
            //
            public static string NomRapportFsOqnPpcoGlobal = "rapport_global_fsOqnPpco.html";
            public static string NomRapportFsOqnPpcoGlobalJson = "rapport_global_fsOqnPpco.json";
            public static string NomRapportFsOqnPpcoGlobalXml = "rapport_global_fsOqnPpco.xml";
            public static string NomRapportFsOqnPpcoGlobalCsv = "rapport_global_fsOqnPpco.csv";
            public static string NomRapportFsOqnPpcoDetailCsv = "rapport_detaille_fsOqnPpco.csv";
            public static string NomRapportFsOqnPpcoAgregDetailCsv = "rapport_agreg_detaille_fsOqnPpco.csv";
            //
            public static string NomRapportFsOqnPcrGlobal = "rapport_global_fsOqnPcr.html";
            public static string NomRapportFsOqnPcrGlobalJson = "rapport_global_fsOqnPcr.json";
            public static string NomRapportFsOqnPcrGlobalXml = "rapport_global_fsOqnPcr.xml";
            public static string NomRapportFsOqnPcrGlobalCsv = "rapport_global_fsOqnPcr.csv";
            public static string NomRapportFsOqnPcrDetailCsv = "rapport_detaille_fsOqnPcr.csv";
            public static string NomRapportFsOqnPcrAgregDetailCsv = "rapport_agreg_detaille_fsOqnPcr.csv";
            //
            public static string NomRapportFsOqnVaccinGlobal = "rapport_global_fsOqnVaccin.html";
            public static string NomRapportFsOqnVaccinGlobalJson = "rapport_global_fsOqnVaccin.json";
            public static string NomRapportFsOqnVaccinGlobalXml = "rapport_global_fsOqnVaccin.xml";
            public static string NomRapportFsOqnVaccinGlobalCsv = "rapport_global_fsOqnVaccin.csv";
            public static string NomRapportFsOqnVaccinDetailCsv = "rapport_detaille_fsOqnVaccin.csv";
            public static string NomRapportFsOqnVaccinAgregDetailCsv = "rapport_agreg_detaille_fsOqnVaccin.csv";
            //
            public static string NomRapportFsOqnMonkeyPoxGlobal = "rapport_global_fsOqnMonkeyPox.html";
            public static string NomRapportFsOqnMonkeyPoxGlobalJson = "rapport_global_fsOqnMonkeyPox.json";
            public static string NomRapportFsOqnMonkeyPoxGlobalXml = "rapport_global_fsOqnMonkeyPox.xml";
            public static string NomRapportFsOqnMonkeyPoxGlobalCsv = "rapport_global_fsOqnMonkeyPox.csv";
            public static string NomRapportFsOqnMonkeyPoxDetailCsv = "rapport_detaille_fsOqnMonkeyPox.csv";
            public static string NomRapportFsOqnMonkeyPoxAgregDetailCsv = "rapport_agreg_detaille_fsOqnMonkeyPox.csv";

            //---
            public static string EnteteRapportSejourDetail = "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;NOM_CHAMP;VALEUR;MESSAGE_REJET;OR_ID";
            /// <summary>
            /// Headers are semicolon-separated column lists with no trailing semicolon; splitting
            /// this one on ';' gives 9 column names, so each detail row written under it needs 9
            /// fields in the same order. The Sejour and SejourLamda headers hold equal text but are
            /// separate literals, so editing one leaves the other unchanged.
            /// </summary>
            public static string EnteteRapportSejourLamdaDetail = "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;NOM_CHAMP;VALEUR;MESSAGE_REJET;OR_ID";
            /// <summary>
            /// Built by joining literal fragments in which every fragment but the last ends with
            /// ';'. Dropping that final semicolon would fuse two column names, e.g.
            /// code_fichier;cod_ans would become code_fichiercod_ans. The column names are lower
            /// case, unlike the upper-case Sejour and supplementary headers.
            /// </summary>
            public static string EnteteRapportRsfOqnDetail =
                    "transaction;origine;msg_date;champ1;champ2;code_fichier;"
                    + "cod_ans;num_fin_msg;type_ace;def_ace;sens_col;art_num;chap_num;gr_mod_num;sup_type;sup_valeur;Mode de traitement;sup_valeur_interne;"
                    + "sup_messages;cod_actif;cod_mod_arch;ft_num;us_yl_num;cable_num;;"
                    + "mco_quantite_mono;mco_quantite_multi;single_venue_id;or_col;or_id;acte_nat;acte_nat_libelle";
            /// <summary>
            /// Follows the same fragment rule as the RsfOqn header, but the column set differs from
            /// it (date_reelle, reference1, reference2, lot_id, pa_num, ligne_numero and num_or
            /// here, against msg_date, champ1, champ2 and others there), so the two headers cannot
            /// be swapped for one another.
            /// </summary>
            public static string EnteteRapportRsfAceDetail =
                "transaction;origine;date_reelle;reference1;reference2;"
                + "cod_ans;num_fin_msg;type_ace;def_ace;sens;art_num;chap_num;gr_mod;sup_type;sup_valeur;lot_id;mode_de_traitement;sup_valeur_interne;"
                + "sup_messages;cod_actif;cod_mod_arch;pa_num;ligne_numero;"
                + "mco_quantite;single_venue_id;or_col;or_id;num_or";
            /// <summary>
            /// Assigned the same string as EnteteRapportRsfAceDetail, so it must stay declared
            /// after that field: placed above it, this field would read null at initialisation.
            /// Reassigning EnteteRapportRsfAceDetail later leaves this field holding the earlier
            /// text.
            /// </summary>
            public static string EnteteRapportRsfAceLamdaDetail =
                EnteteRapportRsfAceDetail;
            //---
            public static string EnteteRapportFsRihnDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;RIHN_MOD_RECRUTEMENT;AGE_GEST;PAYS_ORIGINE;PREVALVAC_RESPIR;PREVALVAC_RESPIR_DATE;"
                    + "COVIDTEST;COVIDTEST_POS_DATE;GRIPPETEST;GRIPPETEST_POS_DATE;PATIENT_SEXE;PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_POIDS;PATIENT_TAILLE;PATIENT_DEPT_RESID;"
                    + "PATIENT_PAYS_RESID;ADM_RESID_EHPAD;ADM_COVID_EHPAD;ANNEEMOIS_ADM;TYPE_HOSP;COVID_MOD_ADMISSION;COVID_MOD_RETRAIT_AUTR_ETB;COVID_SYMPT_CLINIQUE;"
                    + "COVID_SYMPT_DATE_DEBUT;COVID_SYMPT_DATE_FIN;GRIPPE_SYMPT_CLINIQUE;GRIPPE_SYMPT_DATE_DEBUT;GRIPPE_SYMPT_DATE_FIN;COVID_TEST_RESULTAT;COVID_TEST_DATE_POS;"
                    + "COVID_TEST_DATE;COVID_TEST_TYPE;GRIPPE_TEST_TYPE;GRIPPE_TEST_RESULTAT;GRIPPE_TEST_DATE_POS;GRIPPE_TEST_DATE;GRIPPE_TEST_RESULTAT_TYPE;GRIPPE_TEST_RESULTAT_SOUS_TYPE;VARIANT_COVID;"
                    + "VARIANT_COVID_DATE;ANNEEMOIS_DEBUT_COVID_EH;ANNEEMOIS_FIN_COVID_EH;COVID_EH_GRAVITE;ANNEEMOIS_DEBUT_GRIPPE_EH;ANNEEMOIS_FIN_GRIPPE_EH;GRIPPE_EH_GRAVITE;"
                    + "COVID_VACCIN_RECU;COVID_VACCIN_NB_INJ;COVID_VACCIN_MARQUE;COVID_VACCIN_ANNEEMOIS_1ERE_INJ;COVID_VACCIN_ANNEEMOIS_DERN_INJ;GRIPPE_VACCIN_RECU;"
                    + "COVID_TRAIT_YORVIPIR;COVID_TRAIT_KALETRA;COVID_TRAIT_REMDESIVIR;COVID_TRAIT_OXYGENE_NCA;COVID_TRAIT_VENTIL_NON_INVAS;COVID_TRAIT_OXYGENE_NCA_HEURE;"
                    + "COVID_TRAIT_VENTIL_NON_INVAS_HEURE;COVID_TRAIT_OXYGENE_NCA_J;COVID_TRAIT_VENTIL_NON_INVAS_J;COVID_TRAIT_ECMO;COVID_TRAIT_ECMO_MIN;COVID_TRAIT_CORTICOIDES;"
                    + "COVID_TRAIT_CORTICOIDES_DOSE;GRIPPE_TRAIT_OSELTAMIVIR;GRIPPE_TRAIT_OXYGENE_NCA;GRIPPE_TRAIT_VENTIL_NON_INVAS;GRIPPE_TRAIT_OXYGENE_NCA_HEURE;"
                    + "GRIPPE_TRAIT_VENTIL_NON_INVAS_HEURE;GRIPPE_TRAIT_OXYGENE_NCA_J;GRIPPE_TRAIT_VENTIL_NON_INVAS_J;GRIPPE_TRAIT_ECMO;GRIPPE_TRAIT_ECMO_MIN;CREA;ASAT;ALAT;"
                    + "DEBUT_INSUF_RESPIR_AIGUE;FIN_INSUF_RESPIR_AIGUE;XRAY_PULMONARY;CT_PULMONARY;CORONARY;PEDIA_HEREDIT_MALADIE_RARE;ASTHMA;BPCO;CHRONIC_NERV_DISEASE;ATCD_COR;"
                    + "ATCD_RENAL;ATCD_HEPATIC;DIABETES;CANCER_ANTE;LIMITATION_THERAPEUTIQUE;SEJOUR_ANNEEMOIS_DEBUT;SEJOUR_ANNEEMOIS_FIN;SEJOUR_MOD_SORTIE;OR_COL;OR_ID;NUM_OR";
            /// <summary>
            /// The supplementary headers in this class all open with TRANSACTION through
            /// NUM_FIN_MSG, then N(LIGNE) and TYPE_ENR, and all close with OR_COL;OR_ID;NUM_OR. The
            /// respiratory ones differ in between: Lac has no PAYS_ORIGINE and puts
            /// SEJOUR_MOD_RECRUTEMENT after ANNEEMOIS_ADM, while Rihn has RIHN_MOD_RECRUTEMENT near
            /// the front and no RIHN_ETB_ID.
            /// </summary>
            public static string EnteteRapportFsLacDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;AGE_GEST;PREVALVAC_RESPIR;PREVALVAC_RESPIR_DATE;"
                    + "COVIDTEST;COVIDTEST_POS_DATE;GRIPPETEST;GRIPPETEST_POS_DATE;PATIENT_SEXE;PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_POIDS;PATIENT_TAILLE;PATIENT_DEPT_RESID;"
                    + "PATIENT_PAYS_RESID;ADM_RESID_EHPAD;ADM_COVID_EHPAD;ANNEEMOIS_ADM;SEJOUR_MOD_RECRUTEMENT;TYPE_HOSP;RIHN_ETB_ID;COVID_MOD_ADMISSION;"
                    + "COVID_SYMPT_CLINIQUE;COVID_SYMPT_DATE_DEBUT;COVID_SYMPT_DATE_FIN;GRIPPE_SYMPT_CLINIQUE;GRIPPE_SYMPT_DATE_DEBUT;GRIPPE_SYMPT_DATE_FIN;"
                    + "COVID_TEST_RESULTAT;COVID_TEST_DATE_POS;COVID_TEST_DATE;COVID_TEST_TYPE;GRIPPE_TEST_TYPE;GRIPPE_TEST_RESULTAT;GRIPPE_TEST_DATE_POS;GRIPPE_TEST_DATE;"
                    + "GRIPPE_TEST_RESULTAT_TYPE;GRIPPE_TEST_RESULTAT_SOUS_TYPE;VARIANT_COVID;VARIANT_COVID_DATE;ANNEEMOIS_DEBUT_COVID_EH;ANNEEMOIS_FIN_COVID_EH;"
                    + "COVID_EH_GRAVITE;ANNEEMOIS_DEBUT_GRIPPE_EH;ANNEEMOIS_FIN_GRIPPE_EH;GRIPPE_EH_GRAVITE;COVID_VACCIN_RECU;COVID_VACCIN_NB_INJ;COVID_VACCIN_MARQUE;"
                    + "COVID_VACCIN_ANNEEMOIS_1ERE_INJ;COVID_VACCIN_ANNEEMOIS_DERN_INJ;GRIPPE_VACCIN_RECU;COVID_TRAIT_YORVIPIR;COVID_TRAIT_KALETRA;"
                    + "COVID_TRAIT_REMDESIVIR;COVID_TRAIT_OXYGENE_NCA;COVID_TRAIT_VENTIL_NON_INVAS;COVID_TRAIT_OXYGENE_NCA_HEURE;COVID_TRAIT_VENTIL_NON_INVAS_HEURE;"
                    + "COVID_TRAIT_OXYGENE_NCA_J;COVID_TRAIT_VENTIL_NON_INVAS_J;COVID_TRAIT_ECMO;COVID_TRAIT_ECMO_MIN;COVID_TRAIT_CORTICOIDES;COVID_TRAIT_CORTICOIDES_DOSE;"
                    + "GRIPPE_TRAIT_OSELTAMIVIR;GRIPPE_TRAIT_OXYGENE_NCA;GRIPPE_TRAIT_VENTIL_NON_INVAS;GRIPPE_TRAIT_OXYGENE_NCA_HEURE;GRIPPE_TRAIT_VENTIL_NON_INVAS_HEURE;"
                    + "GRIPPE_TRAIT_OXYGENE_NCA_J;GRIPPE_TRAIT_VENTIL_NON_INVAS_J;GRIPPE_TRAIT_ECMO;GRIPPE_TRAIT_ECMO_MIN;CREA;ASAT;ALAT;DEBUT_INSUF_RESPIR_AIGUE;"
                    + "FIN_INSUF_RESPIR_AIGUE;XRAY_PULMONARY;CT_PULMONARY;CORONARY;PEDIA_HEREDIT_MALADIE_RARE;ASTHMA;BPCO;CHRONIC_NERV_DISEASE;ATCD_COR;"
                    + "ATCD_RENAL;ATCD_HEPATIC;DIABETES;CANCER_ANTE;LIMITATION_THERAPEUTIQUE;SEJOUR_ANNEEMOIS_DEBUT;SEJOUR_ANNEEMOIS_FIN;SEJOUR_MOD_SORTIE;OR_COL;OR_ID;NUM_OR";
            /// <summary>
            /// Ppco, Smur and Usmp each keep their own full literal, broken into fragments at
            /// different points, so a column change meant for more than one kind has to be repeated
            /// in each string; comparing the joined strings, not the fragments, shows whether they
            /// still line up.
            /// </summary>
            public static string EnteteRapportFsPpcoDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;AGE_GEST;PAYS_ORIGINE;PREVALVAC_RESPIR;PREVALVAC_RESPIR_DATE;"
                    + "COVIDTEST;COVIDTEST_POS_DATE;GRIPPETEST;GRIPPETEST_POS_DATE;PATIENT_SEXE;PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_POIDS;PATIENT_TAILLE;PATIENT_DEPT_RESID;"
                    + "PATIENT_PAYS_RESID;ADM_RESID_EHPAD;ADM_COVID_EHPAD;ANNEEMOIS_ADM;SEJOUR_MOD_RECRUTEMENT;TYPE_HOSP;RIHN_ETB_ID;COVID_MOD_ADMISSION;COVID_SYMPT_CLINIQUE;"
                    + "COVID_SYMPT_DATE_DEBUT;COVID_SYMPT_DATE_FIN;GRIPPE_SYMPT_CLINIQUE;GRIPPE_SYMPT_DATE_DEBUT;GRIPPE_SYMPT_DATE_FIN;COVID_TEST_RESULTAT;COVID_TEST_DATE_POS;COVID_TEST_DATE;"
                    + "COVID_TEST_TYPE;GRIPPE_TEST_TYPE;GRIPPE_TEST_RESULTAT;GRIPPE_TEST_DATE_POS;GRIPPE_TEST_DATE;GRIPPE_TEST_RESULTAT_TYPE;GRIPPE_TEST_RESULTAT_SOUS_TYPE;VARIANT_COVID;"
                    + "VARIANT_COVID_DATE;ANNEEMOIS_DEBUT_COVID_EH;ANNEEMOIS_FIN_COVID_EH;COVID_EH_GRAVITE;ANNEEMOIS_DEBUT_GRIPPE_EH;ANNEEMOIS_FIN_GRIPPE_EH;GRIPPE_EH_GRAVITE;"
                    + "COVID_VACCIN_RECU;COVID_VACCIN_NB_INJ;COVID_VACCIN_MARQUE;COVID_VACCIN_ANNEEMOIS_1ERE_INJ;COVID_VACCIN_ANNEEMOIS_DERN_INJ;GRIPPE_VACCIN_RECU;COVID_TRAIT_YORVIPIR;"
                    + "COVID_TRAIT_KALETRA;COVID_TRAIT_REMDESIVIR;COVID_TRAIT_OXYGENE_NCA;COVID_TRAIT_VENTIL_NON_INVAS;COVID_TRAIT_OXYGENE_NCA_HEURE;COVID_TRAIT_VENTIL_NON_INVAS_HEURE;"
                    + "COVID_TRAIT_OXYGENE_NCA_J;COVID_TRAIT_VENTIL_NON_INVAS_J;COVID_TRAIT_ECMO;COVID_TRAIT_ECMO_MIN;COVID_TRAIT_CORTICOIDES;COVID_TRAIT_CORTICOIDES_DOSE;"
                    + "GRIPPE_TRAIT_OSELTAMIVIR;GRIPPE_TRAIT_OXYGENE_NCA;GRIPPE_TRAIT_VENTIL_NON_INVAS;GRIPPE_TRAIT_OXYGENE_NCA_HEURE;GRIPPE_TRAIT_VENTIL_NON_INVAS_HEURE;"
                    + "GRIPPE_TRAIT_OXYGENE_NCA_J;GRIPPE_TRAIT_VENTIL_NON_INVAS_J;GRIPPE_TRAIT_ECMO;GRIPPE_TRAIT_ECMO_MIN;CREA;ASAT;ALAT;DEBUT_INSUF_RESPIR_AIGUE;FIN_INSUF_RESPIR_AIGUE;"
                    + "XRAY_PULMONARY;CT_PULMONARY;CORONARY;PEDIA_HEREDIT_MALADIE_RARE;ASTHMA;BPCO;CHRONIC_NERV_DISEASE;ATCD_COR;ATCD_RENAL;ATCD_HEPATIC;DIABETES;CANCER_ANTE;"
                    + "LIMITATION_THERAPEUTIQUE;SEJOUR_ANNEEMOIS_DEBUT;SEJOUR_ANNEEMOIS_FIN;SEJOUR_MOD_SORTIE;OR_COL;OR_ID;NUM_OR";
            public static string EnteteRapportFsSmurDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;AGE_GEST;PAYS_ORIGINE;PREVALVAC_RESPIR;PREVALVAC_RESPIR_DATE;"
                    + "COVIDTEST;COVIDTEST_POS_DATE;GRIPPETEST;GRIPPETEST_POS_DATE;PATIENT_SEXE;PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_POIDS;PATIENT_TAILLE;PATIENT_DEPT_RESID;"
                    + "PATIENT_PAYS_RESID;ADM_RESID_EHPAD;ADM_COVID_EHPAD;ANNEEMOIS_ADM;SEJOUR_MOD_RECRUTEMENT;TYPE_HOSP;RIHN_ETB_ID;COVID_MOD_ADMISSION;COVID_SYMPT_CLINIQUE;"
                    + "COVID_SYMPT_DATE_DEBUT;COVID_SYMPT_DATE_FIN;GRIPPE_SYMPT_CLINIQUE;GRIPPE_SYMPT_DATE_DEBUT;GRIPPE_SYMPT_DATE_FIN;COVID_TEST_RESULTAT;COVID_TEST_DATE_POS;COVID_TEST_DATE;"
                    + "COVID_TEST_TYPE;GRIPPE_TEST_TYPE;GRIPPE_TEST_RESULTAT;GRIPPE_TEST_DATE_POS;GRIPPE_TEST_DATE;GRIPPE_TEST_RESULTAT_TYPE;GRIPPE_TEST_RESULTAT_SOUS_TYPE;VARIANT_COVID;"
                    + "VARIANT_COVID_DATE;ANNEEMOIS_DEBUT_COVID_EH;ANNEEMOIS_FIN_COVID_EH;COVID_EH_GRAVITE;ANNEEMOIS_DEBUT_GRIPPE_EH;ANNEEMOIS_FIN_GRIPPE_EH;GRIPPE_EH_GRAVITE;"
                    + "COVID_VACCIN_RECU;COVID_VACCIN_NB_INJ;COVID_VACCIN_MARQUE;COVID_VACCIN_ANNEEMOIS_1ERE_INJ;COVID_VACCIN_ANNEEMOIS_DERN_INJ;GRIPPE_VACCIN_RECU;COVID_TRAIT_YORVIPIR;"
                    + "COVID_TRAIT_KALETRA;COVID_TRAIT_REMDESIVIR;COVID_TRAIT_OXYGENE_NCA;COVID_TRAIT_VENTIL_NON_INVAS;COVID_TRAIT_OXYGENE_NCA_HEURE;COVID_TRAIT_VENTIL_NON_INVAS_HEURE;"
                    + "COVID_TRAIT_OXYGENE_NCA_J;COVID_TRAIT_VENTIL_NON_INVAS_J;COVID_TRAIT_ECMO;COVID_TRAIT_ECMO_MIN;COVID_TRAIT_CORTICOIDES;COVID_TRAIT_CORTICOIDES_DOSE;GRIPPE_TRAIT_OSELTAMIVIR;"
                    + "GRIPPE_TRAIT_OXYGENE_NCA;GRIPPE_TRAIT_VENTIL_NON_INVAS;GRIPPE_TRAIT_OXYGENE_NCA_HEURE;GRIPPE_TRAIT_VENTIL_NON_INVAS_HEURE;GRIPPE_TRAIT_OXYGENE_NCA_J;"
                    + "GRIPPE_TRAIT_VENTIL_NON_INVAS_J;GRIPPE_TRAIT_ECMO;GRIPPE_TRAIT_ECMO_MIN;CREA;ASAT;ALAT;DEBUT_INSUF_RESPIR_AIGUE;FIN_INSUF_RESPIR_AIGUE;XRAY_PULMONARY;CT_PULMONARY;"
                    + "CORONARY;PEDIA_HEREDIT_MALADIE_RARE;ASTHMA;BPCO;CHRONIC_NERV_DISEASE;ATCD_COR;ATCD_RENAL;ATCD_HEPATIC;DIABETES;CANCER_ANTE;LIMITATION_THERAPEUTIQUE;SEJOUR_ANNEEMOIS_DEBUT;"
                    + "SEJOUR_ANNEEMOIS_FIN;SEJOUR_MOD_SORTIE;OR_COL;OR_ID;NUM_OR";
            public static string EnteteRapportFsUsmpDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;AGE_GEST;PAYS_ORIGINE;PREVALVAC_RESPIR;PREVALVAC_RESPIR_DATE;"
                    + "COVIDTEST;COVIDTEST_POS_DATE;GRIPPETEST;GRIPPETEST_POS_DATE;PATIENT_SEXE;PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_POIDS;PATIENT_TAILLE;PATIENT_DEPT_RESID;"
                    + "PATIENT_PAYS_RESID;ADM_RESID_EHPAD;ADM_COVID_EHPAD;ANNEEMOIS_ADM;SEJOUR_MOD_RECRUTEMENT;TYPE_HOSP;RIHN_ETB_ID;COVID_MOD_ADMISSION;COVID_SYMPT_CLINIQUE;"
                    + "COVID_SYMPT_DATE_DEBUT;COVID_SYMPT_DATE_FIN;GRIPPE_SYMPT_CLINIQUE;GRIPPE_SYMPT_DATE_DEBUT;GRIPPE_SYMPT_DATE_FIN;COVID_TEST_RESULTAT;COVID_TEST_DATE_POS;COVID_TEST_DATE;"
                    + "COVID_TEST_TYPE;GRIPPE_TEST_TYPE;GRIPPE_TEST_RESULTAT;GRIPPE_TEST_DATE_POS;GRIPPE_TEST_DATE;GRIPPE_TEST_RESULTAT_TYPE;GRIPPE_TEST_RESULTAT_SOUS_TYPE;VARIANT_COVID;"
                    + "VARIANT_COVID_DATE;ANNEEMOIS_DEBUT_COVID_EH;ANNEEMOIS_FIN_COVID_EH;COVID_EH_GRAVITE;ANNEEMOIS_DEBUT_GRIPPE_EH;ANNEEMOIS_FIN_GRIPPE_EH;GRIPPE_EH_GRAVITE;COVID_VACCIN_RECU;"
                    + "COVID_VACCIN_NB_INJ;COVID_VACCIN_MARQUE;COVID_VACCIN_ANNEEMOIS_1ERE_INJ;COVID_VACCIN_ANNEEMOIS_DERN_INJ;GRIPPE_VACCIN_RECU;COVID_TRAIT_YORVIPIR;COVID_TRAIT_KALETRA;"
                    + "COVID_TRAIT_REMDESIVIR;COVID_TRAIT_OXYGENE_NCA;COVID_TRAIT_VENTIL_NON_INVAS;COVID_TRAIT_OXYGENE_NCA_HEURE;COVID_TRAIT_VENTIL_NON_INVAS_HEURE;COVID_TRAIT_OXYGENE_NCA_J;"
                    + "COVID_TRAIT_VENTIL_NON_INVAS_J;COVID_TRAIT_ECMO;COVID_TRAIT_ECMO_MIN;COVID_TRAIT_CORTICOIDES;COVID_TRAIT_CORTICOIDES_DOSE;GRIPPE_TRAIT_OSELTAMIVIR;"
                    + "GRIPPE_TRAIT_OXYGENE_NCA;GRIPPE_TRAIT_VENTIL_NON_INVAS;GRIPPE_TRAIT_OXYGENE_NCA_HEURE;GRIPPE_TRAIT_VENTIL_NON_INVAS_HEURE;GRIPPE_TRAIT_OXYGENE_NCA_J;"
                    + "GRIPPE_TRAIT_VENTIL_NON_INVAS_J;GRIPPE_TRAIT_ECMO;GRIPPE_TRAIT_ECMO_MIN;CREA;ASAT;ALAT;DEBUT_INSUF_RESPIR_AIGUE;FIN_INSUF_RESPIR_AIGUE;XRAY_PULMONARY;CT_PULMONARY;"
                    + "CORONARY;PEDIA_HEREDIT_MALADIE_RARE;ASTHMA;BPCO;CHRONIC_NERV_DISEASE;ATCD_COR;ATCD_RENAL;ATCD_HEPATIC;DIABETES;CANCER_ANTE;LIMITATION_THERAPEUTIQUE;SEJOUR_ANNEEMOIS_DEBUT;"
                    + "SEJOUR_ANNEEMOIS_FIN;SEJOUR_MOD_SORTIE;OR_COL;OR_ID;NUM_OR";
            /// <summary>
            /// Splitting the PCR header on ';' gives 29 columns: the 9 opening ones through
            /// N(LIGNE), 17 test and patient columns from TYPE_ENR to PATIENT_DEPT_RESID, then the
            /// 3 OR columns.
            /// </summary>
            public static string EnteteRapportFsPcrDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;N(LIGNE);"
                    + "TYPE_ENR;TEST_ORG;TEST_TYPE;TEST_SOUS_TYPE;TEST_DATE;INCIT_COV;INCIT_ADM;DATE_PRELEV;FINESS_A;SEXE;FINESS_EJ;"
                    + "INSEE_RESID;ANNEE_NAISSANCE;MOIS_NAISSANCE;CPAM_NUM;CLE_NIR;PATIENT_DEPT_RESID;OR_COL;OR_ID;NUM_OR";
            /// <summary>
            /// Splitting the vaccine header on ';' gives 16 columns: the 9 opening ones through
            /// N(LIGNE), then TYPE_ENR, NIR, INSEE_LIEU_RESID and VAX_GRIPPE_PROD, then the 3 OR
            /// columns.
            /// </summary>
            public static string EnteteRapportFsVaccinDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;NIR;INSEE_LIEU_RESID;VAX_GRIPPE_PROD;OR_COL;OR_ID;NUM_OR";
            /// <summary>
            /// MonkeyPox keeps the opening patient columns of the respiratory headers but drops
            /// their clinical block, which is replaced by TEST_ columns, MODE_RETRAIT_ETB and
            /// FINESS_SI ahead of the OR columns.
            /// </summary>
            public static string EnteteRapportFsMonkeyPoxDetail =
                    "TRANSACTION;ORIGINE;DATE_REELLE;REFERENCE1;REFERENCE2;ANNEE_MOIS_MSG;NUM_DEBUT_MSG;NUM_FIN_MSG;"
                    + "N(LIGNE);TYPE_ENR;FINESS_EJ;AGE_GEST;PAYS_ORIGINE;ADM_RESID_EHPAD;ADM_COVID_EHPAD;PATIENT_SEXE;"
                    + "PATIENT_ANNEEMOIS_NAISSANCE;PATIENT_DEPT_RESID;PATIENT_PAYS_RESID;TYPE_HOSP;TEST_MONKEYPOX;TEST_POS_DATE;"
                    + "TEST_DATE_PRELEV;TEST_TYPE;TEST_RESULTAT;MODE_RETRAIT_ETB;FINESS_SI;OR_COL;OR_ID;NUM_OR";

            /// <summary>
            /// The aggregated detail header has 4 columns, TRANSACTION, ORIGINE, ERR_CODE and
            /// ERR_DESC, and is one field for every family, whereas the detail headers are one per
            /// family.
            /// </summary>
            public static string EnteteRapportAgregDetail = "TRANSACTION;ORIGINE;ERR_CODE;ERR_DESC";

            //------------------------------------------------------------------------------------
            // Pour établir un lien entre le détail et leApp. appelante
            //--------
            public enum ProcessType
            {
                /// <summary>
                /// Members have no explicit values, so they are numbered from 0 in order: Sejours
                /// is 0, FichSupOqn 6, All 7 and EditerRssFichierUnique 13. Inserting or reordering
                /// a member shifts every later number, which changes any value stored or sent as an
                /// integer; ToString and Enum.Parse work by name instead.
                /// </summary>
                Sejours,
                FichSup,
                Rsface,
                RsfOqn,
                SejoursLamda,
                RsfaceLamda,
                FichSupOqn,
                // Commandes de traitement envoyées au serveur
                All,
                CalculGroup2C,
                CalculExhRea,
                EditerRsfOqn,
                EditerRoo,
                AnonymiserHospi,
                EditerRssFichierUnique
            }
            // Types de fichiers supplémentaires (clés des comptages des rapports) et fichiers résultats
            public static class Fichsup
            {
                /// <summary>
                /// These are const, so every assembly that uses them gets the value copied in at
                /// compile time; changing one means rebuilding those assemblies, unlike the static
                /// fields elsewhere in this class, which are read at run time.
                /// </summary>
                public const string FICHIER_RAPPORT_RESULTAT = "CTLRES";
                public const string TYPE_FICHSUP_RIHN = "RIHN";
                public const string TYPE_FICHSUP_RIHN_ENDO = "MONO";
                public const string TYPE_FICHSUP_PPCO = "PPCO";
                public const string TYPE_FICHSUP_PCR = "PCR";
                public const string TYPE_FICHSUP_VACCIN = "VACCIN";
                public const string TYPE_FICHSUP_MONKEY_POX = "MONKEYPOX";
            }
            // Formats des rapports globaux
            public static class TypeFichier
            {
                /// <summary>
                /// The values are capitalised words, not file extensions; == and string.Equals
                /// compare ordinally and case-sensitively by default, so json or .json does not
                /// equal JSON.
                /// </summary>
                public const string JSON = "Json";
                public const string XML = "Xml";
                public const string CSV = "Csv";
            }
            public static class TypeFichierRapport
            {
                public const string Global = "Rapport";
            }

            // Les codes des process
            public static string CodeTypeProcessSejour = "QUAL_PROCESS_SEJ";
            /// <summary>
            /// The main data kinds use upper-case QUAL_PROCESS_ codes with LAMDA and DIA suffixes
            /// for the variants, while the supplementary codes below are short lower-case
            /// identifiers.
            /// </summary>
            public static string CodeTypeProcessSejourLamda = "QUAL_PROCESS_SEJ_LAMDA";
            public static string CodeTypeProcessRsfAce = "QUAL_PROCESS_RSFACE";
            public static string CodeTypeProcessRsfAceLamda = "QUAL_PROCESS_RSFACE_LAMDA";
            public static string CodeTypeProcessRsfOqn = "QUAL_PROCESS_RSF_OQN";
            public static string CodeTypeProcessRsfOqnDia = "QUAL_PROCESS_RSF_OQN_DIA";
            // FICHSUP: the idfichsup under which the FICHSUP control (FichSupMcoProcess) reads each type
            public static string CodeTypeProcessFsRihn = "rihn";
            /// <summary>
            /// No supplementary code is derived from its kind's name, so the pairing between a kind
            /// and its code exists only in these assignments, and it is lost if a line is renamed
            /// or reordered carelessly.
            /// </summary>
            public static string CodeTypeProcessFsLac = "minr";
            public static string CodeTypeProcessFsSmur = "minp";
            public static string CodeTypeProcessFsPpco = "mac";
            public static string CodeTypeProcessFsUsmp = "mat";
            public static string CodeTypeProcessFsPcr = "pcr";
            public static string CodeTypeProcessFsVaccin = "mir";
            public static string CodeTypeProcessFsMonkeyPox = "mnh";

            //------------------------------------------------------------------------------------
            // Chemins des endroits où on a le droit de mettre les sensus
            //--------
            public static string UrlpubTransmissionsSejours = "pub" + "\\" + "transmissions" + "\\" + "sejour";
            /// <summary>
            /// Relative paths are built from literal parts joined by backslashes, e.g. pub,
            /// transmissions and sejour give pub\transmissions\sejour. They have no leading
            /// separator, so they stay relative to whatever root they are joined with, and the
            /// backslashes make them Windows-style.
            /// </summary>
            public static string UrlpubTransmissionsRsfAce = "pub" + "\\" + "transmissions" + "\\" + "rsfAce";
            public static string UrlpubTransmissionsFichsup = "pub" + "\\" + "transmissions" + "\\" + "fichesup";
            public static string UrlpubTransmissionsSejoursLamda = "pub" + "\\" + "transmissions" + "\\" + "sejourLamda";
            public static string UrlpubTransmissionsRsfAceLamda = "pub" + "\\" + "transmissions" + "\\" + "rsfAceLamda";
            /// <summary>
            /// The All entries end in a * segment instead of a folder name, so they do not name a
            /// single folder; read as a plain path, they would point at a folder literally called
            /// *, a name Windows does not allow.
            /// </summary>
            public static string UrlpubTransmissionsAll = "pub" + "\\" + "transmissions" + "\\" + "*";
            /// <summary>
            /// The private paths use prive and an upper-case MCO segment where the public ones use
            /// pub and lower-case names; Windows paths ignore case, but an ordinal comparison of
            /// these strings does not.
            /// </summary>
            public static string UrlprivTransmissionsRsfOqn = "prive" + "\\" + "transmissions" + "\\" + "MCO";
            public static string UrlprivTransmissionsFichsup = "prive" + "\\" + "transmissions" + "\\" + "fichesupOqn";
            public static string UrlprivTransmissionsAll = "prive" + "\\" + "transmissions" + "\\" + "*";

            //------------------------------------------------------------------------------------
            // Chemins des endroits où on a le droit de mettre les fichiers de traitement    
            //--------
            public static string UrlpubTraitementsSejours = "pub" + "\\" + "traitements" + "\\" + "sejour";
            /// <summary>
            /// The public processing paths follow the transmission layout with traitements as the
            /// middle segment, and exist only for sejour, rsfAce and fichesup, with no Lamda
            /// variants.
            /// </summary>
            public static string UrlpubTraitementsRsfAce = "pub" + "\\" + "traitements" + "\\" + "rsfAce";
            public static string UrlpubTraitementsFichsup = "pub" + "\\" + "traitements" + "\\" + "fichesup";
            public static string UrlprivTraitementsRsfOqn = "prive" + "\\" + "transmissions" + "\\" + "MCO";
            public static string UrlprivTraitementsFichsup = "prive" + "\\" + "transmissions" + "\\" + "fichesupOqn";
            // 
            public static string UrlpubValidations = "pub" + "\\" + "validations";
            /// <summary>
            /// The validation paths stop at the pub or prive level folder, with no segment for a
            /// data kind.
            /// </summary>
            public static string UrlprivValidations = "prive" + "\\" + "validations";
            public static string UrlApiGateWayReferentiel = "";

            //------------------------------------------------------------------------------------
            // Chemins des endroits où on a le droit de mettre les résultats
            //--------
            public static string UrlpubResultats = "pub" + "\\" + "resultats" + "\\" + "*";
            /// <summary>
            /// The private results path adds an mco segment before its * that the public one does
            /// not have, so the two differ in depth: pub\resultats\* against prive\resultats\mco\*.
            /// </summary>
            public static string UrlprivResultats = "prive" + "\\" + "resultats" + "\\" + "mco" + "\\" + "*";
        }
    }
}
