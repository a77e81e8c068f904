/*
 * Validates one transfer record and builds its verification status. Run needs Data, and on failure
 * Rawdata, set beforehand. It checks the transfer date text, the package code, the distance class,
 * their pairing, and then the date against the stay, collecting an Error for each failure. Code or
 * class failures mark the record not OK and return the raw line. Date problems add errors and set
 * a one-character result code but leave the record OK.
 */
using CacheManager.Core;
using SharedCommon;
using SharedTransMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace MsTransMcoDgf.Controls
{
    public class Controles
    {
        private readonly ICacheManager<object> _cache;
        public FichCompTransMcoDgfPub Data { get; set; }
        public FichCompTransMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Errors accumulate so one call reports every failed check. The work is synchronous, and
        /// Task.FromResult only wraps the outcome.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<SharedCommon.Error> errors = new List<SharedCommon.Error>();
            bool statusformat = true;

            // Result codes are "0" when the date checks pass, "1" for a blank date, "3" for a date
            // not in yyyyMMdd, "2" for a date outside the stay and "4" for a TRDGA transfer not on
            // the exit day. A later check overwrites an earlier one, so a date after exit ends as
            // "4".
            string sResult = "0";

            bool statutDateValide = Data.Data.DateTransAller.Trim() != string.Empty;

            // A blank date also fails this parse, so only code "1" is set and no error entry is
            // added.
            bool statutFormatDate = DateTime.TryParseExact(Data.Data.DateTransAller, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTrans);

            if (!statutDateValide)
            {
                sResult = "1"; // Date de transfert non valide
            }

            // A malformed date adds error 5001 but leaves statusformat true.
            if (statutDateValide && !statutFormatDate)
            {
                sResult = "3"; // Format de date de transfert non valide
                errors.Add(new SharedCommon.Error
                {
                    Type = "ERROR",
                    Code = "5001",
                    Message = "SharedError.TransfertForf3",
                    PlusInfos = "Données : " + Data.Data.DateTransAller + "; le format dd/mm/aaaa est attendu"
                });
            }

            List<string> listCodeRattachementDuFichier = new List<string>() { "TRDGA", "TRDGC" };

            if (!listCodeRattachementDuFichier.Contains(Data.Data.CodeForfait))
            {
                statusformat = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "ERROR",
                    Code = "500A",
                    Message = "SharedError.TransfertForf4",
                    PlusInfos = "Données : " + Data.Data.CodeForfait + "; les valeurs attendues sont : " + string.Join(", ", listCodeRattachementDuFichier) + "; "
                });
            }

            List<string> listCodeDistance = new List<string>() { "D0100", "D0116", "D0117", "D0118", "D0120", "D0205", "D0216", "D0222", "D0223" };

            if (!listCodeDistance.Contains(Data.Data.ClassDist))
            {
                statusformat = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "ERROR",
                    Code = "500B",
                    Message = "SharedError.TransfertForf5",
                    PlusInfos = "Données : " + Data.Data.ClassDist + "; les valeurs attendues sont : " + string.Join(", ", listCodeDistance) + "; "
                });
            }

            // The pairing check runs only when both values are individually valid. TRDGA needs a
            // class from the first list and TRDGC one from the second, so TRDGC with D0116 adds
            // 500C and fails the record.
            if (statusformat)
            {
                List<string> listCodeClassdist1 = new List<string>() { "D0100", "D0116", "D0117", "D0118", "D0120" };
                List<string> listCodeClassdist2 = new List<string>() { "D0205", "D0216", "D0222", "D0223" };

                if (statusformat)
                {
                    if ((Data.Data.CodeForfait == "TRDGA" && !listCodeClassdist1.Contains(Data.Data.ClassDist)) ||
                        (Data.Data.CodeForfait == "TRDGC" && !listCodeClassdist2.Contains(Data.Data.ClassDist))
                        )
                    {
                        statusformat = false;
                        errors.Add(new SharedCommon.Error
                        {
                            Type = "ERROR",
                            Code = "500C",
                            Message = "SharedError.TransfertForf6",
                            PlusInfos = "Le code de forfait est " + Data.Data.CodeForfait + "; pour le code de classe de distance " + Data.Data.ClassDist + "; "
                        });
                    }
                }
            }

            // dateTrans is midnight of the parsed day and is compared with the full entry and exit
            // values. The TRDGA check below compares calendar days only.
            if (statusformat && statutFormatDate)
            {
                if (dateTrans < Data.DateEntree || dateTrans > Data.DateSortie)
                {
                    sResult = "2"; // Date de transfert non valide
                    errors.Add(new SharedCommon.Error
                    {
                        Type = "ERROR",
                        Code = "5007",
                        Message = "SharedError.TransfertForf7",
                        PlusInfos = "La date de transfert " + dateTrans.ToString("dd/MM/yyyy") + " n'est pas entre la date d'entrée " + Data.DateEntree.ToString("dd/MM/yyyy") + " et la date de sortie " + Data.DateSortie.ToString("dd/MM/yyyy") + ";"
                    });
                }
            }

            if (statusformat && Data.Data.CodeForfait == "TRDGA")
            {
                if (statutFormatDate)
                {
                    if (dateTrans.Date != Data.DateSortie.Date)
                    {
                        sResult = "4"; // Date de transfert non valide
                        errors.Add(new SharedCommon.Error
                        {
                            Type = "ERROR",
                            Code = "5048",
                            Message = "SharedError.TransfertForf8",
                            PlusInfos = "La date de transfert " + dateTrans.ToString("dd/MM/yyyy") + " n'est pas celle de la date de sortie " + Data.DateSortie.ToString("dd/MM/yyyy") + "; "
                        });
                    }
                }
            }

            // Errors can be non-empty even when IsItOK is true, and Type is "ERROR" in both
            // branches.
            if (statusformat)
            {
                // The line is FinessGeo, "_", the date text, package code, class and result code,
                // plus nine spaces. With TRDGA, D0100 and code "0" it reads
                // <FinessGeo>_<date>TRDGAD01000 followed by nine spaces.
                return await Task.FromResult(new VerifStatus() { IsItOK = true, Type = "ERROR", Id = this.Data.Id, UidTraitement = this.Data.UidTraitement, UidDossier = this.Data.UidDossier, UidRecord = this.Data.UidRecord, Errors = errors, Data = new List<string> { Data.Data.FinessGeo + "_" + Data.Data.DateTransAller + Data.Data.CodeForfait + Data.Data.ClassDist + sResult + "".PadLeft(9) } }).ConfigureAwait(false);
            }
            else
            {
                return await Task.FromResult(new VerifStatus() { IsItOK = false, Type = "ERROR", Id = this.Data.Id, UidTraitement = this.Data.UidTraitement, UidDossier = this.Data.UidDossier, UidRecord = this.Data.UidRecord, Errors = errors, Data = new List<string> { Rawdata.RawData } }).ConfigureAwait(false);
            }
        }
    }
}
