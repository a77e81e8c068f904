/*
 * Loads one reference list from a JSON file into a cache region during construction, then runs the
 * PieMco control set on raw PieMco records. Construction throws if the file is missing or cannot
 * be parsed. VerifyAsync converts the raw payload, stores it with the raw record on the shared
 * controls instance, and awaits the run's status.
 */
using CacheManager.Core;
using MsPieMcoDgf.Controls;
using Newtonsoft.Json;
using SharedCommon;
using SharedPieMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using SharedPieMcoDgf.Domaine;

namespace PieMcoCaching
{
	internal class PieMcoCacheLoader
	{
        readonly Controles controls;
		readonly CacheManager.Core.ICacheManager<object> cache;

        Encoding encoding;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PieMcoCacheLoader(CacheManager.Core.ICacheManager<object> cacheManager)
        {
            encoding = new UTF8Encoding(false);

            cache = cacheManager;
			controls = new Controles(cache);

			LoadReferences();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadReferences()
		{
			try
			{
				// A missing file throws before the region is cleared, so entries loaded earlier
				// survive.
				if(File.Exists(StringTable.StringLookup.Lookup(67516)))
				{
					List<MsPieMcoDgf.Domaine.RefPieMcoDgf> items = JsonConvert.DeserializeObject<List<MsPieMcoDgf.Domaine.RefPieMcoDgf>>(File.ReadAllText(StringTable.StringLookup.Lookup(67516), encoding));
					// The region is cleared only after parsing succeeds. Entries are keyed by Code
					// alone, so when items share a Code only the last one stays cached.
					cache.ClearRegion(StringTable.StringLookup.Lookup(67580));

					foreach (MsPieMcoDgf.Domaine.RefPieMcoDgf item in items)
					{
						cache.Put(item.Code, item, StringTable.StringLookup.Lookup(67580));
					}
				}
				else
				{
					throw new Exception(StringTable.StringLookup.Lookup(67606));
				}
			}
			catch (Exception ex)
			{
				// The exception is rethrown to the caller, including out of the constructor.
				throw ex;
			}
		}

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task<VerifStatus> VerifyAsync(IFichPmsi fich)
		{
			VerifStatus result = new VerifStatus();

			// Any other record type returns the default VerifStatus without running the controls.
			if (fich is FichCompPieMcoDgfRaw)
			{
				TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(SharedPieMcoDgf.Domaine.PieMcoDgf));

				controls.Data = new FichCompPieMcoDgfPub()
                {
					Id = (fich as FichCompPieMcoDgfRaw).Id,
					UidTraitement = (fich as FichCompPieMcoDgfRaw).UidTraitement,
                    UidDossier = (fich as FichCompPieMcoDgfRaw).UidDossier,
                    UidRecord = (fich as FichCompPieMcoDgfRaw).UidRecord,
                    DateEntree = (fich as FichCompPieMcoDgfRaw).DateEntree,
                    DateSortie = (fich as FichCompPieMcoDgfRaw).DateSortie,
                    Data = typeConverter.ConvertFrom((fich as FichCompPieMcoDgfRaw).RawData) as SharedPieMcoDgf.Domaine.PieMcoDgf
                };
				// Both inputs are set on the single shared controls instance right before Run, so
				// each call replaces the previous call's values.
				controls.Rawdata = (fich as FichCompPieMcoDgfRaw);
				result = await controls.Run().ConfigureAwait(false);
			}

			return result;
		}
	}
}
