using System;
using System.Collections.Generic;
using System.ComponentModel;
using SharedAce.Domaine;
using SharedAce.Messages;
using SharedAce.Utils;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Shared
{
    public class RsfAceConverterTests
    {
        static T Conv<T>(string line) => (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(line);

        [Theory]
        [InlineData(LongueurRsfAceA.LG_ENREG_2021, "", "", "")]
        [InlineData(LongueurRsfAceA.LG_ENREG_2022, "123456789012345", "1", "FACT00042")]
        public void RsfAceA_LayoutChosenByLength(int len, string ins, string art51, string numFact)
        {
            var parts = new List<object> { PositionRsfAceA.TypeEnreg(len), "A", PositionRsfAceA.FinessPmsi(len), "750000001",
                PositionRsfAceA.DateEntree(len), "20220105", PositionRsfAceA.Ipp(len), "  ipp42" };
            if (ins != "") parts.AddRange(new object[] { PositionRsfAceA.Ins(len), ins, PositionRsfAceA.Art51(len), art51, PositionRsfAceA.NumFacture(len), numFact });
            var a = Conv<RsfAceA>(Build(len, parts.ToArray()));
            Assert.Equal("A", a.TypeEnrgt);
            Assert.Equal("750000001", a.FinessPmsi);
            Assert.Equal("20220105", a.DateEntree);
            Assert.Equal("ipp42".PadRight(LongueurRsfAceA.LG_IPP), a.IPP);
            Assert.Equal(ins, a.INS);
            Assert.Equal(art51, a.Art51);
            Assert.Equal(numFact, a.NumFacture);
        }

        // Amounts are trimmed and zero-padded, not checked: a non-digit stays in the field.
        [Theory]
        [InlineData("12 ", "   50", "012", "000050")]
        [InlineData("   ", "      ", "000", "000000")]
        [InlineData("1x ", " 2,5", "01x", "0002,5")]
        public void RsfAceC_NumericFieldsArePaddedNotValidated(string qte, string coeff, string expQte, string expCoeff)
        {
            int len = LongueurRsfAceC.LG_ENREG_2022;
            var c = Conv<RsfAceC>(Build(len, PositionRsfAceC.TypeEnreg(len), "C", PositionRsfAceC.Quantite(len), qte,
                PositionRsfAceC.Coeff(len), coeff, PositionRsfAceC.NumFacture(len), "000000007"));
            Assert.Equal(expQte, c.Qte);
            Assert.Equal(expCoeff, c.Coeff);
            Assert.Equal("00000000", c.MntBaseRemb);
            Assert.Equal("000000007", c.NumFacture);
            Assert.Equal(string.Empty, Conv<RsfAceC>(Build(LongueurRsfAceC.LG_ENREG_2021, 0, "C")).NumFacture);
        }

        [Fact]
        public void RsfAceB_KeepsRawFieldsUnlikeC()
        {
            int len = LongueurRsfAceB.LG_ENREG_2021;
            var b = Conv<RsfAceB>(Build(len, PositionRsfAceB.TypeEnreg(len), "B", PositionRsfAceB.Quantite(len), " 1 "));
            Assert.Equal(" 1 ", b.Qte);
            Assert.Equal(new string(' ', 8), b.MntBaseRemb);
            Assert.Equal(string.Empty, b.NumFacture);
        }

        [Theory]
        [InlineData("000ABC  ", "ABC")]
        [InlineData("00000000", "")]
        [InlineData("  12 0  ", "12 0")]
        public void RsfAceL_ActCodesLoseLeadingZeros(string code, string expected)
        {
            int len = LongueurRsfAceL.LG_ENREG_2022;
            var l = Conv<RsfAceL>(Build(len, PositionRsfAceL.TypeEnreg(len), "L", PositionRsfAceL.QuantiteActe1(len), " 3",
                PositionRsfAceL.CodeActe1(len), code, PositionRsfAceL.NumFacture(len), "FACT00001"));
            Assert.Equal(expected, l.CodeActe1);
            Assert.Equal("03", l.Qte1);
            Assert.Equal(new string(' ', 8), l.DateActe1);
            Assert.Equal("00000000", l.DateActe2);
            Assert.Equal("FACT00001", l.NumFacture);
        }

        [Theory]
        [InlineData(LongueurRsfAceM.LG_ENREG_2021, "")]
        [InlineData(LongueurRsfAceM.LG_ENREG_2022, "FACT00009")]
        public void RsfAceM_CcamUpperCasedAndTeethZeroPadded(int len, string numFact)
        {
            var parts = new List<object> { PositionRsfAceM.TypeEnreg(len), "M", PositionRsfAceM.CodeCCAM(len), "abc 1",
                PositionRsfAceM.Dent1(len), " 7" };
            if (numFact != "") parts.AddRange(new object[] { PositionRsfAceM.NumFacture(len), numFact });
            var m = Conv<RsfAceM>(Build(len, parts.ToArray()));
            Assert.Equal("ABC 1".PadRight(LongueurRsfAceM.LG_CODECCAM), m.CodeCCAM);
            Assert.Equal("07", m.Dent1);
            Assert.Equal("00", m.Dent16);
            Assert.Equal(numFact, m.NumFacture);
        }

        // A line one character short of its layout, or of a length between the two layouts, fails on Substring.
        [Theory]
        [InlineData(typeof(RsfAceA), LongueurRsfAceA.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfAceA), LongueurRsfAceA.LG_ENREG_2022 - 10)]
        [InlineData(typeof(RsfAceB), LongueurRsfAceB.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfAceC), LongueurRsfAceC.LG_ENREG_2022 - 1)]
        [InlineData(typeof(RsfAceH), LongueurRsfAceH.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfAceL), LongueurRsfAceL.LG_ENREG_2021 + 1)]
        [InlineData(typeof(RsfAceM), LongueurRsfAceM.LG_ENREG_2021 - 1)]
        [InlineData(typeof(RsfAceP), LongueurRsfAceP.LG_ENREG_2022 - 1)]
        public void TooShortLine_Throws(Type type, int len)
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => TypeDescriptor.GetConverter(type).ConvertFrom(Build(len)));
        }

        [Fact]
        public void RsfAceFile_DispatchesByFirstLetterAndDropsUnknown()
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceMcoPub));
            var lines = new List<string> {
                Build(LongueurRsfAceH.LG_ENREG_2021, 0, "H", PositionRsfAceH.Quantite(0), "  2"),
                Build(LongueurRsfAceP.LG_ENREG_2021, 0, "P", PositionRsfAceP.CodeLPP(0), " 1234567 "),
                "Z unknown record", Build(LongueurRsfAceC.LG_ENREG_2021, 0, "c"),
                Build(LongueurRsfAceC.LG_ENREG_2021, 0, "C") };
            var recs = (List<IRsfAce>)conv.ConvertFrom(lines);
            Assert.Equal(new[] { typeof(RsfAceH), typeof(RsfAceP), typeof(RsfAceC) }, recs.ConvertAll(r => r.GetType()).ToArray());
            Assert.Equal("002", ((RsfAceH)recs[0]).Qte);
            Assert.Equal("1234567", ((RsfAceP)recs[1]).CodeLPP);
            Assert.Equal(string.Empty, ((RsfAceP)recs[1]).NumFacture);
            Assert.Empty((List<IRsfAce>)conv.ConvertFrom(new List<string>()));
            Assert.Throws<ArgumentOutOfRangeException>(() => conv.ConvertFrom(new List<string> { "" }));
            Assert.Throws<NotSupportedException>(() => conv.ConvertFrom("A"));
        }
    }
}
