using System.Linq;
using SharedCommon;
using SharedRss.Messages;
using Xunit;

namespace Druides.Tests.RsfRss
{
    public class RssControlesTests
    {
        private static RssRaw Rss(string annee) =>
            new RssRaw { Id = "7", AnneeCampagne = annee, Rss = new[] { "RUM-1", "RUM-2" }, Ium = new string[0] };

        // The campaign year is checked before the RSA generator runs: a wrong year stops the run with one error
        // and the stay lines given back, and the generator is left untouched.
        [Theory]
        [InlineData("MsRss", "2019", "SRSS_REF_3")]
        [InlineData("MsRss", "2024", "SRSS_REF_9")]
        [InlineData("MsRssLamda", "24", SharedCommon.Resources.Errors.ErrAnCampPasCmpte)]
        [InlineData("MsRssLamda", "2024", SharedCommon.Resources.Errors.ErrAnnecampAbsentPlancodeLocaux)]
        [InlineData("MsRssOqn", "20x4", MsRssOqn.Code_Retour.CodeErr_ANNEE_CAMP_INVALIDE)]
        [InlineData("MsRssOqn", "2024", MsRssOqn.Code_Retour.CodeErr_MILLESIME_OLD_NO_TRAIT)]
        public void CampaignYear_RejectedBeforeGeneration(string module, string annee, string code)
        {
            var cache = new CacheManager.Core.BaseCacheManager<object>();
            var raw = Rss(annee);
            VerifStatus st;
            string[] genInput;
            if (module == "MsRss")
            {
                var gen = new genrsaMS.RsaService();
                st = new MsRss.Controls.Controles(cache, gen) { Rawdata = raw }.Run().GetAwaiter().GetResult();
                genInput = gen.RumsGroupesRaw;
            }
            else if (module == "MsRssLamda")
            {
                var gen = new genRsaLamdaMS.RsaService();
                st = new MsRssLamda.Controls.Controles(cache, gen) { Rawdata = raw }.Run().GetAwaiter().GetResult();
                genInput = gen.RumsGroupesRaw;
            }
            else
            {
                var gen = new genRsaOqnMS.RsaService();
                st = new MsRssOqn.Controls.Controles(cache, gen) { Rawdata = raw }.Run().GetAwaiter().GetResult();
                genInput = gen.RumsGroupesRaw;
            }
            Assert.False(st.IsItOK);
            Assert.Equal(code, Assert.Single(st.Errors).Code);
            Assert.Equal("7", st.Id);
            Assert.Equal(raw.Rss, st.Data.ToArray());
            Assert.Null(genInput);
        }

        // A campaign year the grouper libraries hold reaches the generator (the stand-in builds no summary).
        [Fact]
        public void MsRss_GroupedYear_ReachesGeneration()
        {
            var gen = new genrsaMS.RsaService();
            var raw = Rss("2023");
            var st = new MsRss.Controls.Controles(new CacheManager.Core.BaseCacheManager<object>(), gen) { Rawdata = raw }.Run().GetAwaiter().GetResult();
            Assert.Equal(raw.Rss, gen.RumsGroupesRaw);
            Assert.Equal("MSMED_001", Assert.Single(st.Errors).Code);
        }
    }
}
