using System;
using System.Collections.Generic;
using System.Linq;
using CacheManager.Core;
using MsAce.Controls;
using MsAce.Domaine;
using SharedAce.Domaine;
using SharedAce.Utils;
using SharedCommon;
using Xunit;
using static Druides.Tests.Ace.AceTestData;

namespace Druides.Tests.Ace
{
    // MsAce checks, run by Controles.Run as the RsfAce job does. The cache regions are the names the
    // checks read ("42756" is the FINESS region under the hidden-string stand-in).
    public class MsAceControlesTests
    {
        static ICacheManager<object> Cache()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put("750000001", new FinessRef { FinessPmsi = "750000001", listFinessInfos = new List<FinessInfos> { new FinessInfos { FinessGeo = "750000002", McoAce = "442", Annee = "2024" } } }, "42756");
            cache.Put("1234567", new RefDmiMcoDgf { Code = "1234567", DateDebut = new DateTime(2024, 1, 1), DateFin = new DateTime(2024, 12, 31) }, ".RefDmiMcoDgf");
            cache.Put("ABC1", new RefNabm { Nabm = "ABC1" }, "nabmCache");
            return cache;
        }

        static VerifStatus Run(string annee, string line, IRsfAce record) =>
            new Controles(Cache(), null) { Data = Pub(record), Rawdata = Raw(annee, line) }.Run().GetAwaiter().GetResult();

        static readonly string[] CodesP = { "RSF0156", "RSF0157", "RSF0161", "RSF0162", "RSF0175", "RSF0176", "RSF0177", "RSF0180", "RSF0215", "RSF0232" };

        [Theory]
        [InlineData(null, null, "2024", null, null)]
        [InlineData("FinessPmsi", "75000000X", "2024", "RSF0156", "RSF0157")]
        [InlineData("FinessPmsi", "750000009", "2024", "RSF0157", "RSF0162")]
        [InlineData(null, null, "2023", "RSF0157", "RSF0162")]
        [InlineData("FinessGeo", "75000000 ", "2024", "RSF0161", "RSF0162")]
        [InlineData("FinessGeo", "750000003", "2024", "RSF0162", null)]
        [InlineData("DateDebSej", "        ", "2024", "RSF0175", "RSF0180")]
        [InlineData("DateDebSej", "20241399", "2024", "RSF0175", "RSF0180")]
        [InlineData("DateDebSej", "20230315", "2024", "RSF0180", "RSF0175")]
        [InlineData("CodeLPP", "123456", "2024", "RSF0176", "RSF0177")]
        [InlineData("CodeLPP", "7654321", "2024", "RSF0177", "RSF0180")]
        [InlineData("TarifLPP", "12,50", "2024", "RSF0232", null)]
        public void RecordP_EachFaultGivesItsCodeOnce(string field, string value, string annee, string expected, string notExpected)
        {
            int n = LongueurRsfAceP.LG_ENREG_2022;
            var line = Line(n, "P", PosP, With(ValidP(), field, value));
            var st = Run(annee, line, Conv<RsfAceP>(line));
            var codes = st.Errors.Select(e => e.Code).ToList();
            if (expected == null)
            {
                Assert.Empty(codes.Intersect(CodesP));
                return;
            }
            Assert.Single(codes, expected);
            if (notExpected != null) Assert.DoesNotContain(notExpected, codes);
            // A failed run hands back the raw lines.
            Assert.False(st.IsItOK);
            Assert.Equal(new[] { line }, st.Data);
        }

        static readonly Dictionary<string, Func<int, int>> PosL = new Dictionary<string, Func<int, int>>
        {
            ["FinessPmsi"] = PositionRsfAceL.FinessPmsi, ["FinessGeo"] = PositionRsfAceL.FinessGeo, ["NumImmat"] = PositionRsfAceL.NumImmat,
            ["CleNumImmat"] = PositionRsfAceL.CleNumImmat, ["RangBenef"] = PositionRsfAceL.RangBenef, ["NumEntree"] = PositionRsfAceL.NumEntree,
            ["NumImmatIndivid"] = PositionRsfAceL.NumImmatIndivid, ["CleNumImmatIndivid"] = PositionRsfAceL.CleNumImmatIndivid,
            ["CodeActe1"] = PositionRsfAceL.CodeActe1, ["QuantiteActe1"] = PositionRsfAceL.QuantiteActe1, ["CodeActe2"] = PositionRsfAceL.CodeActe2,
        };

        // Act 1 must be a NABM code of the reference; acts 2 to 5 may be blank but not unknown.
        [Theory]
        [InlineData("ABC1", "", null)]
        [InlineData("ZZZ9", "", "_133")]
        [InlineData("", "", "_133")]
        [InlineData("ABC1", "ZZZ9", "_146")]
        public void RecordL_ActCodesAreCheckedAgainstNabm(string acte1, string acte2, string expected)
        {
            int n = LongueurRsfAceL.LG_ENREG_2022;
            var values = Identity();
            values["CodeActe1"] = acte1; values["QuantiteActe1"] = "1"; values["CodeActe2"] = acte2;
            var line = Line(n, "L", PosL, values);
            var codes = Run("2024", line, Conv<RsfAceL>(line)).Errors.Select(e => e.Code).ToList();
            foreach (var code in new[] { "_133", "_146" })
                Assert.Equal(code == expected ? 1 : 0, codes.Count(c => c == code));
        }

        // A failed L check fails the run, which hands back the raw line.
        [Fact]
        public void RecordL_FaultFailsTheRun()
        {
            var values = Identity();
            values["CodeActe1"] = "ZZZ9"; values["QuantiteActe1"] = "1";
            var line = Line(LongueurRsfAceL.LG_ENREG_2022, "L", PosL, values);
            var st = Run("2024", line, Conv<RsfAceL>(line));
            Assert.False(st.IsItOK);
            Assert.Equal(new[] { line }, st.Data);
        }
    }
}
