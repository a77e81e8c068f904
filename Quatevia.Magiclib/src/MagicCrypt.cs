using Quatevia.Security.Cryptography;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Quatevia.Magiclib
{
    public static class MagicCrypt
    {
        static bool init = false;// Initialisez avec la valeur "false" par défaut 
        static readonly object keyLock = new object();
        
        #region Declaration RSA
        static RSACryptoServiceProvider selectedKey = null;
        static RSACryptoServiceProvider My8F6C65E5904B646BE094AEDBF4577470 = null;
        static RSACryptoServiceProvider MyB482290153DB41A08AC14072C78CFB7D = null;
        static RSACryptoServiceProvider MyD862040C36224929AFAC89724ADAB6B8 = null;
        static RSACryptoServiceProvider MyE8E267BFF0F947ACBD4A4B2B241C5A04 = null;
        static RSACryptoServiceProvider FINESS = null;
        #endregion

        // Non inlinable code
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] LoadResourceFile(string resourceName)
        {
            Assembly cur = Assembly.GetExecutingAssembly();
            Stream sr = cur.GetManifestResourceStream("Quatevia.Magiclib.1.0." + resourceName);

            if (sr == null)
            {
                // Resource names are prefixed with "Quatevia.Magiclib.1.0.", so renaming the
                // namespace or the embedded file breaks loading here.
                throw new Exception("Problème à l'exécution du programme. Code erreur : MG-CRYPT-02 Nom de la ressource :" + resourceName);
            }
            else
            {
                byte[] b = new byte[sr.Length];
                // Single Read call that assumes the whole resource arrives at once; the buffer
                // size comes from the stream length.
                sr.Read(b, 0, b.Length);
                return b;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static RSACryptoServiceProvider LoadKey(byte[] certBuffer)
        {
            X509Certificate2 cert = new X509Certificate2(certBuffer);

            // Get the certificate's public key and use it with the RSACryptoServiceProvider:
            if (cert != null)
                return (RSACryptoServiceProvider)cert.PublicKey.Key;
            else
            {
                throw new Exception("Problème à l'exécution du programme. Code erreur : MG-CRYPT-03");
            }
        }

        // Non inlinable code
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadRSAPubKey()
        {
            //Charger les clés
            My8F6C65E5904B646BE094AEDBF4577470 = LoadKey(LoadResourceFile("My8F6C65E5904B646BE094AEDBF4577470.cer"));
            MyB482290153DB41A08AC14072C78CFB7D = LoadKey(LoadResourceFile("MyB482290153DB41A08AC14072C78CFB7D.cer"));
            MyD862040C36224929AFAC89724ADAB6B8 = LoadKey(LoadResourceFile("MyD862040C36224929AFAC89724ADAB6B8.cer"));
            MyE8E267BFF0F947ACBD4A4B2B241C5A04 = LoadKey(LoadResourceFile("MyE8E267BFF0F947ACBD4A4B2B241C5A04.cer"));
            FINESS = LoadKey(LoadResourceFile("FINESS.cer"));
            init = true;
        }

        // Non inlinable code
        [MethodImpl(MethodImplOptions.NoInlining)]
        //Anonymise le numéro IPP
        public static string CryptForRct(string datain, string grcode)
        {
            // Load RSA key
            // Be carefull in parallel mode : method could not be called several times simultaneously without any notification
            // This is our choice for maximum performance
            // Be aware of this
            if (!init)
            {
                // Loading runs only until init is set, and init is set only after all five keys
                // load. A missing resource leaves init false, so the next call retries the load.
                LoadRSAPubKey();
            }

            //Retourner une chaine de 344 X
            string result = string.Empty.PadLeft(MagicConstants.LG_ZONE_CHIFFREE, 'X');

            // Key selection writes the shared static field; the lock keeps selection and use
            // together so calls running at once do not mix keys. Codes "0" to "4" pick distinct keys; every other
            // listed code uses the first key. Any other value, including null, throws before
            // encryption.
            lock (keyLock)
            {
            switch (grcode)
            {
                case "0":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "1":
                    MagicCrypt.selectedKey = MyB482290153DB41A08AC14072C78CFB7D;
                    break;
                case "2":
                    MagicCrypt.selectedKey = MyD862040C36224929AFAC89724ADAB6B8;
                    break;
                case "3":
                    MagicCrypt.selectedKey = MyE8E267BFF0F947ACBD4A4B2B241C5A04;
                    break;
                case "4":
                    MagicCrypt.selectedKey = FINESS;
                    break;
                case "200":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "210":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "220":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "230":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "400":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "410":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "420":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "430":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "500":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "510":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "520":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                case "530":
                    MagicCrypt.selectedKey = My8F6C65E5904B646BE094AEDBF4577470;
                    break;
                default:
                    throw new Exception("GrCode not supported by MagicLibrary");
            }

            try
            {
                // Create a UTF8 encoder to convert between byte[] and string.
                var ByteConverter = new UTF8Encoding(false);

                byte[] dataToEncrypt = ByteConverter.GetBytes(datain);  // Convert text to an array of bytes.
                
                // OAEP padding adds randomness, so the same identifier encrypts to a different
                // string on each call. With a 2048-bit key the 256-byte output becomes 344 Base64
                // characters, the same length as the placeholder.
                result = Convert.ToBase64String(MagicCrypt.selectedKey.Encrypt(dataToEncrypt, true)); // OAEP padding = true (version 4.0)
            }
            catch (Exception e)
            {
                // Rethrowing the caught variable restarts the stack trace at this line.
                throw e;
            }
            }

            return result;
        }
    }
}
