/*
 * Checks a batch of parsed ACE records and, if every check passes, rewrites the batch's raw
 * fixed-width lines into pseudonymised linkage lines followed by renumbered, per-type formatted
 * lines. Run sends each record in Data.Data to the check for its type and combines the results
 * into a VerifStatus. BuildRecordLines routes each raw line by its first character. An A line
 * opens a stay: it sets the entry date that later lines use for day offsets and produces linkage
 * lines through BuildPseudonymisedRecords. That method runs the Magic processor through
 * AnonymizeRecord and reads its output from the static AnonymizedHosp field, so those two calls
 * must stay in that order.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using Quatevia.Magiclib;
using Quatevia.Security.Cryptography;
using SharedAce.Domaine;
using SharedAce.Messages;
using SharedAnoHosp.Utils;
using SharedCommon;
using Quatevia.Outils.Crypto;
using System.Collections.Generic;



namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        #region Champs
        private readonly ICacheManager<object> cacheManager;
        /// <summary>
        /// Processor that AnonymizeRecord reconfigures and runs once per A line; the same instance
        /// is reused, so its input and output always reflect the last record processed.
        /// </summary>
        private Magic magicProcessor;
        private RsfAceMcoPub publicMessage;
        private RsfAceMcoRaw rawMessage;
        /// <summary>
        /// Backing field for Fusion; Run passes this value to every per-type check.
        /// </summary>
        private bool fusion;
        private static FileStream exportStream;
        private static BinaryReader dataReader;
        /// <summary>
        /// Output of the most recent AnonymizeRecord call; BuildPseudonymisedRecords reads every
        /// pseudonymised zone from it by position, and it is set to empty when processing fails.
        /// </summary>
        public static string AnonymizedHosp;
        /// <summary>
        /// Reassigned from Rawdata.Annee at the start of each Run.
        /// </summary>
        private string contextSuffix;
        #endregion

        #region Propriétés 
        /// <summary>
        /// Propriété Data
        /// </summary>
        public RsfAceMcoPub Data
        {
            get
            {
                return publicMessage;
            }
            set
            {
                publicMessage = value;
            }
        }

        /// <summary>
        /// Propriété RawData
        /// </summary>
        public RsfAceMcoRaw Rawdata
        {
            get
            {
                return rawMessage;
            }
            set
            {
                rawMessage = value;
            }
        }

        /// <summary>
        /// Run reads the backing field, so this must be set before Run is called for it to affect
        /// the checks.
        /// </summary>
        public bool Fusion
        {
            get
            {
                return fusion;
            }
            set
            {
                fusion = value;
            }
        }
        #endregion

        #region Constructeur 

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="cache">Cache.</param>
        public Controles(ICacheManager<object> cache, Magic magic)
        {
            // Both dependencies are stored as given; the Magic instance must be usable, since
            // AnonymizeRecord calls Process on it for every A line.
            cacheManager = cache;
            magicProcessor = magic;
        }
        #endregion

        #region méthode

        /// <summary>
        /// Méthode d'exécution des controles
        /// </summary>
        /// <returns>Statut de la vérification.</returns>
        public async Task<VerifStatus> Run()
        {
            // Each record goes to the check of its type, as MsAce does in VerifTransForm; with
            // Fusion set the checks skip the attachment of the geographic FINESS. The output lines
            // are built only when the run passes, otherwise the raw lines are returned.
            contextSuffix = Rawdata.Annee;
            // Every check receives this list by ref and may append to it, so the returned Errors
            // gathers the findings from all records in one pass.
            var errors = new List<Error>();
            // The `&=` operator does not short-circuit, so every record is still checked after a
            // failure. An empty Data.Data leaves this true.
            var isOk = true;
            foreach (var record in Data.Data)
            {
                // Records of any other type fall through without a check and do not change isOk.
                switch (record)
                {
                    case RsfAceA a: isOk &= ControleRsfAceAnnexeIi(a, fusion, ref errors); break;
                    case RsfAceB b: isOk &= ValidateRsfAceB(b, fusion, ref errors); break;
                    case RsfAceC c: isOk &= ValidateRsfAceC(c, fusion, ref errors); break;
                    // H and L records go to ValidateRecord overloads chosen by the static type of
                    // the pattern variable.
                    case RsfAceH h: isOk &= ValidateRecord(h, fusion, ref errors); break;
                    case RsfAceL l: isOk &= ValidateRecord(l, fusion, ref errors); break;
                    case RsfAceM m: isOk &= ValidateRsfAceRecord(m, fusion, ref errors); break;
                    case RsfAceP p: isOk &= ValidateRsfAceP(p, fusion, ref errors); break;
                }
            }
            // Nothing here is asynchronous; Task.FromResult returns a completed task, so the await
            // finishes at once. Any exception from BuildRecordLines, including one rethrown by
            // AnonymizeRecord, escapes Run instead of being recorded in Errors.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = isOk,
                Type = "ERR",
                Id = Data.Id,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = isOk ? BuildRecordLines(Data.FinessEpmsi, Rawdata.RawData) : Rawdata.RawData,
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Construction des lignes de sortie anonymisées
        /// </summary>
        /// <param name="lignes">The lignes.</param>
        /// <param name="sortieAce">Lignes sortie Ace.</param>
        /// <returns>liste des lignes produites.</returns>
        private List<string> BuildRecordLines(string lignes, List<string> sortieAce)
        {
            string typeEnrg = string.Empty, resultDateSoins = string.Empty;
            var sortieAnoncy = new List<string>();
            List<string> ListAce = new List<string>();
            string dateEntree = string.Empty;
            // One converter for A lines, created once; the other types create their own converter
            // inside each Format method, on every call.
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceA));
            // Counts A lines seen so far, so every line carries the 1-based number of the stay
            // that opened it. For example, the sequence A,B,B,A,M is numbered 1,1,1,2,2. Lines
            // before the first A get 0 and an empty entry date.
            var _index = 0;

            foreach (var ligne in sortieAce)
            {
                // Substring(0, 1) throws on an empty line. Lines whose first character is not one
                // of the seven cases are dropped from the output.
                typeEnrg = ligne.Substring(0, 1);
                switch (typeEnrg)
                {
                    case "A":
                        _index++;
                       RsfAceA ace = conv.ConvertFrom(ligne) as RsfAceA;
                        
                        // The pseudonymised lines of every A record in sortieAce are collected
                        // and placed ahead of all the formatted lines.
                        ListAce.AddRange(BuildPseudonymisedRecords(ace, ligne));
                        sortieAnoncy.Add(FormatAdministrativeLine(ace, _index));
                        // Carried forward so each following B, C, H, L, M and P line computes its
                        // day offset from this stay's entry date, until the next A line replaces
                        // it.
                        dateEntree = ace.DateEntree;
                        break;

                    case "B":
                        sortieAnoncy.Add(FormatActLineB(ligne, dateEntree, _index));
                        break;

                    case "C":
                        sortieAnoncy.Add(FormatActLineC(ligne, dateEntree, _index));
                        break;

                    case "H":
                        sortieAnoncy.Add(FormatUnitLineH(ligne, dateEntree, _index));
                        break;

                    case "L":
                        sortieAnoncy.Add(FormatActsLineL(ligne, dateEntree, _index));
                        break;

                    case "M":
                        sortieAnoncy.Add(FormatCcamLineM(ligne, dateEntree, _index));
                        break;

                    case "P":
                        sortieAnoncy.Add(FormatLppLineP(ligne, dateEntree, _index));
                        break;
                }
            }
           
            // The result lists every stay's linkage lines first, then all formatted lines in input
            // order. Each A line contributes 9 linkage entries, including any empty placeholders,
            // so two stays give 18 entries before the first formatted line.
            ListAce.AddRange(sortieAnoncy);
            return ListAce;
        }

        /// <summary>
        /// Construction des lignes pseudonymisées d'un séjour
        /// </summary>
        /// <param name="rsfAceA">Ligne A.</param>
        /// <param name="donneeRsfAceA">Ligne ace A.</param>
        /// <returns>liste des lignes produites.</returns>
        private List<string> BuildPseudonymisedRecords(RsfAceA rsfAceA, string donneeRsfAceA)
        {
            List<string> ListAce = new List<string>();
            var builder = new System.Text.StringBuilder();
            // One link index per stay, embedded in each linked line below, so those lines can be
            // joined back to the same stay.
            string idxLiaison = SecurityUtilsQuatevia.IdxLiaisonGen();


            // Builds the fixed-width input for the anonymiser. The order of fields and the pad
            // widths set every position the processor reads, so inserting, removing or resizing
            // any piece shifts all later fields.
            builder.Append(rsfAceA.NumImmatAss);
            builder.Append(rsfAceA.CleNumImmat);
            builder.Append(rsfAceA.CodeGdRegime);
            builder.Append(rsfAceA.CodeGestion);
            builder.Append(rsfAceA.DateNaiss);
            builder.Append(rsfAceA.Sexe);
            builder.Append("".PadLeft(20, '0'));
            builder.Append("   ");
            builder.Append(rsfAceA.FinessPmsi);
            builder.Append(rsfAceA.NumImmatInd);
            builder.Append(rsfAceA.CleNumImmatInd);
            builder.Append(rsfAceA.JustifExoTM);
            builder.Append("".PadLeft(1));
            builder.Append(rsfAceA.NatAss);
            builder.Append(rsfAceA.TypeContratCompl);
            builder.Append("".PadLeft(56));
            builder.Append(rsfAceA.BenefCMU);
            builder.Append("".PadLeft(50));
            builder.Append(rsfAceA.RangNaiss);
            builder.Append("".PadLeft(41));
            builder.Append(rsfAceA.NumAcc);
            builder.Append(rsfAceA.NumOrgCompl);
            builder.Append("".PadLeft(24));
            builder.Append(rsfAceA.DateEntree);
            builder.Append(rsfAceA.DateSortie);
            builder.Append("".PadLeft(63)); // filler
            // PadLeft right-aligns IPP in at least 20 characters but never truncates, so a longer
            // value widens the line and shifts INS and Art51.
            builder.Append(rsfAceA.IPP.PadLeft(20)); // IPP
            builder.Append(rsfAceA.INS.PadLeft(15)); // INS
            builder.Append(rsfAceA.Art51.PadLeft(1));
            // Runs the anonymiser on the fixed-width line just built; every later
            // AnonymizedHosp.Substring call in this method reads the result it stores in the static
            // AnonymizedHosp field, so this call must come before any of them.
            AnonymizeRecord(builder.ToString());
            var builder1 = new System.Text.StringBuilder();
            // The three characters at offsets 16 to 18 of the anonymiser output are passed to the
            // PositionAnoHosp lookups for the first output line; the lookups further down pass the
            // fixed argument "0" instead.
            var temp = AnonymizedHosp.Substring(16, 3);
            builder1.Append(idxLiaison);
            builder1.Append(rsfAceA.FinessPmsi);
            // Each of these three appends a single character read from the anonymiser output at
            // the offset that PositionAnoHosp computes from temp.
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.CrNumImmat(temp), 1));
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.CrDateNaiss(temp), 1));
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.CrSexe(temp), 1));
            builder1.Append("F");
            builder1.Append(ValidateBirthDate(rsfAceA.DateEntree));
            builder1.Append("".PadLeft(17));
            builder1.Append("".PadLeft(60));
            builder1.Append(rsfAceA.DateNaiss);
            builder1.Append("".PadLeft(9));
            // GetDelaiPseudoDate receives a 12-character zone of the anonymiser output together
            // with the clear entry date.
            builder1.Append(SecurityUtilsQuatevia.GetDelaiPseudoDate(AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(temp), 12), rsfAceA.DateEntree));
            builder1.Append("".PadLeft(8));
            builder1.Append(rsfAceA.DateEntree);
            builder1.Append(rsfAceA.DateSortie);
            builder1.Append(rsfAceA.RgBenef);
            builder1.Append(rsfAceA.RangNaiss);
            // filler
            builder1.Append("".PadLeft(32));
            // filler
            builder1.Append("".PadLeft(9));
            // filler
            builder1.Append("".PadLeft(12,'0'));
            // Three more single characters read from temp-dependent offsets, in the order IPP,
            // INS, Art51.
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.IppPosition(temp), 1));
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.InsPosition(temp), 1));
            builder1.Append(AnonymizedHosp.Substring(PositionAnoHosp.Art51Position(temp), 1));
            // filler
            builder1.Append("".PadLeft(30));
            builder1.Append(rsfAceA.MntTotSejFact);
            // These PadLeft calls enforce minimum widths only: a short value is right-aligned with
            // spaces, and a long value passes through untruncated, which shifts the following
            // fields.
            builder1.Append(rsfAceA.RejetAMO.PadLeft(1));
            builder1.Append(rsfAceA.DateFactAMO.PadLeft(8));
            builder1.Append(rsfAceA.DateFactAMC.PadLeft(8));
            builder1.Append(rsfAceA.DateFactPat.PadLeft(8));
            builder1.Append(rsfAceA.DatePaiementAMO.PadLeft(8));
            builder1.Append(rsfAceA.DatePaiementAMC.PadLeft(8));
            builder1.Append(rsfAceA.DatePaiementPat.PadLeft(8));
            builder1.Append(rsfAceA.StatutAMO.PadLeft(1));
            builder1.Append(rsfAceA.StatutAMC.PadLeft(1));
            builder1.Append(rsfAceA.StatutPat.PadLeft(1));
            builder1.Append(rsfAceA.PaysAss.PadLeft(3));
            // filler
            builder1.Append("".PadLeft(44));
            // filler
            builder1.Append("".PadLeft(5));
            // filler
            builder1.Append("".PadLeft(64));
            builder1.Append(rsfAceA.Art51.PadLeft(1));
            ListAce.Add(builder1.ToString());
            // A 361-character zone; Substring throws ArgumentOutOfRangeException whenever
            // AnonymizedHosp is shorter than the zone's offset plus 361.
            string entreeSejour = AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeKeyPairs("0"), 361);

            // Linked line type "01": the first 16 characters of that zone, then "00", the link
            // index, "01" and a 64-character zone. Its length is therefore 84 plus the length of
            // idxLiaison.
            ListAce.Add(entreeSejour.Substring(0, 16) + "00" + idxLiaison + "01" + AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreePseudoF1Chiffre("0"), 64));
         
            // Same pattern for the 425-character zone: its first 16 characters prefix a "01" line
            // that carries a 94-character zone.
            string entreeSejourCnam = AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeCnamKeyPairs("0"), 425);
            ListAce.Add(entreeSejourCnam.Substring(0, 16) + "00" + idxLiaison + "01" + AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeCnamInfoPseudoChiffree("0"), 94));
            // AnonymizedHosp characters 0 to 19 of the permanent patient id zone decide whether an
            // IPP hash line is written; when that zone is blank, an empty string stands in so the
            // list keeps the same number of entries.
            if (!string.IsNullOrEmpty(AnonymizedHosp.Substring(PositionAnoHosp.IdPermanentPatient("0"), 20).ToString().Trim()))
            {
                // The hash comes from the record's own IPP, trimmed and right-padded with spaces
                // to 20 characters. The zone read above only decides whether this line is written.
                // The hash is AES-encrypted and prefixed with the key id, "00", the link index and
                // the type "08".
                ListAce.Add(SecurityUtilsQuatevia.AesKeyId + "00" + idxLiaison + "08" + SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(rsfAceA.IPP.Trim().PadRight(20, ' '))));
            }
            else
            {
                ListAce.Add(string.Empty);
            }

            // Written only when the 128-character zone is neither blank nor 128 'X' characters.
            // For example, an all-X zone yields an empty placeholder entry.
            if ((!string.IsNullOrEmpty(AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeIns("0"), 128).ToString().Trim())) && (AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeIns("0"), 128) != "".PadLeft(128, 'X')))
            {
                // Like the other linked lines, this type code is two characters, "0D".
                ListAce.Add(entreeSejour.Substring(0, 16) + "00" + idxLiaison + "0D" + AnonymizedHosp.Substring(PositionAnoHosp.ZoneChiffreeIns("0"), 128));
            }
            else
            {
                ListAce.Add(string.Empty);
            }

            // Stay identifiers are concatenated without separators or padding, so their combined
            // string, and hence the signature, depends on each field's exact stored width.
            var builder2 = new System.Text.StringBuilder();
            builder2.Append(rsfAceA.NumEnt);
            builder2.Append(rsfAceA.DateEntree);
            builder2.Append(rsfAceA.DateSortie);
            builder2.Append(rsfAceA.FinessPmsi);
            builder2.Append(rsfAceA.FinessGeo);
            builder2.Append(rsfAceA.NatOpe);

            // Linked line type "07": the 32-based MagicSign of those identifiers, AES-encrypted
            // behind the key id, "00" and the link index.
            ListAce.Add(SecurityUtilsQuatevia.AesKeyId + "00" + idxLiaison.ToString() + "07" + SecurityUtilsQuatevia.EncryptString_AES(MagicSign.MagicSign_32(builder2.ToString())));
            // Entries 7 and 8 repeat the full zones whose prefixes were used above. Substring
            // never returns null, so the `?? ""` fallback is never taken.
            ListAce.Add(entreeSejour ?? "");
            ListAce.Add(entreeSejourCnam ?? "");

            // The ninth and last entry is plain text, the entity number and invoice number joined
            // by a semicolon.
            ListAce.Add(rsfAceA.NumEnt + ";" + rsfAceA.NumFacture);
            return ListAce;
        }

        /// <summary>
        /// Anonymisation Hosp
        /// </summary>
        private void AnonymizeRecord(string ligneCrypte)
        {
            try
            {
                // Input and format are set before Process runs, and the result is read only after
                // it returns.
                magicProcessor.VidHosp = ligneCrypte;
                magicProcessor.Supportedformat = MagicConstants.SUPPORTED_FORMAT_LIST;
                magicProcessor.Process();
                // AnonymizedHosp is static, so every instance of this class shares it, and the last
                // processed record overwrites it.
                AnonymizedHosp = magicProcessor.AnoHosp;
            }
            catch
            {
                // Clearing the field before rethrowing leaves no earlier record's output behind
                // for a later reader. The bare `throw` keeps the original stack, and the exception
                // reaches Run through BuildPseudonymisedRecords and BuildRecordLines.
                AnonymizedHosp = string.Empty;

                throw;
            }
        }

        /// <summary>
        /// Formattage de la ligne A : Sejours.
        /// </summary>
        /// <param name="ligneRsfAceA">The ligne RSF ace A.</param>
        /// Retourne la structure de la ligne A
        private string FormatAdministrativeLine(RsfAceA ligneRsfAceA, int nbrligne)
        {
            var sb = new StringBuilder();
            try
            {
                // The stay number is right-aligned in 8 characters, so 3 becomes seven spaces
                // followed by "3". Numbers above 99,999,999 would widen the line.
                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceA.TypeEnrgt);
                // Six blank characters follow the type in every formatted line, keeping the FINESS
                // fields at the same offset for all record types.
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceA.FinessPmsi);
                sb.Append(ligneRsfAceA.FinessGeo);
                sb.Append(ligneRsfAceA.DateEntree);
                sb.Append(ligneRsfAceA.DateSortie);
                // The birth date itself is left out of this line; only the value CalculerAge
                // derives from the entry and birth dates is written.
                sb.Append(CalculerAge(ligneRsfAceA.DateEntree, ligneRsfAceA.DateNaiss));
                sb.Append(NormalizeCode(ligneRsfAceA.Sexe, ligneRsfAceA.CodeCivil));
                sb.Append(ResolveCode(ligneRsfAceA.CodePostal, "....."));
                // The postal code is kept only when it is exactly five digits, so "75001" is
                // copied while "7500" or "2A004" becomes five spaces.
                sb.Append(Regex.IsMatch(ligneRsfAceA.CodePostal, "^\\d{5}$") ? ligneRsfAceA.CodePostal : "".PadLeft(5));
                sb.Append(ligneRsfAceA.CodeCivil);
                sb.Append(ligneRsfAceA.RgBenef);
                sb.Append(ligneRsfAceA.IndParcourSoins);
                sb.Append(ligneRsfAceA.NatOpe);
                sb.Append(ligneRsfAceA.NatAss);
                sb.Append(ligneRsfAceA.TypeContratCompl.PadLeft(2, ' '));
                sb.Append(ligneRsfAceA.JustifExoTM.PadLeft(1, ' '));
                sb.Append(ligneRsfAceA.SejFactAss);
                sb.Append("".PadLeft(1));
                sb.Append(ligneRsfAceA.MotifNonFactAss.PadLeft(1, ' '));
                sb.Append(ligneRsfAceA.CodeGdRegime);
                sb.Append(ligneRsfAceA.RangNaiss);
                sb.Append(ligneRsfAceA.TotBaseRemb);
                sb.Append(ligneRsfAceA.TotRembAMO);
                sb.Append(ligneRsfAceA.TotHonoFact);
                sb.Append(ligneRsfAceA.TotHonoRembAM);
                sb.Append(ligneRsfAceA.TotPartAvtOC);
                sb.Append(ligneRsfAceA.TotRembOCPourPH);
                sb.Append(ligneRsfAceA.TotRembOCPourHono);
                sb.Append(ligneRsfAceA.MntTotFactPH);
                sb.Append("".PadLeft(1));
                sb.Append(ligneRsfAceA.BenefCMU);
                sb.Append(ligneRsfAceA.ValFides);
                sb.Append(ligneRsfAceA.CodeGestion);
                sb.Append("".PadLeft(9));
                sb.Append(ligneRsfAceA.NumOrgCompl);
                sb.Append(ligneRsfAceA.NumAcc);

                return sb.ToString();
            }
            catch (Exception ex)
            {
            
                throw ex;
            }
            finally
            {
                // ToString has already produced the returned string, so clearing the builder here
                // does not alter the result.
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne B : Actes codés.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne B
        private string FormatActLineB(string ligne, string dateSejour, int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceB));
            var sb = new StringBuilder();
            try
            {
                // The same raw line is parsed again here with the B converter; `dateSejour` is the
                // entry date of the most recent A line, or empty before any A line.
                var ligneRsfAceB = conv.ConvertFrom(ligne) as RsfAceB;

                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceB.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceB.FinessPmsi);
                sb.Append(ligneRsfAceB.FinessGeo);
                sb.Append(ligneRsfAceB.DateSoins);
                // The care date is written next to its day offset from the stay entry date,
                // computed by NbJoursEntre2Dates.
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceB.DateSoins));
                sb.Append(ligneRsfAceB.ModeTrait);
                sb.Append(ligneRsfAceB.DisciplPrest.PadLeft(3, ' '));
                sb.Append(ligneRsfAceB.JustifExoTM.PadLeft(1, ' '));
                sb.Append(ligneRsfAceB.SpecExec.PadLeft(2, ' '));
                // Act codes are left-aligned with trailing spaces, while the shorter code fields
                // above are right-aligned.
                sb.Append(ligneRsfAceB.CodeActe.PadRight(5, ' '));
                sb.Append(ligneRsfAceB.Qte);
                sb.Append(ligneRsfAceB.Coeff);
                sb.Append(ligneRsfAceB.TypePresta.PadLeft(1, ' '));
                sb.Append(ligneRsfAceB.CoeffMCO);
                sb.Append(ligneRsfAceB.Denbmnt.PadLeft(2, ' '));
                sb.Append(ligneRsfAceB.PrixUnit);
                sb.Append(ligneRsfAceB.MntBaseRemb);
                sb.Append(ligneRsfAceB.TauxPrest);
                sb.Append(ligneRsfAceB.MntRembAMO);
                sb.Append(ligneRsfAceB.MntTotDep);
                sb.Append(ligneRsfAceB.MntRembAMC);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne C : Honoraires médicaux inclus dans le forfait.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne C
        private string FormatActLineC(string ligne, string dateSejour, int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceC));
             var sb = new StringBuilder();
            try
            {
                var ligneRsfAceC = conv.ConvertFrom(ligne) as RsfAceC;
                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceC.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceC.FinessPmsi);
                sb.Append(ligneRsfAceC.FinessGeo);
                sb.Append(ligneRsfAceC.DateSoins);
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceC.DateSoins));
                sb.Append(ligneRsfAceC.ModeTrait);
                sb.Append(ligneRsfAceC.DisciplPrest.PadLeft(3, ' '));
                sb.Append(ligneRsfAceC.JustifExoTM.PadLeft(1, ' '));
                // SpecExec is left-aligned here, whereas FormatActLineB right-aligns the same
                // field.
                sb.Append(ligneRsfAceC.SpecExec.PadRight(2, ' '));
                sb.Append(ligneRsfAceC.CodeActe.PadRight(5, ' '));
                sb.Append(ligneRsfAceC.Qte);
                sb.Append(ligneRsfAceC.Coeff);
                sb.Append(ligneRsfAceC.Denbmnt.PadLeft(2, ' '));
                sb.Append(ligneRsfAceC.PrixUnit);
                sb.Append(ligneRsfAceC.MntBaseRemb);
                sb.Append(ligneRsfAceC.TauxPrest);
                sb.Append(ligneRsfAceC.MntRembAMO);
                sb.Append(ligneRsfAceC.MntTotDep);
                sb.Append(ligneRsfAceC.MntRembAMC);
                // Eleven blanks sit between the amounts and the consultation unit type, fixing the
                // offsets of the last two fields.
                sb.Append("".PadLeft(11));
                sb.Append(ligneRsfAceC.TypeUnitConsult.PadLeft(2, ' '));
                sb.Append(ligneRsfAceC.CoeffMCO);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne H : Indemnité de transfert.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne H
        private string FormatUnitLineH(string ligne, string dateSejour, int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceH));
             var sb = new StringBuilder();
            try
            {
                var ligneRsfAceH = conv.ConvertFrom(ligne) as RsfAceH;

                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceH.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceH.FinessPmsi);
                sb.Append(ligneRsfAceH.FinessGeo);
                // H lines take their day offset from the start date of care rather than from an
                // act date.
                sb.Append(ligneRsfAceH.DateDebSej);
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceH.DateDebSej));
                sb.Append(ligneRsfAceH.CodeUCD);
                sb.Append(ligneRsfAceH.Indication.PadLeft(7, ' '));
                sb.Append(ligneRsfAceH.CoeffFract);
                sb.Append(ligneRsfAceH.PrixAchatUnit);
                sb.Append(ligneRsfAceH.MntUnitEcartIndemn);
                sb.Append(ligneRsfAceH.MntTotEcartIndemn);
                sb.Append(ligneRsfAceH.Qte);
                sb.Append(ligneRsfAceH.MntTotFact);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne L : Forfaits médicaux codés.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne L
        private string FormatActsLineL(string ligne, string dateSejour, int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceL));
             var sb = new StringBuilder();
            try
            {
                var ligneRsfAceL = conv.ConvertFrom(ligne) as RsfAceL;

                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceL.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceL.FinessPmsi);
                sb.Append(ligneRsfAceL.FinessGeo);
                sb.Append(ligneRsfAceL.RgBenef);
                sb.Append(ligneRsfAceL.ModeTrait);
                sb.Append(ligneRsfAceL.DisciplPrest.PadLeft(3, ' '));
                sb.Append(ligneRsfAceL.DateActe1.PadLeft(8, ' '));
                // Each of the five act slots has the same 23-character layout: date in 8, offset
                // zero-padded to 5, quantity zero-padded to 2, and code left-aligned in 8. An
                // offset of "3" becomes "00003".
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceL.DateActe1).PadLeft(5, '0'));
                sb.Append(ligneRsfAceL.Qte1.PadLeft(2, '0'));
                sb.Append(ligneRsfAceL.CodeActe1.PadRight(8, ' '));
                sb.Append(ligneRsfAceL.DateActe2.PadLeft(8, ' '));
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceL.DateActe2).PadLeft(5, '0'));
                sb.Append(ligneRsfAceL.Qte2.PadLeft(2, '0'));
                sb.Append(ligneRsfAceL.CodeActe2.PadRight(8, ' '));
                sb.Append(ligneRsfAceL.DateActe3.PadLeft(8, ' '));
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceL.DateActe3).PadLeft(5, '0'));
                sb.Append(ligneRsfAceL.Qte3.PadLeft(2, '0'));
                sb.Append(ligneRsfAceL.CodeActe3.PadRight(8, ' '));
                sb.Append(ligneRsfAceL.DateActe4.PadLeft(8, ' '));
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceL.DateActe4).PadLeft(5, '0'));
                sb.Append(ligneRsfAceL.Qte4.PadLeft(2, '0'));
                sb.Append(ligneRsfAceL.CodeActe4.PadRight(8, ' '));
                sb.Append(ligneRsfAceL.DateActe5.PadLeft(8, ' '));
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceL.DateActe5).PadLeft(5, '0'));
                sb.Append(ligneRsfAceL.Qte5.PadLeft(2, '0'));
                sb.Append(ligneRsfAceL.CodeActe5.PadRight(8, ' '));

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne M : Actes CCAM.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne M
        private string FormatCcamLineM(string ligne, string dateSejour,int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceM));
            var sb = new StringBuilder();
            try
            {
                var ligneRsfAceM = conv.ConvertFrom(ligne) as RsfAceM;

                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceM.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceM.FinessPmsi);
                sb.Append(ligneRsfAceM.FinessGeo);
                sb.Append(ligneRsfAceM.DateActe);
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceM.DateActe));
                sb.Append(ligneRsfAceM.ModeTrait);
                sb.Append(ligneRsfAceM.DisciplPrest.PadLeft(3, ' '));
                // The CCAM code is left-aligned in 13 characters; each modifier and condition flag
                // below is one character wide.
                sb.Append(ligneRsfAceM.CodeCCAM.PadRight(13, ' '));
                sb.Append(ligneRsfAceM.ExtDoc.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.Activite);
                sb.Append(ligneRsfAceM.Phase);
                sb.Append(ligneRsfAceM.Modif1.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.Modif2.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.Modif3.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.Modif4.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.CodeAssActeNonPrevu.PadLeft(1, ' '));
                sb.Append(ligneRsfAceM.CodeRembSousCond.PadLeft(1, ' '));
                // Sixteen tooth fields of two characters each add 32 characters to every M line,
                // whether they are filled or not.
                sb.Append(ligneRsfAceM.Dent1.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent2.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent3.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent4.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent5.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent6.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent7.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent8.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent9.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent10.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent11.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent12.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent13.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent14.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent15.PadLeft(2, ' '));
                sb.Append(ligneRsfAceM.Dent16.PadLeft(2, ' '));

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Formattage de la ligne P : LPP.
        /// </summary>
        /// <param name="ligne">The ligne.</param>
        /// <param name="dateSejour">The date sejour.</param>
        /// Retourne la structure de la ligne P
        private string FormatLppLineP(string ligne, string dateSejour, int nbrligne)
        {
            var conv = TypeDescriptor.GetConverter(typeof(RsfAceP));
            var sb = new StringBuilder();
            try
            {
                var ligneRsfAceP = conv.ConvertFrom(ligne) as RsfAceP;

                sb.Append(nbrligne.ToString().PadLeft(8));
                sb.Append(ligneRsfAceP.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(ligneRsfAceP.FinessPmsi);
                sb.Append(ligneRsfAceP.FinessGeo);
                sb.Append(ligneRsfAceP.DateDebSej);
                sb.Append(NbJoursEntre2Dates(dateSejour, ligneRsfAceP.DateDebSej));
                // Unlike the CCAM code in M lines, the LPP code is right-aligned in 13 characters.
                sb.Append(ligneRsfAceP.CodeLPP.PadLeft(13, ' '));
                sb.Append(ligneRsfAceP.Qte);
                sb.Append(ligneRsfAceP.TarifLPP);
                sb.Append(ligneRsfAceP.MntTotFact);
                sb.Append(ligneRsfAceP.PrixAchatUnit);
                sb.Append(ligneRsfAceP.MntUnitIndem);
                // P lines end with the amounts; there is no trailing filler after them.
                sb.Append(ligneRsfAceP.MntTotIndem);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }

        #endregion
    }
}
