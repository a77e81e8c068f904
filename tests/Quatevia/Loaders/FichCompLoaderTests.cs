using System;
using System.Collections.Generic;
using System.Linq;
using CacheManager.Core;
using Druides.Tests.Quatevia.Checks;
using SharedCommon;
using Xunit;
using static Druides.Tests.Quatevia.Loaders.FichsupLoaderTests;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Quatevia.Loaders
{
    // The stay supplement loaders (IUM, MED, PIE, PORG) fill the cache from their reference files; the
    // checks then accept a good record (rewriting it) and give their codes on faulty ones.
    [Collection("WorkDir")]
    public class FichCompLoaderTests : WorkDirTest
    {
        static readonly DateTime In = new DateTime(2023, 3, 10), Out = new DateTime(2023, 3, 20);

        [Fact]
        public void Ium_loaders_check_the_unit_against_finess_and_authorisation_types()
        {
            WriteFile(".\\Referentiels/RefFiness.json", "[{\"FinessPmsi\":\"123456789\",\"FinessInfos\":[{\"FinessGeo\":\"987654321\",\"Mco\":\"C\",\"Annee\":\"03\"}]}]");
            WriteFile(".\\Referentiels/RefTypeAutorisationFiness.json", "[{\"TypeAutorisation\":\"01A\",\"ListeModesHospit\":\"M;C\"}]");
            var dgf = new IumMcoRegistry.IumMcoCacheLoader(new BaseCacheManager<object>());
            VerifStatus Dgf(string type, string mode) => dgf.SubmitIumMcoAsync(new SharedIumMcoDgf.Messages.FicIumMcoDgfRaw
            { FinessEpmsi = "123456789", Annee = "03", RawData = Build(28, 0, "1234", 4, "987654321", 13, type, 16, "20230115", 24, "010", 27, mode) }).Result;
            Assert.Equal("987654321123401AM20230115010", Dgf("01A", "M").Data.Single());
            Assert.Empty(Codes(Dgf("01A", "M")));
            Assert.True(Dgf("01A", "Y").IsItOK);
            Assert.Equal(new[] { "5189" }, Codes(Dgf("01A", "Y")));
            Assert.Equal(new[] { "5127" }, Codes(Dgf("99Z", "M")));
            Assert.Equal(new[] { "5172" }, Codes(Dgf("01A", "X")));

            WriteFile("MCO/Context/ListesFinessRef.json", "[{\"FinessPmsi\":\"123456789\",\"FinessInfos\":[{\"FinessGeo\":\"987654321\",\"Mco\":\"1\",\"Annee\":\"2023\"}]}]");
            WriteFile("MCO/Context/ListeTypeUMNumAutorisation.json", "[{\"TypeAutorisation\":\"01A\",\"ListeModesHospit\":\"2\"}]");
            var lamda = new UmReferenceCache.UmReferenceLoader(new BaseCacheManager<object>());
            VerifStatus Lamda(string finess, string date) => lamda.VerifyWithFusionAsync(new SharedIumMcoDgf.Messages.FicIumMcoDgfRaw
            { FinessEpmsi = finess, Annee = "2023", RawData = Build(28, 0, "1234", 4, "987654321", 13, "01A", 16, date, 24, "010", 27, "1") }, false).Result;
            var replaced = Lamda("123456789", "15012023");
            Assert.True(replaced.IsItOK);
            Assert.Equal(new[] { "208" }, Codes(replaced));
            Assert.Equal("987654321123401A215012023010", replaced.Data.Single());
            Assert.Equal(new[] { "206", "207", "208" }, Codes(Lamda("999999999", "32012023")));
            Assert.False(Lamda("123456789", "32012023").IsItOK);
        }

        [Fact]
        public void Med_router_checks_drugs_against_the_reference_list()
        {
            WriteFile("MCO/Context/ListesRefMedicaments.json", "[{\"Ucd7\":\"1234567\",\"Ucd13\":\"3400912345678\",\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-12-31\","
                + "\"Indications\":[{\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-12-31\",\"Indication\":\"I000001\"}]}]");
            WriteFile("MCO/Context/ListeAtuDgf.json", "[]");
            WriteFile("MCO/Context/ListesRefMedicamentsCives.json", "[]");
            var router = new MedicalReferenceCache.PmsiRecordRouter(new BaseCacheManager<object>());
            VerifStatus Med(string date, string code, string indication) => router.VerifyRecordAsync(new SharedMedMcoDgf.Messages.FichCompMedMcoDgfRaw
            { DateEntree = In, DateSortie = Out, RawData = Build(105, 31, date, 39, code, 54, "200", 64, "12345", 74, "1", 75, indication) }).Result;
            var good = Med("15032023", "1234567", "I000001");
            Assert.Empty(Codes(good));
            Assert.Equal(new string(' ', 8) + "000076" + "3400912345678" + "0000000200" + "0000012345" + "032023" + "0005" + "1N" + "I000001" + new string(' ', 18), good.Data.Single());
            Assert.Equal(new[] { "B13" }, Codes(Med("15032023", "3400912345678", "I000009")));
            Assert.Equal(new[] { "F02" }, Codes(Med("15032023", "7654321", "I000001")));
            Assert.Equal(new[] { "B12", "B14" }, Codes(Med("15032024", "1234567", "I000001")));
            Assert.Equal(new[] { "B01" }, Codes(Med("32032023", "1234567", "I000001")));
        }

        [Fact]
        public void Porg_and_pie_verifiers_load_their_codes_and_check_records()
        {
            WriteFile("data/Porg.json", "[{\"Code\":\"ABC\",\"Tarifs\":[{\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-12-31\",\"Tarif\":10}]}]");
            var porg = new PorgVerification.PorgVerifier(new BaseCacheManager<object>());
            VerifStatus Porg(string code, bool decede) => porg.VerifyPorgAsync(new SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfRaw
            { DateEntree = In, DateSortie = Out, EstDecede = decede, RawData = Build(92, 41, "15032023", 57, code, 72, "1") }).Result;
            Assert.Equal("ABC0320230005", Porg("ABC", true).Data.Single());
            Assert.Equal(new[] { "43" }, Codes(Porg("ABC", false)));
            Assert.Equal(new[] { "46" }, Codes(Porg("XYZ", true)));
            var coherence = porg.VerifyPorgCoherenceAsync(new List<VerifStatus> { Porg("ABC", true), Porg("ABC", true) }).Result;
            Assert.True(coherence[0].IsItOK);
            Assert.False(coherence[1].IsItOK);
            Assert.Equal(new[] { "51" }, Codes(coherence[0]));
            Assert.Equal(new[] { "47", "51" }, Codes(coherence[1]));

            WriteFile("data/Pie.json", "[{\"Code\":\"P05ZA02\",\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-12-31\"}]");
            var pie = new PieVerification.PieVerifier(new BaseCacheManager<object>());
            string[] Pie(string code) => Codes(pie.VerifyPieAsync(new SharedPieMcoDgf.Messages.FichCompPieMcoDgfRaw
            { DateEntree = In, DateSortie = Out, RawData = Build(92, 41, "20230312", 49, "20230313", 57, code, 72, "3") }).Result);
            Assert.DoesNotContain("MSG_REFERENCE02", Pie("P05ZA02"));
            Assert.Contains("MSG_REFERENCE02", Pie("P99ZZ99"));
        }

        [Fact]
        public void Ivg_loader_rewrites_the_line_and_reports_bad_fields()
        {
            var ivg = new IvgCaching.IvgCacheLoader(new BaseCacheManager<object>());
            VerifStatus Ivg(string annee) => ivg.VerifyAsync(new SharedIvgMcoDgf.Messages.FichCompIvgMcoDgfRaw
            { DateEntree = In, DateSortie = Out, RawData = Build(85, 47, "01", 49, annee, 53, "02") }).Result;
            Assert.Empty(Codes(Ivg("2020")));
            Assert.Equal("032023" + "01" + "2020" + "02" + new string(' ', 30), Ivg("2020").Data.Single());
            Assert.Equal(new[] { "IVG002" }, Codes(Ivg("20X0")));
        }
    }
}
