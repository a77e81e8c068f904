using System.Collections.Generic;
using System.Linq;
using CacheManager.Core;
using Newtonsoft.Json;
using SharedCommon;
using Xunit;

namespace Druides.Tests.Quatevia.Checks
{
    [Collection("WorkDir")]
    public class DatexpOqnLoaderTests : WorkDirTest
    {
        static string Line(int n, params (int i, string v)[] values)
        {
            var f = Enumerable.Repeat("", n).ToArray();
            foreach (var (i, v) in values) f[i] = v;
            return string.Join(";", f);
        }

        [Fact]
        public void Patient_and_suivi_loaders_fill_the_finess_list_their_checks_read()
        {
            Assert.ThrowsAny<System.Exception>(() => new Datexp.PatientSync.PatientCacheLoader(new BaseCacheManager<object>()));
            WriteFile("Data/List_Finess_PMSI.json", "[{\"FinessPmsi\":\"750000001\",\"FinessInfos\":[{\"FinessGeo\":\"750000002\",\"Mco\":\"1\",\"Annee\":\"2024\"},{\"FinessGeo\":\"750000002\",\"Mco\":\"MCO\",\"Annee\":\"2024\"}]}]");
            var patient = new Datexp.PatientSync.PatientCacheLoader(new BaseCacheManager<object>());
            VerifStatus P(string finess, string line) => patient.VerifyAsync(new SharedDatexpCarTCellsPatientMcoOqn.Messages.DatexpCarTCellsPatientMcoOqnRaw { FinessEpmsi = finess, AnneePeriode = "202403", RawData = line }).Result;
            var fields = new[] { (0, "750000002"), (1, "IPP1"), (3, "DATEXP-CAR-T-CELLS-PAT-MCO-OQN"), (4, "44"), (16, "20240105"), (17, "20240110") };
            string Pat(int n, params (int, string)[] more) => Line(n, fields.Concat(more).ToArray());
            var ok = P("750000001", Pat(33));
            Assert.True(ok.IsItOK);
            Assert.Empty(ok.Errors);
            Assert.Equal(3, ok.Data.Count);
            Assert.Equal("", ok.Data[2]);
            Assert.Equal(new[] { "856" }, P("750000009", Pat(33)).Errors.Select(e => e.Code));
            Assert.Equal(new[] { "854" }, P("750000001", Pat(34)).Errors.Select(e => e.Code));
            Assert.Equal(new[] { "870" }, P("750000001", Pat(33, (21, "2024-01-01"))).Errors.Select(e => e.Code));

            var suivi = new Datexp.SuiviSync.SuiviCacheLoader(new BaseCacheManager<object>());
            VerifStatus S(string finess, string idExp) => suivi.CalculAsync(new SharedDatexpCarTCellsSuiviMcoOqn.Messages.DatexpCarTCellsSuiviMcoOqnRaw
            { FinessEpmsi = finess, AnneePeriode = "202403", RawData = Line(47, (0, "750000002"), (1, "IPP1"), (3, idExp), (4, "CARTC"), (8, "20240301")) }).Result;
            Assert.True(S("750000001", "DATEXP").IsItOK);
            Assert.Equal(new[] { "FINESS01" }, S("750000009", "DATEXP").Errors.Select(e => e.Code));
            Assert.Equal(new[] { "EXP01" }, S("750000001", "CART").Errors.Select(e => e.Code));
        }

        // An unregistered geographic FINESS or a malformed mandatory date rejects the record.
        [Fact]
        public void Patient_and_suivi_checks_reject_an_unregistered_finess_geo_or_a_malformed_date()
        {
            WriteFile("Data/List_Finess_PMSI.json", "[{\"FinessPmsi\":\"750000001\",\"FinessInfos\":[{\"FinessGeo\":\"750000002\",\"Mco\":\"1\",\"Annee\":\"2024\"},{\"FinessGeo\":\"750000002\",\"Mco\":\"MCO\",\"Annee\":\"2024\"}]}]");
            var patient = new Datexp.PatientSync.PatientCacheLoader(new BaseCacheManager<object>());
            var fields = new[] { (0, "750000002"), (1, "IPP1"), (3, "DATEXP-CAR-T-CELLS-PAT-MCO-OQN"), (4, "44"), (16, "20240105"), (17, "20240110") };
            bool P(int i, string v) => patient.VerifyAsync(new SharedDatexpCarTCellsPatientMcoOqn.Messages.DatexpCarTCellsPatientMcoOqnRaw { FinessEpmsi = "750000001", AnneePeriode = "202403", RawData = Line(33, fields.Append((i, v)).ToArray()) }).Result.IsItOK;
            Assert.False(P(0, "750000003"));
            Assert.False(P(16, "2024-01-05"));
            Assert.False(P(17, "2024-01-10"));
            var suivi = new Datexp.SuiviSync.SuiviCacheLoader(new BaseCacheManager<object>());
            Assert.False(suivi.CalculAsync(new SharedDatexpCarTCellsSuiviMcoOqn.Messages.DatexpCarTCellsSuiviMcoOqnRaw
            { FinessEpmsi = "750000001", AnneePeriode = "202403", RawData = Line(47, (0, "750000003"), (1, "IPP1"), (3, "DATEXP"), (4, "CARTC"), (8, "20240301")) }).Result.IsItOK);
        }
    }

    public class DatexpChecksTests
    {
        // Each check finds the sender in the cache region its loader fills; an unknown one is rejected with the check's code.
        [Fact]
        public void Datexp_checks_read_the_finess_region_their_loader_fills()
        {
            var cache = new BaseCacheManager<object>();
            string Cancer(string finess, string qualif) => string.Join(";", new[] { finess, "IPP1", "" }.Concat(qualif.Split('/')).Concat(Enumerable.Repeat("", 24)));
            string DmIntra(string finess, string m1, string m2) => string.Join(";", finess, "x", m1, m2, "20240301", "DI1", "z");

            cache.Put("750000001", new MsDatexpMedCancerMcoDgf.Domaine.FinessRef(), "DatexpMedCancerMcoDgf_Verification");
            VerifStatus CancerDgf(string line) => new MsDatexpMedCancerMcoDgf.Controls.Controles(cache)
            {
                Data = new SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfPub { AnneePeriode = "202403", Data = new SharedDatexpMedCancerMcoDgf.Domaine.DatexpMedCancerMcoDgf { MedCancer = line } },
                Rawdata = new SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfRaw { RawData = line }
            }.Run().Result;
            Assert.True(CancerDgf(Cancer("750000001", "CHC/MED")).IsItOK);
            Assert.Equal(new[] { "FINESS_ERROR" }, CancerDgf(Cancer("750000009", "CHC/MED")).Errors.Select(e => e.Code));
            Assert.Equal(new[] { "QUALIF_ERROR_MEDCANCER" }, CancerDgf(Cancer("750000001", "CHC/XXX")).Errors.Select(e => e.Code));

            cache.Put("750000001", new MsDatexpMedCancerMcoOqn.Domaine.FinessRef(), "refIdentificationDatexp");
            VerifStatus CancerOqn(string line) => new MsDatexpMedCancerMcoOqn.Controls.Controles(cache)
            {
                Data = new SharedDatexpMedCancerMcoOqn.Messages.DatexpMedCancerMcoOqnPub { AnneePeriode = "202403", Data = new SharedDatexpMedCancerMcoOqn.Domaine.DatexpMedCancerMcoOqn { MedCancer = line } },
                Rawdata = new SharedDatexpMedCancerMcoOqn.Messages.DatexpMedCancerMcoOqnRaw { RawData = line }
            }.Run().Result;
            Assert.True(CancerOqn(Cancer("750000001", "12/4")).IsItOK);
            Assert.Equal(new[] { "11" }, CancerOqn(Cancer("750000009", "12/4")).Errors.Select(e => e.Code));

            cache.Put("750000001", new MsDatexpDmIntraGhsMcoDgf.Domaine.FinessRef(), "IndexFinessRef");
            VerifStatus DmDgf(string line) => new MsDatexpDmIntraGhsMcoDgf.Controls.Controles(cache)
            {
                Data = new SharedDatexpDmIntraGhsMcoDgf.Messages.DatexpDmIntraGhsMcoDgfPub { AnneePeriode = "202403", FinessEpmsi = "750000001", Data = new SharedDatexpDmIntraGhsMcoDgf.Domaine.DatexpDmIntraGhsMcoDgf { DmIntraGhs = line } },
                Rawdata = new SharedDatexpDmIntraGhsMcoDgf.Messages.DatexpDmIntraGhsMcoDgfRaw { RawData = line }
            }.Run().Result;
            Assert.Equal("750000001;31;531;2024;03;;20240301;DI1;z", DmDgf(DmIntra("750000001", "31", "531")).Data.Single());
            Assert.Equal(new[] { "FIELD_PLAUSIBLE_IS_UNEXISTING", "OBLIGATOR_FIELD" }, DmDgf(DmIntra("750000009", "31", "999")).Errors.Select(e => e.Code));

            cache.Put("750000001", new MsDatexpDmIntraGhsMcoOqn.Domaine.FinessRef(), "refIdentificationDatexpDmIntra");
            VerifStatus DmOqn(string line) => new MsDatexpDmIntraGhsMcoOqn.Controls.Controles(cache)
            {
                Data = new SharedDatexpDmIntraGhsMcoOqn.Messages.DatexpDmIntraGhsMcoOqnPub { AnneePeriode = "202403", FinessEpmsi = "750000001", Data = new SharedDatexpDmIntraGhsMcoOqn.Domaine.DatexpDmIntraGhsMcoOqn { DmIntraGhs = line } },
                Rawdata = new SharedDatexpDmIntraGhsMcoOqn.Messages.DatexpDmIntraGhsMcoOqnRaw { RawData = line }
            }.Run().Result;
            Assert.True(DmOqn(DmIntra("750000001", "31", "531")).IsItOK);
            Assert.Equal(new[] { "CHAMP0" }, DmOqn(DmIntra("750000009", "31", "531")).Errors.Select(e => e.Code));

            var immunoCache = new BaseCacheManager<object>();
            immunoCache.Put("750000001", new MsDatexpImmunoMcoDgf.Domaine.FinessRef(), "IndexFinessRef");
            VerifStatus Immuno(string line) => new MsDatexpImmunoMcoDgf.Controls.Controles(immunoCache)
            {
                Data = new SharedDatexpImmunoMcoDgf.Messages.DatexpImmunoMcoDgfPub { AnneePeriode = "202403", FinessEpmsi = "750000001", Data = new SharedDatexpImmunoMcoDgf.Domaine.DatexpImmunoMcoDgf { Immuno = line } },
                Rawdata = new SharedDatexpImmunoMcoDgf.Messages.DatexpImmunoMcoDgfRaw { RawData = line }
            }.Run().Result;
            Assert.Equal("750000001;CAR;MCO;2024;03", Immuno("750000001;NA1;CAR;MCO").Data.Single());
            Assert.Equal(new[] { "IncoherenceFinessStructure", "ChampHorsDomaine" }, Immuno("750000009;NA1;CAR;XXX").Errors.Select(e => e.Code));
        }

        // A malformed entry date alone rejects a cancer drug record.
        [Fact]
        public void Cancer_checks_reject_a_malformed_date()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put("750000001", new MsDatexpMedCancerMcoDgf.Domaine.FinessRef(), "DatexpMedCancerMcoDgf_Verification");
            cache.Put("750000001", new MsDatexpMedCancerMcoOqn.Domaine.FinessRef(), "refIdentificationDatexp");
            string Cancer(string qualif) => string.Join(";", new[] { "750000001", "IPP1", "" }.Concat(qualif.Split('/')).Concat(new[] { "2024-03-01" }).Concat(Enumerable.Repeat("", 23)));
            Assert.False(new MsDatexpMedCancerMcoDgf.Controls.Controles(cache)
            {
                Data = new SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfPub { AnneePeriode = "202403", Data = new SharedDatexpMedCancerMcoDgf.Domaine.DatexpMedCancerMcoDgf { MedCancer = Cancer("CHC/MED") } },
                Rawdata = new SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfRaw { RawData = Cancer("CHC/MED") }
            }.Run().Result.IsItOK);
            Assert.False(new MsDatexpMedCancerMcoOqn.Controls.Controles(cache)
            {
                Data = new SharedDatexpMedCancerMcoOqn.Messages.DatexpMedCancerMcoOqnPub { AnneePeriode = "202403", Data = new SharedDatexpMedCancerMcoOqn.Domaine.DatexpMedCancerMcoOqn { MedCancer = Cancer("12/4") } },
                Rawdata = new SharedDatexpMedCancerMcoOqn.Messages.DatexpMedCancerMcoOqnRaw { RawData = Cancer("12/4") }
            }.Run().Result.IsItOK);
        }
    }
}
