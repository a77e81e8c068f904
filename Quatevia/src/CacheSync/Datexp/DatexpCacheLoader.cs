using SharedCommon;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;


using CacheManager.Core;
using MsDatexpImmunoMcoDgf.Controls;
using MsDatexpImmunoMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedDatexpImmunoMcoDgf.Messages;


namespace CacheSync.Datexp
{
    /// <summary>
    /// Fills region IndexFinessRef from the FINESS reference file and runs the business checks on
    /// one DatexpImmunoMcoDgfRaw record at a time through a single shared Controles.
    /// </summary>
    class DatexpCacheLoader
    {
        #region Private Methods and Fields  
        private readonly Controles controles;
        private readonly ICacheManager<Object> cacheManager;
        #endregion

        /// <summary>
        /// Permet de créér un tableau indexé de données du finess géographique
        /// </summary>
        public DatexpCacheLoader(ICacheManager<object> cache)
        {
            this.cacheManager = cache;
            // Controles reads the same cache that LoadFinessCache fills, so the checks see those
            // entries.
            this.controles = new Controles(cacheManager);
            // A missing FINESS file makes the constructor throw.
            this.LoadFinessCache();
        }


        #region Refentiels

        public void LoadFinessCache()
        {
            try
            {
                if (File.Exists(PathProvider.FilesPath.FinessRef))
                {
                    Encoding utf8NoBom = new UTF8Encoding(false);
                    List<FinessRef> listFinessRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(PathProvider.FilesPath.FinessRef, utf8NoBom));
                    // Cleared only once parsing has succeeded; a JSON null makes the loop below
                    // throw after this clear.
                    cacheManager.ClearRegion("IndexFinessRef");
                    foreach (FinessRef rpa in listFinessRef)
                    {
                        // Keyed by FinessPmsi; a duplicate key keeps the last entry in the file.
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
                // "throw exc" replaces the original stack trace with this line.
                throw exc;
            }
        }

        #endregion


        /// <summary>
        /// Permet de charger le fichier des données MiWig pour controles Métier
        /// </summary>
        /// <param name="fichPmsi">Le IFichPmsi du MiWig a controler</param>
        /// <returns>Un VerifStatus avec les erreurs ou "warning" et les informations de la ligne mises à disposition des exports en csv </returns>
        public async Task<VerifStatus> VerifyAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();
            // Other record types get an empty VerifStatus without any check.
            if (fichPmsi is DatexpImmunoMcoDgfRaw l)
            {
                // ----------------------------------------------------------
                // 0 - on effectue la copie du fichier pour aider le garbage collector et on évite les références croisées
                // notamment avec le parralisme des FinOpsHosp

                TypeConverter converter = TypeDescriptor.GetConverter(typeof(SharedDatexpImmunoMcoDgf.Domaine.DatexpImmunoMcoDgf));

                DatexpImmunoMcoDgfPub fichierIez = new DatexpImmunoMcoDgfPub()
                {
                    Id = l.Id,
                    UidTraitement = l.UidTraitement,
                    UidDossier = l.UidDossier,
                    UidRecord = l.UidRecord,

                    FinessEpmsi = l.FinessEpmsi,
                    AnneePeriode = l.AnneePeriode,
                    Data = converter.ConvertFrom(l.RawData) as SharedDatexpImmunoMcoDgf.Domaine.DatexpImmunoMcoDgf
                };
                //------------------------------------------------------------------------------

                this.controles.Data = fichierIez;
                // Run uses both the published copy and the raw record, so both must be set first.
                this.controles.Rawdata = l;

                result = await controles.Run().ConfigureAwait(false);
            }

            return result;
        }

    }  /// End class
}  /// End namespace
