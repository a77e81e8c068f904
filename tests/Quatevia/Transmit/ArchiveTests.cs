using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Common.Domaine;
using CreateArchive.Archiver;
using Xunit;

namespace Quatevia.Tests.Transmit
{
    public class ArchiveTests : System.IDisposable
    {
        private readonly string dir = TempWork.NewDir();

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void ConstruitArchive_PacksFilesWithManifestsThatMatchTheirContent()
        {
            var a = Path.Combine(dir, "a.txt"); File.WriteAllText(a, "alpha");
            var b = Path.Combine(dir, "b.txt"); File.WriteAllText(b, "beta");
            var info = new ArchiveInfos
            {
                ListeFichiers = new List<string> { a, b }, Finess = "750000001", Annee = "2024", Periode = "3",
                TypeArchive = "RSA", ArchiveFileName = Path.Combine(dir, "out.zip"), DruidesTransmissionId = "T42", OnlyHvi = 1
            };

            Assert.True(new CreationArchive(info).ConstruitArchive());

            // ArchiveID defaults to the version of the listed files
            Assert.Equal(ControlIntegrite.CalculVersion(new List<string> { a, b }), info.ArchiveID);
            var x = Path.Combine(dir, "x"); ZipFile.ExtractToDirectory(info.ArchiveFileName, x);
            Assert.Equal(new[] { "inArchive.zip", "inDataDesc.xml", "manifeste.bin", "manifesteDesc.bin" }, Directory.GetFiles(x).Select(Path.GetFileName).OrderBy(n => n));
            var signature = ControlIntegrite.CalculSha256HashFile(Path.Combine(x, "inArchive.zip"));
            Assert.Equal(signature, info.DruidesBasketSignature);
            Assert.Equal(signature + "\r\n", File.ReadAllText(Path.Combine(x, "manifeste.bin")));
            Assert.Equal(ControlIntegrite.CalculSha256HashFile(Path.Combine(x, "inDataDesc.xml")) + "\r\n", File.ReadAllText(Path.Combine(x, "manifesteDesc.bin")));

            var desc = new XmlDocument(); desc.Load(Path.Combine(x, "inDataDesc.xml"));
            Assert.Equal("750000001", desc.SelectSingleNode("/ArchiveInfo/Finess").InnerText);
            Assert.Equal(signature, desc.SelectSingleNode("/ArchiveInfo/DruidesBasketSignature").InnerText);
            Assert.Equal("1", desc.SelectSingleNode("/ArchiveInfo/OnlyHvi").InnerText);

            using (var outer = ZipFile.OpenRead(Path.Combine(x, "inArchive.zip")))
            using (var inner = new ZipArchive(outer.GetEntry("inData.zip").Open()))
                Assert.Equal(new[] { "a.txt", "b.txt" }, inner.Entries.Select(e => e.FullName).OrderBy(n => n));
        }

        [Fact]
        public void IntegrityHashes_DependOnContentAndOrder()
        {
            var a = Path.Combine(dir, "a"); File.WriteAllText(a, "alpha");
            var b = Path.Combine(dir, "b"); File.WriteAllText(b, "beta");
            var ab = Path.Combine(dir, "ab"); File.WriteAllText(ab, "alphabeta");

            Assert.Equal(ControlIntegrite.CalculSha256HashFile(ab), ControlIntegrite.CalculHashFiles(new[] { a, b }));
            Assert.NotEqual(ControlIntegrite.CalculHashFiles(new[] { a, b }), ControlIntegrite.CalculHashFiles(new[] { b, a }));
            Assert.Equal(string.Empty, ControlIntegrite.CalculHashFiles(new string[0]));
            Assert.NotEqual(ControlIntegrite.CalculVersion(new List<string> { a, b }), ControlIntegrite.CalculVersion(new List<string> { b, a }));
            // MD5 form: 10 bits per byte, two base-32 characters each
            Assert.Equal("7V", ControlIntegrite.BinToBase32(ControlIntegrite.IntToBin(255, 10)));
            Assert.Equal(32, ControlIntegrite.CalculHashFile(a).Length);
        }

        [Fact]
        public void EpopSigning_IsTheVersionOfTheListedFiles()
        {
            Assert.Equal(MsTransmit.Transmit.ControlIntegrite.CalculVersion(new string[0]), MsTransmit.Transmit.Basket.CalculateEpopSigning());
        }

        [Fact]
        public void IntegrityHash_ReadsAFileThatAnotherReaderHoldsOpen()
        {
            var a = Path.Combine(dir, "a"); File.WriteAllText(a, "alpha");
            var expected = ControlIntegrite.CalculSha256HashFile(a);
            using (new FileStream(a, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(expected, ControlIntegrite.CalculHashFiles(new[] { a }));
        }
    }
}
