using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using NFOIN0.Entites;
using NFOIN0.Service;
using Quatevia.Magiclib;
using Quatevia.Magiclib.FORMATS;
using Xunit;

namespace Druides.Tests.Magiclib
{
    public class MagicAnonymisationTests
    {
        // Stands for the CNAM NFOIN0 service, whose FOIN secrets are not in the sources.
        private class FakeNfoin0 : INfoin0Service
        {
            public EncryptionContext Init() => null;
            public string Update(string nir) => Update(nir, null);
            public string Update(string nir, string domaine)
            {
                using (MD5 md5 = MD5.Create()) return "CNAM" + string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(nir)).Select(b => b.ToString("x2")));
            }
            public EncryptionContext Release() => null;
            public string CreationNNP0ouNP0SansFOIN(string id, string domaine) => null;
        }

        private const string Nir = "1850575123456", NirBenef = "2870675654321";
        private static string Key(string nir) => (97 - long.Parse(nir) % 97).ToString("00");

        private static Dictionary<string, string> Stay() => new Dictionary<string, string>
        {
            ["NIR"] = Nir, ["CLE_NIR"] = Key(Nir), ["CODE_GR"] = "ZZ", ["JOUR_NAISS"] = "12", ["MOIS_NAISS"] = "03",
            ["ANNEE_NAISS"] = "1985", ["SEXE_PATIENT"] = "1", ["NO_ADMIN_SEJ"] = "ADM000042", ["NO_FORMAT"] = "V014",
            ["FINESS_PMSI"] = "750712184", ["NIR_BENEF"] = NirBenef, ["CLE_NIR_BENEF"] = Key(NirBenef),
            ["DATE_ENTREE"] = "01022024", ["DATE_SORTIE"] = "05022024", ["NUM_IPP"] = "IPP123", ["INS"] = "", ["PAYS_ASSUR_SOCIAL"] = "56",
        };

        // A VID-HOSP V014 line laid out field by field from the structure the code maps it on.
        private static string Record(Dictionary<string, string> v, Type format = null)
        {
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo f in (format ?? typeof(FMT_VIDHOSP_V014)).GetFields())
            {
                int n = f.GetCustomAttribute<MarshalAsAttribute>().SizeConst;
                sb.Append((v.TryGetValue(f.Name, out string s) ? s : "").PadRight(n).Substring(0, n));
            }
            return sb.ToString();
        }

        private static string Anonymise(string line)
        {
            Pseudo.Legacy.Anonym1.Init(MagicConstants.PRIVATE_SIGN_KEY);
            Type t = typeof(Anonym);
            BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Static;
            t.GetField("nfoinoService", bf).SetValue(null, new FakeNfoin0());
            t.GetField("encryptionContext", bf).SetValue(null, new EncryptionContext("CSK", "TEMOIN", "pk", null, null));
            try
            {
                Magic magic = new Magic { VidHosp = line };
                magic.Process();
                return magic.AnoHosp;
            }
            finally
            {
                t.GetField("nfoinoService", bf).SetValue(null, null);
                t.GetField("encryptionContext", bf).SetValue(null, null);
            }
        }

        [Fact]
        public void V014_stay_is_anonymised_and_sealed()
        {
            string ano = Anonymise(Record(Stay()));
            Assert.Equal(ano, Anonymise(Record(Stay())));

            string body = ano.Substring(16);
            Assert.Equal(MagicSign.MagicSign_8(MagicConstants.ID_VER_MAGIC), ano.Substring(0, 8));
            Assert.Equal(MagicSign.MagicSign_8(body), ano.Substring(8, 8));
            Assert.StartsWith("014" + "0000", body); // format, then NIR, birth date, sex, admission number checks passed

            Assert.DoesNotContain(Nir, ano);
            Assert.DoesNotContain(NirBenef, ano);
            Assert.Contains(new FakeNfoin0().Update(Nir + "19850312" + "1"), ano); // CNAM pseudonym of NIR + yyyyMMdd + sex
            Assert.Contains(new string('X', 344), ano); // no reconstituted key outside GR codes HN/MC
            Assert.Contains(new string('X', 128), ano); // no INS to encrypt
            Assert.Contains(MagicSign.ComputeMd5Code("750712184" + "ADM000042".PadRight(20)), ano);

            foreach (string kept in new[] { "ADM000042".PadRight(20), "750712184", "12031985", "0102202405022024", "IPP123" })
                Assert.Contains(kept, body);

            Dictionary<string, string> other = Stay();
            other["NIR"] = "1850575123457"; other["CLE_NIR"] = Key("1850575123457");
            Assert.NotEqual(ano.Substring(ano.Length - 80), Anonymise(Record(other)).Substring(ano.Length - 80));
        }

        [Theory]
        [InlineData(null, '0')]
        [InlineData("00", '4')]      // key does not match
        [InlineData("0000000000000", '2')] // no NIR
        public void V014_nir_check(string nirOrKey, char flag)
        {
            Dictionary<string, string> v = Stay();
            if (nirOrKey?.Length == 2) v["CLE_NIR"] = nirOrKey;
            else if (nirOrKey != null) v["NIR"] = nirOrKey;
            Assert.Equal(flag, Anonymise(Record(v))[16 + 3]);
        }

        // The beneficiary NIR is checked for its format, Corsican departments included, before its key.
        [Theory]
        [InlineData("287062A543210", null, '0')]
        [InlineData(NirBenef, "00", '4')]      // key does not match
        public void V014_nir_benef_check(string nirBenef, string key, char flag)
        {
            Dictionary<string, string> v = Stay();
            v["NIR_BENEF"] = nirBenef;
            v["CLE_NIR_BENEF"] = key ?? Key(nirBenef.Replace("2A", "19"));
            Assert.Equal(flag, Anonymise(Record(v)).Substring(16)[102]);
        }

        // I00A: a real birth date is checked and found valid ('1'), not taken as absent ('2').
        [Fact]
        public void I00A_birth_date_is_checked()
        {
            var v = new Dictionary<string, string> { ["NIR"] = "0000000000000", ["JOUR_NAISS"] = "12", ["MOIS_NAISS"] = "03", ["ANNEE_NAISS"] = "1985",
                ["SEXE_PATIENT"] = "1", ["NO_FORMAT"] = "I00A", ["FINESS_PMSI"] = "750712184", ["NUM_IPP"] = "IPP123" };
            Assert.Equal('1', Anonymise(Record(v, typeof(FMT_VIDIPP_I00A)))[16 + 4]);
        }

        [Theory]
        [InlineData(52)]   // too short to hold a format
        [InlineData(300)]  // V014 shorter than its 389 characters
        [InlineData(-1)]   // format not supported
        public void Unsupported_lines_give_the_error_string(int length)
        {
            Dictionary<string, string> v = Stay();
            if (length < 0) v["NO_FORMAT"] = "V999";
            string line = Record(v);
            Assert.Equal(MagicConstants.NULL_SUPPORTED, Anonymise(length < 0 ? line : line.Substring(0, length)));
        }
    }
}
