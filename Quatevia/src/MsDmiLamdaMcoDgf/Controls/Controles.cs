/*
 * Validates one medical-device record held in Data and returns a VerifStatus. The date of pose
 * must parse as ddMMyyyy. The code must be 7 characters long and present in the cache region
 * "RefComplementaire". The pose date must fall inside that reference entry's DateDebut–DateFin
 * window. Quantity and unit price must be digit-only strings. Only when all of these pass is the
 * pose date checked against the stay dates. Success produces a fixed-layout output line, and
 * failure returns the raw line from Rawdata with every collected Error.
 */
using CacheManager.Core;
using MsDmiLamdaMcoDgf.Domaine;
using SharedCommon;
using SharedDmiMcoDgf.Messages;
using SharedTransMcoDgf.Domaine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsDmiLamdaMcoDgf.Controls
{
    public class Controles
    {
        public FichCompDmiMcoDgfPub Data { get; set; }
        public FichCompDmiMcoDgfRaw Rawdata { get; set; }


        private readonly ICacheManager<object> cacheManager;

        public Controles(ICacheManager<object> cache)
        {
            this.cacheManager = cache;
        }

        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            bool IsItOk = true;
            // b2 stays true only while the code has passed both the length check and the cache
            // lookup. It is what makes the later use of refcompl non-null.
            bool b2 = true;

            DateTime outDatePose;
            // With the exact ddMMyyyy pattern and invariant culture, day and month each need two
            // digits and the year four. On failure outDatePose holds default(DateTime), so later
            // date checks are guarded by dateValide or IsItOk.
            bool dateValide = DateTime.TryParseExact(Data.Data.DatePose, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDatePose);
            if (!dateValide)
            {
                IsItOk = false;
                errors.Add(new Error { Type = "ControleData", Code = "DateInvalide", Message = "La date de pose DM est au mauvais format", PlusInfos = "DatePose:" + Data.Data.DatePose + " (Format attendu=ddmmyyyy)" });
            }

            // Only a code of exactly 7 characters passes. Failing here clears b2, so the cache
            // lookup and the period check are skipped.
            if (Data.Data.Code.Length != 7)
            {
                IsItOk = false;
                b2 = false;
                errors.Add(new Error { Type = "ControleData", Code = "FormatCodeDmInvalide", Message = "Le code renseigné pour le DM n'est pas au format attendu", PlusInfos = "Code DM:" + Data.Data.Code + " (Le format attendu= 9 caractères)" });
            }

            RefDmiMcoDgf refcompl = null;
            if (b2)
            {
                // The lookup uses the code as key within the "RefComplementaire" region. The cast
                // assumes entries there are RefDmiMcoDgf, and a null result means the code is
                // absent.
                refcompl = (RefDmiMcoDgf)cacheManager.Get(Data.Data.Code, "RefComplementaire");
                if (refcompl == null)
                {
                    IsItOk = false;
                    b2 = false;
                    errors.Add(new Error { Type = "ControleData", Code = "CodeDmInconnu", Message = "Le code renseigné pour le DM n'est pas connu", PlusInfos = "Code DM:" + Data.Data.Code + " (Absent du référentiel des DMs)" });
                }
            }

            if (dateValide && b2)
            {
                // The window is inclusive: a pose date equal to DateDebut or DateFin passes. Only
                // the pose date is truncated with .Date; the reference bounds are compared as
                // stored.
                if ((outDatePose.Date < refcompl.DateDebut || outDatePose.Date > refcompl.DateFin))
                {
                    IsItOk = false;
                    errors.Add(new Error
                    {
                        Type = "ControleData",
                        Code = "DatePoseHorsPointPhare",
                        Message = "La date du soin est située en dehors de la période point phare du DM",
                        PlusInfos =
                        "Code DM:" + Data.Data.Code
                        + " DatePose:" + Data.Data.DatePose
                        + " (Hors période DM)"
                    });
                }
            }

            // Digits only, with no int range check: "0" passes, while "", "-1" and "1.5" fail.
            if (!Regex.IsMatch(Data.Data.Quantite, @"^\d+$"))
            {

                IsItOk = false;
                errors.Add(new Error { Type = "ControleData", Code = "FormatQuantiteInvalide", Message = "La quantité renseignée doit être au format entier positif", PlusInfos = "Quantité:" + Data.Data.Quantite + "(Format attendu=whole number)" });
            }

            // Decimal prices such as "12.50" are rejected. The string is copied as-is into the
            // success line.
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, @"^\d+$"))
            {
                IsItOk = false;
                errors.Add(new Error { Type = "ControleData", Code = "FormatPuHtInvalide", Message = "Le prix unitaire renseigné doit être au format entier positif", PlusInfos = "PU HT:" + Data.Data.PrixUnitaireAchat + "(Le format attendu= Entier positif)" });
            }

            // The stay check runs only after every earlier check passed, which also guarantees
            // outDatePose was parsed successfully.
            if (IsItOk)
            {
                // Inclusive on both ends: a pose on the entry or exit date is accepted.
                if ((outDatePose.Date < Data.DateEntree.Date || outDatePose.Date > Data.DateSortie.Date))
                {
                    IsItOk = false;
                    errors.Add(new Error
                    {
                        Type = "ControleData",
                        Code = "DatePoseInvalide",
                        Message = "La date de pose du DM devrait être comprise dans la période du séjour",
                        PlusInfos = "DatePose:" + Data.Data.DatePose + " Date entree:" + Data.DateEntree.ToString("ddMMyyyy") + " Date Sortie:" + Data.DateSortie.ToString("ddMMyyyy") + "."
                    });
                }
            }

            if (IsItOk)
            {
                // datd re-parses the same already-validated string, so it equals outDatePose, and
                // ParseExact cannot throw here.
                var datd = DateTime.ParseExact(Data.Data.DatePose, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None);
                // Output layout: code left-padded with spaces to 9 (a 7-character code gains two
                // spaces), quantity and price as given, 2-digit month, 4-digit year, then days
                // from entry to pose clamped to 0–9999 and zero-padded to 4. For example, a pose
                // 10 days after entry ends with "0010".
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "ControleData",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string> { Data.Data.Code.PadLeft(9) + Data.Data.Quantite + Data.Data.PrixUnitaireAchat + outDatePose.Month.ToString().PadLeft(2, '0') + outDatePose.Year.ToString().PadLeft(4, '0') + Math.Min(Math.Max((datd - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0') }
                }).ConfigureAwait(false);

            }
            else
            {
                // On failure the original raw line is returned unchanged with the collected
                // errors, which requires Rawdata to be non-null.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = "ControleData",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }

        }
    }
}
