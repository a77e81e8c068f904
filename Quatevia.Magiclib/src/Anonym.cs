using Quatevia.Security.Cryptography;
using NFOIN0.Entites;
using NFOIN0.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

namespace Quatevia.Magiclib
{
    /// <summary>
    /// The Anonym class is making accessible class nfoinoService by dynamic assempbly.
    /// And is calling interface required by initializing and releasing obligation following anonymisation and de-anonymisation MCO rules.
    /// </summary>
    public static class Anonym
    {


        #region IDENTITO

        /// <summary>
        /// These fields are static, so all callers in the process share one session and one
        /// encryption context.
        /// </summary>
        private static INfoin0Service nfoinoService;

        private static EncryptionContext encryptionContext;

        /// <summary>
        /// A Read-only property to Get unique K0 key.
        /// </summary>
        public static string GetUniquesessionkeyid { get { return uniquesessionkeyid; } }

        private static string uniquesessionkeyid;

        /// <summary>
        /// Initialize unique K0 key by calling NFOIN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitPseudoCnam()
        {
            try
            {
                if (nfoinoService == null)
                {
                    nfoinoService = Nfoin0ServiceFactory.GetInstance();
                }
                else
                {
                    // Releasing the previous service before asking the factory for another makes
                    // each call start a new session, so pseudonyms from separate calls never share
                    // a session key.
                    nfoinoService.Release();
                    nfoinoService = null;
                    // each documentary set must use a new session key id. 
                    nfoinoService = Nfoin0ServiceFactory.GetInstance();
                }

                encryptionContext = nfoinoService.Init();

                // The key id is regenerated on every InitPseudoCnam, so a header written before a
                // re-init no longer matches pseudonyms produced after it.
                uniquesessionkeyid = SecurityUtilsQuatevia.GetUniqueKeyId();
            }
            catch (Exception exinit)
            {
                throw;
            }
        }

        /// <summary>
        /// Release Nfoin service object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReleasePseudoCnam()
        {
            try
            {
                if (nfoinoService != null)
                {
                    // The field takes whatever Release returns instead of being set to null here,
                    // so whether the header methods still succeed after release depends on that
                    // value.
                    encryptionContext = nfoinoService.Release();
                    nfoinoService = null;
                }

            }
            catch (Exception exinit)
            {
                throw;
            }
        }

        /// <summary>
        /// Generate a Unique anonymised CNAM pseudo value based on the unique K0 key.
        /// This Unique anonymised CNAM pseudo value is different for same NIR and NIR key provided at each call
        /// </summary>
        /// <param name="str">(NIR+Nir Key) concatenation</param>
        /// <returns>A unique anonymised identity value</returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPseudoCnam(string str)
        {

            if (nfoinoService == null)
            {
                InitPseudoCnam();
            }

            // Each pseudonym carries the full session key string, so it can be read without a
            // separate header.
            return nfoinoService.Update(str) + GetCnamUniqueSessionKeyId();

        }

        /// <summary>
        /// Get the session Key built from the current encryption context.
        /// </summary>
        /// <returns>An unique SessiionKeyDTO that should be added one unique time by CNAM into CHAINE_BIM field.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCnamUniqueSessionKeyId()
        {
            try
            {
                if (encryptionContext != null)
                {
                    // The format is key id, separator, then the ciphered session key, the
                    // uppercased public key id and the ciphered token, with nothing between those
                    // last three.
                    return uniquesessionkeyid + Literals._Separateur + encryptionContext.CipheredSessionKey + encryptionContext.PublicKeyID.ToUpper() + encryptionContext.CipheredNP0Temoin;
                }

                // Unlike GetPseudoCnam, this does not start a session itself, so InitPseudoCnam or
                // a pseudonym call must come first.
                throw new Exception(Literals.PSEUDO_KOside);



            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Get the session Key and thereby will store Pseudo.CNAM data into a  json File .
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void  GetCnamUniqueSessionKeyIdAsJsonFile(string jsonfile)
        {
            try
            {
                if (encryptionContext != null)
                {

                    JsonSerializer serializer = new JsonSerializer();

                    // The file is opened in append mode, so each call adds another JSON object
                    // after any already in the file.
                    using (StreamWriter sw = new StreamWriter(jsonfile, true, Encoding.Default))
                    using (JsonWriter writer = new JsonTextWriter(sw))
                    {
                        var adata = new
                        {
                            uniqueSessionKeyid = uniquesessionkeyid,
                            sessionKey = encryptionContext.CipheredSessionKey,
                            version_kc0 = encryptionContext.PublicKeyID,
                            temoin = encryptionContext.CipheredNP0Temoin
                        };
                        serializer.Serialize(writer, adata);
                    }

                }
                else
                {
                    throw new Exception(Literals.PSEUDO_KOside);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Create a .txt file a header line for anonymized CNAM-PSEUDO data.
        /// </summary>
        /// <param name="destinationFilename">File name and the path where the file will be created</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CnamUniqueSessionKeyIdFileCreate(string destinationFilename)
        {
          
            UTF8Encoding encoding = new UTF8Encoding(false);


                // Append mode gives one more header line per call, so calling this twice in one
                // session repeats the header.
                using (StreamWriter sw = new StreamWriter(destinationFilename, true, encoding))
                {
                    sw.WriteLine(GetCnamUniqueSessionKeyId());
                }

            
          

        }

        /// <summary>
        /// Create a .txt file and enter in a Dictionary all ascii string compisited by following <SessionKeyID+cipheredsessionkey+ciphereKeyPublic+cipheredToken+_Separateur_>  .
        /// Searchable by keyValue for PUN key.
        /// </summary>
        /// <param name="destinationFilename">File name and the path where the file will be created</param>
        /// <param name="lofKeyPairsString"> A string list object within all ascii items string.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CnamUniqueSessionKeyIdFileCreate(string destinationFilename, HashSet<string> lofKeyPairsString)
        {
           
            UTF8Encoding encoding = new UTF8Encoding(false);
            
            using (StreamWriter sw = new StreamWriter(destinationFilename, true, encoding))
            {
               
                // A HashSet already holds no duplicates, but it does not guarantee that lines are
                // written in the order they were added.
                foreach (string astring in lofKeyPairsString)
                {
                    sw.WriteLine(astring);
                }
            }

        }

        /// <summary>
        /// This method is calling Nfoind service every time and nfoind service calling nfoin0 service  to anonymise a raw string.
        /// </summary>
        /// <param name="str">A string raw to be coded: NIR concatenation with NIR KEY.</param>
        /// <returns>A PseudoCnam coded string with Unique sessionkeyid.</returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPseudoCnamLight(string str)
        {

            if (nfoinoService == null)
            {
                InitPseudoCnam();
            }

            // Only the key id is appended here, so the header from
            // CnamUniqueSessionKeyIdFileCreate must be written during the same session for the
            // pseudonyms to be usable.
            return nfoinoService.Update(str) + uniquesessionkeyid;

        }

        #endregion IDENTITO.Nfoin0Service

       

        #region IDENTITO.Anonymservice

        /// <summary>
        /// This Method is calling: Anonym1.GetAno1 original CNAMTS anonymisation method .Current MCO  GET method is only a private dll to implement IDENTITO interface.
        /// </summary> 
        /// <param name="NumSecu"> Unique raw social number while is actually encrypted</param>
        /// <param name="DateNaiss">birthdate should apply following format dd/mm/yyyy</param>
        /// <param name="Sexe">Gender</param>
        /// <returns>CNAM encyrpted string within 17 ascii characters</returns>
        /// <remarks>While :NumSecu or DateNaiss is incorrect , this Method throws an exception instead of returning CNAM string default encryption result:  XXXXXXXXXXXXXXXXX</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPseudoDateEncryptedAno(string NumSecu, string DateNaiss, string Sexe)
        {
            try
            {
                string cnambeneficiarypseudo = Pseudo.Legacy.Anonym1.GetAno1(NumSecu, DateNaiss, Sexe);


                // GetAno1 signals a bad NumSecu or DateNaiss by returning 17 'X' characters. This
                // turns that result into an exception so it cannot be passed on as a pseudonym.
                if (cnambeneficiarypseudo == new string('X', 17))
                {
                    throw new Exception(Literals.BENEF_Parameterror);
                }

                return cnambeneficiarypseudo;
            }
            catch { throw; }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNumIdAno(string NumSecu, string DateNaiss, string Sexe)
        {
            return string.Empty.PadLeft(17);
        }

        #endregion IDENTITO.Anonymservice

        #region ANIN

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEncryptedPseudoIns(string ins)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ins))
                {

                    // A null, empty or whitespace INS gives 128 'X' characters and skips hashing
                    // and encryption completely.
                    return new string('X', 128);
                }

                // The INS is hashed with SHA-256 before encryption, so only the hash, never the
                // raw INS, goes to AES.
                return SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(ins));
            }
            catch { throw; }
        }

        #endregion ANIN

      
    }


}
