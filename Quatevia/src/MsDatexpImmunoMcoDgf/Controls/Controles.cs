/*
 * Validates one immuno record and builds the line to publish. Run splits Data.Data.Immuno on
 * semicolons, checks the field count, looks up the FINESS code in the cache, checks the CAR/MCO
 * format codes and collects every failure as an Error. A failing record is returned with its raw
 * text unchanged, and a passing one is rewritten by SetImmuno. Data and Rawdata must be set before
 * Run is called.
 */
using CacheManager.Core;
using MsDatexpImmunoMcoDgf.Domaine;
using SharedCommon;
using SharedDatexpImmunoMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MsDatexpImmunoMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Read only here, in the cache region "IndexFinessRef", to look up FINESS references.
        /// </summary>
        private readonly ICacheManager<Object> _cache;

        public Controles(ICacheManager<Object> cache)
        {
            this._cache = cache;
        }

        public DatexpImmunoMcoDgfPub Data { get; set; }
        public DatexpImmunoMcoDgfRaw Rawdata { get; set; }

        /// <summary>
        /// Does no real asynchronous work, since both results come from Task.FromResult. Errors
        /// builds up across checks, so one pass can report a FINESS error and a format-code error
        /// together.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            var isitok = true;

            var data = Data.Data.Immuno.Split(';');
            // Exactly four fields are required, as in "123;x;CAR;MCO". With any other count the
            // field checks are skipped, because data[3] can only be indexed after this check
            // passes.
            if (data.Length != 4)
            {
                isitok = false;
                errors.Add(new Error()
                {
                    Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                    Code = SharedCommon.Constantes.ControleConstantes.FormatIncorrect,
                    Message = "Format de données incorrect pour le fichier immuno.",
                    PlusInfos = string.Format("Nombre de catégories = {0}, Nombre de catégories attendu = {1}", data.Length, 4)
                });
            }

            if (isitok)
            {
                if (data[0].Trim() != string.Empty)
                {
                    // Blank values are rejected by the test above, but the cache key is the field
                    // as received, without trimming. A null result counts as an unknown
                    // establishment.
                    var finess = (FinessRef)_cache.Get(data[0], "IndexFinessRef");

                    if (finess == null)
                    {
                        isitok = false;
                        errors.Add(new Error()
                        {
                            Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                            Code = SharedCommon.Constantes.ControleConstantes.IncoherenceFinessStructure,
                            Message = "Etablissement non référencé dans FINESS.",
                            PlusInfos = "Finess Juridique [" + data[0] + "] non reconnu par la référence nationale."
                        });
                    }
                }
                else
                {
                    isitok = false;
                    errors.Add(new Error()
                    {
                        Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                        Code = SharedCommon.Constantes.ControleConstantes.ChampObligatoireVide,
                        Message = "Finess Juridique requis.",
                        PlusInfos = "Finess Juridique requis."
                    });
                }

                // The comparison is exact and case-sensitive, so "car" or " CAR" fails.
                if (data[2] != "CAR" || data[3] != "MCO")
                {
                    isitok = false;
                    errors.Add(new Error()
                    {
                        Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                        Code = SharedCommon.Constantes.ControleConstantes.ChampHorsDomaine,
                        Message = "Code de format invalide",
                        PlusInfos = "Code de format attendu = CAR;MCO. Code de format reçu : " + data[2] + data[3] + "."
                    });
                }
            }

            if (!isitok)
            {
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { Rawdata.RawData }
                }).ConfigureAwait(false);
            }

            // The checks above read Data, while the output fields come from Rawdata.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = true,
                Type = SharedCommon.Constantes.Constantes.MessageType.ToString(),
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = new List<string>() { SetImmuno(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Outputs the FINESS EPMSI, the two format codes and the period split into a
        /// four-character year and a two-character part. For example, "F", "a;b;CAR;MCO" and
        /// "123456" give "F;CAR;MCO;1234;56". rawData needs at least four fields and anneePeriode
        /// at least six characters, or indexing or Substring throws.
        /// </summary>
        private string SetImmuno(string rawData, string finessEpmsi, string anneePeriode)
        {
            string[] parts = rawData.Split(';');
            return finessEpmsi + ";" + parts[2] + ";" + parts[3] + ";" + anneePeriode.Substring(0, 4) + ";" + anneePeriode.Substring(4, 2);
        }
    }
}
