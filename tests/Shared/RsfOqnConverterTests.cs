using System;
using System.Collections.Generic;
using System.ComponentModel;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Messages;
using SharedRsfMcoOqn.Utils;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Shared
{
    public class RsfOqnConverterTests
    {
        static T Conv<T>(string line) => (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(line);

        [Theory]
        [InlineData(LongueurRsfA.LG_ENREG_2021, "", "               ", "")]
        [InlineData(LongueurRsfA.LG_ENREG_2022, "123456789012345", "123456789012345", "1")]
        public void RsfA_LayoutChosenByLength(int len, string ins, string expIns, string art51)
        {
            var parts = new List<object> { PositionRsfA.TypeEnreg(len), "A", PositionRsfA.NumRss(len), " rss-01",
                PositionRsfA.TotBaseRemb(len), "  1250", PositionRsfA.Ipp(len), "ipp7" };
            if (ins != "") parts.AddRange(new object[] { PositionRsfA.Ins(len), ins, PositionRsfA.Art51(len), art51 });
            var a = Conv<RsfA>(Build(len, parts.ToArray()));
            Assert.Equal("RSS-01".PadRight(LongueurRsfA.LG_NUMRSS), a.NumRss);
            Assert.Equal("00001250", a.TotBaseRemb);
            Assert.Equal("00000000", a.TotRembAMO);
            Assert.Equal("IPP7".PadRight(LongueurRsfA.LG_IPP), a.IPP);
            Assert.Equal(new string(' ', LongueurRsfA.LG_CODEPOSTAL), a.CodePostal);
            Assert.Equal(expIns, a.INS);
            Assert.Equal(art51, a.Art51);
        }

        // Numeric fields are trimmed and zero-padded to their own width; a non-digit is kept, not reported.
        [Theory]
        [InlineData(" 3", "  125", "03", "0000125")]
        [InlineData("  ", "", "00", "0000000")]
        [InlineData("x ", "12.50", "0x", "0012.50")]
        public void RsfC_NumericFieldsArePaddedNotValidated(string qte, string prix, string expQte, string expPrix)
        {
            int len = LongueurRsfC.LG_ENREG_2022;
            var c = Conv<RsfC>(Build(len, PositionRsfC.TypeEnreg(len), "C", PositionRsfC.Quantite(len), qte,
                PositionRsfC.PrixUnit(len), prix, PositionRsfC.CodeActe(len), "c 1  "));
            Assert.Equal(expQte, c.Qte);
            Assert.Equal(expPrix, c.PrixUnit);
            Assert.Equal("000000", c.MntRembAMC);
            Assert.Equal("c 1  ", c.CodeActe);
        }

        [Theory]
        [InlineData(typeof(RsfA), LongueurRsfA.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfA), LongueurRsfA.LG_ENREG_2022 - 1)]
        [InlineData(typeof(RsfI), LongueurRsfI.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfM), LongueurRsfM.LG_ENREG_2021 - 1)]
        public void TooShortLine_Throws(Type type, int len)
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => TypeDescriptor.GetConverter(type).ConvertFrom(Build(len)));
        }

        [Fact]
        public void RsfFile_DispatchesByFirstLetterAndDropsUnknown()
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfOqnMcoPub));
            int li = LongueurRsfI.LG_ENREG_2021, lm = LongueurRsfM.LG_ENREG_2021;
            var lines = new List<string> {
                Build(li, 0, "I", PositionRsfI.DateDebutSej(li), "20230101", PositionRsfI.EtabTrabsfert(li), "ETAB"),
                "Q not a record", Build(lm, 0, "m"),
                Build(lm, 0, "M", PositionRsfM.CodeCCAM(lm), "abcd001", PositionRsfM.Dent3(lm), "5 ") };
            var recs = (List<IRsf>)conv.ConvertFrom(lines);
            Assert.Equal(new[] { typeof(RsfI), typeof(RsfM) }, recs.ConvertAll(r => r.GetType()).ToArray());
            var i = (RsfI)recs[0];
            Assert.Equal("20230101", i.DateDebSej);
            Assert.Equal("ETAB".PadRight(LongueurRsfI.LG_ETABTRANSFERT), i.EtabTransfert);
            var m = (RsfM)recs[1];
            Assert.Equal("abcd001".PadRight(LongueurRsfM.LG_CODECCAM), m.CodeCCAM);
            Assert.Equal("05", m.Dent3);
            Assert.Equal("00", m.Dent1);
            Assert.Throws<ArgumentOutOfRangeException>(() => conv.ConvertFrom(new List<string> { "" }));
            int shortC = PositionRsfC.NatureOpeNoemieRet(0) + LongueurRsfC.LG_NATOPENOEMIERET - 1;
            Assert.Throws<ArgumentOutOfRangeException>(() => conv.ConvertFrom(new List<string> { lines[0], Build(shortC, 0, "C") }));
            Assert.Throws<NotSupportedException>(() => conv.ConvertFrom("A"));
        }
    }
}
