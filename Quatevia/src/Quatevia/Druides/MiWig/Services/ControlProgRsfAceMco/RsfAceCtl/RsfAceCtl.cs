/*
 * Loads reference lists from JSON files into named regions of a shared cache, then turns raw
 * fixed-width record lines into typed records and runs controls over them. The constructor builds
 * the controls object on the same cache and magic instance, then fills the FINESS, medication,
 * ATU, DMI and NABM regions so the controls can look entries up later. VerifData picks a record
 * type from one character of each line, wraps the parsed list with the raw message's identifiers,
 * sets both on the single controls field and awaits Run. Each call overwrites Data and Rawdata on
 * that field before running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using Newtonsoft.Json;
using SharedCommon;

namespace Quatevia.Druides.MiWig.Services.ControlProgRsfAceMco.RsfAceCtl
{
    public class RsfAceCtl
    {
        /// <summary>
        /// Built once in the constructor and reused by every VerifData call; it gets the same cache
        /// that the Init methods fill.
        /// </summary>
        private readonly MsAce.Controls.Controles _ctrl;
        private readonly ICacheManager<object> cache;
        /// <summary>
        /// Encoding passed to File.ReadAllText for the medication, ATU and NABM files.
        /// </summary>
        private Encoding UTF8_WITHOUT_BOM = new UTF8Encoding(false);
        private Quatevia.Magiclib.Magic _magic;

        public RsfAceCtl(ICacheManager<object> cache, Quatevia.Magiclib.Magic magic)
        {
            this.cache = cache;
            _magic = magic;
            _ctrl = new MsAce.Controls.Controles(this.cache, _magic);

            // The loads run during construction, so a missing or unreadable reference file makes
            // the constructor throw. Each method clears and fills only its own region key.
            InitRefFiness();
            InitRefMedMcoDgf();
            InitRefAtuMcoDgf();
            InitRefDmiMcoDgf();

            InitRefNabm();
        }

        /// <summary>
        /// Reads the whole file, then stores each entry twice, under Ucd7 and Ucd13, so a lookup by
        /// either code finds the same object. If two entries share a code, the later Put replaces
        /// the earlier one. An empty JSON array leaves the region cleared and empty.
        /// </summary>
        public void InitRefMedMcoDgf()
        {
            try
            {
                if (File.Exists(Properties.Resources.REFMEDMCODGF_JSON))
                {
                    List<MsAce.Domaine.RefMedMcoDgf> list
                        = JsonConvert.DeserializeObject<List<MsAce.Domaine.RefMedMcoDgf>>(File.ReadAllText(Properties.Resources.REFMEDMCODGF_JSON, UTF8_WITHOUT_BOM));
                    // Deserialization comes before the clear, so malformed JSON throws while the
                    // old region is still intact. A successful reload drops any code that is not
                    // in the new file.
                    cache.ClearRegion(Properties.Resources.REFMEDMCODGF);
                    foreach (MsAce.Domaine.RefMedMcoDgf o in list)
                    {
                        cache.Put(o.Ucd7, o, Properties.Resources.REFMEDMCODGF);
                        cache.Put(o.Ucd13, o, Properties.Resources.REFMEDMCODGF);
                    }
                }
                else
                {
                    // A missing file becomes an exception carrying a resource message, which the
                    // catch below passes on to the caller.
                    throw new Exception(Properties.Resources.MSGREFMEDMCODGF_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE);
                }
            }
            catch (Exception o)
            {
                // Read errors, JSON errors and the missing-file case all reach the caller through
                // this rethrow.
                throw o;
            }
        }

        /// <summary>
        /// Follows the same read, clear and fill pattern as the medication list, keying each entry
        /// by both MedAtu7 and MedAtu13.
        /// </summary>
        public void InitRefAtuMcoDgf()
        {
            try
            {
                if (File.Exists(Properties.Resources.REFATUMCODGF_JSON))
                {
                    List<MsAce.Domaine.RefAtuMcoDgf> list
                        = JsonConvert.DeserializeObject<List<MsAce.Domaine.RefAtuMcoDgf>>(File.ReadAllText(Properties.Resources.REFATUMCODGF_JSON, UTF8_WITHOUT_BOM));
                    cache.ClearRegion(Properties.Resources.REFATUMCODGF);
                    foreach (MsAce.Domaine.RefAtuMcoDgf o in list)
                    {
                        cache.Put(o.MedAtu7, o, Properties.Resources.REFATUMCODGF);
                        cache.Put(o.MedAtu13, o, Properties.Resources.REFATUMCODGF);
                    }
                }
                else
                {
                    throw new Exception(Properties.Resources.MSGREFMEDMCODGF_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE2);
                }
            }
            catch (Exception o)
            {
                throw o;
            }
        }

        /// <summary>
        /// Same pattern, but each entry is stored once, under Code, in the REFNDMIMCODGF region.
        /// </summary>
        public void InitRefDmiMcoDgf()
        {
            try
            {
                if (File.Exists(Properties.Resources.REFDMIMCODGF_JSON))
                {
                    Encoding UTF8_WITHOUT_BOM = new UTF8Encoding(false);
                    List<MsAce.Domaine.RefDmiMcoDgf> list =
                         JsonConvert.DeserializeObject<List<MsAce.Domaine.RefDmiMcoDgf>>(File.ReadAllText(Properties.Resources.REFDMIMCODGF_JSON, UTF8_WITHOUT_BOM));
                    cache.ClearRegion(Properties.Resources.REFNDMIMCODGF);
                    foreach (MsAce.Domaine.RefDmiMcoDgf o in list)
                    {
                        cache.Put(o.Code, o, Properties.Resources.REFNDMIMCODGF);
                    }
                }
                else
                {
                    throw new Exception(Properties.Resources.MSGREFDMIMCODGFJSON_METTRE_LES_FICHIERS_REFERENCE_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE);
                }
            }
            catch (Exception o)
            {
                throw o;
            }
        }

        /// <summary>
        /// Same pattern, keyed by FinessPmsi; a repeated FINESS value keeps only the last entry.
        /// </summary>
        public void InitRefFiness()
        {
            try
            {
                if (System.IO.File.Exists(Properties.Resources.REFFINESS_JSON))
                {
                    Encoding UTF8_WITHOUT_BOM = new UTF8Encoding(false);
                    List<MsAce.Domaine.FinessRef> list =
                     JsonConvert.DeserializeObject<List<MsAce.Domaine.FinessRef>>(System.IO.File.ReadAllText(Properties.Resources.REFFINESS_JSON, UTF8_WITHOUT_BOM));
                    cache.ClearRegion(Properties.Resources.REFFINESS);
                    foreach (MsAce.Domaine.FinessRef o in list)
                    {
                        cache.Put(o.FinessPmsi, o, Properties.Resources.REFFINESS);
                    }
                }
                else
                {
                    throw new Exception(Properties.Resources.MSGREFFINESSJSON_METTRE_LES_FICHIERS_REFERENCE_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE);
                }
            }
            catch (Exception o)
            {
                throw o;
            }
        }

        /// <summary>
        /// Same pattern, keyed by the Nabm code.
        /// </summary>
        public void InitRefNabm()
        {
            try
            {
                if (File.Exists(Properties.Resources.REFNABM_JSON))
                {
                    List<MsAce.Domaine.RefNabm> list
                        = JsonConvert.DeserializeObject<List<MsAce.Domaine.RefNabm>>(File.ReadAllText(Properties.Resources.REFNABM_JSON, UTF8_WITHOUT_BOM));
                    cache.ClearRegion(Properties.Resources.REFNABM);
                    foreach (MsAce.Domaine.RefNabm o in list)
                    {
                        cache.Put(o.Nabm, o, Properties.Resources.REFNABM);
                    }
                }
                else
                {
                    throw new Exception(Properties.Resources.MSGREFMEDNABM_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE);
                }
            }
            catch (Exception o)
            {
                throw o;
            }
        }

        /// <summary>
        /// Only RsfAceMcoRaw input is parsed and controlled; any other IFichPmsi gets back a fresh
        /// VerifStatus that no control has touched.
        /// </summary>
        public async Task<VerifStatus> VerifData(IFichPmsi fc)
        {
            try
            {
                VerifStatus es = new VerifStatus();
                if (fc is SharedAce.Messages.RsfAceMcoRaw raw)
                {
                    string typeEnreg = string.Empty;
                    List<SharedAce.Domaine.IRsfAce> ladonnee = new List<SharedAce.Domaine.IRsfAce>();
                    foreach (string s in raw.RawData)
                    {
                        // PositionRsfAceA.TypeEnreg computes the offset of the one-character
                        // record type from the line length. A line whose type is not A, B, C, H,
                        // L, M or P matches no case and is skipped. An offset past the end makes
                        // Substring throw, which the catch below rewraps.
                        typeEnreg = s.Substring(SharedAce.Utils.PositionRsfAceA.TypeEnreg(s.Length), 1);
                        switch (typeEnreg)
                        {
                            case "A":
                                // Each case looks up the type's TypeConverter and parses the whole
                                // line. If the converter returns some other type, the as cast
                                // yields null and null is added to the list.
                                var convasb = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceA));
                                ladonnee.Add(convasb.ConvertFrom(s) as SharedAce.Domaine.RsfAceA);
                                break;
                            case "B":
                                var convasa = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceB));
                                ladonnee.Add(convasa.ConvertFrom(s) as SharedAce.Domaine.RsfAceB);
                                break;
                            case "C":
                                var convasc = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceC));
                                ladonnee.Add(convasc.ConvertFrom(s) as SharedAce.Domaine.RsfAceC);
                                break;
                            case "H":
                                var convash = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceH));
                                ladonnee.Add(convash.ConvertFrom(s) as SharedAce.Domaine.RsfAceH);
                                break;
                            case "L":
                                // Type L records are converted to RsfAceL.
                                var convasl = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceL));
                                ladonnee.Add(convasl.ConvertFrom(s) as SharedAce.Domaine.RsfAceL);
                                break;
                            case "M":
                                var convasm = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceM));
                                ladonnee.Add(convasm.ConvertFrom(s) as SharedAce.Domaine.RsfAceM);
                                break;
                            case "P":
                                var convasp = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceP));
                                ladonnee.Add(convasp.ConvertFrom(s) as SharedAce.Domaine.RsfAceP);
                                break;
                        }
                    }
                    // The published message copies only the four identifiers from the raw message;
                    // the parsed records are attached on the next line.
                    _ctrl.Data = new SharedAce.Messages.RsfAceMcoPub()
                    {
                        Id = raw.Id,
                        UidTraitement = raw.UidTraitement,
                        UidDossier = raw.UidDossier,
                        UidRecord = raw.UidRecord
                    };
                    _ctrl.Data.Data = ladonnee;
                    // The raw message is also handed over, so the controls can see the original
                    // lines next to the parsed records.
                    _ctrl.Rawdata = raw;
                    es = await _ctrl.Run().ConfigureAwait(false);
                }
                return es;
            }
            catch (Exception e)
            {
                // Rewraps any failure as a plain Exception whose message joins the original
                // message, function info from MaguiLog.FctInfo and the stack trace. Callers
                // therefore get text only, not the original exception type.
                throw new System.Exception(e.Message + Quatevia.Magiclib.strLog.MaguiLog.FctInfo() + e.StackTrace);
            }
        }

    }

}
