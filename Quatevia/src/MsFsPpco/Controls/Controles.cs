/*
 * Validates one parsed PPCO record. It checks the year and period formats, that the year-period
 * key agrees with those two fields, that the facility exists in a cache-backed reference, and that
 * every count field is a plain digit string. Run reads the Data and Rawdata properties, which must
 * be set before it is called, and queries the cache passed to the constructor. Each check runs on
 * its own and adds its own Error, so one call reports every failure rather than stopping at the
 * first. The result is a VerifStatus carrying the record identifiers, the raw line and, when a
 * check fails, the collected errors.
 */
using CacheManager.Core;
using MsFsPpco.Domaine;
using SharedCommon;
using SharedFsPpco.Json;
using SharedFsPpco.Messages;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsFsPpco.Controls
{
    public class Controles
    {
        #region Inject and utilities
        private readonly ICacheManager<object> _Cache;
        #endregion Inject and utilities

        /// <summary>
        /// The cache is the only constructor dependency. Data and Rawdata are settable properties,
        /// so one instance can validate several records in turn if both are reassigned before each
        /// Run.
        /// </summary>
        public Controles(ICacheManager<object> cache)
        {
            _Cache = cache;
        }

        // J provisionne le traitement avec cette propriété
        public FichsupPpcoPub Data { get; set; }
        // J'isole les données à l'état brut
        public FichsupPpcoRaw Rawdata { get; set; }

        /// <summary>
        /// Precondition: Data, Data.Data and Rawdata must be non-null, or the first access throws
        /// NullReferenceException. Nothing here awaits real I/O, so the whole result is computed
        /// synchronously before the method returns.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> errors = new List<Error>();
            // Every failing branch both clears ok and adds an error, so ok is false exactly when
            // errors is non-empty.
            Boolean ok = true;
            // The year must be four digits from 1950 to 2020: 195x to 199x, 2000 to 2019, or 2020
            // itself. For example "1987" and "2020" pass, while "1949", "2021" and " 2019" fail. A
            // null Annee makes Regex.IsMatch throw ArgumentNullException instead of adding an
            // error.
            if(Regex.IsMatch(Data.Data.Annee, @"^(?:19[5-9][0-9]|20[01][0-9]|2020)$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "PPCO_ANNEE", Message = "ANNEE", PlusInfos = "Annee=" + Data.Data.Annee + " doit etre comprise entre 1950 et 2020." });
            }
            // Only the two half-year ranges are accepted, with any whitespace allowed around the
            // dash. "1-12", "1 - 12" and "13-24" pass, while "1-24", "01-12" and "13-12" fail.
            if (Regex.IsMatch(Data.Data.Periode, @"^(?:1\s*-\s*12|13\s*-\s*24)$")==false)
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "PPCO_PERIODE", Message = "PERIODE", PlusInfos = "Periode =" + Data.Data.Periode + "doit etre soit 1 - 12 ou 13 - 24" });
            }

            // Splits on the first '-' only, so the period part of the key keeps its own dashes.
            string[] fromIdPeriode = Data.IdPeriode.Split(new[] { '-' }, 2);
            // Both halves must equal Annee and Periode exactly as strings, so a key like
            // "2019-1-12" splits into "2019" and "1-12". If the key has no '-', fromIdPeriode[1] throws
            // IndexOutOfRangeException instead of adding an error.
            if ( (Data.Data.Annee != fromIdPeriode[0]) || (Data.Data.Periode != fromIdPeriode[1]) )
            {
                // This check runs even when the year or period already failed above, so one bad
                // field can yield two errors.
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "PPCO_ANNEE_PERIODE", Message = "ANNEE_PERIODE", PlusInfos = "Année Période =" + Data.Data.Annee+"-"+Data.Data.Periode + " doit être égale à idPériode =" + Data.IdPeriode });
            }

            // The facility lookup uses region "PPCO_REF_FINESS" keyed by FinessEpmsi; any missing entry
            // yields null and fails the record. A cached object of another type makes the cast
            // throw InvalidCastException.
            if ((FinessRef)_Cache.Get(Data.Data.FinessEpmsi, "PPCO_REF_FINESS") == null) // 400 ou 404
            {
                // The cast is applied to the lookup result before the comparison, and a missing
                // entry casts to null without error, which fails this check.
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "FOF_ERREUR_FINESS", Message = "FINESS_EPMSI", PlusInfos = "FINESS EPMSI Absent du référentiel (" + Data.Data.FinessEpmsi + ")" });
            }
            
            // This pattern is shared by every count field below: one or more ASCII digits and
            // nothing else. "0" and "120" pass, while "", "-3", "1.5" and " 7" fail. There is no
            // upper bound, so a digit string too large for an int still passes. In .NET, $ also
            // matches before one trailing newline, so "12\n" passes.
            if (Regex.IsMatch(Data.Data.FileActive, @"^[0-9]{1,}$") == false) // 400
            {
                ok = false;
                // Each field has its own Code, so distinct errors for several fields can build up
                // on one record. PlusInfos embeds the rejected value exactly as received.
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "PPCO_ERREUR_DATE1", Message = "FILE_ACTIVE", PlusInfos = "date_situation " + Data.Data.FileActive + " doit etre soit non renseigné sinon numérique entier !" });
            }
    
            // From here on each count field repeats the same digit-only test. Adding a new count
            // field means adding another block like this one with its own Code.
            if (Regex.IsMatch(Data.Data.NbTotalConsult, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_TOTAL_CONSULTATION", Message = "Ko", PlusInfos = "Nombre total de consultations " + Data.Data.NbTotalConsult + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultVoie4, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_4_VOIE", Message = "Ko", PlusInfos = "Nombre consultations en vois4 " + Data.Data.NbConsultVoie4 + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultSousCutanee, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_SUB_CUTANEE", Message = "Ko", PlusInfos = "Nombre consultations sous cutanée " + Data.Data.NbConsultSousCutanee + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultInf30, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_INF_30_MIN", Message = "Ko", PlusInfos = "Nombre consultations inférieur à 30 min " + Data.Data.NbConsultInf30 + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsult60, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_60_MIN", Message = "Ko", PlusInfos = "Nombre consultations de 60 minutes " + Data.Data.NbConsult60 + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsult120, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_120_MIN", Message = "Ko", PlusInfos = "Nombre consultations de 120 minutes " + Data.Data.NbConsult120 + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultSup120, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_SUP_120_MIN", Message = "Ko", PlusInfos = "Nombre consultation de plus de 120 minutes " + Data.Data.NbConsultSup120 + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbTotConsultAutreInter, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_AUTRE_VOIE", Message = "Ko", PlusInfos = "Nombre total de consultations par d'autres voies que 4 " + Data.Data.NbTotConsultAutreInter + " doit etre soit non renseigné sinon numérique entier !" });
            }

            if (Regex.IsMatch(Data.Data.NbConsultMedecin, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_MEDECIN", Message = "Ko", PlusInfos = "Nombre de consultations réalisées par des médecins " + Data.Data.NbConsultMedecin + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultPharmacien, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_PHARMACIEN", Message = "Ko", PlusInfos = "Nombre de consultations réalisées par des pharmaciens " + Data.Data.NbConsultPharmacien + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultInfirmier, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_INFIRMIER", Message = "Ko", PlusInfos = "Nombre de consultations réalisées par des infirmiers " + Data.Data.NbConsultInfirmier + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultAutreProfSante, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_AUTRE_PROF_SANTE", Message = "Ko", PlusInfos = "Nombre de consultations réalisées par des autres professionnels de santé " + Data.Data.NbConsultAutreProfSante + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultAutreProfHorsSante, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_AUTRE_PROF_HORS_SANTE", Message = "Ko", PlusInfos = "Nombre de consultations réalisées des autres professionnels hors santé " + Data.Data.NbConsultAutreProfHorsSante + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbConsultAssistanteSociale, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_CONSULTATION_ASSISTANTE_SOCIALE", Message = "Ko", PlusInfos = "Nombre total de consultations réalisées par d'assistant social " + Data.Data.NbConsultAssistanteSociale + " doit etre soit non renseigné sinon numérique entier !" });
            }
            // Unlike its neighbours, this block sets Message to "RPS_ABS_TAUX" rather than "Ko".
            // Code is still the distinct key for the field.
            if (Regex.IsMatch(Data.Data.NbTotPatient, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_PATIENT", Message = "RPS_ABS_TAUX", PlusInfos = "NbTotPatient " + Data.Data.NbTotPatient + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbPatient1erFois, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_PATIENT_PREMIERE_FOIS", Message = "Ko", PlusInfos = "Nombre de nouveaux patients " + Data.Data.NbPatient1erFois + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbPatient1erChimioOral, @"^[0-9]{1,}$")==false) // 400
            {
                   ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_PATIENT_PREMIERE_CHIMIO_ORAL", Message = "Ko", PlusInfos = "Nombre de nouveaux patients mise sous chimio orale " + Data.Data.NbPatient1erChimioOral + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbPatientCancer1an, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_PATIENT_CANCER_1AN", Message = "Ko", PlusInfos = "Nombre patients atteints d'un cancer < 1an " + Data.Data.NbPatientCancer1an + " doit etre soit non renseigné sinon numérique entier !" });
            }
            if (Regex.IsMatch(Data.Data.NbPatientCancer5an, @"^[0-9]{1,}$")==false) // 400
            {
                ok = false;
                errors.Add(new Error { Type = Constantes.TYPE_ERROR, Code = "NOMBRE_PATIENT_CANCER_5AN", Message = "Ko", PlusInfos = "Nombre patients atteints d'un cancer >= 5ans " + Data.Data.NbPatientCancer5an + " doit etre soit non renseigné sinon numérique entier !" });
            }
            
            // Both branches copy the same three identifiers and wrap the raw line in a one-element
            // list. They differ only in IsItOK and in whether Errors is assigned.
            if (ok)
            {
                // Task.FromResult yields an already-completed task, so the await continues
                // synchronously and the status is returned at once.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = Constantes.TYPE_ERROR,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
            else
            {
                // Errors keeps check order: year, period, key agreement, facility, then the count
                // fields from FileActive through NbPatientCancer5an.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = Constantes.TYPE_ERROR,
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
