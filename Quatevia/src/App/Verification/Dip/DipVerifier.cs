namespace App.Verification.Dip
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using CacheManager.Core;
    using MsDipLamdaMcoDgf.Controls;
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedDipMcoDgf.Domaine;
    using SharedDipMcoDgf.Messages;

    /// <summary>
    /// Implémentation des contrôles pour le GHM des Dispositifs.
    /// </summary>
    internal class DipVerifier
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
        /// Initializes a new instance of the <see cref="DipVerifier" /> class.
        /// </summary>
        /// <param name="cache">Le cache.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DipVerifier(ICacheManager<object> cache)
        {
            // Unlike the other verifiers, this one loads no reference file, so its controls rely
            // only on what is already in the shared cache.
            this.cache = cache;
            this.controles = new Controles(this.cache);
        }

        /// <summary>
        /// Applique les contrôles.
        /// </summary>
        /// <param name="fichPmsi">The PMSI record.</param>
        /// <returns>Code Erreur.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyDipAsync(IFichPmsi fichPmsi)
        {
            VerifStatus status = new VerifStatus();
            // A record of any other type is not checked and returns a default status.
            if (!(fichPmsi is FichCompDipMcoDgfRaw rawdata))
            {
                return status;
            }

            // When the raw text does not convert to this type, Data is left null rather than the
            // call failing.
            var typeconv = TypeDescriptor.GetConverter(typeof(DipMcoDgf));

            // The record is set on the single controls instance before Run, so calls must not
            // overlap on one verifier.
            this.controles.Data = new FichCompDipMcoDgfPub()
            {
                Id = rawdata.Id,
                UidTraitement = rawdata.UidTraitement,
                UidDossier = rawdata.UidDossier,
                UidRecord = rawdata.UidRecord,
                DateEntree = rawdata.DateEntree,
                DateSortie = rawdata.DateSortie,
                Data = typeconv.ConvertFrom(rawdata.RawData) as DipMcoDgf,
            };
            this.controles.Rawdata = rawdata;
            status = await this.controles.Run().ConfigureAwait(false);

            return status;
        }
    }
}
