/*
 * Verifies RSS records with a control set that gets both the shared cache and an RsaService. The
 * constructor points the service's tables directory at a folder under the executing assembly's
 * directory and builds the controls with that service. It then loads error references: a JSON list
 * read as code page 1252 is cached in one region, mapping each Code to its Libelle. Verification
 * builds no typed copy; it only sets Rawdata before calling Run. Dispose calls two static release
 * methods on RsaService.
 */
namespace App.Verification.Rss
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using CacheManager.Core;
    using genRsaOqnMS;
    using MsRssOqn.Controls;
    using MsRssOqn.Domaine;
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedRss.Messages;
    using StringTable;

    /// <summary>
    /// Service de vérification des RSS.
    /// </summary>
    internal class RssVerifier : IDisposable
    {
        #region VARIABLES PRIVEES
        /// <summary>
        /// Lazy Contrôle.
        /// </summary>
#pragma warning disable CS0649
        private readonly RsaService rsaService;
#pragma warning restore CS0649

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
        /// Encodage.
        /// </summary>
        private Encoding encoding;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RssVerifier(ICacheManager<object> cache)
        {
            this.encoding = new UTF8Encoding(false);
            this.cache = cache;

            // string.Format inserts Path.DirectorySeparatorChar into the string-table pattern, so
            // the tables folder path uses the current platform's separator before it is joined to
            // the assembly directory.
            this.rsaService = new RsaService
            {
                RepTables = Path.Combine(Path.GetDirectoryName(
                                            System.Reflection.Assembly.GetExecutingAssembly().Location),
                                        string.Format(StringLookup.Lookup(67308), Path.DirectorySeparatorChar)),
            };

            // The service is configured before the controls are built, so they receive it with
            // RepTables already set.
            this.controles = new Controles(this.cache, this.rsaService);
            this.LoadErrorReferences();
        }

        /// <summary>
        /// Charger en cache tous les composants des rss.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadErrorReferences()
        {
            try
            {
                if (System.IO.File.Exists(StringLookup.Lookup(67330)))
                {
                    // This file is decoded as code page 1252, unlike the UTF-8 reference files
                    // read by the other verifiers, so its labels must be stored in that encoding.
                    var result = File.ReadAllText(StringLookup.Lookup(67330), System.Text.Encoding.GetEncoding(1252));

                    var erreurs = JsonConvert.DeserializeObject<List<ErrFgMcoRef>>(result);
                    this.cache.ClearRegion(StringLookup.Lookup(69298));
                    foreach (var err in erreurs)
                    {
                        // Only the label string is cached, not the whole ErrFgMcoRef; the region
                        // is cleared first, and when two entries share a Code the later one wins.
                        this.cache.Put(err.Code, err.Libelle, StringLookup.Lookup(69298));
                    }
                }
                else
                {
                    // A missing error-reference file makes construction fail through the rethrow
                    // below.
                    throw new Exception(StringLookup.Lookup(67416));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Applique les contrôles à toutes les lignes.
        /// </summary>
        /// <param name="fichPmsi">The PMSI record.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyRssAsync(IFichPmsi fichPmsi)
        {
            VerifStatus status = new VerifStatus();
            // Only RssRaw input is checked; anything else, including null, returns a default
            // status.
            if (!(fichPmsi is RssRaw rss))
            {
                return status;
            }

            // Only Rawdata is assigned here, so Run works from the raw RSS.
            this.controles.Rawdata = rss;

            status = await this.controles.Run().ConfigureAwait(false);

            return status;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Both methods are static, so these releases are not tied to this instance's
            // rsaService field.
            RsaService.freersa2022();
            RsaService.freersa2023();
        }
    }
}
