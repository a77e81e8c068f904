/*
 * Validates one parsed supplementary-file record against format rules and a cached FINESS
 * referential, then reports the outcome as a VerifStatus. A caller sets Data (the parsed fields)
 * and Rawdata (the source line), then awaits Run, which reads both. Run goes through its checks in
 * sequence and collects a blocking Error for each failure instead of stopping at the first. Two
 * flags let it skip the referential year check when its inputs are already known to be bad. The
 * raw line is echoed back in the result whether or not validation passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MsDmiMcoDgf.Domaine;
using SharedCommon;
using CacheManager.Core;
using MsFsLac.Domaine;
using SharedFsLac.Messages;

namespace MsFsLac.Controls
{
    public class Controles
    {
        /// <summary>
        /// Holds referential objects; Run looks up a FinessRef using the record's FINESS EPMSI as
        /// the key and Referential.FINESS as the region.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Data and Rawdata must be assigned before Run, because Run dereferences both without null
        /// checks; an instance works on one record at a time.
        /// </summary>
        private FichsupLacPub _data;
        private FichsupLacRaw _raw;

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public FichsupLacPub Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public FichsupLacRaw Rawdata
        {
            get { return _raw; }
            set { _raw = value; }
        }

        /// <summary>
        /// Returns IsItOK true with no Errors list only when every check passes; otherwise Errors
        /// holds one entry per failed check, so a bad year plus a bad quantity gives two entries.
        /// Regex.IsMatch without anchors succeeds if the pattern occurs anywhere, so "2019" and
        /// "x2019" both pass the year check while "19" fails; a null field makes IsMatch throw.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> errors = new List<Error>();

            // verifStatus is the overall result. verifdatex records only the year format, and
            // verifref records whether the IdPeriode coherence check and the FINESS lookup
            // succeeded. Both must stay true for the finess/year cross-check to run, and a failed
            // period format clears neither of them.
            bool verifStatus = true;
            bool verifdatex = true;
            bool verifref = true;

            // contrôle format année
            if (!Regex.IsMatch(_data.Data.Annee, "\\d{4}"))
            {
                verifdatex = false;
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "ANNEE_NOT_VALID",
                    Message = "Année non valide",
                    PlusInfos = "Année " + _data.Data.Annee + " non valide"
                });
            }

            // contrôle format période
            if (!Regex.IsMatch(_data.Data.Periode, "\\d{2}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "PERIODE_NOT_VALID",
                    Message = "Période non valide",
                    PlusInfos = "Période " + _data.Data.Periode + " non valide"
                });
            }

            //cohérence année/période
            string[] idperiode = _data.IdPeriode.Split('-');

            // IdPeriode is expected as year-period: "2019-03" splits into "2019" and "03" and
            // matches Annee "2019" and Periode "03". Without a '-' the split gives one element,
            // and reading index 1 throws unless the year comparison has already failed, since ||
            // short-circuits.
            if ((_data.Data.Annee != idperiode[0]) || (_data.Data.Periode != idperiode[1]))
            {
                verifref = false;
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "INCOHERENCE_IDPEIODE_ANNEE_PERIODE",
                    Message = "Incohérence Id Periode, Année et Période",
                    PlusInfos = "Année " + _data.Data.Annee + " " + "Période " + _data.Data.Periode + " " + "IdPeriode " + _data.IdPeriode
                });
            }

            // contrôle référence
            FinessRef finessRef = (FinessRef) _cache.Get(_data.Data.FinessEpmsi, Referential.FINESS);
            // A key that is not in the cache yields null; any value that is present must be a
            // FinessRef, or the explicit cast throws.
            if (finessRef == null)
            {
                verifStatus = false;
                // Clearing verifref here keeps the finess/year check below from dereferencing a
                // null finessRef.
                verifref = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "FINESS_NOT_FOUND",
                    Message = "Finess introuvable dans le référentiel",
                    PlusInfos = "Finess EPMSI " + _data.Data.FinessEpmsi + " non trouvé"
                });
            }

            // cohérence finess + année
            if (verifdatex && verifref && (finessRef.listFinessInfos.Where(c => c.Mco == VersionMco.Mco && c.Annee == _data.Data.Annee && c.FinessGeo == _data.Data.FinessGeo).Count() == 0))
            {
                // Reached when the referential has no entry whose Mco equals VersionMco.Mco, whose
                // Annee equals the record's year and whose FinessGeo equals the record's
                // geographic FINESS, all compared as exact strings.
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "INCOHERENCE_REFERENCE_FINESS_GROUPE_ANNEE",
                    Message = "Incohéence dans le référentiel pour le finess/groupe/année",
                    PlusInfos = "Finess " + _data.Data.FinessGeo + _data.Data.FinessEpmsi + " " + "Année " + _data.Data.Annee
                });

            }

            //Vérification des nombres
            if (!Regex.IsMatch(_data.Data.QteLaitDonPersonalise, "\\d{1,9}"))
            {
                // Each quantity pattern needs only one digit somewhere: "0" and "123456789" pass
                // and an empty string fails, while "1234567890" also passes because a nine-digit
                // run is found inside it.
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_DON_PERSONALISE_NOT_VALID",
                    Message = "Quantité lait don personalisé non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitDonPersonalise + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitDonAnonyme, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_DON_ANONYME_NOT_VALID",
                    Message = "Quantité lait don anonyme non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitDonAnonyme + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitCongeleDonPersonnalise, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_CONGELE_DON_PERSONALISE_NOT_VALID",
                    Message = "Quantité lait congelé don personalisé non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitCongeleDonPersonnalise + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitCongeleDonAnonyme, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_CONGELE_DON_ANONYME_NOT_VALID",
                    Message = "Quantité lait congelé don anonyme non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitCongeleDonAnonyme + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitCongeleTotDonAnonyme, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_CONGELE_TOT_DON_ANONYME_NOT_VALID",
                    Message = "Quantité lait congelé tot don anonyme non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitCongeleTotDonAnonyme + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitCongeleVendu, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_CONGELE_VENDU_NOT_VALID",
                    Message = "Quantité lait congelé vendu non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitCongeleVendu + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitCongeleConso, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_CONGELE_CONSO_NOT_VALID",
                    Message = "Quantité lait congelé conso non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitCongeleConso + " ne respecte pas le format attendu"
                });
            }

            if (!Regex.IsMatch(_data.Data.QteLaitLyoConso, "\\d{1,9}"))
            {
                verifStatus = false;
                errors.Add(new Error()
                {
                    Type = "ERREUR_BLOQUANTE",
                    Code = "QTE_LAIT_LYO_CONSO_NOT_VALID",
                    Message = "Quantité lait lyophilisé conso non valide",
                    PlusInfos = "La valeur " + _data.Data.QteLaitLyoConso + " ne respecte pas le format attendu"
                });
            }

            // Task.FromResult is already complete, so Run does no asynchronous work and the await
            // only unwraps the value.
            if (verifStatus)
            {
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = verifStatus,
                    Type = "ERREUR_BLOQUANTE",
                    UidTraitement = this._data.UidTraitement,
                    UidDossier = this._data.UidDossier,
                    UidRecord = _data.UidRecord,
                    Data = new List<string> { _raw.RawData },
                }).ConfigureAwait(false);
            }

            // Same result shape as the success branch plus the collected errors; Type is
            // ERREUR_BLOQUANTE in both branches regardless of IsItOK.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = verifStatus,
                Type = "ERREUR_BLOQUANTE",
                UidTraitement = _data.UidTraitement,
                UidDossier = _data.UidDossier,
                UidRecord = _data.UidRecord,
                Errors = errors,
                Data = new List<string> { _raw.RawData },
            }).ConfigureAwait(false);
        }
    }
}
