/*
 * Loads the FINESS reference list from FINESS.json into the USMP_REF_FINESS cache region and
 * checks raw USMP records. The constructor builds a Controles over the same cache and loads the
 * file right away, so a missing or unreadable file makes construction throw. VerifyAsync turns a
 * raw record into a published one, hands both to that Controles and returns the status it
 * produces.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MsFsUsmp.Controls;
using MsFsUsmp.Domaine;
using SharedCommon;
using SharedFsUsmp.Messages;
using CacheManager.Core;

namespace FinessCacheUsmp
{
    internal class UsmpFinessCacheLoader
    {
        private readonly Controles _controleur;
        private readonly ICacheManager<object> _cache;
        private System.Text.Encoding _iutf8;

        public UsmpFinessCacheLoader(ICacheManager<object> cache)
        {
            // Encoding used to decode FINESS.json as UTF-8 when it is read.
            this._iutf8 = new UTF8Encoding(false);

            this._cache = cache;

            this._controleur = new Controles(this._cache);

            this.LoadFinessRefs(); // Chargement des FINESS
        }

        public void LoadFinessRefs()
        {

            try
            {
                if (File.Exists(@"Fichiers/FINESS.json"))
                {
                    // The file is read and parsed before the region is cleared, so a read or JSON
                    // error keeps the entries from the previous load.
                    var ListFiness = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(@"Fichiers\FINESS.json", _iutf8));
                    // Clearing first means a reload drops codes that are no longer in the file.
                    // Each reference is keyed by FinessPmsi, so if a code appears twice, the last
                    // entry wins.
                    _cache.ClearRegion("USMP_REF_FINESS");
                    foreach (var finess in ListFiness)
                        this._cache.Put(finess.FinessPmsi, finess, "USMP_REF_FINESS");
                }
                else
                    throw new Exception($"Le fichier des FINESS est absent");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<VerifStatus> VerifyAsync(IFichPmsi fc)
        {
            VerifStatus ret = new VerifStatus();
            // Only FichsupUsmpRaw is handled. Any other record type gets a default VerifStatus
            // without running the controls.
            switch (fc)
            {
                case FichsupUsmpRaw f:
                    // RawData is converted by the TypeConverter registered for UsmpMcoDgf. The as
                    // cast leaves Data null if the converter returns some other type.
                    var c = TypeDescriptor.GetConverter(typeof(SharedFsUsmp.Domaine.UsmpMcoDgf));
                    this._controleur.Data = new FichsupUsmpPub()
                    {
                        UidTraitement = f.UidTraitement,
                        UidDossier = f.UidDossier,
                        UidRecord = f.UidRecord,
                        IdPeriode = f.IdPeriode,
                        Data = c.ConvertFrom(f.RawData) as SharedFsUsmp.Domaine.UsmpMcoDgf
                    };
                    // Data and Rawdata are both set on the one Controles instance before Run is
                    // awaited.
                    this._controleur.Rawdata = f;
                    ret = await this._controleur.Run().ConfigureAwait(false);
                    break;
            }
            return ret;
        }
    }
}
