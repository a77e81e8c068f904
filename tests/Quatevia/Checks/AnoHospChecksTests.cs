using System;
using System.Linq;
using CacheManager.Core;
using Quatevia.Magiclib;
using SharedAnoHosp.Messages;
using SharedAnoHosp.Utils;
using Xunit;

namespace Druides.Tests.Quatevia.Checks
{
    public class AnoHospChecksTests
    {
        // The record is accepted only when the 8-character signature matches its anonymised part;
        // a rejected record comes back unchanged with one error.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnoHosp_signature_decides_acceptance(bool signed)
        {
            var ano = "V01" + new string('X', 3000);
            var sign = signed ? MagicSign.MagicSign_8(ano) : "00000000";
            var raw = new string(' ', PositionAnoHosp.Sign("V01")) + sign + ano;
            var s = new AnoHospRegistry.AnoHospCacheLoader(new BaseCacheManager<object>()).SubmitAnoHospAsync(new EnrAnoHospRaw
            {
                FinessEpmsi = "750000001", DateEntree = new DateTime(2023, 3, 10), DateSortie = new DateTime(2023, 3, 20),
                DateNaissance = new DateTime(1980, 1, 2), Sexe = "1", Format = "V01", RawData = raw
            }).Result;
            Assert.Equal(signed, s.IsItOK);
            Assert.Equal(signed ? 0 : 1, s.Errors?.Count ?? 0);
            Assert.Equal(!signed, s.Data.Single() == raw);
        }
    }
}
