/*
 * Loads five JSON reference lists into named regions of a shared cache, then runs validation
 * controls over RSF ACE records. The constructor fills the regions in a fixed order: FINESS,
 * medicines, ATU, DMI, then NABM. Each loader reads and parses its file before replacing its
 * region, and throws when the file is absent, so one missing file makes construction fail.
 * VerifData parses raw lines into typed records by their record-type character. It wraps them in
 * an RsfAceMcoPub and hands it, with the raw file and the fusion flag, to the single Controles
 * instance built here over the same cache.
 */
using MsAceLamda.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SharedAce.Domaine;
using SharedAce.Utils;
using SharedCommon;
using CacheManager.Core;
using MsAceLamda.Domaine;
using Quatevia.Magiclib;
using SharedAce.Messages;

namespace Quatevia.Druides.MiWig.Services.ControlProg.RsfAceLamdaCtl
{
    public class RsfAceLamdaCtl
    {
        /// <summary>
        /// A single Controles instance serves every VerifData call; each call overwrites its Data,
        /// Rawdata and Fusion before running it.
        /// </summary>
        private readonly Controles _controles;
        private readonly ICacheManager<object> _cache;
        /// <summary>
        /// UTF-8 without a byte order mark, used to read the JSON reference files.
        /// </summary>
        private Encoding _utf8Encoding = new UTF8Encoding(false);
        Magic _magic = default!;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RsfAceLamdaCtl(ICacheManager<object> cache, Magic magic)
        {
            _cache = cache;
            _magic = magic;
            // Controles is given the same cache that the loaders below fill, and it is created
            // before any of them run.
            _controles = new Controles(_cache, _magic);
            // The loads run in this order; the first one whose file is missing throws, and the
            // later ones are not attempted.
            InitRefFiness();
            InitRefMedMcoDgf();
            InitRefAtuMcoDgf();
            InitRefDmiMcoDgf();
            InitRefNabm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitRefMedMcoDgf()
        {
            try
            {
                // The path comes from configuration through StManager on every call, so calling
                // this method again after a settings change reads the new file.
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PrmPathLigMedAce)))
                {
                    // The JSON is deserialized before the region is cleared, so a parse error
                    // leaves the entries already cached in that region untouched.
                    List<RefMedMcoDgf>? _refMedMcoDgf = JsonConvert.DeserializeObject<List<RefMedMcoDgf>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PrmPathLigMedAce), _utf8Encoding));
                    _cache.ClearRegion(KeyStr.RegRefMedicament);
                    foreach (var ligne in _refMedMcoDgf)
                    {
                        // Each entry is stored under both Ucd7 and Ucd13, so a lookup by either
                        // code returns the same object; a later entry with an equal code replaces
                        // the earlier one, since Put overwrites.
                        _cache.Put(ligne.Ucd7, ligne, KeyStr.RegRefMedicament);
                        _cache.Put(ligne.Ucd13, ligne, KeyStr.RegRefMedicament);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantFichierRefMedicamMco));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitRefAtuMcoDgf()
        {
            try
            {
                // Same pattern as the medicine loader, but with its own configured path and
                // region.
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PrmPathLigRsa)))
                {
                    List<RefAtuMcoDgf>? _refAtuMcoDgf = JsonConvert.DeserializeObject<List<RefAtuMcoDgf>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PrmPathLigRsa), _utf8Encoding));
                    _cache.ClearRegion(KeyStr.RefAtuRegion);
                    foreach (var ligne in _refAtuMcoDgf)
                    {
                        // Each ATU entry is reachable by both MedAtu7 and MedAtu13, as with the
                        // two medicine codes.
                        _cache.Put(ligne.MedAtu7, ligne, KeyStr.RefAtuRegion);
                        _cache.Put(ligne.MedAtu13, ligne, KeyStr.RefAtuRegion);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantFichierRefAtuMco));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitRefDmiMcoDgf()
        {
            try
            {
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PrmPathDminBase)))
                {
                    UTF8Encoding utf8Encoding = new UTF8Encoding(false);
                    List<RefDmiMcoDgf>? _refDmiMcoDgf = JsonConvert.DeserializeObject<List<RefDmiMcoDgf>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PrmPathDminBase), utf8Encoding));
                    // The region is emptied only once the parsed list exists, then refilled keyed
                    // by Code alone.
                    _cache.ClearRegion(KeyStr.RefDmiRegKey);
                    foreach (var ligne in _refDmiMcoDgf)
                    {
                        _cache.Put(ligne.Code, ligne, KeyStr.RefDmiRegKey);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantFichierDminBase));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitRefFiness()
        {
            try
            {
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PrmPathFinessRef)))
                {
                    UTF8Encoding utf8Encoding = new UTF8Encoding(false);
                    List<FinessRef>? _finessDef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PrmPathFinessRef), utf8Encoding));
                    _cache.ClearRegion(KeyStr.RefFinessRegName);
                    foreach (var ligne in _finessDef)
                    {
                        // FINESS entries are keyed only by FinessPmsi; a duplicate value keeps the
                        // last entry read.
                        _cache.Put(ligne.FinessPmsi, ligne, KeyStr.RefFinessRegName);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantFinessRef));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitRefNabm()
        {
            try
            {
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PathRefNabm)))
                {
                    List<RefNabm>? _refDmiMcoDgf = JsonConvert.DeserializeObject<List<RefNabm>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PathRefNabm), _utf8Encoding));
                    // The NABM region is replaced the same way and keyed by the Nabm code.
                    _cache.ClearRegion(KeyStr.RefNabmRegKey);
                    foreach (var ligne in _refDmiMcoDgf)
                    {
                        _cache.Put(ligne.Nabm, ligne, KeyStr.RefNabmRegKey);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantRefNnabm));
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Parses an RSF ACE raw file into typed records, runs the controls on them and returns the
        /// resulting status; fusion is passed through to the controls unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifData(IFichPmsi fc, bool fusion)
        {
           
            VerifStatus verifStatus = new VerifStatus();
            try
            {
                // Any other IFichPmsi type skips parsing and controls, and the method returns the
                // VerifStatus built by its default constructor.
                if (fc is RsfAceMcoRaw rsfAceRaw){
                    string lignetype = string.Empty;
                    List<IRsfAce> _rsfAcedata = new List<IRsfAce>();
                    foreach (var ligne in rsfAceRaw.RawData)
                    {
                        // PositionRsfAceA.TypeEnreg computes the offset of the record-type
                        // character from the line length, so lines of different lengths can carry
                        // it at different positions; that single character is matched against the
                        // type constants.
                        lignetype = ligne.Substring(PositionRsfAceA.TypeEnreg(ligne.Length), 1);
                        // A line whose type matches no case is dropped without error; the records
                        // keep the order of their lines.
                        switch (lignetype)
                        {
                            case KeyStr.RsfAceTypeEnregA:
                                // TypeDescriptor returns the TypeConverter associated with the
                                // record type, and ConvertFrom parses the whole line into one
                                // record.
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceA)).ConvertFrom(ligne) as RsfAceA);
                                break;
                            case KeyStr.RsfAceTypeEnregB:
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceB)).ConvertFrom(ligne) as RsfAceB);
                                break;
                            case KeyStr.RsfAceTypeEnregC:
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceC)).ConvertFrom(ligne) as RsfAceC);
                                break;
                            case KeyStr.RsfAceTypeEnregH:
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceH)).ConvertFrom(ligne) as RsfAceH);
                                break;
                            case KeyStr.RsfAceTypeEnregL:
                                // Type L lines go to RsfAceL.
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceL)).ConvertFrom(ligne) as RsfAceL);
                                break;
                            case KeyStr.RsfAceTypeEnregM:
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceM)).ConvertFrom(ligne) as RsfAceM) ;
                                break;
                            case KeyStr.RsfAceTypeEnregP:
                                _rsfAcedata.Add(TypeDescriptor.GetConverter(typeof(RsfAceP)).ConvertFrom(ligne) as RsfAceP);
                                break;
                        }
                    }
                    // The published object copies the identifiers of the raw file and carries the
                    // parsed record list.
                    _controles.Data = new RsfAceMcoPub()
                    {
                        Id = rsfAceRaw.Id,
                        UidTraitement = rsfAceRaw.UidTraitement,
                        UidDossier = rsfAceRaw.UidDossier,
                        UidRecord = rsfAceRaw.UidRecord,
                        Data = _rsfAcedata,
                    };
                    _controles.Rawdata = rsfAceRaw;
                    _controles.Fusion = fusion;
                    // Run is awaited only after Data, Rawdata and Fusion are all set, and its
                    // status becomes the return value.
                    verifStatus = await _controles.Run().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Any failure, parsing errors included, is rethrown as a plain Exception whose
                // message is the original message, a configured label, then the original stack
                // trace; the original exception type and inner exception are not kept.
                throw new Exception(e.Message + StManager.Instance.GetValeur(KeyStr.StackTraceMessage) + e.StackTrace);
            }
            return verifStatus;
        }
    }
}
