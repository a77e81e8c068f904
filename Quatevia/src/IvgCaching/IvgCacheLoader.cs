/*
 * Builds the published form of a raw Ivg record and runs the Ivg control set on it, returning that
 * run's status. The constructor creates one Controles on the given cache. Each VerifyAsync call
 * stores its inputs on that single instance before running it.
 */
using CacheManager.Core;
using MsIvgMcoDgf.Controls;
using Newtonsoft.Json;
using SharedCommon;
using SharedIvgMcoDgf.Messages;
using System;
using System.Threading.Tasks;
using System.ComponentModel;

namespace IvgCaching
{
	internal class IvgCacheLoader
	{
        readonly Controles controls;
		readonly CacheManager.Core.ICacheManager<object> cache;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IvgCacheLoader(CacheManager.Core.ICacheManager<object> cacheManager)
        {
            cache = cacheManager;
			controls = new Controles(cache);
		}

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public async System.Threading.Tasks.Task<VerifStatus> VerifyAsync(IFichPmsi fich)
		{
			VerifStatus result = new VerifStatus();

			// Any other record type skips the controls and returns the freshly built default
			// VerifStatus.
			if (fich is FichCompIvgMcoDgfRaw)
			{
				// The converter turns RawData into the domain object. If its result is not an
				// IvgMcoDgf, the `as` cast leaves Data null instead of throwing.
				TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(SharedIvgMcoDgf.Domaine.IvgMcoDgf));

				controls.Data = new FichCompIvgMcoDgfPub()
                {
					Id = (fich as FichCompIvgMcoDgfRaw).Id,
					UidTraitement = (fich as FichCompIvgMcoDgfRaw).UidTraitement,
                    UidDossier = (fich as FichCompIvgMcoDgfRaw).UidDossier,
                    UidRecord = (fich as FichCompIvgMcoDgfRaw).UidRecord,
                    DateEntree = (fich as FichCompIvgMcoDgfRaw).DateEntree,
                    DateSortie = (fich as FichCompIvgMcoDgfRaw).DateSortie,
                    Data = typeConverter.ConvertFrom((fich as FichCompIvgMcoDgfRaw).RawData) as SharedIvgMcoDgf.Domaine.IvgMcoDgf
                };
				// The published copy and the raw record are both set on the shared controls
				// instance just before Run, so each call replaces the previous call's inputs.
				controls.Rawdata = (fich as FichCompIvgMcoDgfRaw);
				result = await controls.Run().ConfigureAwait(false);
			}

			return result;
		}
	}
}
