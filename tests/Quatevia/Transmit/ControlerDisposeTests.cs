using System.Reflection;
using System.Runtime.Serialization;
using CacheManager.Core;
using Quatevia.Druides.MiWig.API;
using Xunit;

namespace Quatevia.Tests.Transmit
{
    public class ControlerDisposeTests
    {
        [Fact]
        public void Dispose_LeavesTheSharedCacheToItsOtherUsers()
        {
            // The program hands one cache to the controller and to the platform services alike.
            var cache = CacheFactory.Build(cb => cb.WithDictionaryHandle("handle1"));
            cache.Put("750000001", "finess", "ref");
            var api = (DruidesApiControler)FormatterServices.GetUninitializedObject(typeof(DruidesApiControler));
            typeof(DruidesApiControler).GetField("cacheManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(api, cache);

            api.Dispose();

            Assert.Equal("finess", cache.Get("750000001", "ref"));
        }
    }
}
