using System;
using System.IO;

namespace DruidesClient.Models
{
    /// <summary>
    /// Class contenant toutes les informations nécessaires pour le MCO
    /// </summary>
    public class McoInfos
    {
        /// <summary>
        /// Class regroupant toutes les constantes et variables utilisées pour les couples séjours
        /// </summary>
        public static class Sejours
        {
            // Type d'établissement pour y charger le PMSI
            public static bool HospPmsi { get; set; }

            // Option de médecin choisie
            public static OptionMed optionMed { get; set; }

            // Nb FCMAISNAVEC pour l'option RUM
            public static long NbFichcompMaisNais { get; set; }

            // Nom des fichiers de RSS
            public static string FichierRss { get; set; }

            // Nom des fichiers de RSS encodés en ANSI
            public static string FichierRssAnsi
            {
                // The path is rebuilt on every read, so it follows any later change to
                // RepTravailFiness. Path.Combine adds the directory separator itself, and if
                // NomRssAnsi were a rooted path it would be returned alone, ignoring the working
                // directory.
                get
                {
                    // This is the same constant that RsfOqn.FichierRssAnsi uses, so both classes
                    // name one and the same file on disk. Writing one overwrites the other.
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRssAnsi);
                }
            }

            // Nom des fichiers d'UM
            public static string FichierUm { get; set; }

            // Nom des fichiers d'UM encodés en ANSI
            public static string FichierUmAnsi
            {
                get
                {
                    // This file is shared with RsfOqn.FichierUmAnsi, because both are built from
                    // NomUmAnsi.
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomUmAnsi);
                }
            }

            // Nom des fichiers d'Anonymisation des séjours
            public static string FichierAnoHosp { get; set; }

            // Nom des fichiers d'Anonymisation des séjours encodés en ANSI
            public static string FichierAnoHospAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomAnohospAnsi);
                }
            }

            // Nom du fichier des établissements concernés par pmsi
            public static string FichierHospPmsi { get; set; }

            // Nom du fichier des établissements concernés par pmsi, encodé en ANSI
            public static string FichierHospPmsiAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomHospPmsiAnsi);
                }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP
            public static string FichierRegroupSejour
            {
                get
                {
                    // This is plain concatenation, not Path.Combine. It only gives a valid path if
                    // RepTravailFiness ends with a separator or NomRegroupSejour starts with one.
                    // Every other "+" path in this class depends on that same rule.
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejour;
                }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP encodé en GZip
            public static string FichierRegroupSejourGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejourGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP + module DATEXP
            public static string FichierRegroupSejourDatexp
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejourDatexp;
                }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP encodé en GZip + module DATEXP
            public static string FichierRegroupSejourDatexpGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejourDatexpGZip;
                }
            }

            // Nom du fichier d'origine séjours en fichier Zip
            public static string FichierOrigineSejourZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineSejourZip;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogSejour
            {
                get
                {
                    // The log paths follow the same concatenation rule, here applied to
                    // RepLogFiness.
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogSejour;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogSejourCrGlobaux
            {
                get
                {
                    // This nests under RepResultLogSejour, so moving that folder also moves the
                    // global reports built from it.
                    return RepResultLogSejour + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogSejourCrDetail
            {
                get
                {
                    return RepResultLogSejour + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des FCs après la validation de Générique++ encodé en GZip
            public static string FichierResultLogSejourGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogSejourGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterSejour
            {
                get
                {
                    // The counter file sits inside the stay log folder, whereas the GZip log just
                    // above sits at the root of RepLogFiness.
                    return RepResultLogSejour + Cst.MCO.NomResultCounterSejour;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourGlobal
            {
                get
                {
                    return RepResultLogSejourCrGlobaux + Cst.MCO.NomRapportSejourGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourGlobalJson
            {
                get
                {
                    return RepResultLogSejourCrGlobaux + Cst.MCO.NomRapportSejourGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourGlobalXml
            {
                get
                {
                    return RepResultLogSejourCrGlobaux + Cst.MCO.NomRapportSejourGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourGlobalCsv
            {
                get
                {
                    return RepResultLogSejourCrGlobaux + Cst.MCO.NomRapportSejourGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportSejourDetailCsv
            {
                get
                {
                    return RepResultLogSejourCrDetail + Cst.MCO.NomRapportSejourDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportSejourAgregDetailCsv
            {
                get
                {
                    return RepResultLogSejourCrDetail + Cst.MCO.NomRapportSejourAgregDetailCsv;
                }
            }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers complémentaires
            /// </summary>
            public static class Fichcomp
            {
                // Nom des fichiers complémentaires MED
                public static string FichierMed { get; set; }

                // Nom des fichiers complémentaires MED encodés en ANSI
                public static string FichierMedAnsi
                {
                    get
                    {
                        // This ANSI name is the same one used by RsfOqn.Fichcomp.FichierMedAnsi,
                        // so both refer to one file.
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMedAnsi);
                    }
                }

                // Nom des fichiers complémentaires MEDAPAC
                public static string FichierMedapac { get; set; }

                // Nom des fichiers complémentaires MEDAPAC encodés en ANSI
                public static string FichierMedapacAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMedapacAnsi);
                    }
                }

                // Nom des fichiers complémentaires DMI
                public static string FichierDmi { get; set; }

                // Nom des fichiers complémentaires DMI encodés en ANSI
                public static string FichierDmiAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcDmiAnsi);
                    }
                }

                // Nom des fichiers complémentaires PO
                public static string FichierPo { get; set; }

                // Nom des fichiers complémentaires PO encodés en ANSI
                public static string FichierPoAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcPoAnsi);
                    }
                }

                // Nom des fichiers complémentaires PIE
                public static string FichierPie { get; set; }

                // Nom des fichiers complémentaires PIE encodés en ANSI
                public static string FichierPieAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcPieAnsi);
                    }
                }

                // Nom des fichiers complémentaires DIP
                public static string FichierDip { get; set; }

                // Nom des fichiers complémentaires DIP encodés en ANSI
                public static string FichierDipAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcDipAnsi);
                    }
                }

                // Nom des fichiers complémentaires NAISSANCEMERE
                public static string FichierMaisNaiss { get; set; }

                // Nom des fichiers complémentaires NAISSANCEMERE encodés en ANSI
                public static string FichierMaisNaissAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMaisNaissAnsi);
                    }
                }

                // Nom des fichiers complémentaires MEDACAN
                public static string FichierMedacan { get; set; }

                // Nom des fichiers complémentaires MEDACAN encodés en ANSI
                public static string FichierMedacanAnsi
                {
                    get
                    {
                        // This file is shared with RsfOqn.Fichcomp.FichierMedacanAnsi through
                        // NomFcMedacanAnsi.
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMedacanAnsi);
                    }
                }

                // Nom des fichiers complémentaires TRANSP
                public static string FichierTransp { get; set; }

                // Nom des fichiers complémentaires TRANSP encodés en ANSI
                public static string FichierTranspAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcTranspAnsi);
                    }
                }
            }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers datexp
            /// </summary>
            public static class Datexp
            {
                // Nom du fichier cartographie T2A remplie au niveau du Patient
                public static string FichierCarTCellsPatient{ get; set; }

                // Nom du fichier cartographie T2A remplie au niveau du patient en ANSI
                public static string FichierCarTCellsPatientAnsi
                {
                    get
                    {
                        // This file is shared with RsfOqn.Datexp.FichierCarTCellsPatientAnsi,
                        // since both use the same constant.
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomCarTCellsPatientAnsi);
                    }
                }

                // Nom du fichier cartographie T2A remplie au niveau du séjour suivi
                public static string FichierCarTCellsSuivi { get; set; }

                // Nom du fichier cartographie T2A remplie au niveau du séjour suivi en ANSI
                public static string FichierCarTCellsSuiviAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomCarTCellsSuiviAnsi);
                    }
                }

                // Nom du fichier datexp des MEDCANCERS
                public static string FichierMedCancer { get; set; }

                // Nom du fichier datexp des MEDCANCERS en ANSI
                public static string FichierMedCancerAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomMedCancersAnsi);
                    }
                }

                // Nom du fichier datexp de l'IMMUNOTHERAPIE CAR T-CELL
                public static string FichierImmuno{ get; set; }

                // Nom du fichier datexp de l'IMMUNOTHERAPIE CAR T-CELL en ANSI
                public static string FichierImmunoAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomImmuno);
                    }
                }


                // Nom du fichier datexp des DM d'une durée supérieure au tarif intercurrences
                public static string FichierDmIntraGhs { get; set; }

                // Nom du fichier datexp des DM d'une durée supérieure au tarif intercurrences en ANSI
                public static string FichierDmIntraGhsAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomDmIntraGhsAnsi);
                    }
                }
            }
        }

        /// <summary>
        /// Paths for the RSF ACE files. They are all derived from the working and log directories
        /// at the moment they are read.
        /// </summary>
        public static class RsfAce
        {
            // Nom des fichiers de RSF Ace
            public static string FichierRsfAce { get; set; }

            // Nom des fichiers de RSF ACE encodés en ANSI
            public static string FichierRsfAceAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRsfAceAnsi);
                }
            }

            // Nom du fichier résultat de la concatenation des RSF ACE
            public static string FichierRegroupRsfAce
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfAce;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF ACE encodé en GZip
            public static string FichierRegroupRsfAceGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfAceGZip;
                }
            }

            // Nom du fichier d'origine RSF ACE en fichier Zip
            public static string FichierOrigineRsfAceZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineRsfAceZip;
                }
            }

            // Nom du rep d'entrée des logs
            public static string RepResultLogRsfAce
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogRsfAce;
                }
            }

            // Nom du répertoire des résultats des logs CR GLOBAUX
            public static string RepResultLogRsfAceCrGlobaux
            {
                get
                {
                    return RepResultLogRsfAce + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats des logs CR DETAILS
            public static string RepResultLogRsfAceCrDetail
            {
                get
                {
                    return RepResultLogRsfAce + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des RSF ACE après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRsfAceGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogRsfAceGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterRsfAce
            {
                get
                {
                    // Like the stay counter, this one sits inside its own log folder rather than
                    // at the root of RepLogFiness.
                    return RepResultLogRsfAce + Cst.MCO.NomResultCounterRsfAce;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceGlobal
            {
                get
                {
                    return RepResultLogRsfAceCrGlobaux + Cst.MCO.NomRapportRsfAceGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceGlobalJson
            {
                get
                {
                    return RepResultLogRsfAceCrGlobaux + Cst.MCO.NomRapportRsfAceGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF_ACe (tous RUM_BASE)
            public static string FichierRapportRsfAceGlobalXml
            {
                get
                {
                    return RepResultLogRsfAceCrGlobaux + Cst.MCO.NomRapportRsfAceGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF_ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceGlobalCsv
            {
                get
                {
                    return RepResultLogRsfAceCrGlobaux + Cst.MCO.NomRapportRsfAceGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportRsfAceDetailCsv
            {
                get
                {
                    return RepResultLogRsfAceCrDetail + Cst.MCO.NomRapportRsfAceDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportRsfAceAgregDetailCsv
            {
                get
                {
                    return RepResultLogRsfAceCrDetail + Cst.MCO.NomRapportRsfAceAgregDetailCsv;
                }
            }
        }

        /// <summary>
        /// Class regroupant toutes les constantes et variables utilisées pour les fichiers supplémentaires Obstétriques FIDESS RIHN etc...
        /// </summary>
        public static class Fichsup
        {
            // Nom des fichiers RIHN PRODUCTEUR
            public static string FichierRihnProducteur { get; set; }

            // Nom des fichiers RIHN PRODUCTEUR encodés en ANSI
            public static string FichierRihnProducteurAnsi
            {
                get
                {
                    // This is the same constant as FichsupOqn.FichierRihnProducteurAnsi, so both
                    // classes share this file.
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRihnProducteurAnsi);
                }
            }

            // Nom des fichiers RIHN DEMANDEUR
            public static string FichierRihnDemandeur { get; set; }

            // Nom des fichiers RIHN DEMANDEUR encodés en ANSI
            public static string FichierRihnDemandeurAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRihnDemandeurAnsi);
                }
            }

            // Nom des fichiers LACTARIUM
            public static string FichierLactarium { get; set; }

            // Nom des fichiers LACTARIUM encodés en ANSI
            public static string FichierLactariumAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomLactariumAnsi);
                }
            }

            // Nom des fichiers PPCO
            public static string FichierPpco { get; set; }

            // Nom des fichiers PPCO encodés en ANSI
            public static string FichierPpcoAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomPpcoAnsi);
                }
            }

            // Nom des fichiers SMUR
            public static string FichierSmur { get; set; }

            // Nom des fichiers SMUR encodés en ANSI
            public static string FichierSmurAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomSmurAnsi);
                }
            }

            // Nom des fichiers USMP
            public static string FichierUsmp { get; set; }

            // Nom des fichiers USMP encodés en ANSI
            public static string FichierUsmpAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomUsmpAnsi);
                }
            }

            // Nom des fichiers PCR
            public static string FichierPcr { get; set; }

            // Nom des fichiers PCR encodés en ANSI
            public static string FichierPcrAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomPcrAnsi);
                }
            }

            // Nom des fichiers VACCIN
            public static string FichierVaccin { get; set; }

            // Nom des fichiers VACCIN encodés en ANSI
            public static string FichierVaccinAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomVaccinPcrAnsi);
                }
            }

            // Nom des fichiers MONKEYPOX
            public static string FichierMonkeyPox { get; set; }

            // Nom des fichiers MONKEYPOX encodés en ANSI
            public static string FichierMonkeyPoxAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomMonkeyPoxAnsi);
                }
            }

            // Nom du fichier résultat de la concatenation des RIHN
            public static string FichierRegroupRihn
            {
                get
                {
                    // Each supplementary type gets its own concatenated file, GZip file and log
                    // folder. The pattern repeats for LACTARIUM, PPCO, SMUR, USMP, PCR, VACCIN and
                    // MONKEYPOX.
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsRihn;
                }
            }

            // Nom du fichier résultat de la concatenation des LACTARIUM
            public static string FichierRegroupLac
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsLac;
                }
            }

            // Nom du fichier résultat de la concatenation des PPCO
            public static string FichierRegroupPpco
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsPpco;
                }
            }

            // Nom du fichier résultat de la concatenation des SMUR
            public static string FichierRegroupSmur
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsSmur;
                }
            }

            // Nom du fichier résultat de la concatenation des USMP
            public static string FichierRegroupUsmp
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsUsmp;
                }
            }

            // Nom du fichier résultat de la concatenation des PCR
            public static string FichierRegroupPcr
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsPcr;
                }
            }

            // Nom du fichier résultat de la concatenation des VACCIN
            public static string FichierRegroupVaccin
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsVaccin;
                }
            }

            // Nom du fichier résultat de la concatenation des MONKEYPOX
            public static string FichierRegroupMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsMonkeyPox;
                }
            }

            // Nom du fichier résultat de la concatenation des RIHN encodé en GZip
            public static string FichierRegroupRihnGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsRihnGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des LACTARIUM encodé en GZip
            public static string FichierRegroupLacGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsLacGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des PPCO encodé en GZip
            public static string FichierRegroupPpcoGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsPpcoGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des SMUR encodé en GZip
            public static string FichierRegroupSmurGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsSmurGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des USMP encodé en GZip
            public static string FichierRegroupUsmpGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsUsmpGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des PCR encodé en GZip
            public static string FichierRegroupPcrGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsPcrGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des VACCIN encodé en GZip
            public static string FichierRegroupVaccinGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsVaccinGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des MONKEYPOX encodé en GZip
            public static string FichierRegroupMonkeyPoxGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsMonkeyPoxGZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineRihnZip
            {
                get
                {
                    // This zip name is also used by FichsupOqn.FichierOrigineRihnZip, so the two
                    // flows share this archive path.
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsRihnZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineLacZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsLacZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOriginePpcoZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsPpcoZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineSmurZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsSmurZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineUsmpZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsUsmpZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOriginePcrZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsPcrZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineVaccinZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsVaccinZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineMonkeyPoxZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsMonkeyPoxZip;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogRihn
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsRihn;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogRihnCrGlobaux
            {
                get
                {
                    return RepResultLogRihn + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogRihnCrDetail
            {
                get
                {
                    return RepResultLogRihn + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogLac
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsLac;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogLacCrGlobaux
            {
                get
                {
                    return RepResultLogLac + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogLacCrDetail
            {
                get
                {
                    return RepResultLogLac + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogPpco
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsPpco;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogPpcoCrGlobaux
            {
                get
                {
                    return RepResultLogPpco + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogPpcoCrDetail
            {
                get
                {
                    return RepResultLogPpco + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogSmur
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsSmur;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogSmurCrGlobaux
            {
                get
                {
                    return RepResultLogSmur + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogSmurCrDetail
            {
                get
                {
                    return RepResultLogSmur + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogUsmp
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsUsmp;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogUsmpCrGlobaux
            {
                get
                {
                    return RepResultLogUsmp + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogUsmpCrDetail
            {
                get
                {
                    return RepResultLogUsmp + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogPcr
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsPcr;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogPcrCrGlobaux
            {
                get
                {
                    return RepResultLogPcr + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogPcrCrDetail
            {
                get
                {
                    return RepResultLogPcr + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogVaccin
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsVaccin;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogVaccinCrGlobaux
            {
                get
                {
                    return RepResultLogVaccin + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogVaccinCrDetail
            {
                get
                {
                    return RepResultLogVaccin + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsMonkeyPox;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogMonkeyPoxCrGlobaux
            {
                get
                {
                    return RepResultLogMonkeyPox + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogMonkeyPoxCrDetail
            {
                get
                {
                    return RepResultLogMonkeyPox + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des RIHN après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRihnGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsRihnGZip;
                }
            }

            // Nom du fichier résultat de la concenation des LACTARIUM après la validation de Générique++ encodé en GZip
            public static string FichierResultLogLacGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsLacGZip;
                }
            }

            // Nom du fichier résultat de la concenation des PPCO après la validation de Générique++ encodé en GZip
            public static string FichierResultLogPpcoGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsPpcoGZip;
                }
            }

            // Nom du fichier résultat de la concenation des SMUR après la validation de Générique++ encodé en GZip
            public static string FichierResultLogSmurGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsSmurGZip;
                }
            }

            // Nom du fichier résultat de la concenation des USMP après la validation de Générique++ encodé en GZip
            public static string FichierResultLogUsmpGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsUsmpGZip;
                }
            }

            // Nom du fichier résultat de la concenation des PCR après la validation de Générique++ encodé en GZip
            public static string FichierResultLogPcrGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsPcrGZip;
                }
            }

            // Nom du fichier résultat de la concenation des VACCIN après la validation de Générique++ encodé en GZip
            public static string FichierResultLogVaccinGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsVaccinGZip;
                }
            }

            // Nom du fichier résultat de la concenation des MONKEYPOX après la validation de Générique++ encodé en GZip
            public static string FichierResultLogMonkeyPoxGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsMonkeyPoxGZip;
                }
            }


            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterRihn
            {
                get
                {
                    // Unlike the Sejours counter, the counters here sit at the root of
                    // RepLogFiness and not inside the type's log folder.
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsRihn;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterLac
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsLac;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterPpco
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsPpco;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterSmur
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsSmur;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterUsmp
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsUsmp;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterPcr
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsPcr;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterVaccin
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsVaccin;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsMonkeyPox;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsRihnGlobal
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsRihnGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsRihnGlobalJson
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsRihnGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsRihnGlobalXml
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsRihnGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsRihnGlobalCsv
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsRihnGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsRihnDetailCsv
            {
                get
                {
                    return RepResultLogRihnCrDetail + Cst.MCO.NomRapportFsRihnDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsRihnAgregDetailCsv
            {
                get
                {
                    return RepResultLogRihnCrDetail + Cst.MCO.NomRapportFsRihnAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les LACTARIUM (tous RUM_BASE)
            public static string FichierRapportFsLacGlobal
            {
                get
                {
                    return RepResultLogLacCrGlobaux + Cst.MCO.NomRapportFsLacGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les LACTARIUM (tous RUM_BASE)
            public static string FichierRapportFsLacGlobalJson
            {
                get
                {
                    return RepResultLogLacCrGlobaux + Cst.MCO.NomRapportFsLacGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les LACTARIUM (tous RUM_BASE)
            public static string FichierRapportFsLacGlobalXml
            {
                get
                {
                    return RepResultLogLacCrGlobaux + Cst.MCO.NomRapportFsLacGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les LACTARIUM (tous RUM_BASE)
            public static string FichierRapportFsLacGlobalCsv
            {
                get
                {
                    return RepResultLogLacCrGlobaux + Cst.MCO.NomRapportFsLacGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsLacDetailCsv
            {
                get
                {
                    return RepResultLogLacCrDetail + Cst.MCO.NomRapportFsLacDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsLacAgregDetailCsv
            {
                get
                {
                    return RepResultLogLacCrDetail + Cst.MCO.NomRapportFsLacAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsPpcoGlobal
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsPpcoGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsPpcoGlobalJson
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsPpcoGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsPpcoGlobalXml
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsPpcoGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsPpcoGlobalCsv
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsPpcoGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsPpcoDetailCsv
            {
                get
                {
                    return RepResultLogPpcoCrDetail + Cst.MCO.NomRapportFsPpcoDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsPpcoAgregDetailCsv
            {
                get
                {
                    return RepResultLogPpcoCrDetail + Cst.MCO.NomRapportFsPpcoAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les SMUR (tous RUM_BASE)
            public static string FichierRapportFsSmurGlobal
            {
                get
                {
                    return RepResultLogSmurCrGlobaux + Cst.MCO.NomRapportFsSmurGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les SMUR (tous RUM_BASE)
            public static string FichierRapportFsSmurGlobalJson
            {
                get
                {
                    return RepResultLogSmurCrGlobaux + Cst.MCO.NomRapportFsSmurGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les SMUR (tous RUM_BASE)
            public static string FichierRapportFsSmurGlobalXml
            {
                get
                {
                    return RepResultLogSmurCrGlobaux + Cst.MCO.NomRapportFsSmurGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les SMUR (tous RUM_BASE)
            public static string FichierRapportFsSmurGlobalCsv
            {
                get
                {
                    return RepResultLogSmurCrGlobaux + Cst.MCO.NomRapportFsSmurGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsSmurDetailCsv
            {
                get
                {
                    return RepResultLogSmurCrDetail + Cst.MCO.NomRapportFsSmurDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsSmurAgregDetailCsv
            {
                get
                {
                    return RepResultLogSmurCrDetail + Cst.MCO.NomRapportFsSmurAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les USMP (tous RUM_BASE)
            public static string FichierRapportFsUsmpGlobal
            {
                get
                {
                    return RepResultLogUsmpCrGlobaux + Cst.MCO.NomRapportFsUsmpGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les USMP (tous RUM_BASE)
            public static string FichierRapportFsUsmpGlobalJson
            {
                get
                {
                    return RepResultLogUsmpCrGlobaux + Cst.MCO.NomRapportFsUsmpGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les USMP (tous RUM_BASE)
            public static string FichierRapportFsUsmpGlobalXml
            {
                get
                {
                    return RepResultLogUsmpCrGlobaux + Cst.MCO.NomRapportFsUsmpGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les USMP (tous RUM_BASE)
            public static string FichierRapportFsUsmpGlobalCsv
            {
                get
                {
                    return RepResultLogUsmpCrGlobaux + Cst.MCO.NomRapportFsUsmpGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsUsmpDetailCsv
            {
                get
                {
                    return RepResultLogUsmpCrDetail + Cst.MCO.NomRapportFsUsmpDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsUsmpAgregDetailCsv
            {
                get
                {
                    return RepResultLogUsmpCrDetail + Cst.MCO.NomRapportFsUsmpAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsPcrGlobal
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsPcrGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsPcrGlobalJson
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsPcrGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsPcrGlobalXml
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsPcrGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsPcrGlobalCsv
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsPcrGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsPcrDetailCsv
            {
                get
                {
                    return RepResultLogPcrCrDetail + Cst.MCO.NomRapportFsPcrDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsPcrAgregDetailCsv
            {
                get
                {
                    return RepResultLogPcrCrDetail + Cst.MCO.NomRapportFsPcrAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsVaccinGlobal
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsVaccinGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsVaccinGlobalJson
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsVaccinGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsVaccinGlobalXml
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsVaccinGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsVaccinGlobalCsv
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsVaccinGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsVaccinDetailCsv
            {
                get
                {
                    return RepResultLogVaccinCrDetail + Cst.MCO.NomRapportFsVaccinDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsVaccinAgregDetailCsv
            {
                get
                {
                    return RepResultLogVaccinCrDetail + Cst.MCO.NomRapportFsVaccinAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsMonkeyPoxGlobal
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsMonkeyPoxGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsMonkeyPoxGlobalJson
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsMonkeyPoxGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsMonkeyPoxGlobalXml
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsMonkeyPoxGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsMonkeyPoxGlobalCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsMonkeyPoxGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsMonkeyPoxDetailCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrDetail + Cst.MCO.NomRapportFsMonkeyPoxDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsMonkeyPoxAgregDetailCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrDetail + Cst.MCO.NomRapportFsMonkeyPoxAgregDetailCsv;
                }
            }

            // Booléen pour MàJ CB si le fichier RIHN PROD existe
            public static bool RihnProducteurSelected { get; set; }

            // Booléen pour MàJ CB si le fichier RIHN DEMAND existe
            public static bool RihnDemandeurSelected { get; set; }

            // Booléen pour MàJ CB si le fichier LACTARIUM existe
            public static bool LactariumSelected { get; set; }

            // Booléen pour MàJ CB si le fichier PPCO existe
            public static bool PpcoSelected { get; set; }

            // Booléen pour MàJ CB si le fichier SMUR existe
            public static bool SmurSelected { get; set; }

            // Booléen pour MàJ CB si le fichier USMP existe
            public static bool UsmpSelected { get; set; }

            // Booléen pour MàJ CB si le fichier TRANSPORT existe
            public static bool TransportSelected { get; set; }

            // Booléen pour MàJ CB si le fichier PCR existe
            public static bool PcrSelected { get; set; }

            // Booléen pour MàJ CB si le fichier VACCIN existe
            public static bool VaccinSelected { get; set; }

            // Booléen pour MàJ CB si le fichier MONKEYPOX existe
            public static bool MonkeyPoxSelected { get; set; }
        }

        /// <summary>
        /// Paths for the OQN RSF flow and for dialysis associations. The dialysis names embed
        /// FinessRsf, so it must be set before any of those names is read. The RSS and UM ANSI
        /// paths are the same files as in Sejours.
        /// </summary>
        public static class RsfOqn
        {
            // Nom des fichiers de RSS
            public static string FichierRss { get; set; }

            // Nom des fichiers de RSS encodés en ANSI
            public static string FichierRssAnsi
            {
                get
                {
                    // This is the same file as Sejours.FichierRssAnsi.
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRssAnsi);
                }
            }

            // Nom des fichiers d'UM
            public static string FichierUm { get; set; }

            // Nom des fichiers d'UM encodés en ANSI
            public static string FichierUmAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomUmAnsi);
                }
            }

            // Nom des fichiers de RSF
            public static string FichierRsf { get; set; }

            // Nom des fichiers de RSF encodés en ANSI
            public static string FichierRsfAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRsfOqnAnsi);
                }
            }

            // Nom des fichiers de RSf Dialyses encodés en ANSI
            public static string FichierRsfDialysesAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRsfOqnDialysesAnsi);
                }
            }

            // Finess des RSF d'une association de dialyse
            public static string FinessRsf { get; set; }

            // Répertoire de regroupement des RSF d'une association de dialyse
            public static string RepRegroupRsfDialyses
            {
                get
                {
                    // This folder name is also added under RepLogFiness by RepLogRsfDialyses and
                    // under RepResultLogRsf by RepRapportRsfOqnDialyses.
                    return DruidesInfos.RepTravailFiness + Cst.MCO.RepRsfOqnDialyses;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF
            public static string FichierRegroupRsf
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfOqn;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF DIALYSES
            public static string FichierRegroupRsfDialyses
            {
                get
                {
                    // The name is built as base + "_" + FinessRsf + "_" + suffix. FinessRsf is
                    // read at call time, so changing it between calls gives a different file. A
                    // null FinessRsf becomes an empty string, which leaves two adjacent
                    // underscores.
                    return RepRegroupRsfDialyses + Cst.MCO.NomRegroupRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRegroupRsfOqn;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF encodé en GZip
            public static string FichierRegroupRsfGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfOqnGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF DIALYSES encodé en GZip
            public static string FichierRegroupRsfDialysesGZip
            {
                get
                {
                    // This uses the same Finess-based pattern as FichierRegroupRsfDialyses, but
                    // with the GZip suffix.
                    return RepRegroupRsfDialyses + Cst.MCO.NomRegroupRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRegroupRsfOqnDialysesGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF + module DATEXP
            public static string FichierRegroupRsfDatexp
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfOqnDatexp;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF encodé en GZip + module DATEXP
            public static string FichierRegroupRsfDatexpGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfOqnDatexpGZip;
                }
            }

            // Nom du fichier d'origine RSF en fichier Zip
            public static string FichierOrigineRsfZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineRsfOqnZip;
                }
            }

            // Répertoire d'entrée des logs
            public static string RepResultLogRsf
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogRsfOqn;
                }
            }

            // Nom du répertoire des résultats des logs CR GLOBAUX
            public static string RepResultLogRsfCrGlobaux
            {
                get
                {
                    return RepResultLogRsf + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats des logs CR DETAILS
            public static string RepResultLogRsfCrDetail
            {
                get
                {
                    return RepResultLogRsf + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Répertoire d'entrée des logs pour les dialyses
            public static string RepResultLogRsfDialyses
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogRsfOqnDialyses;
                }
            }

            // Nom du répertoire des résultats des logs CR GLOBAUX pour les dialyses
            public static string RepResultLogRsfDialysesCrGlobaux
            {
                get
                {
                    return RepResultLogRsfDialyses + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats des logs CR DETAILS pour les dialyses
            public static string RepResultLogRsfDialysesCrDetail
            {
                get
                {
                    return RepResultLogRsfDialyses + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Répertoire d'entrée des logs pour les dialyses
            public static string RepLogRsfDialyses
            {
                get
                {
                    // This is the dialysis folder under the log directory. It is different from
                    // RepResultLogRsfDialyses, which uses its own constant.
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepRsfOqnDialyses;
                }
            }

            // Nom du fichier résultat de la concenation des RSF après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRsfGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogRsfOqnGZip;
                }
            }

            // Nom du fichier résultat de la concentation des RSF DIALYSES après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRsfDialysesGZip
            {
                get
                {
                    // The name depends on FinessRsf at call time, so the log file changes with the
                    // selected Finess.
                    return RepLogRsfDialyses + Cst.MCO.NomResultLogRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomResultLogRsfOqnDialysesGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterRsf
            {
                get
                {
                    return RepResultLogRsf + Cst.MCO.NomResultCounterRsfOqn;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++ pour les dialyses
            public static string FichierResultCounterRsfDialyses
            {
                get
                {
                    // Here FinessRsf is joined to the dialyses counter constant with no underscore
                    // added by the code.
                    return RepResultLogRsfDialyses + Cst.MCO.NomResultCounterRsfOqnBase + "_" + FinessRsf + Cst.MCO.NomResultCounterRsfOqnDialyses;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF (tous RUM_BASE)
            public static string FichierRapportRsfOqnGlobal
            {
                get
                {
                    return RepResultLogRsfCrGlobaux + Cst.MCO.NomRapportRsfOqnGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF (tous RUM_BASE)
            public static string FichierRapportRsfOqnGlobalJson
            {
                get
                {
                    return RepResultLogRsfCrGlobaux + Cst.MCO.NomRapportRsfOqnGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF (tous RUM_BASE)
            public static string FichierRapportRsfOqnGlobalXml
            {
                get
                {
                    return RepResultLogRsfCrGlobaux + Cst.MCO.NomRapportRsfOqnGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF (tous RUM_BASE)
            public static string FichierRapportRsfOqnGlobalCsv
            {
                get
                {
                    return RepResultLogRsfCrGlobaux + Cst.MCO.NomRapportRsfOqnGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportRsfOqnDetailCsv
            {
                get
                {
                    return RepResultLogRsfCrDetail + Cst.MCO.NomRapportRsfOqnDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportRsfOqnAgregDetailCsv
            {
                get
                {
                    return RepResultLogRsfCrDetail + Cst.MCO.NomRapportRsfOqnAgregDetailCsv;
                }
            }

            // répertoire des résultats de validation des RSF DIALYSES
            public static string RepRapportRsfOqnDialyses
            {
                get
                {
                    // The summary report folder for dialyses is placed inside the general RSF log
                    // folder, not inside the dialysis log folder.
                    return RepResultLogRsf + Cst.MCO.RepRsfOqnDialyses;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF DIALYSES (tous RUM_BASE)
            public static string FichierRapportRsfOqnDialysesSommaireGlobal
            {
                get
                {
                    return RepRapportRsfOqnDialyses + Cst.MCO.NomRapportRsfOqnGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF DIALYSES (tous RUM_BASE)
            public static string FichierRapportRsfOqnDialysesGlobal
            {
                get
                {
                    // Each dialysis report is named per Finess, so several Finess values in one
                    // association produce separate files in the same folder.
                    return RepResultLogRsfDialysesCrGlobaux + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnDialysesGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF DIALYSES (tous RUM_BASE)
            public static string FichierRapportRsfOqnDialysesGlobalJson
            {
                get
                {
                    return RepResultLogRsfDialysesCrGlobaux + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF DIALYSES (tous RUM_BASE)
            public static string FichierRapportRsfOqnDialysesGlobalXml
            {
                get
                {
                    return RepResultLogRsfDialysesCrGlobaux + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF DIALYSES (tous RUM_BASE)
            public static string FichierRapportRsfOqnDialysesGlobalCsv
            {
                get
                {
                    return RepResultLogRsfDialysesCrGlobaux + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé pour les DIALYSES
            public static string FichierRapportRsfOqnDialysesDetailCsv
            {
                get
                {
                    return RepResultLogRsfDialysesCrDetail + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE pour les DIALYSES
            public static string FichierRapportRsfOqnDialysesAgregDetailCsv
            {
                get
                {
                    return RepResultLogRsfDialysesCrDetail + Cst.MCO.NomRapportRsfOqnBase + "_" + FinessRsf + "_" + Cst.MCO.NomRapportRsfOqnAgregDetailCsv;
                }
            }

            // Variable pour savoir si l'asso de dialyse à été choisie ou non
            public static bool AssoDialyse { get; set; }

            // Variable pour savoir si l'asso de dialyse à plusieurs finess en Multi Finess
            public static bool AssoDialyseMultiFiness { get; set; }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers complémentaires
            /// </summary>
            public static class Fichcomp
            {
                // Nom des fichiers complémentaires MED
                public static string FichierMed { get; set; }

                // Nom des fichiers complémentaires MED encodés en ANSI
                public static string FichierMedAnsi
                {
                    get
                    {
                        // This is the same file as Sejours.Fichcomp.FichierMedAnsi.
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMedAnsi);
                    }
                }

                // Nom des fichiers complémentaires MEDACAN
                public static string FichierMedacan { get; set; }

                // Nom des fichiers complémentaires MEDACAN encodés en ANSI
                public static string FichierMedacanAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomFcMedacanAnsi);
                    }
                }
            }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers datexp
            /// </summary>
            public static class Datexp
            {
                // Nom du fichier cartographie T2A remplie au niveau du Patient
                public static string FichierCarTCellsPatient { get; set; }

                // Nom du fichier cartographie T2A remplie au niveau du patient en ANSI
                public static string FichierCarTCellsPatientAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomCarTCellsPatientAnsi);
                    }
                }

                // Nom du fichier cartographie T2A remplie au niveau du séjour suivi
                public static string FichierCarTCellsSuivi { get; set; }

                // Nom du fichier cartographie T2A remplie au niveau du séjour suivi en ANSI
                public static string FichierCarTCellsSuiviAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomCarTCellsSuiviAnsi);
                    }
                }

                // Nom du fichier datexp des MEDCANCERS
                public static string FichierMedCancer { get; set; }

                // Nom du fichier datexp des MEDCANCERS en ANSI
                public static string FichierMedCancerAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomMedCancersAnsi);
                    }
                }

                // Nom du fichier datexp des DM d'une durée supérieure au tarif intercurrences
                public static string FichierDmIntraGhs { get; set; }

                // Nom du fichier datexp des DM d'une durée supérieure au tarif intercurrences en ANSI
                public static string FichierDmIntraGhsAnsi
                {
                    get
                    {
                        return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomDmIntraGhsAnsi);
                    }
                }
            }
        }

        /// <summary>
        /// In this flow the source directories are set by callers, while the concatenated file
        /// names are fixed under the working directory.
        /// </summary>
        public static class SejoursLamda
        {
            // Répertoire des fichiers RSS
            public static string RepRss { get; set; }

            // Répertoire des fichiers UM
            public static string RepUm { get; set; }

            // Répertoire des fichiers ANO_HOSP
            public static string RepAnoHosp { get; set; }

            // Répertoire du fichier HOSP_PMSI
            public static string RepHospPmsi { get; set; }

            // Type d'établissement pour y charger le PMSI
            public static bool HospPmsi { get; set; }

            // Option de médecin choisie
            public static OptionMed optionMed { get; set; }

            // Nb FCMAISNAVEC pour l'option RUM
            public static long NbFichcompMaisNais { get; set; }

            // Nom des fichiers de RSS
            public static string FichierRss
            {
                // This name is read-only and derived. Only the source directory RepRss can be set.
                get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaRss; }
            }

            // Nom des fichiers d'UM
            public static string FichierUm
            {
                get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaUm; }
            }

            // Nom des fichiers d'Anonymisation des séjours
            public static string FichierAnoHosp
            {
                get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaAnohosp; }
            }

            // Nom du fichier des établissements concernés par le pmsi
            public static string FichierHospPmsi
            {
                get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaHospPmsi; }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP
            public static string FichierRegroupSejourLamda
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejourLamda;
                }
            }

            // Nom du fichier résultat de la concatenation des RSS + UM + ANO + HOSP encodé en GZip
            public static string FichierRegroupSejourLamdaGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupSejourLamdaGZip;
                }
            }

            // Nom du fichier d'origine séjours en fichier Zip
            public static string FichierOrigineSejourLamdaZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineSejourLamdaZip;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogSejourLamda
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogSejourLamda;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogSejourLamdaCrGlobaux
            {
                get
                {
                    return RepResultLogSejourLamda + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogSejourLamdaCrDetail
            {
                get
                {
                    return RepResultLogSejourLamda + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des FCs après la validation de Générique++ encodé en GZip
            public static string FichierResultLogSejourLamdaGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogSejourLamdaGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterSejourLamda
            {
                get
                {
                    // The counter file sits at the root of RepLogFiness, not inside
                    // RepResultLogSejourLamda.
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterSejourLamda;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourLamdaGlobal
            {
                get
                {
                    return RepResultLogSejourLamdaCrGlobaux + Cst.MCO.NomRapportSejourLamdaGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourLamdaGlobalJson
            {
                get
                {
                    return RepResultLogSejourLamdaCrGlobaux + Cst.MCO.NomRapportSejourLamdaGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourLamdaGlobalXml
            {
                get
                {
                    return RepResultLogSejourLamdaCrGlobaux + Cst.MCO.NomRapportSejourLamdaGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les FCs (tous RUM_BASE)
            public static string FichierRapportSejourLamdaGlobalCsv
            {
                get
                {
                    return RepResultLogSejourLamdaCrGlobaux + Cst.MCO.NomRapportSejourLamdaGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportSejourLamdaDetailCsv
            {
                get
                {
                    return RepResultLogSejourLamdaCrDetail + Cst.MCO.NomRapportSejourLamdaDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportSejourLamdaAgregDetailCsv
            {
                get
                {
                    return RepResultLogSejourLamdaCrDetail + Cst.MCO.NomRapportSejourLamdaAgregDetailCsv;
                }
            }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers complémentaires
            /// </summary>
            public static class Fichcomp
            {
                // Répertoire des fichiers complémentaires MED
                public static string RepMed { get; set; }

                // Répertoire des fichiers complémentaires MEDAPAC
                public static string RepMedapac { get; set; }

                // Répertoire des fichiers complémentaires DMI
                public static string RepDmi { get; set; }

                // Répertoire des fichiers complémentaires PO
                public static string RepPo { get; set; }

                // Répertoire des fichiers complémentaires PIE
                public static string RepPie { get; set; }

                // Répertoire des fichiers complémentaires DIP
                public static string RepDip { get; set; }

                // Répertoire des fichiers complémentaires IVG
                public static string RepIvg { get; set; }

                // Répertoire des fichiers complémentaires NAISSANCEMERE
                public static string RepMaisNaiss { get; set; }

                // Répertoire des fichiers complémentaires MEDACAN
                public static string RepMedacan { get; set; }

                // Répertoire des fichiers complémentaires TRANSP
                public static string RepTransp { get; set; }

                // Nom des fichiers concat complémentaires MED
                public static string FichierMed
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcMed; }
                }

                // Nom des fichiers concat complémentaires MEDAPAC
                public static string FichierMedapac
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcMedApac; }
                }

                // Nom des fichiers concat complémentaires DMI
                public static string FichierDmi
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcDmi; }
                }

                // Nom des fichiers concat complémentaires PO
                public static string FichierPo
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcPo; }
                }

                // Nom des fichiers concat complémentaires PIE
                public static string FichierPie
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcPie; }
                }

                // Nom des fichiers concat complémentaires DIP
                public static string FichierDip
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcDip; }
                }

                // Nom des fichiers concat complémentaires IVG
                public static string FichierIvg
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcIvg; }
                }

                // Nom des fichiers concat complémentaires MAISNAISS
                public static string FichierMaisNaiss
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcMaisnais; }
                }

                // Nom des fichiers concat complémentaires MEDACAN
                public static string FichierMedacan
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcMedAcan; }
                }

                // Nom des fichiers concat complémentaires TRANSP
                public static string FichierTransp
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaFcTransp; }
                }
            }

            /// <summary>
            /// Class regroupant toutes les constantes et variables utilisées pour les fichiers datexp
            /// </summary>
            public static class Datexp
            {
                // Répertoire des fichiers IMMUNO
                public static string RepImmuno { get; set; }

                // Nom du fichier concat IMMUNO
                public static string FichierImmuno
                {
                    get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatSejoursLamdaDxpImmuno; }
                }
            }

            /// <summary>
            /// Field positions used when reading the supplementary files in this flow.
            /// </summary>
            public static class Positions
            {
                // Positions des champs dans les séjours

                public static int FichcompFinessPmsi;
                /// <summary>
                /// These fields are public and not readonly, so any caller can change them for
                /// every later reader.
                /// </summary>
                public static int FichcompNumAdminSej;
                public static int FichcompMedDateAdmin;

                #region Constructeur

                /// <summary>
                /// The static constructor runs once, before the first access to Positions, and sets
                /// the default positions.
                /// </summary>
                static Positions()
                {
                    // The values 0, 11 and 31 are the start positions given for these three
                    // fields.
                    FichcompFinessPmsi = 0;
                    FichcompNumAdminSej = 11;
                    FichcompMedDateAdmin = 31;
                }

                #endregion //
            }
        }

        /// <summary>
        /// Same layout as RsfAce, except that the source is a directory whose files are
        /// concatenated into FichierRsfAceLamda.
        /// </summary>
        public static class RsfAceLamda
        {
            // Répertoire des fichiers RSF ACE
            public static string RepRsfAceLamda { get; set; }

            // Nom du fichier concaténé des RSF ACE
            public static string FichierRsfAceLamda
            {
                get { return DruidesInfos.RepTravailFiness + Cst.MCO.NomFichierConcatRsfAceLamda; }
            }

            // Nom du fichier résultat de la concatenation des RSF ACE
            public static string FichierRegroupRsfAceLamda
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfAceLamda;
                }
            }

            // Nom du fichier résultat de la concatenation des RSF ACE encodé en GZip
            public static string FichierRegroupRsfAceLamdaGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupRsfAceLamdaGZip;
                }
            }

            // Nom du fichier d'origine RSF ACE en fichier Zip
            public static string FichierOrigineRsfAceLamdaZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineRsfAceLamdaZip;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogRsfAceLamda
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogRsfAceLamda;
                }
            }

            // Nom du répertoire des résultats des logs CR GLOBAUX
            public static string RepResultLogRsfAceLamdaCrGlobaux
            {
                get
                {
                    return RepResultLogRsfAceLamda + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats des logs CR DETAILS
            public static string RepResultLogRsfAceLamdaCrDetail
            {
                get
                {
                    return RepResultLogRsfAceLamda + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des RSF ACE après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRsfAceLamdaGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogRsfAceLamdaGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterRsfAceLamda
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterRsfAceLamda;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceLamdaGlobal
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrGlobaux + Cst.MCO.NomRapportRsfAceLamdaGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceLamdaGlobalJson
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrGlobaux + Cst.MCO.NomRapportRsfAceLamdaGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF_ACe (tous RUM_BASE)
            public static string FichierRapportRsfAceLamdaGlobalXml
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrGlobaux + Cst.MCO.NomRapportRsfAceLamdaGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RSF_ACE (tous RUM_BASE)
            public static string FichierRapportRsfAceLamdaGlobalCsv
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrGlobaux + Cst.MCO.NomRapportRsfAceLamdaGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportRsfAceLamdaDetailCsv
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrDetail + Cst.MCO.NomRapportRsfAceLamdaDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportRsfAceLamdaAgregDetailCsv
            {
                get
                {
                    return RepResultLogRsfAceLamdaCrDetail + Cst.MCO.NomRapportRsfAceLamdaAgregDetailCsv;
                }
            }
        }

        /// <summary>
        /// Class regroupant toutes les constantes et variables utilisées pour les fichiers supplémentaires Obstétriques FIDESS RIHN etc...
        /// </summary>
        public static class FichsupOqn
        {
            // Nom des fichiers RIHN PRODUCTEUR
            public static string FichierRihnProducteur { get; set; }

            // Nom des fichiers RIHN PRODUCTEUR encodés en ANSI
            public static string FichierRihnProducteurAnsi
            {
                get
                {
                    // This is the same file as Fichsup.FichierRihnProducteurAnsi.
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRihnProducteurAnsi);
                }
            }

            // Nom des fichiers RIHN DEMANDEUR
            public static string FichierRihnDemandeur { get; set; }

            // Nom des fichiers RIHN DEMANDEUR encodés en ANSI
            public static string FichierRihnDemandeurAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomRihnDemandeurAnsi);
                }
            }

            // Nom des fichiers PPCO
            public static string FichierPpco { get; set; }

            // Nom des fichiers PPCO encodés en ANSI
            public static string FichierPpcoAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomPpcoAnsi);
                }
            }

            // Nom des fichiers PCR
            public static string FichierPcr { get; set; }

            // Nom des fichiers PCR encodés en ANSI
            public static string FichierPcrAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomPcrAnsi);
                }
            }

            // Nom des fichiers VACCIN
            public static string FichierVaccin { get; set; }

            // Nom des fichiers VACCIN encodés en ANSI
            public static string FichierVaccinAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomVaccinPcrAnsi);
                }
            }

            // Nom des fichiers MONKEYPOX
            public static string FichierMonkeyPox { get; set; }

            // Nom des fichiers MONKEYPOX encodés en ANSI
            public static string FichierMonkeyPoxAnsi
            {
                get
                {
                    return Path.Combine(DruidesInfos.RepTravailFiness, Cst.MCO.NomMonkeyPoxAnsi);
                }
            }


            // Nom du fichier résultat de la concatenation des RIHN
            public static string FichierRegroupRihn
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnRihn;
                }
            }

            // Nom du fichier résultat de la concatenation des PPCO
            public static string FichierRegroupPpco
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnPpco;
                }
            }

            // Nom du fichier résultat de la concatenation des PCR
            public static string FichierRegroupPcr
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnPcr;
                }
            }

            // Nom du fichier résultat de la concatenation des VACCIN
            public static string FichierRegroupVaccin
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnVaccin;
                }
            }

            // Nom du fichier résultat de la concatenation des MONKEYPOX
            public static string FichierRegroupMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnMonkeyPox;
                }
            }

            // Nom du fichier résultat de la concatenation des RIHN encodé en GZip
            public static string FichierRegroupRihnGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnRihnGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des PPCO encodé en GZip
            public static string FichierRegroupPpcoGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnPpcoGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des PCR encodé en GZip
            public static string FichierRegroupPcrGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnPcrGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des VACCIN encodé en GZip
            public static string FichierRegroupVaccinGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnVaccinGZip;
                }
            }

            // Nom du fichier résultat de la concatenation des MONKEYPOX encodé en GZip
            public static string FichierRegroupMonkeyPoxGZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomRegroupFsOqnMonkeyPoxGZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineRihnZip
            {
                get
                {
                    // This archive path is shared with Fichsup.FichierOrigineRihnZip because both
                    // use the same constant.
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsRihnZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOriginePpcoZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsPpcoZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOriginePcrZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsPcrZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineVaccinZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsVaccinZip;
                }
            }

            // Nom du fichier d'origine en fichier Zip
            public static string FichierOrigineMonkeyPoxZip
            {
                get
                {
                    return DruidesInfos.RepTravailFiness + Cst.MCO.NomOrigineFsMonkeyPoxZip;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogRihn
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsOqnRihn;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogRihnCrGlobaux
            {
                get
                {
                    return RepResultLogRihn + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogRihnCrDetail
            {
                get
                {
                    return RepResultLogRihn + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogPpco
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsOqnPpco;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogPpcoCrGlobaux
            {
                get
                {
                    return RepResultLogPpco + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogPpcoCrDetail
            {
                get
                {
                    return RepResultLogPpco + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogPcr
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsOqnPcr;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogPcrCrGlobaux
            {
                get
                {
                    return RepResultLogPcr + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogPcrCrDetail
            {
                get
                {
                    return RepResultLogPcr + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogVaccin
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsOqnVaccin;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogVaccinCrGlobaux
            {
                get
                {
                    return RepResultLogVaccin + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogVaccinCrDetail
            {
                get
                {
                    return RepResultLogVaccin + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du répertoire d'entrée des logs
            public static string RepResultLogMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.RepResultLogFsOqnMonkeyPox;
                }
            }

            // Nom du répertoire des résultats CR GLOBAUX des logs
            public static string RepResultLogMonkeyPoxCrGlobaux
            {
                get
                {
                    return RepResultLogMonkeyPox + Cst.MCO.RepResultLogCrGlobaux;
                }
            }

            // Nom du répertoire des résultats CR DETAILS des logs
            public static string RepResultLogMonkeyPoxCrDetail
            {
                get
                {
                    return RepResultLogMonkeyPox + Cst.MCO.RepResultLogCrDetails;
                }
            }

            // Nom du fichier résultat de la concenation des RIHN après la validation de Générique++ encodé en GZip
            public static string FichierResultLogRihnGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsOqnRihnGZip;
                }
            }

            // Nom du fichier résultat de la concenation des PPCO après la validation de Générique++ encodé en GZip
            public static string FichierResultLogPpcoGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsOqnPpcoGZip;
                }
            }

            // Nom du fichier résultat de la concenation des PCR après la validation de Générique++ encodé en GZip
            public static string FichierResultLogPcrGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsOqnPcrGZip;
                }
            }

            // Nom du fichier résultat de la concenation des VACCIN après la validation de Générique++ encodé en GZip
            public static string FichierResultLogVaccinGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsOqnVaccinGZip;
                }
            }

            // Nom du fichier résultat de la concenation des MONKEYPOX après la validation de Générique++ encodé en GZip
            public static string FichierResultLogMonkeyPoxGZip
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultLogFsOqnMonkeyPoxGZip;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterRihn
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsOqnRihn;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterPpco
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsOqnPpco;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterPcr
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsOqnPcr;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterVaccin
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsOqnVaccin;
                }
            }

            // Nom du fichier résultat des compteurs après la validation de Générique++
            public static string FichierResultCounterMonkeyPox
            {
                get
                {
                    return DruidesInfos.RepLogFiness + Cst.MCO.NomResultCounterFsOqnMonkeyPox;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsOqnRihnGlobal
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsOqnRihnGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsOqnRihnGlobalJson
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsOqnRihnGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsOqnRihnGlobalXml
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsOqnRihnGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les RIHN (tous RUM_BASE)
            public static string FichierRapportFsOqnRihnGlobalCsv
            {
                get
                {
                    return RepResultLogRihnCrGlobaux + Cst.MCO.NomRapportFsOqnRihnGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsOqnRihnDetailCsv
            {
                get
                {
                    return RepResultLogRihnCrDetail + Cst.MCO.NomRapportFsOqnRihnDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsOqnRihnAgregDetailCsv
            {
                get
                {
                    return RepResultLogRihnCrDetail + Cst.MCO.NomRapportFsOqnRihnAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsOqnPpcoGlobal
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsOqnPpcoGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsOqnPpcoGlobalJson
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsOqnPpcoGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsOqnPpcoGlobalXml
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsOqnPpcoGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PPCO (tous RUM_BASE)
            public static string FichierRapportFsOqnPpcoGlobalCsv
            {
                get
                {
                    return RepResultLogPpcoCrGlobaux + Cst.MCO.NomRapportFsOqnPpcoGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsOqnPpcoDetailCsv
            {
                get
                {
                    return RepResultLogPpcoCrDetail + Cst.MCO.NomRapportFsOqnPpcoDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsOqnPpcoAgregDetailCsv
            {
                get
                {
                    return RepResultLogPpcoCrDetail + Cst.MCO.NomRapportFsOqnPpcoAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsOqnPcrGlobal
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsOqnPcrGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsOqnPcrGlobalJson
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsOqnPcrGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsOqnPcrGlobalXml
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsOqnPcrGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les PCR (tous RUM_BASE)
            public static string FichierRapportFsOqnPcrGlobalCsv
            {
                get
                {
                    return RepResultLogPcrCrGlobaux + Cst.MCO.NomRapportFsOqnPcrGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsOqnPcrDetailCsv
            {
                get
                {
                    return RepResultLogPcrCrDetail + Cst.MCO.NomRapportFsOqnPcrDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsOqnPcrAgregDetailCsv
            {
                get
                {
                    return RepResultLogPcrCrDetail + Cst.MCO.NomRapportFsOqnPcrAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsOqnVaccinGlobal
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsOqnVaccinGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsOqnVaccinGlobalJson
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsOqnVaccinGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsOqnVaccinGlobalXml
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsOqnVaccinGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les VACCIN (tous RUM_BASE)
            public static string FichierRapportFsOqnVaccinGlobalCsv
            {
                get
                {
                    return RepResultLogVaccinCrGlobaux + Cst.MCO.NomRapportFsOqnVaccinGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsOqnVaccinDetailCsv
            {
                get
                {
                    return RepResultLogVaccinCrDetail + Cst.MCO.NomRapportFsOqnVaccinDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsOqnVaccinAgregDetailCsv
            {
                get
                {
                    return RepResultLogVaccinCrDetail + Cst.MCO.NomRapportFsOqnVaccinAgregDetailCsv;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsOqnMonkeyPoxGlobal
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsOqnMonkeyPoxGlobal;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsOqnMonkeyPoxGlobalJson
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsOqnMonkeyPoxGlobalJson;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsOqnMonkeyPoxGlobalXml
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsOqnMonkeyPoxGlobalXml;
                }
            }

            // Nom du fichier résultat de la validation de toutes les MONKEYPOX (tous RUM_BASE)
            public static string FichierRapportFsOqnMonkeyPoxGlobalCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrGlobaux + Cst.MCO.NomRapportFsOqnMonkeyPoxGlobalCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé
            public static string FichierRapportFsOqnMonkeyPoxDetailCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrDetail + Cst.MCO.NomRapportFsOqnMonkeyPoxDetailCsv;
                }
            }

            // Nom du fichier de résultat de validation détaillé AGREGE
            public static string FichierRapportFsOqnMonkeyPoxAgregDetailCsv
            {
                get
                {
                    return RepResultLogMonkeyPoxCrDetail + Cst.MCO.NomRapportFsOqnMonkeyPoxAgregDetailCsv;
                }
            }

            // Booléen pour MàJ CB si le fichier RIHN PROD existe
            public static bool RihnProducteurSelected { get; set; }

            // Booléen pour MàJ CB si le fichier RIHN DEMAND existe
            public static bool RihnDemandeurSelected { get; set; }

            // Booléen pour MàJ CB si le fichier CES existe
            public static bool CesSelected { get; set; }

            // Booléen pour MàJ CB si le fichier PPCO existe
            public static bool PpcoSelected { get; set; }

            // Booléen pour MàJ CB si le fichier PCR existe
            public static bool PcrSelected { get; set; }

            // Booléen pour MàJ CB si le fichier VACCIN existe
            public static bool VaccinSelected { get; set; }

            // Booléen pour MàJ CB si le fichier MONKEYPOX existe
            public static bool MonkeyPoxSelected { get; set; }
        }

        /// <summary>
        /// Upload and processing addresses. Each nested class fills its values once, on first
        /// access.
        /// </summary>
        public static class Url
        {
            // Classe des Urls de transmissions
            public static class Transmissions
            {
                // Url des sejours
                public static string Sejours { get; set; }

                // Url des RSFs ACE
                public static string RsfAce { get; set; }

                // Url des fichiers supplémentaires
                public static string Fichsup { get; set; }

                // Url des RSFs OQN
                public static string RsfOqn { get; set; }

                #region Constructeur

                /// <summary>
                /// The static constructor reads BaseUrl only once. If BaseUrl changes after the
                /// first use of Transmissions, these addresses keep the old base unless they are
                /// set again through the public setters.
                /// </summary>
                static Transmissions()
                {
                    Sejours = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTransmissionsSejours;
                    RsfAce = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTransmissionsRsfAce;
                    Fichsup = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTransmissionsFichsup;
                    // The OQN address uses the private-sector constant, while the other three use
                    // public ones.
                    RsfOqn = DruidesInfos.BaseUrl + Cst.MCO.UrlprivTransmissionsRsfOqn;
                }

                #endregion //
            }

            // Classe des Urls de traitements
            public static class Traitements
            {
                // Url des sejours
                public static string Sejours { get; set; }

                // Url des RSFs
                public static string RsfAce { get; set; }

                // Url des fichiers supplémentaires
                public static string Fichsup { get; set; }

                // Url des RSFs OQN
                public static string RsfOqn { get; set; }

                #region Constructeur

                /// <summary>
                /// BaseUrl is captured once here as well, so it must be final before Traitements is
                /// first read.
                /// </summary>
                static Traitements()
                {
                    Sejours = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTraitementsSejours;
                    RsfAce = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTraitementsRsfAce;
                    Fichsup = DruidesInfos.BaseUrl + Cst.MCO.UrlpubTraitementsFichsup;
                    RsfOqn = DruidesInfos.BaseUrl + Cst.MCO.UrlprivTraitementsRsfOqn;
                }

                #endregion //
            }

            // Classe des Urls de validations
            public static class Validations
            {
                // Url des validations publique
                public static string publique { get; set; }

                // Url des validations privee
                public static string privee { get; set; }

                #region Constructeur

                /// <summary>
                /// The base is captured on first access, the same way as in the classes above.
                /// </summary>
                static Validations()
                {
                    publique = DruidesInfos.BaseUrl + Cst.MCO.UrlpubValidations;
                    privee = DruidesInfos.BaseUrl + Cst.MCO.UrlprivValidations;
                }

                #endregion //
            }

            // Classe des Urls des ResultatsOvalide
            public static class ResultatsOvalide
            {
                // Url des RESULTATS des validations publique
                public static string publique { get; set; }

                // Url des RESULTATS des validations privee
                public static string privee { get; set; }

                #region Constructeur

                /// <summary>
                /// The result addresses are also fixed from BaseUrl on first access, unless they
                /// are later replaced through the setters.
                /// </summary>
                static ResultatsOvalide()
                {
                    publique = DruidesInfos.BaseUrl + Cst.MCO.UrlpubResultats;
                    privee = DruidesInfos.BaseUrl + Cst.MCO.UrlprivResultats;
                }

                #endregion //
            }
        }
    }
}
