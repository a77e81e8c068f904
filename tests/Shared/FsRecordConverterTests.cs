using System;
using System.ComponentModel;
using SharedFsLac.Domaine;
using SharedFsRihnd.Domaine;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Shared
{
    public class FsRecordConverterTests
    {
        [Theory]
        [InlineData(" 12    ", "0000012")]
        [InlineData("       ", "0000000")]
        [InlineData("1 2", "00001 2")]
        public void Lac_QuantitiesArePaddedToSevenDigits(string qte, string expected)
        {
            var lac = (LacMcoDgf)TypeDescriptor.GetConverter(typeof(LacMcoDgf))
                .ConvertFrom(Build(83, 0, "750000001", 9, "750000002", 18, "XXX", 21, "2024", 25, "03", 27, qte, 76, "5"));
            Assert.Equal("750000001", lac.FinessEpmsi);
            Assert.Equal("750000002", lac.FinessGeo);
            Assert.Equal("2024", lac.Annee);
            Assert.Equal("03", lac.Periode);
            Assert.Equal(expected, lac.QteLaitDonPersonalise);
            Assert.Equal("0000005", lac.QteLaitLyoConso);
            Assert.Throws<ArgumentOutOfRangeException>(() => TypeDescriptor.GetConverter(typeof(LacMcoDgf)).ConvertFrom(Build(82)));
        }

        [Theory]
        [InlineData(" 42", "0000000042")]
        [InlineData("", "0000000000")]
        public void Rihnd_CodesUpperCasedAndCountsPadded(string nombre, string expected)
        {
            var conv = TypeDescriptor.GetConverter(typeof(McoFundingRecord));
            var r = (McoFundingRecord)conv.ConvertFrom(Build(51, 0, "750000001", 12, "2024", 16, "12", 18, "75abc0001", 27, "ab1c", 31, nombre, 41, "   1500.50"));
            Assert.Equal("2024", r.Annee);
            Assert.Equal("12", r.Periode);
            Assert.Equal("75ABC0001", r.FinessProd);
            Assert.Equal("AB1C", r.Code);
            Assert.Equal(expected, r.Nombre);
            Assert.Equal("0001500.50", r.Montant);
            Assert.Throws<ArgumentOutOfRangeException>(() => conv.ConvertFrom(Build(50)));
        }
    }
}
