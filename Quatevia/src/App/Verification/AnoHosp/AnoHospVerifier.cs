/*
 * Turns a generic PMSI record into a typed Ano-hosp record and runs the Ano-hosp control set on
 * it, returning the status those controls produce. The constructor builds one Controles instance
 * bound to the cache. Each verification call overwrites that instance's Data and Rawdata and then
 * calls Run, so calls on one verifier share this state and must not overlap. Records of any other
 * type get a fresh default status and no control runs.
 */
namespace App.Verification.AnoHosp
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using CacheManager.Core;
    using MsAnoHospLamdaMco.Controls;
    using Newtonsoft.Json;
    using SharedAnoHosp.Domaine;
    using SharedAnoHosp.Messages;
    using SharedCommon;

    /// <summary>
    /// Implémentation des contrôles pour les fichiers Ano-hosp.
    /// </summary>
    internal class AnoHospVerifier
    {
        /// <summary>
        /// Lazy Contrôle.
        /// </summary>
#pragma warning disable CS0649
        private readonly Controles controles;
#pragma warning restore CS0649

        /// <summary>
        /// Cache par defaut.
        /// </summary>
        private readonly ICacheManager<object> cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnoHospVerifier" /> class.
        /// </summary>
        /// <param name="cache">Le cache.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AnoHospVerifier(ICacheManager<object> cache)
        {
            this.cache = cache;
            // The controls receive the same cache instance as the verifier, so entries the caller
            // has put there are visible to them.
            this.controles = new Controles(this.cache);
        }

        /// <summary>
        /// VerifyAnoHospAsync: Applique les contrôles.
        /// </summary>
        /// <param name="fichPmsi">The PMSI record.</param>
        /// <returns>Code Erreur.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyAnoHospAsync(IFichPmsi fichPmsi)
        {
            VerifStatus status = new VerifStatus();
            // The pattern both tests and binds the record; null also fails the test, so null input
            // returns the default status.
            if (!(fichPmsi is EnrAnoHospRaw rawdata))
            {
                return status;
            }

            // The converter registered for AnoHosp parses the raw payload; because of the `as`
            // below, a conversion that yields another type leaves Data null rather than throwing.
            var typeconv = TypeDescriptor.GetConverter(typeof(AnoHosp));
            this.controles.Data = new EnrAnoHosp()
            {
                Id = rawdata.Id,
                UidTraitement = rawdata.UidTraitement,
                UidDossier = rawdata.UidDossier,
                UidRecord = rawdata.UidRecord,
                FinessEpmsi = rawdata.FinessEpmsi,
                DateEntree = rawdata.DateEntree,
                DateSortie = rawdata.DateSortie,
                DateNaissance = rawdata.DateNaissance,
                Sexe = rawdata.Sexe,
                EmpreinteNumNoAdmin = rawdata.EmpreinteNumNoAdmin,
                EmpreinteNumFinessAnneeSejNoRss = rawdata.EmpreinteNumFinessAnneeSejNoRss,
                Format = rawdata.Format,
                Data = typeconv.ConvertFrom(rawdata.RawData) as AnoHosp,
            };
            // Rawdata is set alongside the parsed copy, so Run sees both forms of the same record.
            this.controles.Rawdata = rawdata;
            // ConfigureAwait(false) lets the rest of the method resume without returning to the
            // caller's synchronization context.
            status = await this.controles.Run().ConfigureAwait(false);

            return status;
        }
    }
}
