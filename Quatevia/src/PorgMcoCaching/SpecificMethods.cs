using SharedCommon;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;

using CacheManager.Core;
using MsPorgMcoDgf.Controls;
using MsPorgMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedPorgMcoDgf.Domaine;
using SharedPorgMcoDgf.Messages;

namespace PorgMcoCaching
{
    /// <summary>
    /// Wraps one Controles instance over the shared cache; Data, Rawdata and LstVerifStatusCohe are
    /// set on that instance before each run, so concurrent calls on one object would overwrite each
    /// other's record.
    /// </summary>
    class SpecificMethods
    {
        #region Private Methods and Fields  
        private readonly Controles controles;
        private readonly ICacheManager<Object> cacheManager;

        private Encoding _utf8NoBom;

        #endregion

        /// <summary>
        /// Initialise les contrôles et charge le référentiel PORG MCO DGF dans le cache
        /// </summary>
        public SpecificMethods(ICacheManager<object> cache)
        {
            // UTF-8 without BOM, so a byte-order mark is never emitted; it is created before
            // LoadCache runs in the constructor, which reads the file with it.
            _utf8NoBom = new UTF8Encoding(false);
            this.cacheManager = cache;
            // Controles gets the same cache this class fills, so its checks read the entries put
            // under region IndexRefPorgMcoDgf.
            this.controles = new Controles(cacheManager);
            // Loading in the constructor means a missing or unreadable reference file makes
            // construction itself throw.
            this.LoadCache();
        }

        #region Refentiels

        /// <summary>
        ///  Chargement du référentiel PORG MCO DGF
        /// </summary>
        public void LoadCache()
        {

            try
            {
                if (File.Exists(PathProvider.FilesPath.RefPorgMcoDgfPath))
                {
                    // A file holding the JSON literal null yields a null list, and the foreach
                    // below then throws after nothing was cleared.
                    List<RefPorgMcoDgf> listRefPorgMCODGF = JsonConvert.DeserializeObject<List<RefPorgMcoDgf>>(File.ReadAllText(PathProvider.FilesPath.RefPorgMcoDgfPath, _utf8NoBom));
                    // The region is cleared only after parsing succeeds, so a malformed file
                    // leaves the previous entries in place.
                    cacheManager.ClearRegion("IndexRefPorgMcoDgf");
                    foreach (RefPorgMcoDgf item in listRefPorgMCODGF)
                    {
                        // Keyed by Code; a duplicate Code overwrites the earlier item, so the last
                        // one in the file wins.
                        cacheManager.Put(item.Code, item, "IndexRefPorgMcoDgf");
                    }
                }
                else // fichier n'existe pas
                {
                    throw new Exception("Le fichier PORG MCO DGF n'existe pas - Téléchargement du fichier FINESS Géographique requis");
                }
            }
            catch (Exception exc)
            {
                // Rethrowing with "throw exc" resets the stack trace to this line.
                throw exc;
            }
        }

        #endregion


        /// <summary>
        /// Permet de charger le fichier des données PORG MCO DGF pour controles Métier
        /// </summary>
        /// <param name="fichPmsi">Le IFichPmsi du PORG MCO DGF a controler</param>
        /// <returns>Un VerifStatus avec les erreurs ou "warning" et les informations de la ligne mises à disposition des exports en csv </returns>
        public async Task<VerifStatus> IndexRumAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();
            // Any other IFichPmsi type skips the checks and returns an empty VerifStatus.
            if (fichPmsi is FichCompPorgMcoDgfRaw)
            {
                // ----------------------------------------------------------
                // 0 - on effectue la copie du fichier pour aider le garbage collector et on évite les références croisées
                // notamment avec le parralisme des FinOpsHosp

                var l = (FichCompPorgMcoDgfRaw)fichPmsi;
                // The converter registered for PorgMcoDgf turns the raw line into the typed
                // record; "as" gives null instead of throwing when the result is another type.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(PorgMcoDgf));

                FichCompPorgMcoDgfPub fichierPorg = new FichCompPorgMcoDgfPub()
                {
                    Id = l.Id,
                    UidTraitement = l.UidTraitement,
                    UidDossier = l.UidDossier,
                    UidRecord = l.UidRecord,

                    DateEntree = l.DateEntree,
                    DateSortie = l.DateSortie,
                    EstDecede = l.EstDecede,

                    Data = converter.ConvertFrom(l.RawData) as PorgMcoDgf
                };
                //------------------------------------------------------------------------------

                this.controles.Data = fichierPorg;
                this.controles.Rawdata = l;

                // Run reads Data and Rawdata set just above, so these assignments must come first.
                result = await controles.Run().ConfigureAwait(false);
            }

            return result;
        }


        /// <summary>
        /// Permet de Contrôler la cohérence Métier des données PORG MCO DGF une fois integrées
        /// </summary>
        /// <param name="statuses">La Liste d'erreurs à vérifier</param>
        /// <returns>Une listes d'erreurs enrichie</returns>
        public async Task<List<VerifStatus>> CoherenceAsync(List<VerifStatus> statuses)
        {
            List<VerifStatus> result = new List<VerifStatus>();
            // CoherenceRun works from this property, so it has to be set before the call; the list
            // passed in is not copied.
            this.controles.LstVerifStatusCohe = statuses;

            result = await controles.CoherenceRun().ConfigureAwait(false);

            return result;
        }

    }  /// End class
}  /// End namespace
