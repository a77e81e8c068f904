using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CacheManager.Core;
using Druides.Tests.Quatevia.Checks;
using SharedCommon;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Quatevia.Loaders
{
    // The fichsup loaders fill the shared cache from Fichiers\FINESS.json (and the RIHN code files); each
    // check then gives its code on a faulty record and none on a good one.
    [Collection("WorkDir")]
    public class FichsupLoaderTests : WorkDirTest
    {
        internal const string Finess = "[{\"FinessPmsi\":\"123456789\",\"FinessInfos\":[{\"FinessGeo\":\"987654321\",\"Mco\":\"1\",\"Annee\":\"2023\"}]}]";

        internal static string[] Codes(VerifStatus s) => (s.Errors ?? new List<Error>()).Select(e => e.Code).ToArray();

        // A loader path written with backslashes: under Mono with MONO_IOMAP=all, File.Exists looks for the
        // file named with the backslash while reading maps it to the folder, so both are written.
        internal static void WriteRef(string path, string content)
        {
            WriteFile(path.Replace('\\', '/'), content);
            var bytes = Encoding.UTF8.GetBytes(content);
            int fd = open(path, 0x241, 0x1A4);
            Assert.True(fd >= 0 && write(fd, bytes, bytes.Length) == bytes.Length && close(fd) == 0);
        }

        [DllImport("libc")] static extern int open(string path, int flags, int mode);
        [DllImport("libc")] static extern int write(int fd, byte[] buf, int count);
        [DllImport("libc")] static extern int close(int fd);

        [Fact]
        public void Finess_loaders_need_the_file_and_check_records_against_it()
        {
            Assert.ThrowsAny<Exception>(() => new FinessCacheSmur.SmurFinessCacheLoader(new BaseCacheManager<object>()));
            WriteRef(@"Fichiers\FINESS.json", Finess);
            var cache = new BaseCacheManager<object>();
            var smur = new FinessCacheSmur.SmurFinessCacheLoader(cache);
            var usmp = new FinessCacheUsmp.UsmpFinessCacheLoader(cache);
            var lac = new LacFinessCache.LacCacheLoader(cache);
            var ppco = new FinessCachePpco.PpcoFinessCacheLoader(cache);

            VerifStatus Smur(string finess, string geo) => smur.VerifyAsync(new SharedFsSmur.Messages.FichsupSmurRaw
            { IdPeriode = "2023-03", RawData = Build(45, 0, finess, 12, "2023", 16, "03", 18, geo, 27, "100000", 33, "200000", 39, "300000") }).Result;
            Assert.True(Smur("123456789", "987654321").IsItOK);
            Assert.Empty(Codes(Smur("123456789", "987654321")));
            Assert.Equal(new[] { "10005" }, Codes(Smur("123456789", "111111111")));
            Assert.Equal(new[] { "10004" }, Codes(Smur("999999999", "987654321")));

            VerifStatus Usmp(string finess, string ucd) => usmp.VerifyAsync(new SharedFsUsmp.Messages.FichsupUsmpRaw
            { IdPeriode = "2023-03", RawData = Build(40, 0, finess, 12, "2023", 16, "03", 18, ucd, 31, "123") }).Result;
            Assert.True(Usmp("123456789", "2034").IsItOK);
            Assert.Equal(new[] { "USMP_02_04", "USMP_02_05" }, Codes(Usmp("999999999", "2033")));

            VerifStatus Lac(string finess, string geo) => lac.VerifyAsync(new SharedFsLac.Messages.FichsupLacRaw
            { IdPeriode = "2023-03", RawData = Build(83, 0, finess, 9, geo, 21, "2023", 25, "03", 27, "12") }).Result;
            Assert.True(Lac("123456789", "987654321").IsItOK);
            Assert.Equal(new[] { "INCOHERENCE_REFERENCE_FINESS_GROUPE_ANNEE" }, Codes(Lac("123456789", "111111111")));
            Assert.Equal(new[] { "FINESS_NOT_FOUND" }, Codes(Lac("999999999", "987654321")));

            string[] Ppco(string finess) => Codes(ppco.VerifyAsync(new SharedFsPpco.Messages.FichsupPpcoRaw
            { IdPeriode = "2019-01", RawData = Build(238, 0, finess, 12, "2019", 16, "01") }).Result);
            Assert.DoesNotContain("FOF_ERREUR_FINESS", Ppco("123456789"));
            Assert.Contains("FOF_ERREUR_FINESS", Ppco("999999999"));
        }

        [Fact]
        public void Pcr_and_vaccin_checks_rewrite_the_accepted_line()
        {
            WriteRef(@"Fichiers\FINESS.json", Finess);
            var cache = new BaseCacheManager<object>();
            var pcr = new FinessCachePcr.PcrFinessCacheLoader(cache);
            var vaccin = new VaccinFinessCache.FinessVaccinCache(cache);

            VerifStatus Pcr(string finess, string act, string statut) => pcr.VerifyAsync(new SharedFsPcr.Messages.FichsupPcrRaw
            { AnneePeriode = "202303", Statut = statut, RawData = Build(31, 0, finess, 9, "PCR", 12, act, 21, "1") }).Result;
            var good = Pcr("123456789", "O9998020X", "ARCC");
            Assert.True(good.IsItOK);
            Assert.Equal("123456789 202303O9998020X1" + new string(' ', 9), good.Data.Single());
            Assert.Equal(new[] { "FSPCR502" }, Codes(Pcr("123456789", "Z9998020X", "ARCC")));
            Assert.Equal(new[] { "FSPCR504" }, Codes(Pcr("123456789", "O9998020X", "FINESS")));
            Assert.Equal(new[] { "FSPCR500" }, Codes(Pcr("999999999", "O9998020X", "ARCC")));

            string[] Vaccin(string finess, string periode) => Codes(vaccin.VerifyAsync(new SharedFsVaccin.Messages.FichsupVaccinRaw
            { AnneePeriode = "202303", RawData = Build(26, 0, finess, 9, "VAC", 12, "AMT", 15, periode, 16, "5") }).Result);
            Assert.DoesNotContain("F00000003", Vaccin("123456789", "6"));
            Assert.DoesNotContain("F00000012", Vaccin("123456789", "6"));
            Assert.Contains("F00000003", Vaccin("999999999", "6"));
            Assert.Contains("F00000012", Vaccin("123456789", "1"));
        }

        [Fact]
        public void Rihn_loader_fills_finess_and_code_references_for_both_record_kinds()
        {
            WriteRef(@"Fichiers\FINESS.json", Finess);
            WriteRef(@"Fichiers\RIHNLC_DEMANDEUR.json", "[{\"CodeRihn\":\"R001\",\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-12-31\"}]");
            WriteRef(@"Fichiers\RIHNLC_PRODUCTEUR.json", "[{\"CodeRihn\":\"P001\",\"DateDebut\":\"2023-04-01\",\"DateFin\":\"2023-12-31\"}]");
            var rihn = new RihnFinessCache.RihnCacheLoader(new BaseCacheManager<object>());

            VerifStatus D(string finess, string code) => rihn.VerifyAsync(new SharedFsRihnd.Messages.FichsupRihndRaw
            { IdPeriode = "2023-03", RawData = Build(51, 0, finess, 12, "2023", 16, "03", 18, "ABC123456", 27, code, 31, "5", 41, "100") }).Result;
            Assert.True(D("123456789", "R001").IsItOK);
            Assert.Equal(new[] { "ML660SCODE" }, Codes(D("123456789", "R002")));
            Assert.Equal(new[] { "ML660SFINEPSMI" }, Codes(D("999999999", "R001")));

            VerifStatus P(string finess, string periode) => rihn.VerifyAsync(new SharedFsRihnp.Messages.FichsupRihnpRaw
            { IdPeriode = "2023-" + periode, RawData = Build(61, 0, finess, 12, "2023", 16, periode, 18, "BENEF0001", 27, "P001", 31, "1", 41, "1", 51, "100") }).Result;
            Assert.True(P("123456789", "05").IsItOK);
            Assert.Equal(new[] { "215016" }, Codes(P("123456789", "03")));
            Assert.Equal(new[] { "215012" }, Codes(P("999999999", "05")));
        }
    }
}
