/*
 * Turns one raw transfer message into a typed TransMcoDgf record and runs the transfer controls
 * over it against the shared cache. Inputs of any other message type are not controlled and get
 * back an empty status.
 */
using System;
namespace Quatevia.Druides.MiWig.Services.ControlProgRss.TransMcoDgfds
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using SharedCommon;
    using CacheManager.Core;
    using SharedMedMcoDgf.Domaine;
    using MsTransMcoDgf.Controls;
    using SharedTransMcoDgf.Messages;
    using SharedTransMcoDgf.Domaine;
    using Newtonsoft.Json;

    internal class TransMcoVerifier
    {
        private readonly Controles _ctrl;
        private readonly ICacheManager<object> cache;
        public TransMcoVerifier(ICacheManager<object> c)
        {
            cache = c;
            _ctrl = new Controles(cache);
        }

        public async Task<VerifStatus> VerifTrans(IFichPmsi c)
        {
            VerifStatus es = new VerifStatus();
            if (c is FichCompTransMcoDgfRaw RawData)
            {
                // Unlike the line-by-line parsing in the other controls, the whole RawData value
                // is converted in one call. If the converter returns another type, Data ends up
                // null.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(TransMcoDgf));
                // The published message carries the raw message's identifiers and entry and exit
                // dates, alongside the parsed record.
                _ctrl.Data = new FichCompTransMcoDgfPub
                {
                    Id = RawData.Id,
                    UidTraitement = RawData.UidTraitement,
                    UidDossier = RawData.UidDossier,
                    UidRecord = RawData.UidRecord,
                    DateEntree = RawData.DateEntree,
                    DateSortie = RawData.DateSortie,
                    Data = converter.ConvertFrom(RawData.RawData) as TransMcoDgf,
                };
                // Data and Rawdata are set on the single controls field before Run, so each call
                // replaces what the previous call left there.
                _ctrl.Rawdata = RawData;
                es = await _ctrl.Run().ConfigureAwait(false);
            }
            return es;
        }
    }
}
