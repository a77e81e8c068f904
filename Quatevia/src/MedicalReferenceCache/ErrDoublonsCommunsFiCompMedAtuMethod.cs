/*
 * Loads reference lists from JSON files under MCO/Context into named cache regions and sends each
 * PMSI record to the matching control set for validation. Constructors load their reference files
 * eagerly, so each reference region is filled before any verification runs. Each verify method
 * matches the record's runtime type and copies its identifiers into a public message. It converts
 * RawData with the domain type's TypeDescriptor converter, sets Data and Rawdata on a shared
 * controls instance and awaits Run. A record of any other type gets back a fresh VerifStatus
 * without running any control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsAtuLamdaMcoDgf.Domaine;
using MsIumLamdaMcoDgf.Domaine;
using MsMedCancerLamdaMcoDgf.Domaine;
using MsMedLamdaMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedAtuMcoDgf.Messages;
using SharedCommon;
using SharedIumMcoDgf.Messages;
using SharedIvgMcoDgf.Messages;
using SharedMedCancerMcoDgf.Messages;
using SharedMedMcoDgf.Messages;

namespace MedicalReferenceCache
{
	/// <summary>
	/// Holds three control sets built on the same cache, so the reference regions loaded here are
	/// the ones their lookups can read.
	/// </summary>
	internal class PmsiRecordRouter
	{
		private readonly MsMedLamdaMcoDgf.Controls.Controles medControls;
		private readonly MsAtuLamdaMcoDgf.Controls.Controles atuControls;
		private readonly MsMedCancerLamdaMcoDgf.Controls.Controles medCancerControls;
		private readonly ICacheManager<object> cache;

		/// <summary>
		/// UTF-8 without a byte order mark, used when reading every reference file.
		/// </summary>
		private Encoding encoding;

		public PmsiRecordRouter(ICacheManager<object> cacheManager)
		{
			encoding = new UTF8Encoding(false);
			cache = cacheManager;
			medControls = new MsMedLamdaMcoDgf.Controls.Controles(cache);
			atuControls = new MsAtuLamdaMcoDgf.Controls.Controles(cache);
			medCancerControls = new MsMedCancerLamdaMcoDgf.Controls.Controles(cache);
			// If any reference file is missing, the constructor throws and no instance is created.
			// Files after the failing one are not read.
			LoadMedicalReferences();
			LoadAtuReferences();
			LoadMedCancerReferences();
		}

		/// <summary>
		/// The path is relative, so it resolves against the process's current directory. Each item
		/// is stored twice, under Ucd7 and under Ucd13, so a lookup by either code returns the same
		/// object.
		/// </summary>
		public void LoadMedicalReferences()
		{
			try
			{
				if (File.Exists("MCO/Context/ListesRefMedicaments.json"))
				{
					List<RefMedMcoDgf> @object = JsonConvert.DeserializeObject<List<RefMedMcoDgf>>(File.ReadAllText("MCO/Context/ListesRefMedicaments.json", encoding));
					// The region is cleared only after deserialization succeeds, so malformed JSON
					// leaves the previous entries in place. Clearing before the loop means a
					// reload replaces the whole list instead of merging into it.
					cache.ClearRegion("ListeMedDgf_MCO");
					foreach (RefMedMcoDgf item in @object)
					{
						// When two items share a code, the later Put overwrites the earlier entry
						// for that key.
						cache.Put(item.Ucd7, item, "ListeMedDgf_MCO");
						cache.Put(item.Ucd13, item, "ListeMedDgf_MCO");
					}
					return;
				}
				throw new Exception("Le fichier ListesRefMedicaments.json n'existe pas");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Same load pattern as the medication list. Items are keyed by both MedAtu7 and MedAtu13
		/// in the ListeAtuDgf_MCO region.
		/// </summary>
		public void LoadAtuReferences()
		{
			try
			{
				if (File.Exists("MCO/Context/ListeAtuDgf.json"))
				{
					List<RefAtuMcoDgf> @object = JsonConvert.DeserializeObject<List<RefAtuMcoDgf>>(File.ReadAllText("MCO/Context/ListeAtuDgf.json", encoding));
					cache.ClearRegion("ListeAtuDgf_MCO");
					foreach (RefAtuMcoDgf item in @object)
					{
						cache.Put(item.MedAtu7, item, "ListeAtuDgf_MCO");
						cache.Put(item.MedAtu13, item, "ListeAtuDgf_MCO");
					}
					return;
				}
				throw new Exception("Le fichier ListeAtuDgf.json n'existe pas");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Same load pattern, keyed by ShortCode and LongCode in the ListeMedCancerDgf_MCO region.
		/// </summary>
		public void LoadMedCancerReferences()
		{
			try
			{
				if (File.Exists("MCO/Context/ListesRefMedicamentsCives.json"))
				{
					List<RefMedCancerMcoDgf> @object = JsonConvert.DeserializeObject<List<RefMedCancerMcoDgf>>(File.ReadAllText("MCO/Context/ListesRefMedicamentsCives.json", encoding));
					cache.ClearRegion("ListeMedCancerDgf_MCO");
					foreach (RefMedCancerMcoDgf item in @object)
					{
						cache.Put(item.ShortCode, item, "ListeMedCancerDgf_MCO");
						cache.Put(item.LongCode, item, "ListeMedCancerDgf_MCO");
					}
					return;
				}
				throw new Exception("Le fichier ListesRefMedicamentsCives.json n'existe pas");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Only the first matching type branch runs. Each branch reuses its long-lived controls
		/// instance and overwrites Data and Rawdata before calling Run.
		/// </summary>
		public async Task<VerifStatus> VerifyRecordAsync(IFichPmsi fichPmsi)
		{
			VerifStatus result = new VerifStatus();
			if (fichPmsi is FichCompMedMcoDgfRaw fichCompMedMcoDgfRaw)
			{
				// The converter parses RawData into the domain object. If ConvertFrom returns
				// another type, the as cast leaves Data null rather than throwing.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(SharedMedMcoDgf.Domaine.MedMcoDgf));
				medControls.Data = new FichCompMedMcoDgfPub
				{
					Id = fichCompMedMcoDgfRaw.Id,
					UidTraitement = fichCompMedMcoDgfRaw.UidTraitement,
					UidDossier = fichCompMedMcoDgfRaw.UidDossier,
					UidRecord = fichCompMedMcoDgfRaw.UidRecord,
					DateEntree = fichCompMedMcoDgfRaw.DateEntree,
					DateSortie = fichCompMedMcoDgfRaw.DateSortie,
					Data = (converter.ConvertFrom(fichCompMedMcoDgfRaw.RawData) as SharedMedMcoDgf.Domaine.MedMcoDgf)
				};
				// Rawdata keeps the unconverted record next to the converted Data, so the controls
				// can read both.
				medControls.Rawdata = fichCompMedMcoDgfRaw;
				// ConfigureAwait(false) lets the continuation resume on any thread instead of the
				// captured context.
				result = await medControls.Run().ConfigureAwait(continueOnCapturedContext: false);
			}
			else if (fichPmsi is FichCompAtuMcoDgfRaw fichCompAtuMcoDgfRaw)
			{
				TypeConverter converter2 = TypeDescriptor.GetConverter(typeof(SharedAtuMcoDgf.Domaine.AtuMcoDgf));
				atuControls.Data = new FichCompAtuMcoDgfPub
				{
					Id = fichCompAtuMcoDgfRaw.Id,
					UidTraitement = fichCompAtuMcoDgfRaw.UidTraitement,
					UidDossier = fichCompAtuMcoDgfRaw.UidDossier,
					UidRecord = fichCompAtuMcoDgfRaw.UidRecord,
					DateEntree = fichCompAtuMcoDgfRaw.DateEntree,
					DateSortie = fichCompAtuMcoDgfRaw.DateSortie,
					Data = (converter2.ConvertFrom(fichCompAtuMcoDgfRaw.RawData) as SharedAtuMcoDgf.Domaine.AtuMcoDgf)
				};
				atuControls.Rawdata = fichCompAtuMcoDgfRaw;
				result = await atuControls.Run().ConfigureAwait(continueOnCapturedContext: false);
			}
			else if (fichPmsi is FichCompMedCancerMcoDgfRaw fichCompMedCancerMcoDgfRaw)
			{
				TypeConverter converter3 = TypeDescriptor.GetConverter(typeof(SharedMedCancerMcoDgf.Domaine.MedCancerMcoDgf));
				medCancerControls.Data = new FichCompMedCancerMcoDgfPub
				{
					Id = fichCompMedCancerMcoDgfRaw.Id,
					UidTraitement = fichCompMedCancerMcoDgfRaw.UidTraitement,
					UidDossier = fichCompMedCancerMcoDgfRaw.UidDossier,
					UidRecord = fichCompMedCancerMcoDgfRaw.UidRecord,
					DateEntree = fichCompMedCancerMcoDgfRaw.DateEntree,
					DateSortie = fichCompMedCancerMcoDgfRaw.DateSortie,
					Data = (converter3.ConvertFrom(fichCompMedCancerMcoDgfRaw.RawData) as SharedMedCancerMcoDgf.Domaine.MedCancerMcoDgf)
				};
				medCancerControls.Rawdata = fichCompMedCancerMcoDgfRaw;
				result = await medCancerControls.Run().ConfigureAwait(continueOnCapturedContext: false);
			}
			return result;
		}
	}
}
namespace UmReferenceCache
{
	/// <summary>
	/// Builds the control set for the FicIumMcoDgfRaw record type and fills the FINESS and UM-type
	/// regions it reads from the shared cache.
	/// </summary>
	internal class UmReferenceLoader
	{
		private readonly MsIumLamdaMcoDgf.Controls.Controles iumControls;

		private readonly ICacheManager<object> cache;

		private Encoding encoding;

		public UmReferenceLoader(ICacheManager<object> cacheManager)
		{
			encoding = new UTF8Encoding(false);
			cache = cacheManager;
			iumControls = new MsIumLamdaMcoDgf.Controls.Controles(cache);
			LoadFinessReferences();
			LoadTypeUmReferences();
		}

		public void LoadFinessReferences()
		{
			try
			{
				if (File.Exists("MCO/Context/ListesFinessRef.json"))
				{
					// This local variable shadows the field with an identical UTF-8 setting, so
					// the result is the same as using the field.
					Encoding encoding = new UTF8Encoding(false);
					List<FinessRef> @object = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText("MCO/Context/ListesFinessRef.json", encoding));
					cache.ClearRegion("ListeFinessRef_MCO");
					foreach (FinessRef item in @object)
					{
						// Each item is stored under a single key, FinessPmsi, unlike the
						// medication lists, which use two keys per item.
						cache.Put(item.FinessPmsi, item, "ListeFinessRef_MCO");
					}
					return;
				}
				throw new Exception("Le fichier ListesFinessRef.json n'existe pas");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public void LoadTypeUmReferences()
		{
			try
			{
				if (File.Exists("MCO/Context/ListeTypeUMNumAutorisation.json"))
				{
					// Items are keyed by TypeAutorisation, so when entries share a value only the
					// last one remains in the cache.
					List<TypeUMRef> @object = JsonConvert.DeserializeObject<List<TypeUMRef>>(File.ReadAllText("MCO/Context/ListeTypeUMNumAutorisation.json", encoding));
					cache.ClearRegion("ListeTypeUMNumAutorisation_MCO");
					foreach (TypeUMRef item in @object)
					{
						cache.Put(item.TypeAutorisation, item, "ListeTypeUMNumAutorisation_MCO");
					}
					return;
				}
				throw new Exception("Le fichier ListeTypeUMNumAutorisation.json n'existe pas");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// The message carries FinessEpmsi and Annee instead of entry and exit dates. The fusion
		/// flag is set on the controls before Run so that it applies to this run.
		/// </summary>
		public async Task<VerifStatus> VerifyWithFusionAsync(IFichPmsi fichPmsi, bool fusion)
		{
			VerifStatus result = new VerifStatus();
			if (fichPmsi is FicIumMcoDgfRaw ficIumMcoDgfRaw)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(SharedIumMcoDgf.Domaine.IumMcoDgf));
				iumControls.Data = new PublicFileMessage
				{
					Id = ficIumMcoDgfRaw.Id,
					UidTraitement = ficIumMcoDgfRaw.UidTraitement,
					UidDossier = ficIumMcoDgfRaw.UidDossier,
					UidRecord = ficIumMcoDgfRaw.UidRecord,
					FinessEpmsi = ficIumMcoDgfRaw.FinessEpmsi,
					Annee = ficIumMcoDgfRaw.Annee,
					Data = (converter.ConvertFrom(ficIumMcoDgfRaw.RawData) as SharedIumMcoDgf.Domaine.IumMcoDgf)
				};
				iumControls.Rawdata = ficIumMcoDgfRaw;
				// Fusion stays set on the shared instance until the next call overwrites it.
				iumControls.Fusion = fusion;
				result = await iumControls.Run().ConfigureAwait(continueOnCapturedContext: false);
			}
			return result;
		}
	}
}
namespace IvgSubmission
{
	/// <summary>
	/// Unlike the other two classes, this constructor loads no reference file, so construction does
	/// no file I/O.
	/// </summary>
	internal class IvgRecordSubmitter
	{
		private readonly MsIvgLamdaMcoDgf.Controls.Controles ivgControls;

		private readonly ICacheManager<object> cache;

		public IvgRecordSubmitter(ICacheManager<object> cacheManager)
		{
			cache = cacheManager;
			ivgControls = new MsIvgLamdaMcoDgf.Controls.Controles(cache);
		}

		/// <summary>
		/// For a FichCompIvgMcoDgfRaw record, this follows the same convert, assign and Run
		/// sequence as the other verify methods. Any other record type gets back an empty
		/// VerifStatus.
		/// </summary>
		public async Task<VerifStatus> SubmitAsync(IFichPmsi fichPmsi)
		{
			VerifStatus result = new VerifStatus();
			if (fichPmsi is FichCompIvgMcoDgfRaw fichCompIvgMcoDgfRaw)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(SharedIvgMcoDgf.Domaine.IvgMcoDgf));
				ivgControls.Data = new FichCompIvgMcoDgfPub
				{
					Id = fichCompIvgMcoDgfRaw.Id,
					UidTraitement = fichCompIvgMcoDgfRaw.UidTraitement,
					UidDossier = fichCompIvgMcoDgfRaw.UidDossier,
					UidRecord = fichCompIvgMcoDgfRaw.UidRecord,
					DateEntree = fichCompIvgMcoDgfRaw.DateEntree,
					DateSortie = fichCompIvgMcoDgfRaw.DateSortie,
					Data = (converter.ConvertFrom(fichCompIvgMcoDgfRaw.RawData) as SharedIvgMcoDgf.Domaine.IvgMcoDgf)
				};
				ivgControls.Rawdata = fichCompIvgMcoDgfRaw;
				result = await ivgControls.Run().ConfigureAwait(continueOnCapturedContext: false);
			}
			return result;
		}
	}
}
