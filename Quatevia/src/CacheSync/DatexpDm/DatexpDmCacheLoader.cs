using RefDmIntraGhsMcoDgf.Domaine;
using SharedCommon;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;


using CacheManager.Core;
using MsDatexpDmIntraGhsMcoDgf.Controls;
using MsDatexpDmIntraGhsMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedDatexpDmIntraGhsMcoDgf.Messages;


namespace CacheSync.DatexpDm
{
    /// <summary>
    /// Loads two reference regions, IndexFinessRef and IndexRefUmMcoDgf, then checks
    /// DatexpDmIntraGhsMcoDgfRaw records through one shared Controles whose Data and Rawdata are
    /// overwritten on each call.
    /// </summary>
    class DatexpDmCacheLoader
    {
        #region Private Methods and Fields  
        private readonly Controles controles;
        private readonly ICacheManager<Object> cacheManager;

        #endregion

        /// <summary>
        /// Permet de créér un tableau indexé de données du finess géographique
        /// </summary>
        public DatexpDmCacheLoader(ICacheManager<object> cache)
        {
            this.cacheManager = cache;
            this.controles = new Controles(cacheManager);
            // If the FINESS load throws, the DM reference load never runs and the object is not
            // built.
            this.LoadFinessCache();
            this.LoadRefCache();
        }


        #region Refentiels

        /// <summary>
        ///  Chargement des référentiels 
        /// </summary>
        public void LoadRefCache()
        {
            try
            {
                if (File.Exists(PathProvider.FilesPath.RefUmMcoDgfPath))
                {
                    Encoding utf8NoBom = new UTF8Encoding(false);
                    // A JSON null gives a null list and the foreach throws.
                    List<RefDmIntraMcoDgf> listRefUmMCODGF = JsonConvert.DeserializeObject<List<RefDmIntraMcoDgf>>(File.ReadAllText(PathProvider.FilesPath.RefUmMcoDgfPath, utf8NoBom));
                    // The region is cleared after parsing, so an unparsable file leaves the old
                    // entries.
                    cacheManager.ClearRegion("IndexRefUmMcoDgf");
                    foreach (RefDmIntraMcoDgf rpa in listRefUmMCODGF)
                    {
                        // Keyed by Code; duplicates keep the last one read.
                        cacheManager.Put(rpa.Code, rpa, "IndexRefUmMcoDgf");
                    }
                }
                else // fichier n'existe pas
                {
                    throw new Exception("Le fichier référentiel DM Intra GHS MCO DGF n'existe pas");
                }
            }
            catch (Exception exc)
            {
                // "throw exc" loses the original stack trace.
                throw exc;
            }
        }

        /// <summary>
        /// Same loading as the other FINESS loader; both write region IndexFinessRef, so whichever
        /// runs last decides the content.
        /// </summary>
        public void LoadFinessCache()
        {
            try
            {
                if (File.Exists(PathProvider.FilesPath.FinessRef))
                {
                    Encoding utf8NoBom = new UTF8Encoding(false);
                    List<FinessRef> listFinessRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(PathProvider.FilesPath.FinessRef, utf8NoBom));
                    cacheManager.ClearRegion("IndexFinessRef");
                    foreach (FinessRef rpa in listFinessRef)
                    {
                        // Keyed by FinessPmsi; the last duplicate wins.
                        cacheManager.Put(rpa.FinessPmsi, rpa, "IndexFinessRef");
                    }
                }
                else // fichier n'existe pas
                {
                    throw new Exception("Le fichier référentiel FINESS n'existe pas");
                }
            }
            catch (Exception exc)
            {
                // Rethrowing this way resets the stack trace.
                throw exc;
            }
        }

        #endregion


        /// <summary>
        /// Permet de charger le fichier des données Expérimentation Data DM Intra GHS MCO DGF qualité pour controles Métier
        /// </summary>
        /// <param name="fichPmsi">Le IFichPmsi du Data Expérimentation DM Intra GHS MCO DGF a controler</param>
        /// <returns>Un VerifStatus avec les erreurs ou "warning" et les informations de la ligne mises à disposition des exports en csv </returns>
        public async Task<VerifStatus> VerifyAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();
            // Records of any other type return an empty VerifStatus.
            if (fichPmsi is DatexpDmIntraGhsMcoDgfRaw l)
            {
                // ----------------------------------------------------------
                // 0 - on effectue la copie du fichier pour aider le garbage collector et on évite les références croisées
                // notamment avec le parralisme des FinOpsHosp

                TypeConverter converter = TypeDescriptor.GetConverter(typeof(SharedDatexpDmIntraGhsMcoDgf.Domaine.DatexpDmIntraGhsMcoDgf));

                DatexpDmIntraGhsMcoDgfPub fichierDmIntra = new DatexpDmIntraGhsMcoDgfPub()
                {
                    Id = l.Id,
                    UidTraitement = l.UidTraitement,
                    UidDossier = l.UidDossier,
                    UidRecord = l.UidRecord,

                    FinessEpmsi = l.FinessEpmsi,
                    AnneePeriode = l.AnneePeriode,
                    Data = converter.ConvertFrom(l.RawData) as SharedDatexpDmIntraGhsMcoDgf.Domaine.DatexpDmIntraGhsMcoDgf
                };
                //------------------------------------------------------------------------------

                this.controles.Data = fichierDmIntra;
                // Run reads both assignments, so they must come before it.
                this.controles.Rawdata = l;

                result = await controles.Run().ConfigureAwait(false);
            }

            return result;
        }

    }  /// End class
}  /// End namespace
