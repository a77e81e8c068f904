using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CacheManager.Core;
using SharedAtuMcoDgf.Domaine;
using SharedAtuMcoDgf.Messages;
using SharedAtuMcoDgf.Utils;
using SharedCommon;
using SharedDipMcoDgf.Messages;
using SharedDmiMcoDgf.Messages;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;
using PosDip = SharedDipMcoDgf.Utils.PositionDipMcoDgf;
using PosDmi = SharedDmiMcoDgf.Utils.PositionDmiMcoDgf;
using PosMed = SharedMedMcoOqn.Utils.PositionMedMcoOqn;
using PosPorg = SharedPorgMcoDgf.Utils.PositionPorgMcoDgf;

namespace Druides.Tests.Quatevia.Checks
{
    public class FichCompChecksTests
    {
        static readonly DateTime In = new DateTime(2023, 3, 10), Out = new DateTime(2023, 3, 20);

        static string[] Codes(VerifStatus s) => (s.Errors ?? new List<Error>()).Select(e => e.Code).ToArray();

        [Theory]
        [InlineData("15032023", "1234567", "I000001", true, "")]
        [InlineData("32032023", "1234567", "I000001", false, "7321")]
        [InlineData("15032023", "7654321", "I000001", false, "7324")]
        [InlineData("15032023", "12345", "I000001", false, "7322")]
        [InlineData("15032023", "1234567", "I999999", true, "7326")]
        [InlineData("25032023", "1234567", "I000001", true, "7327")]
        public void Atu_check(string dateAdmin, string code, string indication, bool ok, string errors)
        {
            var cache = new BaseCacheManager<object>();
            var reference = new MsAtuMcoDgf.Domaine.RefAtuMcoDgf { MedAtu7 = "1234567", MedAtu13 = "3400912345678", listIndications = new List<MsAtuMcoDgf.Domaine.IndicationUcd> { new MsAtuMcoDgf.Domaine.IndicationUcd { Indication = "I000001" } } };
            cache.Put("1234567", reference, MsAtuMcoDgf.Controls.Resources.KeyCacheLpp);
            var raw = Build(Longueur.RECORD_LENGTH, PositionAtuMcoDgf.DateAdmin(), dateAdmin, PositionAtuMcoDgf.CodeUcd(), code,
                PositionAtuMcoDgf.QteAdmin(), "       200", PositionAtuMcoDgf.Prix(), "0000012345", PositionAtuMcoDgf.Valid(), "1", PositionAtuMcoDgf.Indication(), indication);
            var controls = new MsAtuMcoDgf.Controls.Controles(cache)
            {
                Data = new FichCompAtuMcoDgfPub { DateEntree = In, DateSortie = Out, Data = (AtuMcoDgf)TypeDescriptor.GetConverter(typeof(AtuMcoDgf)).ConvertFrom(raw) },
                Rawdata = new FichCompAtuMcoDgfRaw { RawData = raw }
            };
            var s = controls.Run().Result;
            Assert.Equal(ok, s.IsItOK);
            Assert.Equal(errors, string.Join(",", Codes(s)));
            Assert.Equal(ok ? new string(' ', 8) + "000000" + "3400912345678" + "0000000200" + "0000012345" + dateAdmin.Substring(2) + (DateTime.ParseExact(dateAdmin, "ddMMyyyy", null) - In).Days.ToString("0000") + "1" + indication + new string(' ', 18) : raw, s.Data.Single());
        }

        // MED (OQN): the converter zero-pads quantity and price to their ten columns, and a record so read passes.
        [Fact]
        public void Med_oqn_check_takes_the_padded_quantity_and_price()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put("1234567", new MsMedMcoOqn.Domaine.RefMedMcoOqn { Ucd13 = "3400912345678", DateDebut = In, DateFin = Out, listIndications = new List<MsMedMcoOqn.Domaine.IndicationUcd> { new MsMedMcoOqn.Domaine.IndicationUcd { Indication = "I000001", DateDebut = In, DateFin = Out } } }, "RefMed");
            var raw = Build(SharedMedMcoOqn.Utils.Longueur.RECORD_LENGTH, PosMed.DateAdmin(), "20230315", PosMed.CodeUcd(), "1234567", PosMed.QteAdmin(), "       200", PosMed.Prix(), "     12.50", PosMed.Valid(), "1", PosMed.Indication(), "I000001");
            var s = new MsMedMcoOqn.Controls.Controles(cache)
            {
                Data = new SharedMedMcoOqn.Messages.FichCompMedMcoOqnPub { DateEntree = In, DateSortie = Out, Data = (SharedMedMcoOqn.Domaine.DrugAdministration)TypeDescriptor.GetConverter(typeof(SharedMedMcoOqn.Domaine.DrugAdministration)).ConvertFrom(raw) },
                Rawdata = new SharedMedMcoOqn.Messages.FichCompMedMcoOqnRaw { RawData = raw }
            }.Run().Result;
            Assert.Equal("", string.Join(",", Codes(s)));
            Assert.Equal(new string(' ', 8) + "00    " + "3400912345678" + "0000000200" + "0000012.50" + "032023" + "0005" + "1" + "    " + "I000001" + new string(' ', 18), s.Data.Single());
        }

        // PORG (MCO): the sampling date is read from its eight columns of the line.
        [Fact]
        public void Porg_check_reads_the_sampling_date_of_the_line()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put("ABC", new MsPorgMcoDgf.Domaine.RefPorgMcoDgf { Code = "ABC", listTarifs = new List<MsPorgMcoDgf.Domaine.TarifsPorg> { new MsPorgMcoDgf.Domaine.TarifsPorg { DateDebut = In, DateFin = Out } } }, MsPorgMcoDgf.Domaine.RefPorgMcoDgf.RegionName);
            var raw = Build(SharedPorgMcoDgf.Utils.Longueur.RECORD_LENGTH, PosPorg.DateReal(), "15032023", PosPorg.CodePo(), "ABC", PosPorg.Nombre(), "1");
            var s = new MsPorgMcoDgf.Controls.Controles(cache)
            {
                Data = new SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfPub { DateEntree = In, DateSortie = Out, EstDecede = true, Data = (SharedPorgMcoDgf.Domaine.PorgMcoDgf)TypeDescriptor.GetConverter(typeof(SharedPorgMcoDgf.Domaine.PorgMcoDgf)).ConvertFrom(raw) },
                Rawdata = new SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfRaw { RawData = raw }
            }.Run().Result;
            Assert.Equal("", string.Join(",", Codes(s)));
            Assert.Equal("ABC0320230005", s.Data.Single());
        }

        [Theory]
        [InlineData("M", "11", true, "")]
        [InlineData("X", "3", false, "MICAFFIPCODPRO_CODE")]
        [InlineData("M", "12", false, "MICAFFIPCODPRO_QUANTITE_SEJOUR")]
        [InlineData("M", "1A", false, "MICAFFIPCODPRO_QUANTITE")]
        public void Dip_check_through_loader(string code, string quantite, bool ok, string errors)
        {
            var raw = Build(SharedDipMcoDgf.Utils.Longueur.RECORD_LENGTH, PosDip.Code(), code, PosDip.NbSup(), quantite.PadLeft(10));
            var s = new DipMcoRegistry.DipMcoCacheLoader(new BaseCacheManager<object>())
                .SubmitDipMcoAsync(new FichCompDipMcoDgfRaw { DateEntree = In, DateSortie = Out, RawData = raw }).Result;
            Assert.Equal(ok, s.IsItOK);
            Assert.Equal(errors, string.Join(",", Codes(s)));
            Assert.Equal(ok ? "M" + quantite : raw, s.Data.Single());
        }
    }

    [Collection("WorkDir")]
    public class DmiLoaderTests : WorkDirTest
    {
        [Fact]
        public void Dmi_loader_fills_the_reference_and_the_check_uses_it()
        {
            Assert.ThrowsAny<Exception>(() => new DmiMcoRegistry.DmiMcoCacheLoader(new BaseCacheManager<object>()));
            WriteFile("Referentiels/Liste_Molecules_FD.json", "[{\"Code\":\"1234567\",\"DateDebut\":\"2023-01-01\",\"DateFin\":\"2023-03-12\"}]");
            var loader = new DmiMcoRegistry.DmiMcoCacheLoader(new BaseCacheManager<object>());
            VerifStatus Check(string datePose, string code, string qte) => loader.SubmitDmiMcoAsync(new FichCompDmiMcoDgfRaw
            {
                DateEntree = new DateTime(2023, 3, 10), DateSortie = new DateTime(2023, 3, 20),
                RawData = Build(SharedDmiMcoDgf.Utils.Longueur.RECORD_LENGTH, PosDmi.DatePose(), datePose, PosDmi.Code(), code, PosDmi.NbPose(), qte, PosDmi.MntPaye(), "150")
            }).Result;

            var good = Check("11032023", "1234567", "2");
            Assert.True(good.IsItOK);
            Assert.Equal("  1234567" + "2" + "150" + "032023" + "0001", good.Data.Single());
            Assert.Equal(new[] { "MICAFFMCODPRO_CODE_INCONNU" }, Check("11032023", "7654321", "2").Errors.Select(e => e.Code));
            Assert.Equal(new[] { "MICAFFMCODPRO_DATEPOSE_REF" }, Check("15032023", "1234567", "2").Errors.Select(e => e.Code));
            Assert.Equal(new[] { "MICAFFMCODPRO_DATEPOSE_SEJOUR" }, Check("09032023", "1234567", "2").Errors.Select(e => e.Code));
            Assert.Equal(new[] { "MICAFFMCODPRO_DATEPOSE", "MICAFFMCODPRO_QUANTITE" }, Check("99999999", "1234567", "x").Errors.Select(e => e.Code));
        }
    }
}
