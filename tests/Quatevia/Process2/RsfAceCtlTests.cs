using System;
using System.Collections.Generic;
using System.Linq;
using CacheManager.Core;
using Druides.Tests.Quatevia.Checks;
using Quatevia.Druides.MiWig.Services.ControlProg.RsfAceLamdaCtl;
using SharedAce.Utils;
using Xunit;
using static Druides.Tests.Ace.AceTestData;
using AceCtl = Quatevia.Druides.MiWig.Services.ControlProgRsfAceMco.RsfAceCtl.RsfAceCtl;

namespace Druides.Tests.Process2
{
    // The RsfAce and RsfAceLamda jobs check each record through their ControlProg controller, which loads
    // the reference files of the working folder into the cache regions the checks read.
    [Collection("WorkDir")]
    public class RsfAceCtlTests : WorkDirTest
    {
        const string Finess = "[{\"FinessPmsi\":\"750000001\",\"FinessInfos\":[{\"FinessGeo\":\"750000002\",\"McoAce\":\"442\",\"Annee\":\"2024\"}]}]";

        static void WriteRefs()
        {
            WriteFile("DATA/FINESS_2025.json", Finess);
            WriteFile("DATA/REF_DMI_MCO_2010.json", "[{\"Code\":\"1234567\",\"DateDebut\":\"2024-01-01\",\"DateFin\":\"2024-12-31\"}]");
            foreach (var f in new[] { "REF_MED_MCO_2025", "REF_ATU_MCO_2025", "REF_NABM_2024" }) WriteFile("DATA/" + f + ".json", "[]");
        }

        static string P(string field, string value) => Line(LongueurRsfAceP.LG_ENREG_2022, "P", PosP, With(ValidP(), field, value));

        [Fact]
        public void RsfAceCtl_checks_records_against_the_reference_files()
        {
            Assert.ThrowsAny<Exception>(() => new AceCtl(new BaseCacheManager<object>(), null));
            WriteRefs();
            var ctl = new AceCtl(new BaseCacheManager<object>(), null);
            string[] Codes(string field, string value) => ctl.VerifData(Raw("2024", P(field, value))).Result.Errors.Select(e => e.Code).ToArray();
            Assert.Empty(Codes(null, null).Intersect(new[] { "RSF0156", "RSF0157", "RSF0177" }));
            Assert.Contains("RSF0157", Codes("FinessPmsi", "750000009"));
            Assert.Contains("RSF0177", Codes("CodeLPP", "7654321"));
        }

        [Fact]
        public void RsfAceLamdaCtl_checks_records_against_the_reference_files()
        {
            WriteRefs();
            Assert.ThrowsAny<Exception>(() => new RsfAceLamdaCtl(new BaseCacheManager<object>(), null));
            Quatevia.Loaders.FichsupLoaderTests.WriteRef(@"Fichiers\FINESS.json", Finess);
            var ctl = new RsfAceLamdaCtl(new BaseCacheManager<object>(), null);
            string[] Codes(string field, string value) => ctl.VerifData(Raw("2024", P(field, value)), false).Result.Errors.Select(e => e.Code).ToArray();
            Assert.Empty(Codes(null, null).Intersect(new[] { "168", "169", "170", "171", "Coherence9" }));
            Assert.Contains("171", Codes("CodeLPP", "7654321"));
            Assert.Contains("Coherence9", Codes("DateDebSej", "20230315"));
        }
    }
}
