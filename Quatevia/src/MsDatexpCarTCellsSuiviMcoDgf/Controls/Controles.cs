/*
 * Checks one semicolon-separated follow-up record held in Data and, when every check passes, turns
 * the raw line in Rawdata into output lines for the next step. Callers must set Data and Rawdata
 * before calling Run, which first requires exactly 47 fields and only then runs the other checks.
 * Those checks look up the sender's facility list in the injected cache and read fields at
 * positions that Constants.Position picks from AnneePeriode, so the same year-period value drives
 * both validation and BuildOutputData. A failing check adds its own Error instead of stopping, so
 * one record can report several codes.
 */
using CacheManager.Core;
using MsDatexpCarTCellsSuiviMcoDgf.Domaine;
using SharedCommon;
using SharedDatexpCarTCellsSuiviMcoDgf;
using SharedDatexpCarTCellsSuiviMcoDgf.Messages;
using SharedDatexpCarTCellsSuiviMcoDgf.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;


namespace MsDatexpCarTCellsSuiviMcoDgf.Controls
{
    /*-------------------------------------------------------------------------------------------*/
    // Classe de vérifications
    /*-------------------------------------------------------------------------------------------*/
    public class Controles
    {
        /// <summary>
        /// Cache supplied by the caller; Run only reads FinessRef entries from it.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        /// <summary>
        /// Parsed message: its CarTCellsSuivi line is what Run validates, and its identifiers and
        /// AnneePeriode are copied into the result.
        /// </summary>
        public DatexpCarTCellsSuiviMcoDgfPub Data { get; set; }
        /// <summary>
        /// Raw form of the record: its RawData line is split again by BuildOutputData on success,
        /// or returned as it is on failure.
        /// </summary>
        public DatexpCarTCellsSuiviMcoDgfRaw Rawdata { get; set; }

        /*-------------------------------------------------------------------------------------------*/
        //Constructeur *
        public Controles(ICacheManager<Object> cache)
        {
            _cache = cache;
        }


        /*-------------------------------------------------------------------------------------------*/
        // Méthode d'appel des vérifications * 
        /*-------------------------------------------------------------------------------------------*/

        public async Task<VerifStatus> Run()
        {
            List<Error> Errors = new List<Error>();
            bool IsItOk = true;
            bool cachePresent = true;
            bool ficsEstPresent = true;
            // No quoting is handled, so a semicolon inside a value adds a field and trips the
            // count check below.
            string[] spLine = this.Data.Data.CarTCellsSuivi.Split(new char[] { ';' });

            // The count is checked first because every later index assumes 47 fields; with fewer
            // fields, those lookups would throw instead of adding an error.
            if (spLine.Length != 47)
            {
                IsItOk = false;
                Errors.Add(new Error()
                {
                    Type = "ERREUR",
                    Code = "500000001",
                    Message = "Méthode splitter incompatible",
                    PlusInfos = string.Format("Le fichier envoyé ({0}) a un nombre de champs différent de celui attendu ({1}).", spLine.Length, 47)
                });
            }

            // All other checks are skipped after a count failure, so that case reports a single
            // error.
            if (IsItOk)
            {
                // The cache is keyed by FinessEpmsi within the DatexpCarTCellsSuiviMcoDgf_Verification region; a miss means the
                // facility list was never loaded for this sender.
                FinessRef lsEpmsiEtFiness = (FinessRef)_cache.Get(this.Data.FinessEpmsi, "DatexpCarTCellsSuiviMcoDgf_Verification");

                if (lsEpmsiEtFiness == null)
                {
                    // Clearing ficsEstPresent keeps the geographic check below from reading the
                    // null entry.
                    ficsEstPresent = false;
                    IsItOk = false;
                    Errors.Add(new Error()
                    {
                        Type = "ERREUR",
                        Code = "500000011",
                        Message = "Absence de la liste des Finess ",
                        PlusInfos = "Le cache contenant les infos Finess ne contient pas le FinessEpmsi " + this.Data.FinessEpmsi
                    });
                }

                if (cachePresent && ficsEstPresent)
                {
                    // A row counts only when Mco is "1", Annee equals the first four characters of
                    // AnneePeriode and FinessGeo equals the record's field. For AnneePeriode
                    // "202403" the year compared is "2024". AnneePeriode needs at least four
                    // characters here.
                    int iCount = lsEpmsiEtFiness.listFinessInfos.Where(c => c.Mco == "1" && c.Annee == this.Data.AnneePeriode.Substring(0, 4) && c.FinessGeo == spLine[Constants.Position.finess_geo(this.Data.AnneePeriode)]).Count();
                    // An unauthorised geographic facility clears IsItOk and rejects the record.
                    if (iCount == 0)
                    {
                        IsItOk = false;
                        Errors.Add(new Error()
                        {
                            Type = "ERREUR",
                            Code = "500000010",
                            Message = "Absence de la liste des Finess Geo autorisé ",
                            PlusInfos = "Le Finess " + spLine[Constants.Position.finess_geo(this.Data.AnneePeriode)] + " du fichier envoyé est absent de la liste FinessGeo pour "  + this.Data.FinessEpmsi + this.Data.AnneePeriode.Substring(0,4) 
                        });
                    }
                }

                
                //ID_EXP et ID_ORD 
                if (spLine[Constants.Position.id_exp(this.Data.AnneePeriode)] != "CART"
                    || spLine[Constants.Position.id_ord(this.Data.AnneePeriode)] != "01")
                {
                    // Both constants are compared exactly, so "cart" or " 01" fails with code
                    // 500000002.
                    IsItOk = false;
                    Errors.Add(new Error()
                    {
                        Type = "ERREUR",
                        Code = "500000002",
                        Message = "valeurs des champs devant être constants non valides",
                        PlusInfos = "ID_EXP=" + spLine[Constants.Position.id_exp(this.Data.AnneePeriode)] + spLine[Constants.Position.id_ord(this.Data.AnneePeriode)] + "; devaient avoir les valeurs CART and 01 respectivement"
                    });
                }

                // Trim makes a blank or all-space IPP count as absent; unlike the date fields,
                // this field is mandatory.
                if (spLine[Constants.Position.ipp(this.Data.AnneePeriode)].Trim() == string.Empty)
                {
                    IsItOk = false;
                    Errors.Add(new Error()
                    {
                        Type = "ERREUR",
                        Code = "500000004",
                        Message = "Information IPP absente ",
                        PlusInfos = "Information IPP absente "
                    });
                }

                // Date fields are optional: a blank value skips the check. A non-blank value is
                // parsed untrimmed, so " 20240301" or "2024-03-01" fails, and so does an
                // impossible day such as "20240230".
                if (spLine[Constants.Position.date_suivi(this.Data.AnneePeriode)].Trim().Length > 0)
                {
                    DateTime theDate;
                    if (!DateTime.TryParseExact(spLine[Constants.Position.date_suivi(this.Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out theDate))
                    {
                        IsItOk = false;
                        Errors.Add(new Error()
                        {
                            Type = "ERREUR",
                            Code = "500000005",
                            Message = "Donnée non conforme aux spécifications COMBINEE",
                            PlusInfos = "La valeur du champ DATE_SUIVI (" + spLine[Constants.Position.date_suivi(this.Data.AnneePeriode)] + ") n'est pas au format YYYYMMDD."
                        });
                    }
                }

                // Same optional-date rule as DATE_SUIVI, reported under its own code.
                if (spLine[Constants.Position.dc_date(this.Data.AnneePeriode)].Trim().Length > 0)
                {
                    DateTime theDate;
                    if (!DateTime.TryParseExact(spLine[Constants.Position.dc_date(this.Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out theDate))
                    {
                        IsItOk = false;
                        Errors.Add(new Error()
                        {
                            Type = "ERREUR",
                            Code = "500000006",
                            Message = "Donnée non conforme aux spécifications COMBINEE",
                            PlusInfos = "La valeur du champ DC_DATE (" + spLine[Constants.Position.dc_date(this.Data.AnneePeriode)] + ") n'est pas au format YYYYMMDD."
                        }); ;
                    }
                }

                // Same optional-date rule, code 500000007.
                if (spLine[Constants.Position.remission_compl_date(this.Data.AnneePeriode)].Trim().Length > 0)
                {
                    DateTime theDate;
                    if (!DateTime.TryParseExact(spLine[Constants.Position.remission_compl_date(this.Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out theDate))
                    {
                        IsItOk = false;
                        Errors.Add(new Error()
                        {
                            Type = "ERREUR",
                            Code = "500000007",
                            Message = "Donnée non conforme aux spécifications COMBINEE",
                            PlusInfos = "La valeur du champ REMISSION_COMPL_DATE (" + spLine[Constants.Position.remission_compl_date(this.Data.AnneePeriode)] + ") n'est pas au format YYYYMMDD."
                        }); ;
                    }
                }

                // Same optional-date rule, code 500000008.
                if (spLine[Constants.Position.remission_partielle_date(this.Data.AnneePeriode)].Trim().Length > 0)
                {
                    DateTime theDate;
                    if (!DateTime.TryParseExact(spLine[Constants.Position.remission_partielle_date(this.Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out theDate))
                    {
                        IsItOk = false;
                        Errors.Add(new Error()
                        {
                            Type = "ERREUR",
                            Code = "500000008",
                            Message = "Donnée non conforme aux spécifications COMBINEE",
                            PlusInfos = "La valeur du champ REMISSION_PARTIELLE_DATE (" + spLine[Constants.Position.remission_partielle_date(this.Data.AnneePeriode)] + ") n'est pas au format YYYYMMDD."
                        });
                    }
                }

            }

            if (IsItOk)
            {
                // Task.FromResult is already complete, so the await returns at once. Type holds
                // the same value in both branches, and only IsItOK tells success from failure.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "ERREUR",
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Data = BuildOutputData(this.Rawdata.RawData, this.Data.FinessEpmsi, this.Data.AnneePeriode)

                }).ConfigureAwait(false);
            }
            else
            {
                // On failure the raw line is returned unchanged beside the collected errors, and
                // no encrypted lines are built.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "ERREUR",
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = Errors,
                    Data = new List<string>() { this.Rawdata.RawData }
                }).ConfigureAwait(false);
            }

        } // Run

        /// <summary>
        /// Produces three strings in fixed order: the '#'-joined data line, the IPP line and the
        /// INS line. An absent identifier leaves an empty string in its slot, so the list always
        /// has three entries.
        /// </summary>
        private List<string> BuildOutputData(string rawLine, string finessEpmsi, string anneePeriode)
        {

            List<string> result = new List<string>();

            // One generated identifier is written into all three lines, which ties the data line
            // to the encrypted identifier lines.
            string theUid = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.IdxLiaisonGen();

            // The split reads the raw line, not the one Run counted; the indexes come from the
            // same Constants.Position calls.
            string[] arr = rawLine.Split(new char[] { ';' });

            // The period is split into year and month: "202403" gives "2024#03", which needs at
            // least six characters. A line then starts uid#finess#CART#01#2024#03#geo.
            string br = theUid + "#" + finessEpmsi + "#" + arr[Constants.Position.id_exp(this.Data.AnneePeriode)] + "#" + arr[Constants.Position.id_ord(this.Data.AnneePeriode)] + "#" + ((anneePeriode.Substring(0, 4) + "#") + anneePeriode.Substring(4, 2)) + "#" + arr[Constants.Position.finess_geo(this.Data.AnneePeriode)];

            // Copies every field from the no_trait position through index 46 and turns decimal
            // commas into dots, so "12,5" becomes "12.5".
            for (int num = Constants.Position.no_trait(this.Data.AnneePeriode); num < 47; ++num)
            {
                br = br + "#" + arr[num].Replace(',', '.');
            }

            result.Add(br);

            // The raw value is tested untrimmed, then trimmed and right-padded to 20 characters
            // before hashing, so the same IPP with or without trailing spaces gives the same hash.
            if (!string.IsNullOrEmpty(arr[Constants.Position.ipp(this.Data.AnneePeriode)]))
            {
                // Format is key id#uid#ciphertext; the IPP goes through hashIPP before AES
                // encryption, so the clear IPP is not written.
                br = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesKeyId + "#" + theUid + "#" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(Quatevia.Outils.Crypto.CryptPMSI.hashIPP(arr[Constants.Position.ipp(this.Data.AnneePeriode)].Trim().PadRight(20, ' ')));
                result.Add(br);
            }
            else
            {
                result.Add(string.Empty);
            }
            // Run never checks INS. When present it is trimmed, padded to 128 characters, SHA-256
            // hashed and then AES-encrypted in the same key id#uid#ciphertext form.
            if (!string.IsNullOrEmpty(arr[Constants.Position.ins(this.Data.AnneePeriode)]))
            {
                br = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesKeyId + "#" + theUid + "#" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.HashString_SHA256(arr[Constants.Position.ins(this.Data.AnneePeriode)].Trim().PadRight(128, ' ')));
                result.Add(br);
            }
            else
            {
                result.Add(string.Empty);
            }

            return result;
        }

    } // Class Controles

} //Namespace
