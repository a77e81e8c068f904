// Stand-in written for the build: the CNAMTS "ANO1" library (Pseudo.Legacy, an outside DLL not in the sources),
// written from its callers: Init(key) then GetAno1(NIR, birth date, sex) gives a 17-character anonymous id,
// or 17 'X' when the NIR or the birth date is incorrect. Here: HMAC-SHA256 keyed by the Init key.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Pseudo.Legacy
{
    public static class Anonym1
    {
        private static byte[] key;

        public static void Init(string signKey) => key = Encoding.UTF8.GetBytes(signKey);

        public static string GetAno1(string numSecu, string dateNaiss, string sexe)
        {
            if (key == null) throw new InvalidOperationException("Anonym1.Init doit être appelé avant GetAno1.");
            DateTime ddn;
            if (numSecu == null || !Regex.IsMatch(numSecu.ToUpper(), "^[0-9]{5}(2A|2B|[0-9]{2})[0-9]{6}$")
                || !DateTime.TryParseExact(dateNaiss, new[] { "yyyyMMdd", "yyyy-MM-dd", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out ddn))
                return new string('X', 17);
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                byte[] h = hmac.ComputeHash(Encoding.ASCII.GetBytes(numSecu.ToUpper() + ddn.ToString("yyyyMMdd") + sexe));
                return string.Concat(h.Select(b => b.ToString("X2"))).Substring(0, 17);
            }
        }
    }
}
