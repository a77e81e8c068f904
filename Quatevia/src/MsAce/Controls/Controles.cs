using Quatevia.Magiclib;
using Quatevia.Outils.Crypto;
using Quatevia.Security.Cryptography;
using CacheManager.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsAce.Controls
{
    #region Classe publique
    ///----------------------------------------------------------------------------
    /// <summary>
    /// Classe publique de gestion des controles.
    /// </summary>
    ///----------------------------------------------------------------------------
    public partial class Controles
    {
        #region Declarations globales de la classe

        /// <summary>
        /// Cache given to the constructor and kept for the lifetime of the instance.
        /// </summary>
        private readonly ICacheManager<object> cacheManager;
        /// <summary>
        /// Processor that turns the identity line built in BuildAnonymizedRecords into the string
        /// stored in AnonymizedHosp.
        /// </summary>
        private Magic magicProcessor;
        // Object contenant les donnée du fichier Ace 
        private SharedAce.Messages.RsfAceMcoPub publicMcoData;
        private SharedAce.Messages.RsfAceMcoRaw rawMcoData;
        /// <summary>
        /// Static, so one stream is shared by every instance of this class.
        /// </summary>
        private static FileStream fileStream;
        private static BinaryReader binaryReader;
        /// <summary>
        /// Static and shared by every instance. Anonymize overwrites it for each type A record, and
        /// BuildAnonymizedRecords reads it right after that call. Two records processed at the same
        /// time on different instances would read each other's value.
        /// </summary>
        public static string AnonymizedHosp;
        /// <summary>
        /// Read from the string table once per instance, when the object is built.
        /// </summary>
        private string infoSuffix;
        #endregion

        #region Accesseurs

        /// <summary>
        /// Object des donnas RsfAce
        /// </summary>
        public SharedAce.Messages.RsfAceMcoPub Data
        {
            // Every accessor and method here is marked NoInlining, so each one stays a separate
            // frame in stack traces.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return publicMcoData; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { publicMcoData = value; }
        }

        /// <summary>
        /// Raw form of the file data, kept next to the public form in Data.
        /// </summary>
        public SharedAce.Messages.RsfAceMcoRaw Rawdata
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return rawMcoData; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { rawMcoData = value; }
        }

        #endregion

        #region Constructeurs et destructeurs

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Controles(ICacheManager<object> cache, Magic magic)
        {
            // The string table is read before the cache and processor are stored. If the lookup
            // throws, the object is never built.
            infoSuffix = StringTable.StringLookup.Lookup(810);
            cacheManager = cache;
            magicProcessor = magic;
        }
        #endregion

        #region Methodes de gestion des controles

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<SharedCommon.VerifStatus> Run()
        {
            // The check runs on whatever Data holds when Run is called. It should be set before
            // this point.
            return await VerifTransForm();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<string> BuildRecordLines(string source, List<string> lines)
        {
            string recordType = string.Empty;
            List<string> detailAceB = new List<string>();
            List<string> dataFinal = new List<string>();
            String dateEntree = string.Empty;
            TypeConverter aceType = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceA));
            // Record counter. It is raised only on type A, so every detail line after an A carries
            // that A's number. Example: A, B, C, A, M gives 1, 1, 1, 2, 2. Detail lines before any
            // A get 0 and an empty entry date.
            int nbEnregB = 0;

            foreach (String str in lines)
            {
                // An empty line throws here, because Substring(0, 1) needs at least one character.
                recordType = str.Substring(0, 1);
                // A line whose first character matches none of the cases is dropped without any
                // error.
                switch (recordType)
                {
                    case string t when t == StringTable.StringLookup.Lookup(822): //---> Type A
                        nbEnregB++;
                        SharedAce.Domaine.RsfAceA aceA = aceType.ConvertFrom(str) as SharedAce.Domaine.RsfAceA;
                        // Must run before dateEntree is updated below. It also sets the static
                        // AnonymizedHosp that this call relies on.
                        dataFinal.AddRange(BuildAnonymizedRecords(aceA, str));
                        detailAceB.Add(FormatRecordALine(aceA, nbEnregB));
                        // Every following detail line measures its day offset from this date until
                        // the next type A line.
                        dateEntree = aceA.DateEntree;
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(828): //---> Type B
                        detailAceB.Add(FormatRecordBLine(str, dateEntree, nbEnregB));
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(834): //---> Type C
                        detailAceB.Add(FormatRecordCLine(str, dateEntree, nbEnregB));
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(840): //---> Type H
                        detailAceB.Add(FormatRecordHLine(str, dateEntree, nbEnregB));
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(846): //--> Type L
                        detailAceB.Add(FormatRecordLLine(str, dateEntree, nbEnregB));
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(852): //---> Type M
                        detailAceB.Add(FormatRecordMLine(str, dateEntree, nbEnregB));
                        break;

                    case string t when t == StringTable.StringLookup.Lookup(858):  //---> Type P
                        detailAceB.Add(FormatRecordPLine(str, dateEntree, nbEnregB));
                        break;
                }
            }
            // Detail lines always come after the anonymized block, whatever their order in the
            // input.
            dataFinal.AddRange(detailAceB);
            return dataFinal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<string> BuildAnonymizedRecords(SharedAce.Domaine.RsfAceA linefichierA, string lineFichier)
        {
            List<string> linesAnoHosp = new List<string>();
            StringBuilder StrBuild = new StringBuilder();
            string linesHospBuilderAR = string.Empty;
            string linesHospBuilderCR = string.Empty;

            // One key id is made per record and repeated in every keyed line below, so those lines
            // can be matched to each other.
            string ZoneChiffreeKeyId = SecurityUtilsQuatevia.IdxLiaisonGen();

            string refuseFacturation = StringTable.StringLookup.Lookup(864);
            string validMedecin = StringTable.StringLookup.Lookup(738);

            // The fields are appended in the fixed order the processor expects. None are padded or
            // cut here, so each value must already have its field width, or every later field
            // moves.
            StrBuild.Append(linefichierA.NumImmatAss);
            StrBuild.Append(linefichierA.CleNumImmat);
            StrBuild.Append(linefichierA.CodeGdRegime);
            StrBuild.Append(linefichierA.CodeGestion);
            StrBuild.Append(linefichierA.DateNaiss);
            StrBuild.Append(linefichierA.Sexe);
            // Twenty zeros fill a fixed slot in the identity layout.
            StrBuild.Append("".PadLeft(20, '0'));
            StrBuild.Append(refuseFacturation);
            StrBuild.Append(linefichierA.FinessPmsi);
            StrBuild.Append(linefichierA.NumImmatInd);
            StrBuild.Append(linefichierA.CleNumImmatInd);
            StrBuild.Append(linefichierA.JustifExoTM);
            StrBuild.Append("".PadLeft(1));
            StrBuild.Append(linefichierA.NatAss);
            StrBuild.Append(linefichierA.TypeContratCompl);
            StrBuild.Append("".PadLeft(56));
            StrBuild.Append(linefichierA.BenefCMU);
            StrBuild.Append("".PadLeft(50));
            StrBuild.Append(linefichierA.RangNaiss);
            StrBuild.Append("".PadLeft(41));
            StrBuild.Append(linefichierA.NumAcc);
            StrBuild.Append(linefichierA.NumOrgCompl);
            StrBuild.Append("".PadLeft(24));
            StrBuild.Append(linefichierA.DateEntree);
            StrBuild.Append(linefichierA.DateSortie);
            StrBuild.Append("".PadLeft(63));
            // PadLeft only widens the value and never shortens it. An IPP longer than 20
            // characters makes the line longer.
            StrBuild.Append(linefichierA.IPP.PadLeft(20));
            StrBuild.Append(linefichierA.INS.PadLeft(15));
            StrBuild.Append(linefichierA.Art51.PadLeft(1));

            // Sets AnonymizedHosp. Everything below reads fixed positions from it, so it must be
            // called first.
            Anonymize(StrBuild.ToString());

            StringBuilder StrBuild1 = new StringBuilder();
            // Characters 16 to 18 of the anonymized string choose the offsets used for the
            // single-character reads below.
            string posOrg = AnonymizedHosp.Substring(16, 3);

            StrBuild1.Append(ZoneChiffreeKeyId);

            StrBuild1.Append(linefichierA.FinessPmsi);

            // Find carracteres 
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.CrNumImmat(posOrg), 1));
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.CrDateNaiss(posOrg), 1));
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.CrSexe(posOrg), 1));
            StrBuild1.Append(StringTable.StringLookup.Lookup(474));

            StrBuild1.Append(CheckBirthDate(linefichierA.DateEntree));

            StrBuild1.Append("".PadLeft(17));
            StrBuild1.Append("".PadLeft(60));
            StrBuild1.Append(linefichierA.DateNaiss);
            StrBuild1.Append("".PadLeft(9));
            // Takes 12 characters from the pseudo-date zone and the entry date, and produces the
            // delay value written in this slot.
            StrBuild1.Append(SecurityUtilsQuatevia.GetDelaiPseudoDate(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreePseudoDate(posOrg), 12), linefichierA.DateEntree));
            StrBuild1.Append("".PadLeft(8));
            StrBuild1.Append(linefichierA.DateEntree);
            StrBuild1.Append(linefichierA.DateSortie);
            StrBuild1.Append(linefichierA.RgBenef);
            StrBuild1.Append(linefichierA.RangNaiss);
            StrBuild1.Append("".PadLeft(32));

            StrBuild1.Append("".PadLeft(9));
            // Twelve zeros fill a fixed slot in the line layout.
            StrBuild1.Append("".PadLeft(12, '0'));

            // Find carracteres 
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.IppPosition(posOrg), 1));
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.InsPosition(posOrg), 1));
            StrBuild1.Append(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.Art51Position(posOrg), 1));

            StrBuild1.Append("".PadLeft(30));
            StrBuild1.Append(linefichierA.MntTotSejFact);
            StrBuild1.Append(linefichierA.RejetAMO.PadLeft(1));
            StrBuild1.Append(linefichierA.DateFactAMO.PadLeft(8));
            StrBuild1.Append(linefichierA.DateFactAMC.PadLeft(8));
            StrBuild1.Append(linefichierA.DateFactPat.PadLeft(8));
            StrBuild1.Append(linefichierA.DatePaiementAMO.PadLeft(8));
            StrBuild1.Append(linefichierA.DatePaiementAMC.PadLeft(8));
            StrBuild1.Append(linefichierA.DatePaiementPat.PadLeft(8));
            StrBuild1.Append(linefichierA.StatutAMO.PadLeft(1));
            StrBuild1.Append(linefichierA.StatutAMC.PadLeft(1));
            StrBuild1.Append(linefichierA.StatutPat.PadLeft(1));
            StrBuild1.Append(linefichierA.PaysAss.PadLeft(3));
            StrBuild1.Append("".PadLeft(44));
            StrBuild1.Append("".PadLeft(5));
            StrBuild1.Append("".PadLeft(64));
            StrBuild1.Append(linefichierA.Art51.PadLeft(1));

            // The identity line is always at index 0.
            linesAnoHosp.Add(StrBuild1.ToString());

            // Recuperation des lignes AnoHosp
            linesHospBuilderAR = AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeKeyPairs(validMedecin), 361);
            // Line 1 is built from a 16-character prefix, a separator, the key id, a marker and 64
            // characters of the pseudo zone.
            linesAnoHosp.Add(linesHospBuilderAR.Substring(0, 16) + StringTable.StringLookup.Lookup(448) + ZoneChiffreeKeyId + StringTable.StringLookup.Lookup(632)
                + AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreePseudoF1Chiffre(validMedecin), 64));
            // Same rule for the second zone: it must hold at least 425 characters. Line 2 takes 94
            // characters of its info zone.
            linesHospBuilderCR = AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeCnamKeyPairs(validMedecin), 425);
            linesAnoHosp.Add(linesHospBuilderCR.Substring(0, 16) + StringTable.StringLookup.Lookup(448) + ZoneChiffreeKeyId + StringTable.StringLookup.Lookup(632)
                + AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeCnamInfoPseudoChiffree(validMedecin), 94));

            // A blank 20-character permanent-id zone means there is no IPP line. An empty string
            // is added instead, so index 3 keeps its place.
            if (!string.IsNullOrEmpty(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.IdPermanentPatient(validMedecin), 20).ToString().Trim()))
            {
                // The IPP is trimmed and right-padded with spaces to 20 characters before hashing.
                // The same patient therefore gets the same hash whatever spaces surround the IPP
                // in the input.
                linesAnoHosp.Add(SecurityUtilsQuatevia.AesKeyId + StringTable.StringLookup.Lookup(448) + ZoneChiffreeKeyId
                    + StringTable.StringLookup.Lookup(656) + SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(linefichierA.IPP.Trim().PadRight(20, ' '))));
            }
            else
            {
                linesAnoHosp.Add(string.Empty);
            }

            // The INS zone counts as absent when it is blank or made of 128 'X' characters. In
            // both cases index 4 gets an empty string.
            if ((!string.IsNullOrEmpty(AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeIns(validMedecin), 128).ToString().Trim()))
                && (AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeIns(validMedecin), 128) != "".PadLeft(128, 'X')))
            {
                linesAnoHosp.Add(linesHospBuilderAR.Substring(0, 16) + StringTable.StringLookup.Lookup(448) + ZoneChiffreeKeyId + StringTable.StringLookup.Lookup(748)
                    + AnonymizedHosp.Substring(SharedAnoHosp.Utils.PositionAnoHosp.ZoneChiffreeIns(validMedecin), 128));
            }
            else
            {
                linesAnoHosp.Add(string.Empty);
            }

            // The stay signature covers entry number, entry and exit dates, both FINESS numbers
            // and the nature of operation, in this order. Any change to this order changes the
            // signature.
            StringBuilder StrBuild2 = new StringBuilder();
            StrBuild2.Append(linefichierA.NumEnt);
            StrBuild2.Append(linefichierA.DateEntree);
            StrBuild2.Append(linefichierA.DateSortie);
            StrBuild2.Append(linefichierA.FinessPmsi);
            StrBuild2.Append(linefichierA.FinessGeo);
            StrBuild2.Append(linefichierA.NatOpe);

            linesAnoHosp.Add(SecurityUtilsQuatevia.AesKeyId + StringTable.StringLookup.Lookup(448) + ZoneChiffreeKeyId.ToString()
                + StringTable.StringLookup.Lookup(600) + SecurityUtilsQuatevia.EncryptString_AES(MagicSign.MagicSign_32(StrBuild2.ToString())));

            // The full zones go at indices 6 and 7 as read. The null checks never fire, because
            // Substring never returns null.
            linesAnoHosp.Add(linesHospBuilderAR ?? "");
            linesAnoHosp.Add(linesHospBuilderCR ?? "");

            // The last line joins the entry number and the invoice number with a separator from
            // the string table.
            linesAnoHosp.Add(linefichierA.NumEnt + StringTable.StringLookup.Lookup(876) + linefichierA.NumFacture);
            return linesAnoHosp;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Anonymize(string lineFichierA)
        {
            try
            {
                magicProcessor.VidHosp = lineFichierA;
                magicProcessor.Supportedformat = MagicConstants.SUPPORTED_FORMAT_LIST;
                magicProcessor.Process();
                AnonymizedHosp = magicProcessor.AnoHosp;
            }
            catch
            {
                // On any failure the field is emptied and the exception is passed on, so later
                // reads cannot use the output of an earlier record.
                AnonymizedHosp = string.Empty;
                throw;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordALine(SharedAce.Domaine.RsfAceA linefichierA, int nbEnregB)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Enregistrement A
                sb.Append(nbEnregB.ToString().PadLeft(8));                    // (8) NumEnregA --> (Numéro de l’enregistrement) ->  Valeur 00000001 à 99999999
                sb.Append(linefichierA.TypeEnrgt);                            // (1) TypeEnrgt --> (Type d’enregistrement) ->  Valeur A
                sb.Append("".PadLeft(6));     // (6) NumLotFact --> (Numéro du lot de facturation) ->  Champ à blanc
                sb.Append(linefichierA.FinessPmsi);                           // (9) FinessPmsi --> (N °FINESS du T.IP) ->  Valeur sans cle.
                sb.Append(linefichierA.FinessGeo);                            // (9) FinessGeo --> (FINESS Géographique) ->  -  Valeur sans cle.
                sb.Append(linefichierA.DateEntree);                           // (8) DateEntree --> (Date d’entrée) ->  Valeur au format AAAAMMJJ
                sb.Append(linefichierA.DateSortie);                           // (8) DateSortie --> (Date de sortie) ->  Valeur au format AAAAMMJJ ou à blanc si le r9 est F ou J.
                sb.Append(FormatAgeBetweenDates(linefichierA.DateEntree, linefichierA.DateNaiss)); // (1) CodeTypeDateNaiss --> (Code type de la date de naissance) -> Nouveau ACE 2019
                // 0:  Date ouvrante de droit - DateNaiss est valorisée
                // 1:  Date fermante de droit - DateNaiss est valorisée
                // 2:  Date inconnue          - DateNaiss est à spaces
                sb.Append(cesarRenvCle(linefichierA.Sexe, linefichierA.CodeCivil)); // (1) CodeSexe --> (Code sexe 1: masculin, 2: féminin, 3: indéterminé) ->  (M F ou I recodé chiffré.) -  Valeurs: 1=Masculin, 2=Féminin, 3=indéterminé
                // The postal code is passed with the pattern "31(420|520)". The one-character
                // result fills the new-postal-code indicator.
                sb.Append(LookupRecordId(linefichierA.CodePostal, "31(420|520)")); // (1) NouvCodPostal --> (Indicateur de nouveau code postal) ->  Valeur à blanc si DateEntree < 01/12/2016. Sinon - Indicateur si allégation de nouveau code postal sur le bénéficiaire (mère de l’Enfant en cas de naissance de l’enfant en sus du montant de la base) -  Valeurs: 0, 1
                // Only a code of exactly five digits is copied. Anything else, including a code
                // with letters, becomes five spaces, so the field width stays fixed.
                sb.Append(Regex.IsMatch(linefichierA.CodePostal, @"^\d{5}$") ? linefichierA.CodePostal : "".PadLeft(5)); // (5) CodePostal --> (Code postal du bénéficiaire des soins) ->  Valeur à blanc si DateEntree < 01/12/2016. Sinon - Valeur du code postal du bénéficiaire des soins (mère de l’Enfant en cas de naissance de l’enfant en sus du montant de la base)
                sb.Append(linefichierA.CodeCivil);                            // (2) CodeCivil --> (Code civil du bénéficiaire des soins) ->  Valeur du code civil dans la carte vitale du bénéficiaire des soins Valeur 1 ou 2
                sb.Append(linefichierA.RgBenef);                              // (2) RegBenef --> (Rang du bénéficiaire des soins) ->  Valeur du rang de bénéficiaire des soins dans la carte vitale du patient (01 si maladie de l’enfant)
                sb.Append(linefichierA.IndParcourSoins);                      // (1) IndParcourSoins --> (Indicateur de parcours de soins) ->  Noté à blanc si non porteur de la carte vitale ou de l’attestation de droits Valeur 1 si soins non coordonnés Valeur 2 si soins coordonnés Valeur 3 si soins en urgence
                sb.Append(linefichierA.NatOpe);                               // (1) NatOpe --> (Nature de l’opération) ->  (M O I R recodé chiffré) Valeurs et valeurs possibles : 1 = Maladie, 2 = Maternité 4 = Ave 8 = Rejet -  Vision des rejets Vision à réimputer en AM Valeurs: 1, 2, 4, 8
                sb.Append(linefichierA.NatAss);                               // (3) CodeNatAss --> (Nature d’assurance) ->  Valeur cf table des natures d’assurance (§ 6.1).
                sb.Append(linefichierA.TypeContratCompl.PadLeft(2, ' '));     // (2) TypeContratCompl --> (Type de contrat complémentaire) ->  Valeur nouvelle nomenclature à partir de 2014, renseigné sur la carte, 00 si contrat inconnu ou Code laissé à blanc pour les patients sans CV (AME THS …)
                sb.Append(linefichierA.JustifExoTM.PadLeft(1, ' '));          // (1) JustifExoTM ->  (1) JustifExoTM --> (Justification d’exonération du ticket modérateur) ->  À blanc si pas d’exo TM, À renseigner si assuré ecnu en ALD pour avoir les INPG à blanc ou autorisation de l’examen médical des prestations non partiquem exclues du champ de lésion exonérant dans un protocole
                // Valeurs: B=Grossesse pathologique, C= Maternité, I=VIH, J=Non applicable à Я ALD , L=Longue durée, N= INPG, P=Invalidité-maladie professionnelle, T=Tuberculose, Z=exo sur nature de prestation/GHS
                // Non reconnu : E, F, G, H, K, M, Q, R, S, V, Y
                sb.Append(linefichierA.SejFactAss);                           // (1) SejFactAss --> (Séjour facturé à l’assurance maladie (O, N ou J)) ->  Si Vision RIM et GD AT-MP alors Valeurs possibles : N, J Autres situations : Position à O systématiquement
                sb.Append("".PadLeft(1));                                 // (1) Zone à blanc
                // A one-character field with no comment of its own, filled with a space when the
                // value is empty.
                sb.Append(linefichierA.MotifNonFactAss.PadLeft(1, ' '));
                sb.Append(linefichierA.CodeGdRegime);                         // (3) CodeRegimeAmo --> (Code du régime de l’AMO obligatoire) ->  Valeur cf table des régimes
                sb.Append(linefichierA.RangNaiss);                            // (2) RangNaiss --> (Identification des jumeaux) ->  Si enfant né le même jour et même mois que les autres enfants, le champ prendra la valeur 1 ou 2. Sinon, il sera à blanc.
                sb.Append(linefichierA.TotBaseRemb);                          // (8) TotBaseRemb --> (Total des bases de remboursement) ->  Montant des bases de remboursement sur le séjour (HF hors ENC hors DMI)
                sb.Append(linefichierA.TotRembAMO);                           // (16) TotRembAMO --> (Total des montant remboursés par l’AMO) ->  Valeur
                sb.Append(linefichierA.TotHonoFact);                          // (8) TotHonoFact --> (Total des honoraires facturés) ->  Valeur
                sb.Append(linefichierA.TotHonoRembAM);                        // (8) TotHonoRembAM --> (Total des Hom remboursés par l’AM) ->  Valeur
                sb.Append(linefichierA.TotPartAvtOC);                         // (13) TotPartAvtOC --> (Total Part AMO avant remb complémentaire) ->  Valeur
                sb.Append(linefichierA.TotRembOCPourPH);                      // (13) TotRembOCPourPH --> (Total remb compl pour PH dans tous les tarifs) ->  Valeur
                sb.Append(linefichierA.TotRembOCPourHono);                    // (13) TotRembOCPourHono --> (Total remb compl pour Honoraires dans tous les tarifs) ->  Valeur
                sb.Append(linefichierA.MntTotFactPH);                         // (13) MntTotFactPH --> (Montant total des dépenses facturées Participation PH) ->  (Remboursements référentiel CA et SEL)
                sb.Append("".PadLeft(1));                                 // (1) Zone à blanc
                sb.Append(linefichierA.BenefCMU);                             // (1) BenefCMU --> (Indicateur de bénéficiaire de la CMU) ->  Valeurs: 0=sans CMU, 1 = CMU de base, 2 = CMU de base + C.S, 3 = CMU complémentaire
                sb.Append(linefichierA.ValFides);                             // (1) ValFides --> (Validation FIDES) ->  Valeurs 0 : NV Anomalie de contrôle du numéro de sécurité sociale ou la recherche n’a pas abouti 1 : NV en cours : pas de contrôle effectué, la vision est envoyée directemetn en AM 2 : V les informations de l’assuré : numéro de sécurité sociale, code civil et rang de naissance sont validés 3 : V mais ne comporte pas d’information d’état civil 4 : V mais le code civil n’est pas fourni 5 : V mais le rang de naissance n’est pas fourni
                sb.Append(linefichierA.CodeGestion);                          // (3) CodeGestion -->  (Code de gestion) ->  Gestion interne à l’établissement
                sb.Append("".PadLeft(9));                                 // (9) Zone de 9 blancs -->  (Zone réservée CNAMTS) ->  Zone réservée CNAMTS
                sb.Append(linefichierA.NumOrgCompl);                          // (20) NumOrgCompl --> (Numéro d’organisme complémentaire) ->  Si Type de Contrat <> 00 alors NumOrganisme pour vision LRAPO 99 999 99 999 avec 5 premiers chiffres : Code Organisme imposé en alimentant le code organisme de tarification puis 5 *0 Si Type de Contrat = 00 alors numéro de contrat (ex: 969 DAM CNRTL chez un non assuré DADC) (numéro de contrat) -  Si contexte CMU CMU de base => Code CPAM CMU complémentaire => Code CPAM suivie des 15 premiers caractères de l ’identifiant national du titulaire de la CMU Si aucun autre contrat et si contexte AME THS ou PUMA => Code CPAM Si identifiant national inconnu => 00 suivi de l ’INS Pour les cachés AME THS utiliser le NumCRPCEN au niveau du STS suivi de l ’INS Si vision séjour avec facturation de la CMU à l ’assurance maladie, mettre le numéro de contrat spéciale associé à la caisse du patient Si vision séjour avec non facturation de la CMU à l ’assurance maladie, mettre le numéro de contrat spéciale associé au bureau de liquidation de l ’établissement
                sb.Append(linefichierA.NumAcc);                               // (12) NumAcc --> (N° d’accident du travail) ->  Contexte accident du travail si correspondance entre la ligne B et la ligne A pour le numéro d’accident (Zones a blanc si non AT) Valorisé si renseigné dans le dossier patient au niveau du logiciel Sinon, contrôle formel : Numéro (11 chiffres + la clé).
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" starts the stack trace again from this method.
                throw ex;
            }
            finally
            {
                // Runs after ToString has already built the returned string, so the result is not
                // affected.
                sb.Clear();
                sb = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordBLine(string lineFichierB, string dateEntree, int nbEnregB)
        {
            TypeConverter typeB = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceB));
            StringBuilder sb = new StringBuilder();

            try
            {
                // The conversion uses "as", so a converter that returns another type gives null,
                // and the next property read throws.
                var fichB = typeB.ConvertFrom(lineFichierB) as SharedAce.Domaine.RsfAceB;

                // Enregistrement B
                sb.Append(nbEnregB.ToString().PadLeft(8));                     // (8) NumEnregB --> Valeur idem A, Valeur 00000001...
                sb.Append(fichB.TypeEnrgt);                                    // (1) TypeEnrgt --> (Type d’enregistrement) ->  Valeur B
                sb.Append("".PadLeft(6));      // (6) NumLotFact --> (Numéro du lot de facturation) ->  Champ à blanc
                sb.Append(fichB.FinessPmsi);                                   // (9) FinessPmsi --> (N °FINESS du T.IP) ->  Valeur sans clé FINESS
                sb.Append(fichB.FinessGeo);                                    // (9) FinessGeo --‐> (FINESS Géographique) -  Valeur sans clé FINESS
                sb.Append(fichB.DateSoins);                                    // (8) DateSoins --‐> (Date de soins) -‐ Valeur au format AAAAMMJJ
                // Unlike the L line, this offset is not zero-padded here. Its width depends on
                // what NbJoursEntre2Dates returns.
                sb.Append(NbJoursEntre2Dates(dateEntree, fichB.DateSoins)); // (5) NumJourAct --‐> (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date des soins) -‐ Valeur comprise entre ‘00000’ et ‘07300 ‘identique à la ligne H
                sb.Append(fichB.ModeTrait);                                    // (1) ModeTrait --‐> (Mode de traitement) -  Valeur: 1 pour les prestations en Tip, 2-9 non usité
                sb.Append(fichB.DisciplPrest.PadLeft(3, ' '));                 // (3) DisciplPrest --‐> (Discipline de prestation) -  Valeur: cf table des disciplines santé dans la nomenclature des prestations de santé
                sb.Append(fichB.JustifExoTM.PadLeft(1, ' '));                  // (1) JustifExoTM --‐> (Justification de l ’ exonération du ticket modérateur) -  A blanc si pas d ’ exo TM, à renseigner si patient identifié en ALD ou autorisation de l ’ examen médical des prestations dites non prevues : Cf ligne A
                sb.Append(fichB.SpecExec.PadLeft(2, ' '));                     // (2) SpecExec --‐> (Spécialité d ’ exécution) -  Valeur: Cf table des spécialités de l ’ exécutant
                // Codes are padded on the right and numbers on the left. A longer value is never
                // cut.
                sb.Append(fichB.CodeActe.PadRight(5, ' '));                    // (5) CodeActe --‐> (Code de l ’ acte, prestation, médicament, dispositif médical) -  Valeur: Cf nomenclatures (NGAP Enrichi etc…)
                sb.Append(fichB.Qte);                                          // (2) Qte --‐> (Quantité) -  identique à la ligne L
                sb.Append(fichB.Coeff);                                        // (4) Coeff --‐> (Coeff) -  Valeur: identique à la ligne L
                sb.Append(fichB.TypePresta.PadLeft(1, ' '));                   // (1) TypePresta --‐> (Cf table C89)
                sb.Append(fichB.CoeffMCO);                                     // (4) Coeff --‐> (Coeff) -  Valeur: identique à la ligne L
                sb.Append(fichB.Denbmnt.PadLeft(2, ' '));                      // (2) DenMnt --‐> (Dénombrement du montant) -  Valeur: Cf table des unités de dénombrement des montants
                sb.Append(fichB.PrixUnit);                                     // (9) PrixUnit --‐> (Prix unitaire TTC) -  Montant unitaire TTC
                sb.Append(fichB.MntBaseRemb);                                  // (8) MntBaseRemb --‐> (Montant de base de remboursement) -  Valeur: montant de la base de remboursement
                sb.Append(fichB.TauxPrest);                                    // (4) TauxPrest --‐> (Taux de la prestation) -  Valeur: taux en N3V1 Pour un taux de 50 % : taux envoyé = 0050 Si taux NC ou demande de dérogation non obtenue ou acte non prévu dans mixte ou (21,22,45,75,96) => 0000
                sb.Append(fichB.MntRembAMO);                                   // (8) MntRembAMO --‐> (Montant remboursé par l ’ AMO) -  Valeur: montant remboursement par l ’ AMO
                sb.Append(fichB.MntTotDep);                                    // (9) MntTotDep -->  (Montant total de la dépense) -  Montant de la dépense calculée
                sb.Append(fichB.MntRembAMC);                                   // (8) MntRembAMC (Montant remboursé par l’AMC)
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordCLine(string lineFichierC, string dateEntree, int nbEnregB)
        {
            TypeConverter typeC = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceC));
            StringBuilder sb = new StringBuilder();

            try
            {
                var fichC = typeC.ConvertFrom(lineFichierC) as SharedAce.Domaine.RsfAceC;

                // Enregistrement C
                sb.Append(nbEnregB.ToString().PadLeft(8));
                sb.Append(fichC.TypeEnrgt);
                sb.Append("".PadLeft(6));
                sb.Append(fichC.FinessPmsi);
                sb.Append(fichC.FinessGeo);
                sb.Append(fichC.DateSoins);
                sb.Append(NbJoursEntre2Dates(dateEntree, fichC.DateSoins));
                sb.Append(fichC.ModeTrait);
                sb.Append(fichC.DisciplPrest.PadLeft(3, ' '));
                sb.Append(fichC.JustifExoTM.PadLeft(1, ' '));
                // SpecExec is padded on the right here, while the B line pads it on the left.
                sb.Append(fichC.SpecExec.PadRight(2, ' '));
                sb.Append(fichC.CodeActe.PadRight(5, ' '));
                sb.Append(fichC.Qte);
                sb.Append(fichC.Coeff);
                sb.Append(fichC.Denbmnt.PadLeft(2, ' '));
                sb.Append(fichC.PrixUnit);
                sb.Append(fichC.MntBaseRemb);
                sb.Append(fichC.TauxPrest);
                sb.Append(fichC.MntRembAMO);
                sb.Append(fichC.MntTotDep);
                sb.Append(fichC.MntRembAMC);
                sb.Append("".PadLeft(11));
                sb.Append(fichC.TypeUnitConsult.PadLeft(2, ' '));
                sb.Append(fichC.CoeffMCO);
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordHLine(string lineFichierC, string dateEntree, int nbEnregB)
        {
            TypeConverter typeC = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceH));
            StringBuilder sb = new StringBuilder();

            try
            {
                var fichC = typeC.ConvertFrom(lineFichierC) as SharedAce.Domaine.RsfAceH;

                //  Enregistrement H
                sb.Append(nbEnregB.ToString().PadLeft(8));                         // (8) NumEnregH --‐> (Numéro d’enregistrement) -  Valeur 00000001 à 99999999
                sb.Append(fichC.TypeEnrgt);                                        // (1) TypeEnrgt --‐> (Type d’enregistrement)
                sb.Append("".PadLeft(6));        // (6) NumLotFact --‐> (Numéro du lot de facturation) -  Champ à blanc
                sb.Append(fichC.FinessPmsi);                                       // (9) FinessPmsi --‐> (N°FINESS du TIP) -  Valeur sans cle.
                sb.Append(fichC.FinessGeo);                                        // (9) FinessGeo --‐> (FINESS géographique) -  Valeur sans cle.
                sb.Append(fichC.DateDebSej);                                       // (8) DateDebSej --‐> (Date de début de séjour) -  Valeur au formet AAAAMMJJ
                sb.Append(NbJoursEntre2Dates(dateEntree, fichC.DateDebSej));    // (5) NumJourAct --‐> (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date des soins) -‐ Valeur comprise entre ‘00000’ et ‘07300 ‘identique à la ligne H
                sb.Append(fichC.CodeUCD);                                          // (7) CodeUCD --‐> (Code UCD) -  Valeur: Pour les médicaments: douze premiers caractères d’UCD (suppression de la clé à 13), zone alimentée à l’aide d’un « $ » (X(F) Majuscules) Pour les DM et UM : Code Stocknum Longueur 7 caractères alphanumérique
                sb.Append(fichC.Indication.PadLeft(7, ' '));                       // (7) Indication --‐> (Indication) -  Valeur: Cf table J8 de la nomenclature des prestations + Code S pour pansements en TIP uniquement
                sb.Append(fichC.CoeffFract);                                       // (4) CoeffFract --‐> (Taux du coefficient de fractionnement) -  Valeur: si D.M &/ou pansement alors Taux en N3V1 Sinon Taux en N1V3
                sb.Append(fichC.PrixAchatUnit);                                    // (9) PrixAchatUnit --‐> (Prix d’achat unitaire HT ) -  Tarif de l’hôpital public à la date d’administration en N7V2
                sb.Append(fichC.MntUnitEcartIndemn);                               // (7) MntUnitEcartIndemn --‐> (Montant unitaire de l’ecrat indemnisé) -  Valeur du montant unitaire indemnisé par l’etablissemnt
                sb.Append(fichC.MntTotEcartIndemn);                                // (9) MntTotEcartIndemn --‐> (Montant total de l’ecart indemnisé) -  Valeur du montant total de l’ecart indemnisé
                sb.Append(fichC.Qte);                                              // (4) Qte --‐> (Quantité) -  Valeur: Quantité en N4V0 doit être positif si pas d’avoirs avant
                sb.Append(fichC.MntTotFact);                                       // (9) MntTotFact --‐> (Montant total facturé)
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordLLine(string lineFichierL, string dateEntree, int nbEnregB)
        {
            TypeConverter typeL = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceL));
            StringBuilder sb = new StringBuilder();

            try
            {
                var fichL = typeL.ConvertFrom(lineFichierL) as SharedAce.Domaine.RsfAceL;

                // Enregistrement L
                sb.Append(nbEnregB.ToString().PadLeft(8));           //NumEnregL  -->  (Numéro de l ’ enregistrement) - Valeur 00000001 à 99999999
                sb.Append(fichL.TypeEnrgt);                          //1  -->  TypeEnrgt     Valeur Y        (Nature de l ’ enregistrement L)
                sb.Append("".PadLeft(6));
                sb.Append(fichL.FinessPmsi);                         //9  -->  FinessPmsi  (Numéro Finess Etablissement )                                        - Valeur sans cle.
                sb.Append(fichL.FinessGeo);                          //9  -->  CodePresta         -  Valeur sans cle.              (Finess Geographique de la facturette)
                sb.Append(fichL.RgBenef);                            //2  -->  RegBenef            (Rang de bénéficiaire identique à la ligne A)
                sb.Append(fichL.ModeTrait);                          //1  -->  ModeTrait            (Mode de traitement ) Valeur: 1 pour les activités externes en mode PEC 2 pour les activités externes en mode non PEC Valeur 4 pour les preations externes provenant d ’UF tiers.
                sb.Append(fichL.DisciplPrest.PadLeft(3, ' '));       //3  -->  DisplPrest            (Type de Prestation : Code issu de la NGAP, Discipline) – Valeur: cf table des disciplines santé dans la nomenclature des prestations de santé
                // An empty act date becomes eight spaces, which keeps the slots of the acts that
                // follow in place.
                sb.Append(fichL.DateActe1.PadLeft(8, ' '));          //8  -->  DateActe 1            (Date de réalisation de l ’ acte format AAAAMMJJ pour l ’ acte1)
                // The offset is left-padded with zeros to five characters. Example: 3 days becomes
                // "00003".
                sb.Append(NbJoursEntre2Dates(dateEntree, fichL.DateActe1).PadLeft(5, '0'));    //5  -->  NumJournalierActe1 Nb de jours entre la date d’entré et la date de facturation du premier acte le l’enregistrement
                sb.Append(fichL.Qte1.PadLeft(2, '0'));               //2  -->  Qte1                   (Numérique) - Quantitée de codes émis pour les actes
                sb.Append(fichL.CodeActe1.PadRight(8, ' '));         //8  -->  CodeActe1        -  (Le code de l 'activité réalisée suivie du code phase. Pour les codes NGAP, seuls les deux premiers caractères de la lettre-clé seront retenus.)
                sb.Append(fichL.DateActe2.PadLeft(8, ' '));          //8  -->  DateActe2            (Date de réalisation de l ’ acte format AAAAMMJJ pour l ’ acte)
                sb.Append(NbJoursEntre2Dates(dateEntree, fichL.DateActe2).PadLeft(5, '0'));    //5  -->  NumJournlierActe2    (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date de réalisation de l’acte actual)
                sb.Append(fichL.Qte2.PadLeft(2, '0'));               //2  -->  Qte2                   (Numérique) - Quantitée de codes émis pour les actes
                sb.Append(fichL.CodeActe2.PadRight(8, ' '));         //8  -->  CodeActe 2        -  (Le code de l 'activité réalisée suivie du code phase. Pour les codes NGAP, seuls les deux premiers caractères de la lettre-clé seront retenus.)
                sb.Append(fichL.DateActe3.PadLeft(8, ' '));          //8  -->  DateActe3            (Date de réalisation de l ’ acte format AAAAMMJJ pour l ’ acte)
                sb.Append(NbJoursEntre2Dates(dateEntree, fichL.DateActe3).PadLeft(5, '0'));    //5  -->  NumJournlierActe3    (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date de réalisation de l’acte actual)
                sb.Append(fichL.Qte3.PadLeft(2, '0'));               //2  -->  Qte3                   (Numérique) - Quantitée de codes émis pour les actes
                sb.Append(fichL.CodeActe3.PadRight(8, ' '));         //8  -->  CodeActe 3        -  (Le code de l 'activité réalisée suivie du code phase. Pour les codes NGAP, seuls les deux premiers caractères de la lettre-clé seront retenus.)
                sb.Append(fichL.DateActe4.PadLeft(8, ' '));          //8  -->  DateActe4            (Date de réalisation de l ’ acte format AAAAMMJJ pour l ’ acte)
                sb.Append(NbJoursEntre2Dates(dateEntree, fichL.DateActe4).PadLeft(5, '0'));    //5  -->  NumJournlierActe4    (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date de réalisation de l’acte actual)
                sb.Append(fichL.Qte4.PadLeft(2, '0'));               //2  -->  Qte4                   (Numérique) - Quantitée de codes émis pour les actes
                sb.Append(fichL.CodeActe4.PadRight(8, ' '));         //8  -->  CodeActe 4        -  (Le code de l 'activité réalisée suivie du code phase. Pour les codes NGAP, seuls les deux premiers caractères de la lettre-clé seront retenus.)
                sb.Append(fichL.DateActe5.PadLeft(8, ' '));          //8  -->  DateActe5            (Date de réalisation de l ’ acte format AAAAMMJJ pour l ’ acte)
                sb.Append(NbJoursEntre2Dates(dateEntree, fichL.DateActe5).PadLeft(5, '0'));    //5  -->  NumJournlierActe5    (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date de réalisation de l’acte actual)
                sb.Append(fichL.Qte5.PadLeft(2, '0'));               //2  -->  Qte5                   (Numérique) - Quantitée de codes émis pour les actes
                sb.Append(fichL.CodeActe5.PadRight(8, ' '));         //8  -->  CodeActe 5        -  (Le code de l 'activité réalisée suivie du code phase. Pour les codes NGAP, seuls les deux premiers caractères de la lettre-clé seront retenus.)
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordMLine(string lineFichierM, string dateEntree, int nbEnregB)
        {
            TypeConverter typeM = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceM));
            StringBuilder sb = new StringBuilder();

            try
            {
                var fichM = typeM.ConvertFrom(lineFichierM) as SharedAce.Domaine.RsfAceM;

                //  Enregistrement M

                sb.Append(nbEnregB.ToString().PadLeft(8));   // (8) NumEnregM --‐> (Numéro de l ’ enregistrement) -  Valeur 00000001 à 99999999
                sb.Append(fichM.TypeEnrgt);                  // (1) TypeEnrgt --‐> (Type d’enregistrement) -  Valeur M
                sb.Append("".PadLeft(6));    // (6) NumLotFact --‐> (Numéro du lot de facturation) -  Champ à blanc
                sb.Append(fichM.FinessPmsi);                 // (9) FinessPmsi --‐> (N°FINESS de l ’ établissement) -  Valeur sans cle.
                sb.Append(fichM.FinessGeo);                  // (9) FinessGeo --‐> (FINESS géographique) -  Valeur sans cle.
                sb.Append(fichM.DateActe);                   // (8) DateActe --‐> (Date de l ’ acte) -  Valeur au format AAAAMMJJ
                sb.Append(NbJoursEntre2Dates(dateEntree, fichM.DateActe)); // (5) NumJourAct --‐> (Numéro journalier de l ’ acte) -  Nb de jour écoulé entre date entrée et date de l ’ acte
                sb.Append(fichM.ModeTrait);                  // (1) ModeTrait --‐> (Mode de traitement) -  Valeur: 1 pour les activités externes en mode PEC 2 pour les activités externes en mode non PEC Valeur 4 pour les coordinations intra-établissement Valeur 8 pour les actes de télé-expertise
                sb.Append(fichM.DisciplPrest.PadLeft(3, ' '));        // (3) DisciplPrest --‐> (Discipline de prestation) -  Valeur: Cf table C18
                // The CCAM code is padded on the right to 13 characters. A longer value moves the
                // following fields.
                sb.Append(fichM.CodeCCAM.PadRight(13, ' '));                       // (13) CodeCCAM --‐> (Code CCAM) -  Valeur: Cf table CCAM + extension documentaire
                sb.Append(fichM.ExtDoc.PadLeft(1, ' '));              // (1) ExtDoc --‐> (Www.ameli.fr) -  1- un prestataire est associé à l’acte  A blanc si tout ce qui précède vaut espace  Nota: Pour l’avenir, des extensions documentaires pourront se déclarer
                sb.Append(fichM.Activite);                   // (1) Activite --‐> (Code activité CCAM) -  0 = acte standard 4 = acte faisant intervenir une entente directe Valeur: A 1 = ou si nécessaire l’activité déclarée dans l’acte 2 = 3 = 4 =
                sb.Append(fichM.Phase);                      // (1) Phase --‐> (Code phase CCAM) -  Valeur: déclarée dans l’acte A déclarer si non nul dans l’acte CCAM
                sb.Append(fichM.Modif1.PadLeft(1, ' '));              // (1) Modif1 --‐> (Modificateur 1 CCAM) -  Valeur: déclarée dans l’acte A déclarer si non nul dans l’acte CCAM
                sb.Append(fichM.Modif2.PadLeft(1, ' '));              // (1) Modif2 --‐> (Modificateur 2 CCAM) -  Valeur: déclarée dans l’acte A déclarer si non nul dans l’acte CCAM
                sb.Append(fichM.Modif3.PadLeft(1, ' '));              // (1) Modif3 --‐> (Modificateur 3 CCAM) -  Valeur: déclarée dans l’acte A déclarer si non nul dans l’acte CCAM
                sb.Append(fichM.Modif4.PadLeft(1, ' '));              // (1) Modif4 --‐> (Modificateur 4 CCAM) -  Valeur: déclarée dans l’acte A déclarer si non nul dans l’acte CCAM
                sb.Append(fichM.CodeAssActeNonPrevu.PadLeft(1, ' ')); // (1) CodeAssActeNonPrevu --‐> (Code attestation acte non prévu) -  Valeur: 4 pour les actes réalisés par une personne morale 6 pour les actes réalisés par une personne physique ( Ne peut être rempli que si tous les autres codes sont à blanc ) Vision provenant d'autres établissements, valeur = Blanc
                sb.Append(fichM.CodeRembSousCond.PadLeft(1, ' '));    // (1) CodeRembSousCond --‐> (Code remboursement sous condition) -  Valeur: Prévus : J Non prévus : 2, 3, 5, 6, 9, 0
                sb.Append(fichM.Dent1.PadLeft(2, ' '));               // (2) Dent1 --‐> (Dent 1) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent2.PadLeft(2, ' '));               // (2) Dent2 --‐> (Dent 2) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent3.PadLeft(2, ' '));               // (2) Dent3 --‐> (Dent 3) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent4.PadLeft(2, ' '));               // (2) Dent4 --‐> (Dent 4) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent5.PadLeft(2, ' '));               // (2) Dent5 --‐> (Dent 5) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent6.PadLeft(2, ' '));               // (2) Dent6 --‐> (Dent 6) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent7.PadLeft(2, ' '));               // (2) Dent7 --‐> (Dent 7) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent8.PadLeft(2, ' '));               // (2) Dent8 --‐> (Dent 8) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent9.PadLeft(2, ' '));               // (2) Dent9 --‐> (Dent 9) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent10.PadLeft(2, ' '));              // (2) Dent10 --‐> (Dent 10) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent11.PadLeft(2, ' '));              // (2) Dent11 --‐> (Dent 11) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent12.PadLeft(2, ' '));              // (2) Dent12 --‐> (Dent 12) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent13.PadLeft(2, ' '));              // (2) Dent13 --‐> (Dent 13) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent14.PadLeft(2, ' '));              // (2) Dent14 --‐> (Dent 14) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent15.PadLeft(2, ' '));              // (2) Dent15 --‐> (Dent 15) -  Valeur: codage des dents (nomenclature de la CCAM)
                sb.Append(fichM.Dent16.PadLeft(2, ' '));              // (2) Dent16 --‐> (Dent 16) -  Valeur: codage des dents (nomenclature de la CCAM)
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatRecordPLine(string lineFichierP, string dateEntree, int nbEnregB)
        {
            TypeConverter typeP = TypeDescriptor.GetConverter(typeof(SharedAce.Domaine.RsfAceP));
            StringBuilder sb = new StringBuilder();

            try
            {
                var fichP = typeP.ConvertFrom(lineFichierP) as SharedAce.Domaine.RsfAceP;

                // Enregistrement P
                sb.Append(nbEnregB.ToString().PadLeft(8));                // (8) NumEnregP --‐> (Numéro de l ’ enregistrement) -  Valeur 00000001 à 99999999
                sb.Append(fichP.TypeEnrgt);                               // (1) TypeEnrgt --‐> (Type d’enregistrement) -  Valeur P
                sb.Append("".PadLeft(6));         // (6) NumLotFact --‐> (Numéro du lot de facturation) -  Champ à blanc
                sb.Append(fichP.FinessPmsi);                              // (9) FinessPmsi --‐> (N°FINESS de l ’ établissement) -  Valeur sans cle.
                sb.Append(fichP.FinessGeo);                               // (9) FinessGeo --‐> (FINESS géographique) -  Valeur sans cle.
                sb.Append(fichP.DateDebSej);                              // (8) DateDebSej --‐> (Date de début de séjour) -  Valeurs au format AAAAMMJJ
                sb.Append(NbJoursEntre2Dates(dateEntree, fichP.DateDebSej)); // (5) NumJourAct --‐> (N° journalier de l ’ acte ou nb de jours entre date d’entrée et date des soins) -‐ Valeur comprise entre ‘00000’ et ‘07300 ‘identique à la ligne H
                // The LPP code is padded on the left, unlike the act codes on the other lines.
                sb.Append(fichP.CodeLPP.PadLeft(13, ' '));                // (13) CodeLPP --‐> (Code LPP) -  Code LPP
                sb.Append(fichP.Qte);                                     // (3) Qte --‐> (Quantité) -  Valeur: Quantité en N3V0
                sb.Append(fichP.TarifLPP);                                // (8) TarifLPP --‐> (Tarif LPP) -  Tarif LPP en N5V2
                sb.Append(fichP.MntTotFact);                              // (9) MntTotFact --‐> (Montant total facturé) - Montant total facturé
                sb.Append(fichP.PrixAchatUnit);                           // (9) PrixAchatUnit --‐> (Prix d’achat unitaire) -  Prix d’achat unitaire (PAU) ou PLT pour les LPP chirurgicaux
                sb.Append(fichP.MntUnitIndem);                            // (7) MntUnitIndem --‐> (Montant unitaire indemnisé) -  Valeur en N5V2
                sb.Append(fichP.MntTotIndem);                             // (8) MntTotIndem --‐> (Montant total indemnisé) -  Valeur en N6V2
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

        #region Methodes : Verification des controles RSF_ACE

        ///----------------------------------------------------------------------------
        /// <summary>
        /// Controle Finess Format et refus dnas le cas contraire
        /// </summary>
        /// <param name="finessPmsi">Finess Pmsi.</param>
        /// <param name="typeEnrgt">Le type d'enregistrement.</param>
        /// <param name="codeErreur">C'est l'erreur.</param>
        /// <param name="listeMsgErr">La liste des messages d'errerur.</param>
        /// <returns>Retourn isFormatOk.</returns>
        ///----------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ControleRsfAceFormatFinessPmsi(string finessPmsi, string typeEnrgt, string codeErreur,
                                                   List<SharedCommon.Error> listeMsgErr)
        {
            bool isFormatOk = true;

            // Accepts two digits, then a digit or an uppercase letter, then six or seven digits,
            // so 9 or 10 characters in all. Example: "2A0012345" passes, "2a0012345" fails. A null
            // value throws instead of failing the check.
            if (!Regex.IsMatch(finessPmsi, @"^[0-9]{2}[A-Z0-9][0-9]{6,7}$"))
            {
                isFormatOk = false;
                listeMsgErr.Add(new SharedCommon.Error
                {
                    Type = "ERR",
                    Code = codeErreur,
                    Message = "Enregistrement " + typeEnrgt + " donnée incorrect",
                    PlusInfos = "Enregistrement " + typeEnrgt + " La zone Finess etablissement " + finessPmsi + " n'est par rempli ou ne respecte pas le format."
                });
            }

            return isFormatOk;
        }
        #endregion
        #endregion
    }
    #endregion
}
