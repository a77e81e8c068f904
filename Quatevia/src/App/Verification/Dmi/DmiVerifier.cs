namespace App.Verification.Dmi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using CacheManager.Core;
    using MsDmiLamdaMcoDgf.Controls;
    using MsDmiLamdaMcoDgf.Domaine;
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedDmiMcoDgf.Domaine;
    using SharedDmiMcoDgf.Messages;
    using StringTable;

    /// <summary>
    /// Implémentation des contrôles pour les fichiers DMI.
    /// </summary>
    internal class DmiVerifier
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
        /// Initializes a new instance of the <see cref="DmiVerifier" /> class.
        /// </summary>
        /// <param name="cache">Le cache.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DmiVerifier(ICacheManager<object> cache)
        {
            // The cache is shared with the controls, so reference data loaded here is what their
            // lookups read.
            this.cache = cache;
            this.controles = new Controles(this.cache);
            // Loading runs in the constructor, so a missing reference file makes construction
            // throw and no verifier exists.
            this.LoadReferences();
        }

        /// <summary>
        /// LoadReferences: Méthode qui permet de charger en cache tous les composants des DMI.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadReferences()
        {
            try
            {
                // A missing file is reported by throwing rather than by leaving the region empty,
                // so the controls never run against absent references.
                if (File.Exists(StringLookup.Lookup(66900)))
                {
                    //// Encodage sans marque d'ordre des octets
                    var encoding = new UTF8Encoding(false);
                    // Deserialising a file that holds only a JSON null yields null here, and the
                    // loop below then throws.
                    var refmco = JsonConvert.DeserializeObject<List<RefDmiMcoDgf>>(File.ReadAllText(StringLookup.Lookup(66900), encoding));

                    // Charger les codes "Refact"
                    this.cache.ClearRegion(StringLookup.Lookup(69204));
                    // Each code is stored under its own key, so a duplicate code in the file keeps
                    // only the last entry read.
                    foreach (var c in refmco)
                    {
                        // The region is cleared just before refilling, so calling this again
                        // replaces the references instead of merging them.
                        this.cache.Put(c.Code, c, StringLookup.Lookup(69204));
                    }
                }
                else
                {
                    throw new Exception(StringLookup.Lookup(68194));
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Applique les contrôles.
        /// </summary>
        /// <param name="fichPmsi">The PMSI record.</param>
        /// <returns>Code Erreur.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyDmiAsync(IFichPmsi fichPmsi)
        {
            VerifStatus status = new VerifStatus();
            // Any record of another type returns a fresh, default status without running the
            // controls.
            if (!(fichPmsi is FichCompDmiMcoDgfRaw rawdata))
            {
                return status;
            }

            // The converter registered for the type parses the raw text; if it yields another
            // type, "as" leaves Data null rather than throwing.
            var typeconv = TypeDescriptor.GetConverter(typeof(DmiMcoDgf));

            // Data and Rawdata are set on the one shared controls instance, so concurrent calls on
            // the same verifier would overwrite each other's record.
            this.controles.Data = new FichCompDmiMcoDgfPub()
            {
                Id = rawdata.Id,
                UidTraitement = rawdata.UidTraitement,
                UidDossier = rawdata.UidDossier,
                UidRecord = rawdata.UidRecord,
                DateEntree = rawdata.DateEntree,
                DateSortie = rawdata.DateSortie,
                Data = typeconv.ConvertFrom(rawdata.RawData) as DmiMcoDgf,
            };
            this.controles.Rawdata = rawdata;
            status = await this.controles.Run().ConfigureAwait(false);

            return status;
        }
    }
}
