using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CacheManager.Core;
using MsRsfMcoOqn.Controls;
using MsRsfMcoOqn.Domaine;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Messages;
using SharedRsfMcoOqn.Utils;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.RsfRss
{
    public class RsfOqnControlesTests
    {
        private const string Finess = "750712184";
        // Activity value a FINESS entry must carry for MCO (the project's hidden string 442, read through its own table).
        private static readonly string McoAce = Process2.ControlerFixture.Hidden(442);

        // The references as RsfOqnCtl loads them: FINESS by FinessPmsi in "Finess", NABM acts by code in "Nabm".
        private static Controles NewControles()
        {
            var cache = new BaseCacheManager<object>();
            cache.Put(Finess, new FinessRef { FinessPmsi = Finess, listFinessInfos = new List<FinessInfos> {
                new FinessInfos { McoAce = McoAce, Annee = "2024" } } }, "Finess");
            cache.Put("1104", new RefNabm { Nabm = "1104" }, "Nabm");
            return new Controles(cache, null);
        }

        private static List<string> Codes(string annee, params IRsf[] records)
        {
            var ctl = NewControles();
            ctl.Rawdata = new RsfRaw { Id = "1", Annee = annee, RawData = new List<string>() };
            ctl.Data = new RsfOqnMcoPub { Id = "1", Data = records.ToList() };
            VerifStatus st = ctl.Run().GetAwaiter().GetResult();
            return st.Errors.Select(e => e.Code).ToList();
        }

        private static T Conv<T>(string line) => (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(line);

        // Each field check: a conforming value passes without error, a faulty one fails with the code it is given.
        [Theory]
        [InlineData("FinessFormat", Finess, "75071218A")]
        [InlineData("NumRss", "AB12", "AB-12")]
        [InlineData("NumFacture", "FACT000001", "          ")]
        [InlineData("JustifExoTM", "0A", "1A")]
        [InlineData("DateDebutSejour", "20240229", "20230229")]
        [InlineData("DateFinSejour", "02/29/2024", "20240229")]
        [InlineData("Quantite2", "100", "099")]
        [InlineData("PrixUnit", "12.50", "012.50")]
        [InlineData("MntRembNoemieRet", "-00001250.00", "00001250.00")]
        [InlineData("MntRembAMC834", "12.50", "125")]
        public void FieldCheck_PassesGoodValue_ReportsItsCodeOnBadValue(string check, string good, string bad)
        {
            var ctl = NewControles();
            Func<string, List<Error>, bool> run = (v, l) =>
                check == "FinessFormat" ? ctl.ControleRsfOqnFormatFinessPmsi(v, "B", "E1", l)
                : check == "NumRss" ? ctl.ControleRsfOqnNumRss(v, "B", "E1", l)
                : check == "NumFacture" ? ctl.ControleRsfOqnNumFacture(v, "B", "E1", l)
                : check == "JustifExoTM" ? ctl.ControleRsfOqnJustifExoTM(v, "B", "E1", l)
                : check == "DateDebutSejour" ? ctl.ControleRsfOqnDateDebutSejour(v, "B", "E1", l)
                : check == "DateFinSejour" ? ctl.ControleRsfOqnDateFinSejour(v, "B", "E1", l)
                : check == "Quantite2" ? ctl.ControleRsfOqnQuantite(v, "B", "E1", 2, l)
                : check == "PrixUnit" ? ctl.ControleRsfOqnPrixUnit(v, "B", "E1", l)
                : check == "MntRembAMC834" ? ctl.ControleRsfOqnMntRembAMC(v, "834", "E1", l)
                : ctl.ControleRsfOqnMntRembNoemieRet(v, "B", "E1", l);
            var errors = new List<Error>();
            Assert.True(run(good, errors));
            Assert.Empty(errors);
            Assert.False(run(bad, errors));
            Assert.Equal("E1", Assert.Single(errors).Code);
        }

        // RSF L (NABM acts): FINESS looked up for the file's year, act codes looked up in the NABM reference.
        [Theory]
        [InlineData("2024", "00001104", "20240110", "")]
        [InlineData("2023", "00001104", "20240110", "FinessPmsi")]
        [InlineData("2024", "00009999", "20240110", "964")]
        [InlineData("2024", "        ", "20240110", "964")]
        [InlineData("2024", "00001104", "20241301", "120")]
        public void RsfL_ChecksFinessAndNabmReferences(string annee, string code1, string date1, string expected)
        {
            int len = LongueurRsfL.LG_ENREG_2024;
            var l = Conv<RsfL>(Build(len, PositionRsfL.TypeEnreg(len), "L", PositionRsfL.FinessPmsi(len), Finess,
                PositionRsfL.DateActe1(len), date1, PositionRsfL.QuantiteActe1(len), " 1", PositionRsfL.CodeActe1(len), code1,
                PositionRsfL.CodeActe2(len), "00001104"));
            var codes = Codes(annee, l);
            foreach (var c in new[] { "FinessPmsi", "964", "120", "966", "963", "976" })
                Assert.Equal(c == expected, codes.Contains(c));
        }

        // A record that fails a check fails the file: an RSF L with an unknown act code.
        [Fact]
        public void RsfL_FailedCheck_FailsTheFile()
        {
            int len = LongueurRsfL.LG_ENREG_2024;
            var ctl = NewControles();
            ctl.Rawdata = new RsfRaw { Id = "1", Annee = "2024", RawData = new List<string>() };
            ctl.Data = new RsfOqnMcoPub { Id = "1", Data = new List<IRsf> { Conv<RsfL>(Build(len, PositionRsfL.TypeEnreg(len), "L",
                PositionRsfL.FinessPmsi(len), Finess, PositionRsfL.DateActe1(len), "20240110", PositionRsfL.QuantiteActe1(len), " 1",
                PositionRsfL.CodeActe1(len), "00009999")) } };
            Assert.False(ctl.Run().GetAwaiter().GetResult().IsItOK);
        }

        // RSF A (stay header): sex and birth date checks on a record cut from an A line.
        [Theory]
        [InlineData("1", "19850312", "")]
        [InlineData("3", "19850312", "11598")]
        [InlineData("2", "19850230", "13196")]
        [InlineData("2", "        ", "12920")]
        public void RsfA_SexAndBirthDate(string sexe, string dateNaiss, string expected)
        {
            int len = LongueurRsfA.LG_ENREG_2024;
            var a = Conv<RsfA>(Build(len, PositionRsfA.TypeEnreg(len), "A", PositionRsfA.FinessPmsi(len), Finess,
                PositionRsfA.Sexe(len), sexe, PositionRsfA.DateNaissance(len), dateNaiss));
            var codes = Codes("2024", a);
            foreach (var c in new[] { "11502", "11598", "13196", "12920" })
                Assert.Equal(c == expected, codes.Contains(c));
        }
    }
}
