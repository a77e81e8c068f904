/*
 * Turns the lines of one billing message into a pseudonymised output set: identity fields go
 * through an external engine, and the billing fields are re-laid as fixed-width lines.
 * CreerFichierPseudo reads the lines in order and picks a builder by the first character. The
 * first A record also triggers BuildRssFullAIPP, which builds one fixed-width identity string and
 * hands it to DecodeAh. DecodeAh runs the Magic engine and stores the result in the static
 * AnonymizedOutput. BuildRssFullAIPP then cuts that result at offsets from PositionAnoHosp to form
 * a header line and key lines. This header block is placed before all detail lines. Because
 * AnonymizedOutput is static, every instance in the process shares it.
 */
using Quatevia.Magiclib;
using Quatevia.Outils.Crypto;
using Quatevia.Security.Cryptography;
using CacheManager.Core;
using SharedAnoHosp.Utils;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsRsfMcoOqn.Controls
{
    /// <summary>
    /// Créer des fichiers semblable à partir d'un des messages RSF Public OQN MCO.
    /// RSFa RSFb RSFc RSFh RSFi RSFl RSFm RSFp
    /// </summary>
    public partial class Controles
    {
        private readonly ICacheManager<object> cacheManager;
        /// <summary>
        /// Engine reused for every DecodeAh call made by this instance; its input properties are
        /// overwritten on each call.
        /// </summary>
        private Magic magicEngine;
        private RsfRaw rawMessage;
        /// <summary>
        /// Backing field for Data; it is assigned only through the property setter.
        /// </summary>
        private RsfOqnMcoPub dataRow;

        /// <summary>
        /// l'objet de récupération des messages sur Rabbit
        /// </summary>
        public RsfOqnMcoPub Data
        {
            // NoInlining keeps the JIT from inlining these accessors; the same attribute marks
            // every method in this class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dataRow; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { dataRow = value; }
        }

        /// <summary>
        /// Exposes rawMessage with no conversion or check.
        /// </summary>
        public RsfRaw Rawdata
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rawMessage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { rawMessage = value; }
        }


        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="cache"></param>
        /// <param name="magic"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Controles(ICacheManager<object> cache, Magic magic)
        {
            // Both references are stored as given with no null check, so a null engine only fails
            // once DecodeAh runs.
            cacheManager = cache;
            magicEngine = magic;
        }


        /// <summary>
        /// Execution de la requete
        /// </summary>
        /// <returns>
        ///  le statut de la requete
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> Run()
        {
            // The checks and the pseudonymised output are built by VerifTransForm.
            return await VerifTransForm().ConfigureAwait(false);
        }





        //---------------------------
        //       PRIVATE
        //---------------------------
        //-----------------------------------------------------

        #region Tools PSEUDONYMISATION

        private static FileStream dataFileStream;
        /// <summary>
        /// The stream, reader and output fields below are static, so all Controles instances share
        /// them.
        /// </summary>
        private static BinaryReader dataReader;
        /// <summary>
        /// Holds the last engine result, written by DecodeAh. BuildRssFullAIPP reads it right after
        /// the call, and whichever DecodeAh call ran last in the process decides its content.
        /// </summary>
        public static string AnonymizedOutput;
        private string currentYear;

        /// <summary>
        /// création du fichier semblable en sortie   
        /// </summary>
        /// <param name="typeRsfCreer"></param>
        /// <param name="linesType"></param>
        /// <param name="isMedComplHeader"></param>
        /// <param name="DateNaiss"></param>
        /// <param name="NumAssMere"></param>
        /// <param name="sDateT1"></param>
        /// <param name="sDateT2"></param>
        /// <param name="idPatientAIPP"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> CreerFichierPseudo(string typeRsfCreer
                                                , List<string> linesType
                                                , bool isMedComplHeader
                                                , DateTime DateNaiss
                                                , string NumAssMere
                                                , DateTime sDateT1
                                                , DateTime sDateT2
                                                , string idPatientAIPP)
        {
            // Holds the one-character record tag that drives the switch below.
            var firstChar = string.Empty;
            List<string> listPseudonymiseToMag = new List<string>();
            // Starts empty and is replaced only when an A record is met, so input with no A line
            // yields detail lines only.
            List<string> anoHosp_Ld = new List<string>();
            // Entry date of the most recent A record, passed to each detail line that follows it;
            // detail lines before any A get an empty string.
            var dateEntree = string.Empty;
            // Converter is fetched once for all A lines, unlike the detail builders, which fetch
            // theirs on each call.
            var converterRsfA = TypeDescriptor.GetConverter(typeof(RsfA));
            // Stay counter: each A line adds one, so the first A gets 1. Detail lines reuse the
            // number of the A above them, and lines before any A use 0.
            int numEj = 0;
            // Ensures the header block is built from the first A record only; later A records add
            // only their own detail line.
            bool _first = true;

            // Date modif en chiffrée
            var sMedCN = sDateT1.Day.ToString().PadLeft(2, '0') +
                         sDateT1.Month.ToString().PadLeft(2, '0') +
                         sDateT1.Year.ToString().PadLeft(4, '0');

            // Same ddMMyyyy layout as sMedCN: day 7 and month 11 give "0711", followed by the year
            // padded to four digits.
            var sMedCV = sDateT2.Day.ToString().PadLeft(2, '0') +
                         sDateT2.Month.ToString().PadLeft(2, '0') +
                         sDateT2.Year.ToString().PadLeft(4, '0');

            // Input order matters: dateEntree and numEj at any line come from the last A line
            // above it.
            foreach (var ligne in linesType)
            {
                // An empty line makes Substring throw ArgumentOutOfRangeException and stops the
                // whole loop.
                firstChar = ligne.Substring(0, 1);
                // There is no default case, so lines whose tag is not one of the eight letters
                // below are dropped without output.
                switch (firstChar)
                {
                    case "A": // C'est un RSF A
                        numEj += 1;
                        // If the converter yields anything other than an RsfA, lignea is null and
                        // the next line throws NullReferenceException.
                        var lignea = converterRsfA.ConvertFrom(ligne) as RsfA;
                        dateEntree = lignea.DateEntree;

                        if (_first)
                        {
                            // The two date strings go into the header as first and last dates;
                            // DateNaiss and NumAssMere are used for the O/N flags there.
                            anoHosp_Ld = BuildRssFullAIPP(lignea,
                                                          DateNaiss,
                                                          NumAssMere,
                                                          sMedCN,
                                                          sMedCV);
                        }

                        // The A record also gets its own detail line, numbered with the counter
                        // just incremented.
                        listPseudonymiseToMag.Add(BuildLineRshFromRsfa(lignea,
                                                                       numEj,
                                                                       idPatientAIPP));
                        _first = false;
                        break;

                    case "B": // C'est un RSF B
                        listPseudonymiseToMag.Add(BuildLineRshFromRsfb(ligne,
                                                                       dateEntree,
                                                                       numEj));
                        break;

                    case "C": // C'est un RSF C
                        listPseudonymiseToMag.Add(BuildLineRshFromRsfc(ligne,
                                                                       dateEntree,
                                                                       numEj));
                        break;

                    case "H": // C'est un RSF H
                        listPseudonymiseToMag.Add(BuildLineRshFromRsfh(ligne,
                                                                       dateEntree,
                                                                       numEj));
                        break;

                    case "I": // C'est un RSF I
                        listPseudonymiseToMag.Add(BuildLineRshFromRsfi(ligne,
                                                                       dateEntree,
                                                                       numEj));
                        break;

                    case "L": // C'est un RSF L
                        // L, M and P lines go through the Format methods with the same three
                        // arguments as the other detail builders.
                        listPseudonymiseToMag.Add(FormatActeRecord(ligne,
                                                                   dateEntree,
                                                                   numEj));
                        break;

                    case "M": // C'est un RSF M
                        listPseudonymiseToMag.Add(FormatCcamRecord(ligne,
                                                                   dateEntree,
                                                                   numEj));
                        break;

                    case "P": // C'est un RSF P
                        listPseudonymiseToMag.Add(FormatLppRecord(ligne,
                                                                  dateEntree,
                                                                  numEj));
                        break;
                }
            }

            // on crée le complèments de la pseudonymisation
            anoHosp_Ld.AddRange(listPseudonymiseToMag);

            // Result order: the header block from the first A record (eight entries), then all
            // detail lines in input order.
            return anoHosp_Ld;
        }


        #region Build de l'ANOHOSP

        /// <summary>
        /// Création de l'ANOHOSP a partir d'un RSFa
        /// </summary>
        /// <param name="pLineRsfA"></param>
        /// <param name="DateNaiss"></param>
        /// <param name="pNumAssMere"></param>
        /// <param name="sFirstDDN"></param>
        /// <param name="sLastDDN"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> BuildRssFullAIPP(RsfA pLineRsfA
                                              , DateTime DateNaiss
                                              , string pNumAssMere
                                              , string sFirstDDN
                                              , string sLastDDN)

        {
            // Each branch below adds exactly one entry, so the list always ends with eight entries
            // in a fixed order. Empty strings hold the slots of missing key lines.
            var pSortieLignes = new List<string>();

            // One link id is generated per call and written into the header and each key line,
            // which ties them together.
            var idLiaison = SecurityUtilsQuatevia.IdxLiaisonGen();

            // The caller's birth date in ddMMyyyy form, compared later with the record's raw
            // DateNaiss text.
            var sBdate = DateNaiss.Day.ToString().PadLeft(2, '0') +
                         DateNaiss.Month.ToString().PadLeft(2, '0') +
                         DateNaiss.Year.ToString().PadLeft(4, '0');

            // Date de naissance à l'envers
            var sMedDDN = string.Concat(pLineRsfA.DateNaiss.Substring(4, 4).PadLeft(4, '0'),
                                        pLineRsfA.DateNaiss.Substring(2, 2).PadLeft(2, '0'),
                                        pLineRsfA.DateNaiss.Substring(0, 2).PadLeft(2, '0'));

            // The Boolean result is discarded; on a parse failure DT is DateTime.MinValue.
            DateTime.TryParseExact(pLineRsfA.DateNaiss,
                                   "ddMMyyyy",
                                   CultureInfo.InvariantCulture,
                                   DateTimeStyles.None,
                                   out DateTime DT);

            // Derived from the invoice number; the value is encrypted into the sixth entry.
            var thisAge = MagicSign.MagicSign_32(pLineRsfA.NumFact);
            string parentAge;
            // Falls back to thisAge when NumFactMere is null or empty, so the sixth entry always
            // carries two encrypted values.
            if (!string.IsNullOrEmpty(pLineRsfA.NumFactMere))
            {
                parentAge = (MagicSign.MagicSign_32(pLineRsfA.NumFactMere));
            }
            else
            {
                parentAge = thisAge;
            }

            // lhnssiaip is the engine input; alh is the header line; alh2 to alh5 are the key
            // lines.
            StringBuilder lhnssiaip = new StringBuilder();
            StringBuilder alh = new StringBuilder();
            StringBuilder alh2 = new StringBuilder();
            StringBuilder alh3 = new StringBuilder();
            StringBuilder alh4 = new StringBuilder();
            StringBuilder alh5 = new StringBuilder();


            // The engine input is fixed-width: the order of appends and each padding width set
            // where every field sits. Resizing one slot shifts all later ones.
            lhnssiaip.Append(pLineRsfA.NumImmatAss);
            lhnssiaip.Append(pLineRsfA.CleNumImmat);
            lhnssiaip.Append(pLineRsfA.CodeGdRegime);
            lhnssiaip.Append(pLineRsfA.CodeGestion);
            lhnssiaip.Append(pLineRsfA.DateNaiss);
            lhnssiaip.Append(pLineRsfA.Sexe);
            lhnssiaip.Append("".PadLeft(20, '0'));
            lhnssiaip.Append("00");
            lhnssiaip.Append(pLineRsfA.FinessPmsi);
            lhnssiaip.Append(pLineRsfA.NumImmatInd);
            lhnssiaip.Append(pLineRsfA.CleNumImmatInd);
            lhnssiaip.Append(pLineRsfA.JustifExoTM);
            lhnssiaip.Append(pLineRsfA.CodePec);
            lhnssiaip.Append(pLineRsfA.NatAss);
            lhnssiaip.Append(pLineRsfA.TypeContratCompl);
            lhnssiaip.Append("".PadLeft(56));
            lhnssiaip.Append(pLineRsfA.BenefCMU);
            lhnssiaip.Append("".PadLeft(50));
            lhnssiaip.Append(pLineRsfA.RangNaiss);
            lhnssiaip.Append("".PadLeft(41));
            lhnssiaip.Append(pLineRsfA.NumAcc);
            lhnssiaip.Append(pLineRsfA.NumOrgCompl);
            lhnssiaip.Append("".PadLeft(24));
            lhnssiaip.Append(pLineRsfA.DateEntree);
            lhnssiaip.Append(pLineRsfA.DateSortie);
            lhnssiaip.Append("".PadLeft(63));
            // PadLeft only widens, so an IPP longer than 20 or an INS longer than 15 lengthens the
            // string instead of being cut; a null IPP, INS or Art51 throws here.
            lhnssiaip.Append(pLineRsfA.IPP.PadLeft(20));
            lhnssiaip.Append(pLineRsfA.INS.PadLeft(15));
            lhnssiaip.Append(pLineRsfA.Art51.PadLeft(1));

            // Must run before any read of AnonymizedOutput below, since it replaces the shared
            // value.
            DecodeAh(lhnssiaip.ToString());

            // The three characters at offset 16 of the engine output select the offsets used by
            // every PositionAnoHosp call in the header; output shorter than 19 characters throws
            // here.
            string zoneMatch = AnonymizedOutput.Substring(16, 3);

            // The header starts with the link id and the FINESS, followed by fixed filler.
            alh.Append(idLiaison);
            alh.Append(pLineRsfA.FinessPmsi);                // finess
            alh.Append("00");
            alh.Append("00");
            alh.Append("".PadLeft(6));
            // Each one-character slice is read at an offset that PositionAnoHosp derives from
            // zoneMatch, in a fixed field order.
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrNumImmat(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrDateNaiss(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrSexe(zoneMatch), 1));
            alh.Append("".PadLeft(3, '0'));
            // sFirstDDN is the caller's sMedCN string, passed through ValidateBirthDate.
            alh.Append(ValidateBirthDate(sFirstDDN));
            // "O" only on an exact text match: caller's date 07/11 of a given year must equal the
            // record's "0711" plus the same four-digit year.
            alh.Append(sBdate == pLineRsfA.DateNaiss ? "O" : "N");
            alh.Append(pNumAssMere == pLineRsfA.Sexe ? "O" : "N");
            alh.Append("".PadLeft(17));
            alh.Append("".PadLeft(60));
            alh.Append(pLineRsfA.DateNaiss);
            alh.Append("".PadLeft(9));
            // A 12-character slice of the engine output is combined with sFirstDDN by
            // GetDelaiPseudoDate.
            alh.Append(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.GetDelaiPseudoDate(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(zoneMatch), 12), sFirstDDN));
            alh.Append("".PadLeft(10));
            // Both dates are written as given, eight characters each when built by
            // CreerFichierPseudo.
            alh.Append(sFirstDDN);
            alh.Append(sLastDDN);
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.GroupPosition(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrCodeGestion(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrCodeJustifExoTM(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrCodePec(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.InsurerNaturePosition(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrTypeContrat(zoneMatch), 1));
            alh.Append("".PadLeft(10, '0'));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrBenefCMU(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrNumAdminMere(zoneMatch), 1));
            alh.Append("".PadLeft(6, '0'));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrRangNaiss(zoneMatch), 1));
            alh.Append("".PadLeft(14, '0'));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrDateEntree(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.CrDateSortie(zoneMatch), 1));
            alh.Append("".PadLeft(12, '0'));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.IppPosition(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.InsPosition(zoneMatch), 1));
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.Art51Position(zoneMatch), 1));
            alh.Append("".PadLeft(30));
            // Plain copies of the record's regime and coverage codes, after the single-character
            // slices.
            alh.Append(pLineRsfA.CodeGdRegime);
            alh.Append(pLineRsfA.CodeGestion);
            alh.Append(pLineRsfA.JustifExoTM);
            alh.Append(pLineRsfA.CodePec);
            alh.Append(pLineRsfA.NatAss);
            alh.Append(pLineRsfA.TypeContratCompl);
            alh.Append("".PadLeft(57));
            alh.Append("".PadLeft(32));
            alh.Append("".PadLeft(32));
            alh.Append("".PadLeft(1));
            alh.Append("".PadLeft(26));
            alh.Append("".PadLeft(3));
            alh.Append(pLineRsfA.RangNaiss);
            alh.Append(pLineRsfA.RgBenef);
            alh.Append("".PadLeft(8));
            alh.Append(pLineRsfA.NumAcc);									// numacc
            alh.Append(pLineRsfA.NumOrgCompl);								// numorgcompl
            alh.Append("".PadLeft(211));
            alh.Append(pLineRsfA.Art51.PadLeft(1));
            alh.Append("".PadLeft(82));
            // A 344-character engine block at a zoneMatch offset closes the header line.
            alh.Append(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeCnamRct(zoneMatch), 344));

            // The header is always the first entry.
            pSortieLignes.Add(alh.ToString());


            // les deux clés
            var sf_data = AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeKeyPairs("000"), 361);

            // sf_data is a 361-character block read at the fixed "000" offset rather than
            // zoneMatch. Its first 16 characters prefix the alh2 and alh4 lines, which follow the
            // pattern prefix, "00", link id, "00", payload.
            alh2.Append(sf_data.Substring(0, 16));
            alh2.Append("00");
            alh2.Append(idLiaison);
            alh2.Append("00");
            // The payload is a 64-character slice.
            alh2.Append(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreePseudoF1Chiffre("000"), 64));

            pSortieLignes.Add(alh2.ToString());

            // 425-character block; its first 16 characters prefix the next line.
            var ssf_cnam = AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeCnamKeyPairs("000"), 425);

            alh5.Append(ssf_cnam.Substring(0, 16));
            alh5.Append("00");
            alh5.Append(idLiaison);
            alh5.Append("00");
            // The payload is a 94-character slice.
            alh5.Append(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeCnamInfoPseudoChiffree("000"), 94));

            pSortieLignes.Add(alh5.ToString());

            // The line is written only when the 20-character slice at this offset is not blank.
            // Its content is not that slice but the hash of the record's IPP, trimmed then
            // right-padded to 20, e.g. "  123" becomes "123" plus 17 spaces.
            if (!string.IsNullOrEmpty(AnonymizedOutput.Substring(PositionAnoHosp.IdPermanentPatient("000"), 20).ToString().Trim()))
            {
                alh3.Append(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesKeyId);
                alh3.Append("00");
                alh3.Append(idLiaison);
                alh3.Append("00");
                alh3.Append(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(pLineRsfA.IPP.Trim().PadRight(20))));

                pSortieLignes.Add(alh3.ToString());
            }
            else
            {
                // An empty entry keeps the slot so later entries keep their positions.
                pSortieLignes.Add(string.Empty);
            }


            // The INS line is written only when its 128-character block is neither blank nor 128
            // 'X' characters.
            if (!string.IsNullOrEmpty(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeIns("000"), 128).ToString().Trim()) && (AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeIns("000"), 128) != "".PadLeft(128, 'X')))
            {
                alh4.Append(sf_data.Substring(0, 16));
                alh4.Append("00");
                alh4.Append(idLiaison);
                alh4.Append("00");
                alh4.Append(AnonymizedOutput.Substring(PositionAnoHosp.ZoneChiffreeIns("000"), 128));

                pSortieLignes.Add(alh4.ToString());
            }
            else
            {
                pSortieLignes.Add(string.Empty);
            }


            // Only an exactly empty thisAge skips this line. The line is AesCryptedKeyPairs, "00",
            // link id, "CC", encrypted thisAge, "00", encrypted parentAge.
            if (thisAge != string.Empty)
            {
                pSortieLignes.Add(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesCryptedKeyPairs +
                                  "00" +
                                  idLiaison +
                                  "CC" +
                                  Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(thisAge) +
                                  "00" +
                                  Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(parentAge));
            }
            else
            {
                pSortieLignes.Add(string.Empty);
            }

            // The two raw blocks close the list as its seventh and eighth entries.
            pSortieLignes.Add(sf_data ?? "");
            pSortieLignes.Add(ssf_cnam ?? "");

            return pSortieLignes;
        }



        /// <summary>
        /// Calcul de la chaîne pseudonymisée à partir de la ligne d'entrée
        /// </summary>
        /// <param name="VidHosp">ligne headers</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeAh(string VidHosp)
        {
            try
            {
                // Input and format list are both assigned before Process is called, and the engine
                // output is read only after it returns.
                magicEngine.VidHosp = VidHosp;
                magicEngine.Supportedformat = MagicConstants.SUPPORTED_FORMAT_LIST;
                magicEngine.Process();

                // Construction de la chaine pseudonymisée
                AnonymizedOutput = magicEngine.AnoHosp;
            }
            catch
            {
                // The shared output is cleared before the exception is rethrown with its stack
                // intact, so no later read picks up the previous record's result.
                AnonymizedOutput = string.Empty;
                throw;
            }
        }


        #region Remplissage d'une line RSH

        /// <summary>
        /// Créer une line RSH à partir d'un RSF a
        /// </summary>
        /// <param name="line"></param>
        /// <param name="numEj"></param>
        /// <param name="idPatient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildLineRshFromRsfa(RsfA line,
                                            int numEj,
                                            string idPatient)
        {
            // Builds one fixed-width detail line for the A record. Each Append fills the next
            // slot, so the order and pad widths set every column.
            var sMed4Rsh = new StringBuilder();
            try
            {
                sMed4Rsh.Append("".PadLeft(10));

                sMed4Rsh.Append("".PadLeft(1));
                sMed4Rsh.Append(line.TypeEnrgt);

                // The stay number is zero-padded to three digits, e.g. 7 gives "007"; 1000 gives
                // four characters and shifts the rest of the line.
                sMed4Rsh.Append(numEj.ToString().PadLeft(3, '0'));
                sMed4Rsh.Append(line.FinessPmsi);
                sMed4Rsh.Append("".PadLeft(9));
                sMed4Rsh.Append(line.DateEntree);
                sMed4Rsh.Append(line.DateSortie);

                // The age slot is whatever ComputeAge returns for the entry date and the birth
                // date.
                sMed4Rsh.Append(ComputeAge(line.DateEntree, line.DateNaiss));

                // Identité du patient
                sMed4Rsh.Append(NormalizeSexCode(line.Sexe, line.CodeCivil));
                // The slot holds the ResolveEntry result for the patient id and "PS".
                sMed4Rsh.Append(ResolveEntry(idPatient, "PS"));
                // The id is copied only when it starts with an uppercase A–Z letter: "P1234" is
                // kept, "12345" becomes five blanks; a null id throws ArgumentNullException.
                sMed4Rsh.Append(Regex.IsMatch(idPatient, @"^[A-Z]") ? idPatient : "".PadLeft(5));

                // Identité administrative
                sMed4Rsh.Append(line.CodeCivil);

                sMed4Rsh.Append(line.RgBenef);
                sMed4Rsh.Append("".PadLeft(1));

                sMed4Rsh.Append(line.NatOpe);                                // Nature opé.
                sMed4Rsh.Append(line.NatAss);
                // PadLeft pads only short values: "1" becomes " 1" and a two-character value is
                // kept as is.
                sMed4Rsh.Append(line.TypeContratCompl.PadLeft(2, ' '));

                // Facturation
                sMed4Rsh.Append(line.JustifExoTM.PadLeft(1, ' '));
                sMed4Rsh.Append("".PadLeft(1));
                sMed4Rsh.Append(line.CodePec.PadLeft(1, ' '));
                sMed4Rsh.Append("".PadLeft(1));
                sMed4Rsh.Append(line.CodeGdRegime);
                sMed4Rsh.Append(line.RangNaiss);


                //Cumuls
                sMed4Rsh.Append(line.TotBaseRemb);
                sMed4Rsh.Append(line.TotRembAMO);
                sMed4Rsh.Append(line.TotHonoFact);
                sMed4Rsh.Append(line.TotHonoRembAM);
                sMed4Rsh.Append(line.TotPartAvtOC);
                sMed4Rsh.Append(line.TotRembOCPourPH);
                sMed4Rsh.Append(line.TotRembOCPourHono);
                sMed4Rsh.Append(line.MntTotFactPH);

                sMed4Rsh.Append(line.EtatLiquidFact);
                sMed4Rsh.Append(line.BenefCMU);
                sMed4Rsh.Append(" ");
                sMed4Rsh.Append(line.CodeGestion);
                sMed4Rsh.Append("".PadLeft(9));
                sMed4Rsh.Append(line.NumOrgCompl);
                sMed4Rsh.Append(line.NumAcc);

                return sMed4Rsh.ToString();

            }
            catch (Exception ex)
            {
                // Any failure from the converter or the helpers is passed on to
                // CreerFichierPseudo, which then stops.
                throw ex;
            }
            finally
            {
                // ToString has already produced the return value, so clearing the builder does not
                // change the line returned.
                sMed4Rsh.Clear();
                sMed4Rsh = null;
            }
        }


        /// <summary>
        /// Construire  une Line RSH à partir d'une line RSFb
        /// </summary>
        /// <param name="pLine"></param>
        /// <param name="pSortieMed"></param>
        /// <param name="numEj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildLineRshFromRsfb(string pLine,
                                            string pSortieMed,
                                            int numEj)
        {
            // A converter is fetched on each call, once per B line.
            TypeConverter converterRsfb = TypeDescriptor.GetConverter(typeof(RsfB));
            var strBuilder = new StringBuilder();
            try
            {
                // A null or non-RsfB result makes the first property read throw
                // NullReferenceException.
                var lineA = converterRsfb.ConvertFrom(pLine) as RsfB;
                strBuilder.Append("".PadLeft(10));
                strBuilder.Append("".PadLeft(1));
                strBuilder.Append(lineA.TypeEnrgt);

                strBuilder.Append(numEj.ToString().PadLeft(3, '0'));
                strBuilder.Append(lineA.FinessPmsi);
                strBuilder.Append("".PadLeft(9));
                strBuilder.Append(lineA.DateDebSej);
                strBuilder.Append(lineA.DateFinSej);

                // pSortieMed receives the entry date of the last A record, so this slot is the
                // NbJoursEntre2Dates result between that date and the start date.
                strBuilder.Append(NbJoursEntre2Dates(pSortieMed, lineA.DateDebSej));

                // Remplissage
                strBuilder.Append(lineA.ModeTrait);
                strBuilder.Append(lineA.DisciplPrest.PadLeft(3, ' '));
                strBuilder.Append(lineA.JustifExoTM.PadLeft(1, ' '));
                strBuilder.Append(lineA.TypePrestaInter.PadLeft(1, ' '));
                strBuilder.Append("".PadLeft(1));
                // Right-padding with spaces: "ABC" becomes "ABC  ".
                strBuilder.Append(lineA.CodeActe.PadRight(5, ' '));
                strBuilder.Append(lineA.Qte);
                strBuilder.Append(lineA.Coeff);
                strBuilder.Append("".PadLeft(1));
                strBuilder.Append(lineA.CodePecFJ);
                strBuilder.Append(lineA.CoeffMCO);
                strBuilder.Append("".PadLeft(2));
                strBuilder.Append(lineA.PrixUnit);
                strBuilder.Append(lineA.MntBaseRemb);
                strBuilder.Append(lineA.TauxPrest);
                strBuilder.Append(lineA.MntRembAMO);
                strBuilder.Append(lineA.MntTotDep);
                strBuilder.Append(lineA.MntRembAMC);
                strBuilder.Append(lineA.NumGHS.PadLeft(4, ' '));
                // Zero-padded on the left: "1234" becomes "00001234".
                strBuilder.Append(lineA.MntRembNoemieRet.PadLeft(8, '0'));
                strBuilder.Append(lineA.NatOpeNoemieRet.PadLeft(3, ' '));

                return strBuilder.ToString();

            }
            catch (Exception ex)
            {
                // Failures from parsing or the helpers go back to the caller unchanged in type.
                throw ex;
            }
            finally
            {
                // Runs after ToString, so the returned line is kept.
                strBuilder.Clear();
                strBuilder = null;
            }
        }

        /// <summary>
        /// Construire  une Line RSH à partir d'une line RSFc
        /// </summary>
        /// <param name="pLine"></param>
        /// <param name="pSortieMed"></param>
        /// <param name="numEj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildLineRshFromRsfc(string pLine,
                                            string pSortieMed,
                                            int numEj)
        {
            // Same layout approach as the B builder, but for RsfC records.
            TypeConverter converterRsfb = TypeDescriptor.GetConverter(typeof(RsfC));
            var strBuilder = new StringBuilder();

            try
            {
                var lineA = converterRsfb.ConvertFrom(pLine) as RsfC;
                strBuilder.Append("".PadLeft(10));
                strBuilder.Append("".PadLeft(1));
                strBuilder.Append(lineA.TypeEnrgt);

                strBuilder.Append(numEj.ToString().PadLeft(3, '0'));
                strBuilder.Append(lineA.FinessPmsi);
                strBuilder.Append("".PadLeft(9));
                // C records carry one act date and no end date, so the day count below is taken
                // against the act date.
                strBuilder.Append(lineA.DateActe);
                strBuilder.Append(NbJoursEntre2Dates(pSortieMed, lineA.DateActe));

                // Remplissage
                strBuilder.Append(lineA.ModeTrait);
                strBuilder.Append(lineA.DisciplPrest.PadLeft(3, ' '));
                strBuilder.Append(lineA.JustifExoTM.PadLeft(1, ' '));
                // The two-character slot is right-padded: "5" becomes "5 ".
                strBuilder.Append(lineA.SpecExec.PadRight(2, ' '));
                strBuilder.Append(lineA.CodeActe.PadRight(5, ' '));
                strBuilder.Append(lineA.Qte);
                strBuilder.Append(lineA.Coeff);
                // Left-padded to two characters with spaces.
                strBuilder.Append(lineA.Denbmnt.PadLeft(2, ' '));
                strBuilder.Append(lineA.PrixUnit);
                strBuilder.Append(lineA.MntBaseRemb);
                strBuilder.Append(lineA.TauxRemb);
                strBuilder.Append(lineA.MntRembAMO);
                strBuilder.Append(lineA.MntHono);
                strBuilder.Append(lineA.MntRembAMC);
                strBuilder.Append(lineA.MntRembNoemieRet.PadLeft(8, '0'));
                strBuilder.Append(lineA.NatOpeNoemieRet.PadLeft(3, ' '));

                return strBuilder.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                strBuilder.Clear();
                strBuilder = null;
            }
        }


        /// <summary>
        /// Construire  une Line RSH à partir d'une line RSFh
        /// </summary>
        /// <param name="pLine"></param>
        /// <param name="pSortieMed"></param>
        /// <param name="numEj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildLineRshFromRsfh(string pLine,
                                            string pSortieMed,
                                            int numEj)
        {
            // The converter for RsfH records is fetched on each call.
            TypeConverter converterRsfb = TypeDescriptor.GetConverter(typeof(RsfH));
            var strBuilder = new StringBuilder();

            try
            {
                var lineA = converterRsfb.ConvertFrom(pLine) as RsfH;
                strBuilder.Append("".PadLeft(10));
                strBuilder.Append("".PadLeft(1));
                strBuilder.Append(lineA.TypeEnrgt);

                strBuilder.Append(numEj.ToString().PadLeft(3, '0'));
                strBuilder.Append(lineA.FinessPmsi);
                strBuilder.Append("".PadLeft(9));

                strBuilder.Append(lineA.DateDebSej);
                // Day count between the last A entry date and this record's start date.
                strBuilder.Append(NbJoursEntre2Dates(pSortieMed, lineA.DateDebSej));
                // Remplissage
                strBuilder.Append(lineA.CodeUCD);
                strBuilder.Append(lineA.Indication.PadLeft(7, ' '));
                strBuilder.Append(lineA.CoeffFract);
                strBuilder.Append(lineA.PrixAchatUnit);
                strBuilder.Append(lineA.MntUnitEcartIndemn);
                strBuilder.Append(lineA.MntTotEcartIndemn);
                strBuilder.Append(lineA.Qte);
                strBuilder.Append(lineA.MntTotFact);

                return strBuilder.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                strBuilder.Clear();
                strBuilder = null;
            }
        }


        /// <summary>
        /// Construire  une Line RSH à partir d'une line RSFi
        /// </summary>
        /// <param name="pLine"></param>
        /// <param name="pSortieMed"></param>
        /// <param name="numEj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildLineRshFromRsfi(string pLine,
                                            string pSortieMed,
                                            int numEj)
        {
            // The converter for RsfI records is fetched on each call.
            TypeConverter converterRsfb = TypeDescriptor.GetConverter(typeof(RsfI));
            var strBuilder = new StringBuilder();
            try
            {
                var lineA = converterRsfb.ConvertFrom(pLine) as RsfI;

                strBuilder.Append("".PadLeft(10));
                strBuilder.Append("".PadLeft(1));
                strBuilder.Append(lineA.TypeEnrgt);

                strBuilder.Append(numEj.ToString().PadLeft(3, '0'));
                strBuilder.Append(lineA.FinessPmsi);
                strBuilder.Append("".PadLeft(9));
                strBuilder.Append(lineA.DateDebSej);
                strBuilder.Append(lineA.DateFinSej);

                // Same day count as the B and H lines: the last A entry date against this record's
                // start date.
                strBuilder.Append(NbJoursEntre2Dates(pSortieMed, lineA.DateDebSej));
                strBuilder.Append(lineA.NatInterrup.PadLeft(1, ' '));
                // The transfer establishment is left-padded with spaces to fourteen characters; a
                // longer value is not cut.
                strBuilder.Append(lineA.EtabTransfert.PadLeft(14, ' '));

                return strBuilder.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                strBuilder.Clear();
                strBuilder = null;
            }
        }

        #endregion
        #endregion
        #endregion


    }
}
