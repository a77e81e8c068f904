/*
 * Loads five reference tables (Finess, medicine, ATU, DMI and Nabm) from JSON files into cache
 * regions, then validates RSF records by parsing their raw lines and running a control set over
 * them. The constructor creates the control set from the shared cache and the Magic instance, then
 * loads the tables in that order. Each loader clears its region only after its file has been
 * parsed. VerifData sorts an RsfRaw record's lines by record type, builds an RsfOqnMcoPub from the
 * header fields plus the typed lines, stores it and the raw record on the control set, and awaits
 * Run.
 */
using CacheManager.Core;
using MsRsfMcoOqn.Controls;
using MsRsfMcoOqn.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Messages;
using SharedRsfMcoOqn.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;


namespace Quatevia.Druides.MiWig.Services.ControlProg.RsfOqnCtl
{
    public class RsfOqnCtl
    {
        private readonly Controles Controls;
        private readonly ICacheManager<object> _cache;
        private Encoding encoding = new UTF8Encoding(false);
        /// <summary>
        /// Only handed to the control set at construction.
        /// </summary>
        private Quatevia.Magiclib.Magic _magic;

        public RsfOqnCtl(ICacheManager<object> cache, Quatevia.Magiclib.Magic magic) 
        {
            _cache = cache;
            _magic = magic;
            Controls = new Controles(_cache, _magic);
            // Loads run in sequence; if one file is missing, construction throws at that step, the
            // later tables stay unloaded, and regions already filled keep their new contents.
            InitRefFiness();
            InitRefMedMcoDgf();
            InitRefAtuMcoDgf();
            InitRefDmiMcoDgf();
            InitRefNabm();
        }

        public void InitRefMedMcoDgf()
        {
            try
            {
                List<RefMedMcoOqn> refmedMcoOqns;
                if (File.Exists("DATA/REF_MED_MCO_2025.json"))
                {
                    refmedMcoOqns = JsonConvert.DeserializeObject<List<RefMedMcoOqn>>(File.ReadAllText("DATA/REF_MED_MCO_2025.json", encoding));
                    // The region name is looked up from the string table at the clear and again at
                    // each Put; the same index is used every time, so all these calls target one
                    // region.
                    _cache.ClearRegion(StringTable.StringLookup.Lookup(41154));
                    foreach (var refMedMcoOqn in refmedMcoOqns)
                    {
                        // Ucd7 and Ucd13 both key the same object in one region, so a code
                        // appearing in two entries keeps only the last entry loaded.
                        _cache.Put(refMedMcoOqn.Ucd7, refMedMcoOqn, StringTable.StringLookup.Lookup(41154));
                        _cache.Put(refMedMcoOqn.Ucd13, refMedMcoOqn, StringTable.StringLookup.Lookup(41154));
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_MED_MCO_2025.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Indexes early-access drugs by both their 7-character and 13-character codes in the
        /// region the checks read.
        /// </summary>
        public void InitRefAtuMcoDgf()
        {
            // As with the medicine table, a missing file or a parse failure throws before the
            // region is cleared.
            try
            {
                List<MsAtuMcoOqn.Domaine.RefAtuMcoOqn> refAtuMcoOqns;
                if (File.Exists("DATA/REF_ATU_MCO_2025.json"))
                {
                    refAtuMcoOqns = JsonConvert.DeserializeObject<List<MsAtuMcoOqn.Domaine.RefAtuMcoOqn>>(File.ReadAllText("DATA/REF_ATU_MCO_2025.json", encoding));
                    _cache.ClearRegion(StringTable.StringLookup.Lookup(41188));
                    foreach (var refAtuMcoOqn in refAtuMcoOqns)
                    {
                        _cache.Put(refAtuMcoOqn.MedAtu7, refAtuMcoOqn, StringTable.StringLookup.Lookup(41188));
                        _cache.Put(refAtuMcoOqn.MedAtu13, refAtuMcoOqn, StringTable.StringLookup.Lookup(41188));
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_ATU_MCO_2025.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void InitRefDmiMcoDgf()
        {
            try
            {
                List<RefDmiMcoOqn> refmedMcoOqns;
                if (File.Exists("DATA/REF_DMI_MCO_2010.json"))
                {
                    // This local encoding hides the field of the same name and has the same
                    // settings.
                    Encoding encoding = new UTF8Encoding(false);
                    refmedMcoOqns = JsonConvert.DeserializeObject<List<RefDmiMcoOqn>>(File.ReadAllText("DATA/REF_DMI_MCO_2010.json", encoding));
                    _cache.ClearRegion(StringTable.StringLookup.Lookup(42056));
                    foreach (var refMedMcoOqn in refmedMcoOqns)
                    {
                        // Unlike the drug tables, each DMI entry gets a single key, its Code.
                        _cache.Put(refMedMcoOqn.Code, refMedMcoOqn, StringTable.StringLookup.Lookup(42056));
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_DMI_MCO_2010.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void InitRefFiness()
        {
            try
            {
                List<FinessRef> finessRef;
                if (File.Exists("DATA/FINESS_2025.json"))
                {
                    Encoding encoding = new UTF8Encoding(false);
                    finessRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText("DATA/FINESS_2025.json", encoding));
                    // Finess uses a literal region name; entries are keyed by FinessPmsi, and the
                    // last duplicate wins.
                    _cache.ClearRegion("Finess");
                    foreach (FinessRef _finessRef in finessRef)
                    {
                        _cache.Put(_finessRef.FinessPmsi, _finessRef, "Finess");
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/FINESS_2025.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void InitRefNabm()
        {
            try
            {
                List<MsRsfMcoOqn.Domaine.RefNabm> refNabms;
                if (File.Exists("DATA/REF_NABM_2024.json"))
                {
                    refNabms = JsonConvert.DeserializeObject<List<MsRsfMcoOqn.Domaine.RefNabm>>(File.ReadAllText("DATA/REF_NABM_2024.json", encoding));
                    // Literal Nabm region, with one key per entry taken from its Nabm field.
                    _cache.ClearRegion("Nabm");
                    foreach (var refMedMcoOqn in refNabms)
                    {
                        _cache.Put(refMedMcoOqn.Nabm, refMedMcoOqn, "Nabm");
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_NABM_2024.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Only RsfRaw input is processed; the whole body sits in a try, so any failure, from
        /// parsing or from the controls, reaches the caller as the rewrapped exception below.
        /// </summary>
        public async Task<VerifStatus> VerifData(IFichPmsi fc)
        {
            try
            {
                VerifStatus verifStatus = new VerifStatus();
                if (fc is RsfRaw data)
                {
                    // Reassigned for each line before the switch, so its initial empty value is
                    // never tested.
                    var typeEnreg = string.Empty;
                    var lines = new List<IRsf>();
                    foreach (var l in data.RawData)
                    {
                        // PositionRsfA.TypeEnreg receives the line's length, so the offset of the
                        // one-character record type is chosen per line; a line too short for that
                        // offset makes Substring throw ArgumentOutOfRangeException.
                        typeEnreg = l.Substring(PositionRsfA.TypeEnreg(l.Length), 1);
                        // Each known type letter maps to its own class, converted through
                        // TypeDescriptor, and letters with no case are dropped silently: lines
                        // typed A, B, Z, M give a list of three records, RsfA, RsfB and RsfM, in
                        // input order.
                        switch (typeEnreg)
                        {
                            case "A":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfA));
                                    // The as cast adds null to the list when the converter returns
                                    // some other type, so the list can hold null entries.
                                    lines.Add(converter.ConvertFrom(l) as RsfA);
                                    break;
                                }
                            case "B":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfB));
                                    lines.Add(converter.ConvertFrom(l) as RsfB);
                                    break;
                                }
                            case "C":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfC));
                                    lines.Add(converter.ConvertFrom(l) as RsfC);
                                    break;
                                }
                            case "H":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfH));
                                    lines.Add(converter.ConvertFrom(l) as RsfH);
                                    break;
                                }

                            case "I":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfI));
                                    lines.Add(converter.ConvertFrom(l) as RsfI);
                                    break;
                                }
                            case "L":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfL));
                                    lines.Add(converter.ConvertFrom(l) as RsfL);
                                    break;
                                }
                            case "M":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfM));
                                    lines.Add(converter.ConvertFrom(l) as RsfM);
                                    break;
                                }
                            case "P":
                                {
                                    var converter = TypeDescriptor.GetConverter(typeof(RsfP));
                                    lines.Add(converter.ConvertFrom(l) as RsfP);
                                    break;
                                }
                        }
                    }

                    // Identifier and header fields come straight from the raw record; the parsed
                    // lines are attached after the initializer.
                    Controls.Data = new RsfOqnMcoPub()
                    {
                        Id = data.Id,
                        UidTraitement = data.UidTraitement,
                        UidDossier = data.UidDossier,
                        UidRecord = data.UidRecord,
                        FactureSansSejour = data.FactureSansSejour,
                        DateNaissance = data.DateNaissance,
                        Sexe = data.Sexe,
                        DateEntreeSejour = data.DateEntreeSejour,
                        DateSortieSejour = data.DateSortieSejour,
                        CodePostal = data.CodePostal,
                    };

                    Controls.Data.Data = lines;
                    Controls.Rawdata = data;

                    // Run sees the Data and Rawdata just set; both are overwritten by the next
                    // call on this instance.
                    verifStatus = await Controls.Run().ConfigureAwait(false);
                }
                // Non-RsfRaw input returns the default VerifStatus without running the controls.
                return verifStatus;
            }
            catch (Exception e)
            {
                // The caller gets a plain Exception whose message is the original message, a
                // carriage return, then the original stack trace; the original exception type is
                // not kept.
                throw new Exception(e.Message + "\r" + e.StackTrace);
            }
        }
    }
}
