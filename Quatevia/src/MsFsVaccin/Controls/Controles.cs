/*
 * Runs the checks for one vaccination record and returns their outcome. Data, the parsed record,
 * and Rawdata, its raw line, must both be set before Run is called. Run tests four rules and does
 * not stop at the first failure, so it records every failing rule as an Error. The FinessEpmsi
 * value must exist in the cache region, Periode must be "6", Prestation must be in a fixed list
 * and NbPrestation must be three digits. On success Run returns a rewritten raw line; on failure
 * it returns the errors and the raw line unchanged.
 */
using SharedFsVaccin.Messages;
using SharedFsVaccin.Resources;
using SharedCommon;
using CacheManager.Core;
using MsFsVaccin.Domaine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsFsVaccin.Controls
{
    public class Controles
    {
        /// <summary>
        /// Injected through the constructor; Run only reads from it.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        public FichsupVaccinPub Data { get; set; }
        /// <summary>
        /// On success Run takes Substring(12) of RawData, so the line must have at least 12
        /// characters.
        /// </summary>
        public FichsupVaccinRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public async Task<VerifStatus> Run()
        {
            var listOfErrors = new List<Error>();
            var verification = true;
            // A null result means the cache has no entry for this key in the region, so the value
            // is reported as unknown.
            if (_cache.Get<FinessRef>(Data.Data.FinessEpmsi, Constante.RegionFiness) == null)
            {
                verification = false;
                listOfErrors.Add(new Error
                {
                    Type = Constante.Vaccin,
                    Code = Erreur.Vaccin.F00000003,
                    Message = ErrorResource.ControlesMfvaccinF000000003,
                    PlusInfos = string.Concat(ErrorResource.ControlesMfvaccinF000000003Aide, Data.Data.FinessEpmsi, ErrorResource.ControlesMfvaccinF000000003AideB),
                });
            }

            // This is an exact string comparison, so "06" or " 6" fails.
            if (Data.Data.Periode != "6")
            {
                verification = false;
                listOfErrors.Add(new Error
                {
                    Type = Constante.Vaccin,
                    Code = Erreur.Vaccin.F00000012,
                    Message = ErrorResource.ControlesMfvaccinF000000012ERROR,
                    PlusInfos = string.Concat(ErrorResource.ControlesMfvaccinF000000012AideA, Data.Data.Periode, ErrorResource.ControlesMfvaccinF0000000012Aide),
                });
            }

            // The list is rebuilt on each call. List.Contains uses default string equality, so the
            // match is case-sensitive, and a null Prestation fails the check.
            if (!new List<string>
            {
                "AMT0120800B",
                "AMT1020800B",
                "AMT2020800B",
                "AMT5020800B",
                "AMT5120800B",
                "AMT9920800F",
                "CAE1920700M",
                "CAE1920800M",
                "CAE2920501M",
                "CAE2920600B",
                "CAE4020501M",
                "CAE4020700B",
                "CAE4020800B",
                "CAE5120501M",
                "CAE5120500B",
                "CAE5120600B",
                "CAE5120700B",
                "CAE5320700B",
                "CAE5320500B",
                "CAE5320600B",
                "CAE5420600B",
                "CAE5420700B",
                "CAE5420800B",
                "CAE5520600B",
                "CAE5520700B",
                "CAE5520800B",
                "CAE5620700B",
                "CAE5620800B",
                "CAE5720600B",
                "CAE5720700B",
                "CAE5720800B",
                "CAE5820600B",
                "CAE5820700B",
                "CAE5820800B",
                "CAE5920600B",
                "CAE5920800B",
                "CAE5920700B",
                "CAE9920600F",
                "CAE9920800F",
                "CAE9920700F",
                "CAE9920800N",
                "CAE9920700N",
                "CAE9920600N",
                "CAE5420500B",
                "CAE5520500B",
                "CAE5620500B",
                "CAE5720500B",
                "CAE4020600B",
                "CAE5920500B",
                "CAE9920500F"
            }.Contains(Data.Data.Prestation))
            {
                verification = false;
                listOfErrors.Add(new Error
                {
                    Type = Constante.Vaccin,
                    Code = Erreur.Vaccin.F00000017,
                    Message = ErrorResource.ControlesMfvaccinF00000017ERROR,
                    PlusInfos = string.Concat(ErrorResource.ControlesMfvaccinF00000017AideA, Data.Data.Prestation, ErrorResource.ControlesMfvaccinF00000017AideB),
                });
            }

            // The value must be exactly three digits: "007" passes, but "7" and "1234" fail.
            if (!Regex.IsMatch(Data.Data.NbPrestation, "^[0-9]{3}$"))
            {
                verification = false;
                listOfErrors.Add(new Error
                {
                    Type = Constante.Vaccin,
                    Code = Erreur.Vaccin.F00000019,
                    Message = ErrorResource.ControlesMfvaccinF000000019ERROR,
                    PlusInfos = string.Concat(ErrorResource.ControlesMfvaccinF000000019AideA, Data.Data.NbPrestation, ErrorResource.ControlesMfvaccinF000000019AideB),
                });
            }

            // The flag becomes false if any of the four checks fails.
            if (verification)
            {
                // The new line keeps characters 0–8, puts "6" at index 9, adds AnneePeriode, then
                // continues from index 12. For example, "ABCDEFGHIxyzREST" with AnneePeriode "AB"
                // becomes "ABCDEFGHI6ABREST". The line keeps its length only when AnneePeriode has
                // two characters. Errors is not set on this path. Task.FromResult is already
                // complete, so the await does not yield.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = Constante.Vaccin,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = new List<string> { Rawdata.RawData.Substring(0, 9) + "6" + Rawdata.AnneePeriode + Rawdata.RawData.Substring(12) },
                }).ConfigureAwait(false);
            }

            // On failure the raw line is passed back unchanged, together with the errors gathered
            // above.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = false,
                Type = Constante.Vaccin,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = listOfErrors,
                Data = new List<string> { Rawdata.RawData },
            }).ConfigureAwait(false);
        }
    }
}
