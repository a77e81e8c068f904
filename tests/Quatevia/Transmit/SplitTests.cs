using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MsTransmit.Transmit;
using Xunit;

namespace Quatevia.Tests.Transmit
{
    public class SplitTests : IDisposable
    {
        private readonly string dir = TempWork.NewDir();

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Builds an ePOP archive: Donnees.dat, Integrite.xml, Description.xml, Description.xsd.</summary>
        private string MakeArchive(byte[] data)
        {
            var src = Path.Combine(dir, "src"); Directory.CreateDirectory(src);
            File.WriteAllBytes(Path.Combine(src, "Donnees.dat"), data);
            ControlIntegrite.GenereManifeste(Path.Combine(src, "Donnees.dat"), Path.Combine(src, "Integrite.xml"));
            var desc = new ePOPArchive { RepertoireTemporaire = src, Finess = "750000001", Annee = "2024", Periode = "3", ArchiveID = "U1" };
            desc.genereDesc(Path.Combine(src, "Description.xml"), Path.Combine(src, "Description.xsd"));
            var zip = Path.Combine(dir, "panier.zip");
            ZipFile.CreateFromDirectory(src, zip, CompressionLevel.NoCompression, false);
            return zip;
        }

        private ePOPArchive Work()
        {
            var w = Path.Combine(dir, "work" + Guid.NewGuid().ToString("N")); Directory.CreateDirectory(w);
            return new ePOPArchive { RepertoireTemporaire = w };
        }

        [Fact]
        public void LargeArchive_IsSplitIntoCheckedParts()
        {
            var data = new byte[5242880 + 1000];
            new Random(7).NextBytes(data);
            var out0 = Path.Combine(dir, "export");

            Assert.True(Work().genereFichierePMSI(MakeArchive(data), out0, false, dir));

            Assert.False(Directory.Exists(Path.Combine(dir, "EnvoiTemporaire")));
            var joined = new MemoryStream();
            for (int i = 0; i < 2; i++)
            {
                var x = Path.Combine(dir, "x" + i);
                ZipFile.ExtractToDirectory(out0 + "." + i + ".zip", x);
                var part = (i + 1) + ".part";
                Assert.Equal(new[] { part, "Description.xml", "Description.xsd", "Integrite.xml" }, Directory.GetFiles(x).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                Assert.True(ControlIntegrite.VerifieIntegrite(Path.Combine(x, part), Path.Combine(x, "Integrite.xml")));
                Assert.True(ControlIntegrite.VerifieIntegrite(Path.Combine(x, "Description.xml"), Path.Combine(x, "Description.xsd")));
                var bytes = File.ReadAllBytes(Path.Combine(x, part));
                joined.Write(bytes, 0, bytes.Length);

                var read = Work();
                Assert.True(read.recupereInfosArchive(out0 + "." + i + ".zip"));
                Assert.Equal(new[] { "2", i.ToString(), part, "750000001", "U1" }, new[] { read.NbPartiesArchive, read.NumeroArchive, read.DatafileName, read.Finess, read.ArchiveID });
            }
            Assert.False(File.Exists(out0 + ".2.zip"));
            Assert.Equal(5242880, new FileInfo(Path.Combine(dir, "x0", "1.part")).Length);
            Assert.Equal(data, joined.ToArray());
        }

        [Fact]
        public void SmallArchive_StaysOnePiece()
        {
            var out0 = Path.Combine(dir, "export");

            Assert.True(Work().genereFichierePMSI(MakeArchive(new byte[] { 1, 2, 3 }), out0, false, dir));

            var read = Work();
            Assert.True(read.recupereInfosArchive(out0 + ".zip"));
            Assert.Equal(new[] { "1", "0", "750000001" }, new[] { read.NbPartiesArchive, read.NumeroArchive, read.Finess });
            Assert.False(File.Exists(out0 + ".0.zip"));
        }
    }
}
