using System;
using System.Collections.Generic;
using System.Linq;
using CacheManager.Core;
using MsAceLamda.Controls;
using MsAceLamda.Domaine;
using SharedAce.Domaine;
using SharedAce.Utils;
using SharedCommon;
using Xunit;
using static Druides.Tests.Ace.AceTestData;

namespace Druides.Tests.Ace
{
    // MsAceLamda checks, run by Controles.Run as the RsfAceLamda job does.
    public class MsAceLamdaControlesTests
    {
        static ICacheManager<object> Cache()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put("750000001", new FinessRef { FinessPmsi = "750000001", listFinessInfos = new List<FinessInfos> { new FinessInfos { FinessGeo = "750000002", Annee = "2024" } } }, "Finess");
            cache.Put("1234567", new RefDmiMcoDgf { Code = "1234567", DateDebut = new DateTime(2024, 1, 1), DateFin = new DateTime(2024, 12, 31) }, "RefDmiMcoDgf");
            return cache;
        }

        static VerifStatus Run(string annee, bool fusion, string line, IRsfAce record) =>
            new Controles(Cache(), null) { Data = Pub(record), Rawdata = Raw(annee, line), Fusion = fusion }.Run().GetAwaiter().GetResult();

        static readonly Dictionary<string, Func<int, int>> PosM = new Dictionary<string, Func<int, int>>
        {
            ["FinessPmsi"] = PositionRsfAceM.FinessPmsi, ["FinessGeo"] = PositionRsfAceM.FinessGeo, ["NumImmat"] = PositionRsfAceM.NumImmat,
            ["CleNumImmat"] = PositionRsfAceM.CleNumImmat, ["RangBenef"] = PositionRsfAceM.RangBenef, ["NumEntree"] = PositionRsfAceM.NumEntree,
            ["NumImmatIndivid"] = PositionRsfAceM.NumImmatIndivid, ["CleNumImmatIndivid"] = PositionRsfAceM.CleNumImmatIndivid,
            ["ModeTrait"] = PositionRsfAceM.ModeTrait, ["DisciplinePresta"] = PositionRsfAceM.DisciplinePresta, ["DateActe"] = PositionRsfAceM.DateActe,
            ["CodeCCAM"] = PositionRsfAceM.CodeCCAM, ["Activite"] = PositionRsfAceM.Activite, ["Phase"] = PositionRsfAceM.Phase,
            ["CodeAssActesNonPrevue"] = PositionRsfAceM.CodeAssActesNonPrevue, ["Dent1"] = PositionRsfAceM.Dent1,
        };

        static readonly string[] CodesM = { "M-010", "M-020", "M-030", "M-040", "M-130", "M-140", "M-150", "M-160", "M-170", "M-180", "M-240" };

        // With Fusion the geographic FINESS is not checked against the PMSI one.
        [Theory]
        [InlineData(null, null, "2024", false, null, null)]
        [InlineData("FinessPmsi", "7500000A1", "2024", false, "M-010", "M-020")]
        [InlineData("FinessPmsi", "750000009", "2024", false, "M-020", "M-040")]
        [InlineData(null, null, "2023", false, "M-020", "M-040")]
        [InlineData("FinessGeo", "750000003", "2024", false, "M-040", null)]
        [InlineData("FinessGeo", "750000003", "2024", true, null, null)]
        [InlineData("DateActe", "15032024", "2024", false, "M-130", null)]
        [InlineData("CodeCCAM", "ABC123", "2024", false, "M-140", null)]
        [InlineData("Activite", "2", "2024", false, "M-160", null)]
        [InlineData("Dent1", "X1", "2024", false, "M-240", null)]
        public void RecordM_EachFaultGivesItsCodeOnce(string field, string value, string annee, bool fusion, string expected, string notExpected)
        {
            int n = LongueurRsfAceM.LG_ENREG_2022;
            var values = Identity();
            values["ModeTrait"] = "2"; values["DisciplinePresta"] = "1"; values["DateActe"] = "20240315"; values["CodeCCAM"] = "ABCDEFG123";
            values["Activite"] = "1"; values["Phase"] = "0"; values["CodeAssActesNonPrevue"] = "a";
            var line = Line(n, "M", PosM, With(values, field, value));
            var st = Run(annee, fusion, line, Conv<RsfAceM>(line));
            var codes = st.Errors.Select(e => e.Code).ToList();
            if (expected == null)
            {
                Assert.Empty(codes.Intersect(CodesM));
                return;
            }
            Assert.Single(codes, expected);
            if (notExpected != null) Assert.DoesNotContain(notExpected, codes);
            Assert.False(st.IsItOK);
            Assert.Equal(new[] { line }, st.Data);
        }

        static readonly string[] CodesP = { "168", "169", "170", "171", "Coherence9" };

        // Codes are those of the P check texts (Resources): 168 blank date, 169 bad date, 170 LPP
        // length, 171 LPP unknown, Coherence9 date outside the LPP validity.
        [Theory]
        [InlineData(null, null, null, null)]
        [InlineData("DateDebSej", "        ", "168", "169")]
        [InlineData("DateDebSej", "20241399", "169", "Coherence9")]
        [InlineData("CodeLPP", "123456", "170", "171")]
        [InlineData("CodeLPP", "7654321", "171", "Coherence9")]
        [InlineData("DateDebSej", "20230315", "Coherence9", null)]
        public void RecordP_EachFaultGivesItsCodeOnce(string field, string value, string expected, string notExpected)
        {
            int n = LongueurRsfAceP.LG_ENREG_2022;
            var line = Line(n, "P", PosP, With(ValidP(), field, value));
            var codes = Run("2024", false, line, Conv<RsfAceP>(line)).Errors.Select(e => e.Code).ToList();
            if (expected == null)
            {
                Assert.Empty(codes.Intersect(CodesP));
                return;
            }
            Assert.Single(codes, expected);
            if (notExpected != null) Assert.DoesNotContain(notExpected, codes);
        }

        // A failed P check fails the run, which hands back the raw line.
        [Fact]
        public void RecordP_FaultFailsTheRun()
        {
            var line = Line(LongueurRsfAceP.LG_ENREG_2022, "P", PosP, With(ValidP(), "CodeLPP", "7654321"));
            var st = Run("2024", false, line, Conv<RsfAceP>(line));
            Assert.False(st.IsItOK);
            Assert.Equal(new[] { line }, st.Data);
        }
    }
}
