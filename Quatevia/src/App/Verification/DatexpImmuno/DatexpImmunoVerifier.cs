/*
 * Verifies Datexp Immuno records with their control set after loading a FINESS reference list into
 * the shared cache. At construction, LoadFinessReferences reads a JSON file whose path comes from
 * the string table and deserializes it into FinessRef entries. It empties one cache region and
 * refills it, keyed by FinessPmsi, so the cache given to the controls already holds the references
 * before any verification runs. Verification then maps the raw record into a
 * DatexpImmunoMcoDgfPub, attaches the raw record too, and runs the controls.
 */
namespace App.Verification.DatexpImmuno
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using CacheManager.Core;
    using MsDatexpImmunoLamdaMcoDgf.Controls;
    using MsDatexpImmunoLamdaMcoDgf.Domaine;
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedDatexpImmunoMcoDgf.Domaine;
    using SharedDatexpImmunoMcoDgf.Messages;
    using StringTable;

    /// <summary>
    /// Implémentation des contrôles pour les fichiers Datexp Immuno.
    /// </summary>
    internal class DatexpImmunoVerifier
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
        /// Initializes a new instance of the <see cref="DatexpImmunoVerifier" /> class.
        /// </summary>
        /// <param name="cache">Le cache.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatexpImmunoVerifier(ICacheManager<object> cache)
        {
            this.cache = cache;
            this.controles = new Controles(this.cache);
            // Loading inside the constructor means a missing or unreadable reference file makes
            // construction itself throw, so no verifier exists without references.
            this.LoadFinessReferences();
        }

        /// <summary>
        /// LoadFinessReferences:
        /// Méthode qui permet de charger en cache les entités finess.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFinessReferences()
        {
            try
            {
                // The same string-table entry gives the path both for this existence check and for
                // the read below.
                if (File.Exists(StringLookup.Lookup(67036)))
                {
                    //// Encodage sans marque d'ordre des octets
                    var encoding = new UTF8Encoding(false);
                    // The whole file is read into memory at once and deserialized as a JSON array
                    // of FinessRef objects.
                    var refmco = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(StringLookup.Lookup(67036), encoding));

                    // Charger les entités finess
                    this.cache.ClearRegion(StringLookup.Lookup(69242));
                    // The region is cleared first, so a reload drops entries that are no longer in
                    // the file. Put replaces an existing key, so when two entries share a
                    // FinessPmsi, the later one in the file wins.
                    foreach (FinessRef s in refmco)
                    {
                        this.cache.Put(s.FinessPmsi, s, StringLookup.Lookup(69242));
                    }
                }
                else
                {
                    // A missing file becomes an exception with a string-table message; the catch
                    // below hands it to the caller.
                    throw new Exception(StringLookup.Lookup(67094));
                }
            }
            catch (Exception ex)
            {
                // Every exception from the check, the read, the parse or the cache calls reaches
                // the caller of LoadFinessReferences.
                throw ex;
            }
        }

        /// <summary>
        /// Applique les contrôles.
        /// </summary>
        /// <param name="fichPmsi">The PMSI record.</param>
        /// <returns>Code Erreur.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyDatexpImmunoAsync(IFichPmsi fichPmsi)
        {
            VerifStatus status = new VerifStatus();
            // Only DatexpImmunoMcoDgfRaw records are checked; any other type, or null, returns an
            // empty status.
            if (!(fichPmsi is DatexpImmunoMcoDgfRaw rawdata))
            {
                return status;
            }

            var typeconv = TypeDescriptor.GetConverter(typeof(DatexpImmunoMcoDgf));

            // The identifying fields are copied unchanged; only RawData goes through the type
            // converter, and a result of another type leaves Data null.
            this.controles.Data = new DatexpImmunoMcoDgfPub()
            {
                Id = rawdata.Id,
                UidTraitement = rawdata.UidTraitement,
                UidDossier = rawdata.UidDossier,
                UidRecord = rawdata.UidRecord,
                FinessEpmsi = rawdata.FinessEpmsi,
                AnneePeriode = rawdata.AnneePeriode,
                Data = typeconv.ConvertFrom(rawdata.RawData) as DatexpImmunoMcoDgf,
            };
            this.controles.Rawdata = rawdata;
            // Run reads the Data and Rawdata just assigned, so concurrent calls on one instance
            // would overwrite each other's input.
            status = await this.controles.Run().ConfigureAwait(false);

            return status;
        }
    }
}
