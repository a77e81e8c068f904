/*
 * Loads three reference lists from JSON files into separate cache regions, then sends raw records
 * of three kinds to the matching control set. The constructor builds the three Controles objects
 * on the same cache and fills the references at once, so a missing or unparsable file makes
 * construction throw. Each reference entry is stored under two codes, so a lookup can use either
 * one. VerifyAsync picks the control set from the record's runtime type and returns that set's
 * status.
 */
using CacheManager.Core;
using MsAtuMcoDgf.Controls;
using MsMedCancerMcoDgf.Controls;
using MsMedMcoDgf.Controls;
using Newtonsoft.Json;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using SharedMedMcoDgf.Messages;
using MsMedMcoDgf.Domaine;
using MsMedCancerMcoDgf.Domaine;
using SharedAtuMcoDgf.Messages;
using SharedAtuMcoDgf.Domaine;
using MsAtuMcoDgf.Domaine;
using SharedMedCancerMcoDgf.Messages;
using SharedMedCancerMcoDgf.Domaine;

namespace MedicalCaching
{
	internal class MedicalCacheLoader
	{
        readonly MsMedMcoDgf.Controls.Controles medControls;
        readonly MsAtuMcoDgf.Controls.Controles atuControls;
        readonly MsMedCancerMcoDgf.Controls.Controles medCancerControls;
		readonly CacheManager.Core.ICacheManager<object> cache;

        /// <summary>
        /// UTF-8 encoding used to read every reference file. The false argument only stops a
        /// byte-order mark from being emitted when writing.
        /// </summary>
        Encoding encoding;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MedicalCacheLoader(CacheManager.Core.ICacheManager<object> cacheManager)
        {
            encoding = new UTF8Encoding(false);

            cache = cacheManager;
			medControls = new MsMedMcoDgf.Controls.Controles(cache);
            atuControls = new MsAtuMcoDgf.Controls.Controles(cache);
            medCancerControls = new MsMedCancerMcoDgf.Controls.Controles(cache);

            // These run after the controls exist and share their cache instance. Any exception
            // here propagates out of the constructor.
            LoadMedReferences();
            LoadAtuReferences();
            LoadMedCancerReferences();
        }    

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadMedReferences()
		{
			try
			{
				// A missing file throws before the region is touched, so entries loaded earlier
				// stay cached.
				if(File.Exists(StringTable.StringLookup.Lookup(66582)))
				{
					// The whole file is parsed before the region is cleared, so a malformed file
					// throws with the old entries still in place.
					List<MsMedMcoDgf.Domaine.RefMedMcoDgf> items = JsonConvert.DeserializeObject<List<MsMedMcoDgf.Domaine.RefMedMcoDgf>>(File.ReadAllText(StringTable.StringLookup.Lookup(66582), encoding));
					cache.ClearRegion(StringTable.StringLookup.Lookup(67676));

					// Each item is put twice, under Ucd7 and under Ucd13, and both keys point to
					// the same object. A later item with an equal code overwrites the earlier
					// entry.
					foreach (MsMedMcoDgf.Domaine.RefMedMcoDgf item in items)
					{
						cache.Put(item.Ucd7, item, StringTable.StringLookup.Lookup(67676));
						cache.Put(item.Ucd13, item, StringTable.StringLookup.Lookup(67676));
					}
				}
				else
				{
					throw new Exception(StringTable.StringLookup.Lookup(66646));
				}
			}
			catch (Exception ex)
			{
				// No handling is added here, so every exception reaches the caller.
				throw ex;
			}
		}

        /// <summary>
        /// Follows the same steps as LoadMedReferences, with its own file, its own region, and
        /// MedAtu7 and MedAtu13 as the two keys.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadAtuReferences()
		{
			try
			{
				if(File.Exists(StringTable.StringLookup.Lookup(66732)))
				{
					List<MsAtuMcoDgf.Domaine.RefAtuMcoDgf> items = JsonConvert.DeserializeObject<List<MsAtuMcoDgf.Domaine.RefAtuMcoDgf>>(File.ReadAllText(StringTable.StringLookup.Lookup(66732), encoding));
					cache.ClearRegion(StringTable.StringLookup.Lookup(67702));

					foreach (MsAtuMcoDgf.Domaine.RefAtuMcoDgf item in items)
					{
						cache.Put(item.MedAtu7, item, StringTable.StringLookup.Lookup(67702));
						cache.Put(item.MedAtu13, item, StringTable.StringLookup.Lookup(67702));
					}
				}
				else
				{
					throw new Exception(StringTable.StringLookup.Lookup(66802));
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Follows the same steps again for the cancer list, with ShortCode and LongCode as the two
        /// keys in its own region.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadMedCancerReferences()
		{
			try
			{
				if(File.Exists(StringTable.StringLookup.Lookup(67728)))
				{
					List<MsMedCancerMcoDgf.Domaine.RefMedCancerMcoDgf> items = JsonConvert.DeserializeObject<List<MsMedCancerMcoDgf.Domaine.RefMedCancerMcoDgf>>(File.ReadAllText(StringTable.StringLookup.Lookup(67728), encoding));
					cache.ClearRegion(StringTable.StringLookup.Lookup(67804));

					foreach (MsMedCancerMcoDgf.Domaine.RefMedCancerMcoDgf item in items)
					{
						cache.Put(item.ShortCode, item, StringTable.StringLookup.Lookup(67804));
						cache.Put(item.LongCode, item, StringTable.StringLookup.Lookup(67804));
					}
				}
				else
				{
					throw new Exception(StringTable.StringLookup.Lookup(67842));
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task<VerifStatus> VerifyAsync(IFichPmsi fich)
		{
			// This default is returned unchanged when the record matches none of the three raw
			// types.
			VerifStatus result = new VerifStatus();

			// The type tests run in the order Med, Atu, MedCancer. Only the first match runs, and
			// each branch uses its own converter and its own controls instance.
			if (fich is FichCompMedMcoDgfRaw)
			{
				// If the converter's result is not a MedMcoDgf, the `as` cast gives a null Data
				// rather than an exception.
				TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(SharedMedMcoDgf.Domaine.MedMcoDgf));

				medControls.Data = new FichCompMedMcoDgfPub()
                {
					Id = (fich as FichCompMedMcoDgfRaw).Id,
					UidTraitement = (fich as FichCompMedMcoDgfRaw).UidTraitement,
                    UidDossier = (fich as FichCompMedMcoDgfRaw).UidDossier,
                    UidRecord = (fich as FichCompMedMcoDgfRaw).UidRecord,
                    DateEntree = (fich as FichCompMedMcoDgfRaw).DateEntree,
                    DateSortie = (fich as FichCompMedMcoDgfRaw).DateSortie,
                    Data = typeConverter.ConvertFrom((fich as FichCompMedMcoDgfRaw).RawData) as SharedMedMcoDgf.Domaine.MedMcoDgf
                };
				// Data and Rawdata live on the shared medControls, so every call overwrites the
				// values set by the previous call before Run.
				medControls.Rawdata = (fich as FichCompMedMcoDgfRaw);
				result = await medControls.Run().ConfigureAwait(false);
			}
			else
				if (fich is FichCompAtuMcoDgfRaw)
			{
				TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(SharedAtuMcoDgf.Domaine.AtuMcoDgf));

				atuControls.Data = new FichCompAtuMcoDgfPub()
                {
					Id = (fich as FichCompAtuMcoDgfRaw).Id,
					UidTraitement = (fich as FichCompAtuMcoDgfRaw).UidTraitement,
                    UidDossier = (fich as FichCompAtuMcoDgfRaw).UidDossier,
                    UidRecord = (fich as FichCompAtuMcoDgfRaw).UidRecord,
                    DateEntree = (fich as FichCompAtuMcoDgfRaw).DateEntree,
                    DateSortie = (fich as FichCompAtuMcoDgfRaw).DateSortie,
                    Data = typeConverter.ConvertFrom((fich as FichCompAtuMcoDgfRaw).RawData) as SharedAtuMcoDgf.Domaine.AtuMcoDgf
                };
				atuControls.Rawdata = (fich as FichCompAtuMcoDgfRaw);
				result = await atuControls.Run().ConfigureAwait(false);
			}
			else
				if (fich is FichCompMedCancerMcoDgfRaw)
			{
				TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(SharedMedCancerMcoDgf.Domaine.MedCancerMcoDgf));

				medCancerControls.Data = new FichCompMedCancerMcoDgfPub()
                {
					Id = (fich as FichCompMedCancerMcoDgfRaw).Id,
					UidTraitement = (fich as FichCompMedCancerMcoDgfRaw).UidTraitement,
                    UidDossier = (fich as FichCompMedCancerMcoDgfRaw).UidDossier,
                    UidRecord = (fich as FichCompMedCancerMcoDgfRaw).UidRecord,
                    DateEntree = (fich as FichCompMedCancerMcoDgfRaw).DateEntree,
                    DateSortie = (fich as FichCompMedCancerMcoDgfRaw).DateSortie,
                    Data = typeConverter.ConvertFrom((fich as FichCompMedCancerMcoDgfRaw).RawData) as SharedMedCancerMcoDgf.Domaine.MedCancerMcoDgf
                };
				medCancerControls.Rawdata = (fich as FichCompMedCancerMcoDgfRaw);
				result = await medCancerControls.Run().ConfigureAwait(false);
			}

			return result;
		}

	}
}
