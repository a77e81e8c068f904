/*
 * Loads four reference sets into a shared cache and checks incoming RIHN records of two kinds, d
 * and p, each through its own Controles instance built on that cache. The constructor runs the
 * four loaders in turn. It reads the FINESS file twice, once per record kind into its own region,
 * then puts demandeur codes in a region named by the Rihnd constants and producteur codes in one
 * named by the Rihnp constants. A missing file makes its loader throw, which stops the constructor
 * before later loaders run. VerifyAsync chooses the controls instance by the record's runtime
 * type.
 */
using MsFsRihnd.Controls;
using MsFsRihnp.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

using SharedCommon.Messages.Events;
using System.Threading.Tasks;
using SharedFsRihnd.Messages;
using SharedFsRihnp.Messages;
using CacheManager.Core;
using MsFsRihnd.Domaine;
using Newtonsoft.Json;
using MsFsRihnp.Domaine;
namespace RihnFinessCache
{
    class RihnCacheLoader
    {
        /// <summary>
        /// Both controls instances receive the same cache manager that the loaders below fill.
        /// </summary>
        readonly MsFsRihnd.Controls.Controles _controlsRihnd;
        readonly MsFsRihnp.Controls.Controles _controlsRihnp;
        private readonly ICacheManager<object> _cacheMgr;

        private Encoding _enc;
        public RihnCacheLoader(ICacheManager<object> cache)
        {
            _enc = new UTF8Encoding(false);
            _cacheMgr = cache;
            _controlsRihnd = new MsFsRihnd.Controls.Controles(_cacheMgr);
            _controlsRihnp = new MsFsRihnp.Controls.Controles(_cacheMgr);

            // Order matters on failure: if an earlier file is missing, the later regions are not
            // reloaded.
            LoadRihndRefs();
            LoadRihnpRefs();
            LoadDemandeurRefs();
            LoadProducteurRefs();
        }

        public void LoadRihndRefs()
        {
            try
            {
                if (File.Exists(WigJointTablesConstants.FETCH_FINESS))
                {
                    var json = File.ReadAllText(WigJointTablesConstants.FETCH_FINESS, _enc);
                    // LoadRihnpRefs reads this same FETCH_FINESS file; here it is deserialized
                    // into the Rihnd FinessRef type.
                    var finesseRefList = JsonConvert.DeserializeObject<List<MsFsRihnd.Domaine.FinessRef>>(json);
                    // Clearing before refilling drops codes absent from the new file. A JSON null
                    // yields a null list, and the loop then throws with the region already empty.
                    _cacheMgr.ClearRegion(MsFsRihnd.Domaine.MsFsRihndDomaineConstants.CACHE_REGION_FINESRS);
                    foreach (var finess in finesseRefList)
                    {
                        // Keyed by FinessPmsi; a repeated code keeps the last entry read.
                        _cacheMgr.Put(finess.FinessPmsi, finess, MsFsRihnd.Domaine.MsFsRihndDomaineConstants.CACHE_REGION_FINESRS);
                    }
                }
                else
                {
                    throw new Exception(Message_FichsupRihndRoutingKeys.Key_fichsupRihnd_StartReprise_Error02);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void LoadRihnpRefs()
        {
            try
            {
                if (File.Exists(WigJointTablesConstants.FETCH_FINESS))
                {
                    var json = File.ReadAllText(WigJointTablesConstants.FETCH_FINESS, _enc);
                    // Same file, now read as the Rihnp FinessRef and stored in the Rihnp region,
                    // so each controls instance has its own copy.
                    var finesseRefList = JsonConvert.DeserializeObject<List<MsFsRihnp.Domaine.FinessRef>>(json);
                    _cacheMgr.ClearRegion(MsFsRihnp.Domaine.MsFsRihnpDomaineConstants.CACHE_REGION_FINESRS);
                    foreach (var finess in finesseRefList)
                    {
                        _cacheMgr.Put(finess.FinessPmsi, finess, MsFsRihnp.Domaine.MsFsRihnpDomaineConstants.CACHE_REGION_FINESRS);
                    }
                }
                else
                {
                    throw new Exception(Message_FichsupRihndRoutingKeys.Key_fichsupRihnd_StartReprise_Error02);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void LoadDemandeurRefs()
        {
            try
            {
                if (System.IO.File.Exists(WigJointTablesConstants.FETCH_RIHNLC_DEMANDEUR))
                {
                    // This file is decoded with the Windows-1252 code page, unlike the UTF-8
                    // FINESS file.
                    var json = System.IO.File.ReadAllText(WigJointTablesConstants.FETCH_RIHNLC_DEMANDEUR, System.Text.Encoding.GetEncoding(1252));
                    var rihnLcDemandeursRefList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RihnLcDemandeurMcoDgfRef>>(json);
                    _cacheMgr.ClearRegion(MsFsRihnd.Domaine.MsFsRihndDomaineConstants.CACHE_REGION_RIHNLC_DEMANDEURS);
                    foreach (var rihnLcDemandeur in rihnLcDemandeursRefList)
                    {
                        // Demandeur entries are keyed by CodeRihn; a repeated code keeps the last
                        // one.
                        _cacheMgr.Put(rihnLcDemandeur.CodeRihn, rihnLcDemandeur, MsFsRihnd.Domaine.MsFsRihndDomaineConstants.CACHE_REGION_RIHNLC_DEMANDEURS);
                    }
                }
                else
                {
                    throw new Exception("Fetch Demandeur (CodeRIHN) non trouvé");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void LoadProducteurRefs()
        {
            try
            {
                if (System.IO.File.Exists(WigJointTablesConstants.FETCH_RIHNLC_PRODUCTEUR))
                {
                    var json = System.IO.File.ReadAllText(WigJointTablesConstants.FETCH_RIHNLC_PRODUCTEUR, System.Text.Encoding.GetEncoding(1252));
                    var rihnLcProducteursRefList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RihnLcProducteurMcoDgfRef>>(json);
                    // Producteur entries go to a region named by the Rihnp constants, whereas
                    // demandeurs use the Rihnd constants.
                    _cacheMgr.ClearRegion(MsFsRihnp.Domaine.MsFsRihnpDomaineConstants.CACHE_REGION_RIHNLC_PRODUCTEURS);
                    foreach (var rihnLcProducteur in rihnLcProducteursRefList)
                    {
                        _cacheMgr.Put(rihnLcProducteur.CodeRihn, rihnLcProducteur, MsFsRihnp.Domaine.MsFsRihnpDomaineConstants.CACHE_REGION_RIHNLC_PRODUCTEURS);
                    }
                }
                else
                {
                    // Thrown before any clearing, so the existing producteur region stays as it
                    // was.
                    throw new Exception("Fetch Producteur (CodeRIHN) non trouvé");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Contrôle du fichier
        /// </summary>
        public async Task<SharedCommon.VerifStatus> VerifyAsync(SharedCommon.IFichPmsi fichPmsi)
        {
            var verifStatus = new SharedCommon.VerifStatus();
            // FichsupRihndRaw records use the Rihnd converter and controls; the Rihnp branch
            // mirrors this with its own types.
            if (fichPmsi is FichsupRihndRaw rihnd)
            {
                var x = TypeDescriptor.GetConverter(typeof(SharedFsRihnd.Domaine.McoFundingRecord));
                // Data and Rawdata replace the previous call's values on the shared controls
                // instance and must be set before Run. The as cast leaves Data null when the
                // converter returns another type.
                _controlsRihnd.Data = new FichsupRihndPub
                {
                    UidTraitement = rihnd.UidTraitement,
                    UidDossier = rihnd.UidDossier,
                    UidRecord = rihnd.UidRecord,
                    IdPeriode = rihnd.IdPeriode,
                    Data = x.ConvertFrom(rihnd.RawData) as SharedFsRihnd.Domaine.McoFundingRecord
                };
                _controlsRihnd.Rawdata = rihnd;
                verifStatus = await _controlsRihnd.Run().ConfigureAwait(continueOnCapturedContext: false);
            }
            else if (fichPmsi is FichsupRihnpRaw rihnp)
            {
                // Converter for RihnpMcoDgf, which turns the raw record into the Rihnp published
                // data.
                var x = TypeDescriptor.GetConverter(typeof(SharedFsRihnp.Domaine.RihnpMcoDgf));
                _controlsRihnp.Data = new FichsupRihnpPub
                {
                    UidTraitement = rihnp.UidTraitement,
                    UidDossier = rihnp.UidDossier,
                    UidRecord = rihnp.UidRecord,
                    IdPeriode = rihnp.IdPeriode,
                    Data = x.ConvertFrom(rihnp.RawData) as SharedFsRihnp.Domaine.RihnpMcoDgf
                };
                _controlsRihnp.Rawdata = rihnp;
                // ConfigureAwait(false) lets the rest of the method resume without the captured
                // synchronization context.
                verifStatus = await _controlsRihnp.Run().ConfigureAwait(continueOnCapturedContext: false);
            }
            // A record of neither type gets the default VerifStatus created at the start, and no
            // controls run.
            return verifStatus;
        }
    }
}
