/*
 * Validates one published hors-GHS record held in Data and returns a VerifStatus describing the
 * outcome. The code must be "UF31C". The quantity must be a digit-only string that fits in an int.
 * The quantity also must not exceed the stay length in days, counting entry and exit days. Every
 * check runs and adds its own Error, so one call reports all failures. A passing record yields a
 * short formatted line, while a failing one yields the untouched raw line from Rawdata. Data and
 * Rawdata must both be set before Run is called.
 */
using CacheManager.Core;
using SharedCommon;
using SharedDipMcoDgf.Messages;
using SharedTransMcoDgf.Domaine;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsDipLamdaMcoDgf.Controls
{
    public class Controles
    {
        public FichCompDipMcoDgfPub Data { get; set; }
        public FichCompDipMcoDgfRaw Rawdata { get; set; }


        private readonly ICacheManager<object> cache;

        public Controles(ICacheManager<object> cache)
        {
            this.cache = cache;
        }

        /// <summary>
        /// No real asynchronous work happens here: each result is already built and wrapped with
        /// Task.FromResult. A single failure does not stop the later checks.
        /// </summary>
        public async Task<VerifStatus> Run()
        {

            var errors = new List<Error>();
            bool IsItOk = true;
            bool quantiteOk = true;

            // Valeur du code de prestation hors GHS attendue
            if (Data.Data.Code != "UF31C")
            {
                IsItOk = false;
                errors.Add(new Error { Type = "ControleData", Code = "CodePrestationInconnu", Message = "L'UF renseignée n'est pas prise en charge par le dispositif de financement selon l'activité de PIE", PlusInfos = "Code UF:" + Data.Data.Code + " . Seul le code 'UF31C' est reconnu" });
            }

            // Quantité attendue : Positif
            if (!Regex.IsMatch(Data.Data.Quantite, @"^\d+$") || !int.TryParse(Data.Data.Quantite, out _))
            {

                IsItOk = false;
                // Clearing quantiteOk gates the stay-length check, so Convert.ToInt32 is never
                // reached on text such as "abc", or on digit strings too large for int such as
                // "99999999999", which int.TryParse rejects.
                quantiteOk = false;
                errors.Add(new Error { Type = "ControleData", Code = "FormatQuantiteInvalide", Message = "La quantité renseignée doit être au format entier positif", PlusInfos = "Quantité:" + Data.Data.Quantite + "(Format attendu=whole number)" });
            }

            // Quantité inférieure à la durée du séjour
            if (quantiteOk && Convert.ToInt32(Data.Data.Quantite) > (Data.DateSortie.Date - Data.DateEntree.Date).Days + 1)
            {
                // Stay length counts both ends: entry on day 1 and exit on day 3 gives 2 + 1 = 3,
                // so a quantity of 4 fails. A same-day stay allows a quantity of at most 1.
                IsItOk = false;
                errors.Add(new Error
                {
                    Type = "ControleData",
                    Code = "QuantitTrop",
                    Message = "La quantité renseignée est supérieure à la durée du séjour",
                    PlusInfos = string.Format("Quantité:{0}(Period seance (J) = {1})", Data.Data.Quantite, (Data.DateSortie.Date - Data.DateEntree.Date).Days + 1)
                });
            }

            // Si tout est ok on continue
            if (IsItOk)
            {
                // The success payload is the code followed by the quantity, so a quantity of "3"
                // gives "UF31C3". Errors is left unset on this path.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "ControleData",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = new List<string> { "UF31C" + Data.Data.Quantite }

                }).ConfigureAwait(false);
            }
            else
            {
                // On failure the original raw line is returned unchanged alongside the errors,
                // which requires Rawdata to be non-null.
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
