using Core.Resources;
using System;
using System.Runtime.CompilerServices;

namespace SharedAnoHosp.Utils
{
    /// <summary>
    /// Classe regroupant la liste des positions des champs des enregistrements des anomalies hospitaliÃ¨res.
    /// </summary>
    public static class PositionAnoHosp
    {

        #region Entete fichier pmsi

        /// <summary>
        /// Position du champ version (V. Table de passage) (C.460 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SignVersion(string format)
        {
            // Offsets in the file header do not depend on the format, so the argument is ignored
            // here and in Sign.
            return 000;
        }

        /// <summary>
        /// Position du champ signatureEnregistrement (C.598).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Sign(string format)
        {
            // The header version field starts at 0 and the signature at 8, so the version field
            // can span at most 8 characters before the signature begins.
            return 008;
        }

        #endregion

        #region Enregistrement ANO

        /// <summary>
        /// Position du champ AnMoisRÃ©gl de l'enr ANO (longueur 07 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AnoStr(string format)
        {
            // From here on, each constant method returns the same offset for every format value,
            // including null.
            return 016;
        }

        /// <summary>
        /// Position du champ CrNumImmat de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrNumImmat(string format)
        {
            return 019;
        }

        /// <summary>
        /// Position du champ CrDateNaiss	de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrDateNaiss(string format)
        {
            return 020;
        }

        /// <summary>
        /// Position du champ CrSexe de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrSexe(string format)
        {
            return 021;
        }


        /// <summary>
        /// Position du champ NumAdminSej de l'enr ANO (longueur 17).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumAdminSej(string format)
        {
            // NumAdminSej is 17 characters long, so starting at 40 it ends before 57. Characters
            // 57 to 59 fall outside every field that has a method here.
            return 040;
        }

        /// <summary>
        /// Position du champ Filler1 de l'enr ANO (longueur 17).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Filler1(string format)
        {
            // Filler1 at 60 with length 17 ends exactly at 77, where FinessPmsi starts. Moving
            // either value breaks this adjacency.
            return 060;
        }

        /// <summary>
        /// Position du champ Finess_PMSI  de l'enr ANO (longueur 09).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi(string format)
        {
            // FinessPmsi is 9 characters long, so 77 + 9 = 86, which is where GroupPosition
            // starts.
            return 077;
        }

        /// <summary>
        /// Position du champ CrGR de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GroupPosition(string format)
        {
            // The one-character Cr flags from 86 to 91 are contiguous. Each one starts where the
            // previous one ends.
            return 086;
        }

        /// <summary>
        /// Position du champ CrCodeGestion de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrCodeGestion(string format)
        {
            return 087;
        }

        /// <summary>
        /// Position du champ CrCodeJustifExoTM de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrCodeJustifExoTM(string format)
        {
            return 088;
        }

        /// <summary>
        /// Position du champ CrCodePec de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrCodePec(string format)
        {
            return 089;
        }

        /// <summary>
        /// Position du champ CrNatAss de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsurerNaturePosition(string format)
        {
            return 090;
        }

        /// <summary>
        /// Position du champ CrTypeContrat de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrTypeContrat(string format)
        {
            return 091;
        }

        /// <summary>
        /// Position du champ CrBenefCMU de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrBenefCMU(string format)
        {
            // A gap of 11 characters follows CrTypeContrat at 91 before this flag at 102.
            return 102;
        }

        /// <summary>
        /// Position du champ CrNumAdminMere de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrNumAdminMere(string format)
        {
            return 103;
        }

        /// <summary>
        /// Position du champ CrRangNaiss	 de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrRangNaiss(string format)
        {
            return 110;
        }

        /// <summary>
        /// Position du champ CrNumAcc de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrNumAcc(string format)
        {
            return 115;
        }

        /// <summary>
        /// Position du champ CrOrgaCompl de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrOrgaCompl(string format)
        {
            return 116;
        }

        /// <summary>
        /// Position du champ CrNatPieceJustif de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrNatPieceJustif(string format)
        {
            return 119;
        }

        /// <summary>
        /// Position du champ CrPecEtabliLe de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrPecEtabliLe(string format)
        {
            return 120;
        }

        /// <summary>
        /// Position du champ CrDateEntree	 de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrDateEntree(string format)
        {
            return 125;
        }

        /// <summary>
        /// Position du champ CrDateSortie	 de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CrDateSortie(string format)
        {
            return 126;
        }

        /// <summary>
        /// Position du champ CrIpp de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IppPosition(string format)
        {
            // CrIpp, CrIns and CrArt51 sit at 139, 140 and 141, each one character long.
            return 139;
        }

        /// <summary>
        /// Position du champ CrIns de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsPosition(string format)
        {
            return 140;
        }

        /// <summary>
        /// Position du champ CrArt51 de l'enr ANO (longueur 01 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Art51Position(string format)
        {
            return 141;
        }

        /// <summary>
        /// Position du champ CrInsCrArt51 de l'enr ANO (longueur 02 NP).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsArt51Position(string format)
        {
            // This field has the same start as InsPosition (140) but a declared length of 2, so it
            // covers both the CrIns and CrArt51 characters.
            return 140;
        }


        /// <summary>
        /// Position du champ GR de l'enr ANO (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeGR(string format)
        {
            // Two format versions, loaded from embedded strings 0 and 10, shift this field by 2
            // characters (140 becomes 142). Any other value, including null or an unknown version,
            // gets the default offset. Both strings are loaded on each call, unless the first
            // comparison already matches.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 142;
            return 140;
        }

        /// <summary>
        /// Position de Séjour facturable à l'AM de l'enr ANO (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SejourFacturableAM(string format) 
        {
            // The same two formats shift this field by 2 characters (150 becomes 152).
            // SejourFacturableAM and MotifNonFacturationAM stay adjacent in both layouts: 150/151
            // in the default layout and 152/153 in the shifted one.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 152;
            return 150;
        }

        /// <summary>
        /// Position du motif non facturation Ã  l'AM de l'enr ANO (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MotifNonFacturationAM(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 153;
            return 151;
        }
        #endregion

        #region AnoHosp

        /// <summary>
        /// Position du champ NumAdminSejMere (longueur 17).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumAdminSejMere(string format)
        {
            // Every field in this region uses the same 2-character shift for the formats loaded
            // from embedded strings 0 and 10. NumAdminSejMere is 17 characters long, so 207 + 17 =
            // 224 in the default layout, and 209 + 17 = 226 in the shifted one.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 209;
            return 207;
        }

        /// <summary>
        /// Position du champ HospitNouveauNe.
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int HospitNouveauNe(string format)
        {
            // HospitNouveauNe, HospitPo and DateHosp are consecutive: 227/228/229 in the default
            // layout and 229/230/231 in the shifted one.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 229;
            return 227;
        }

        /// <summary>
        /// Position du champ HospitPo.
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int HospitPo(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 230;
            return 228;
        }

        /// <summary>
        /// Position du champ DateHosp.
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateHosp(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 231;
            return 229;
        }


        /// <summary>
        /// Position du champ MontantRembAMC (longueur 08).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembAMC(string format)
        {
            // MontantRembAMC is 8 characters long, so 237 + 8 = 245 in the default layout.
            // DateNaissance then starts 2 characters later, at 247.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 239;
            return 237;
        }

        /// <summary>
        /// Position du champ DateNaissance de l'enr ANO (longueur 08).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateNaissance(string format)
        {
            // DateNaissance is 8 characters long, so 247 + 8 = 255, which is where Sexe starts.
            // The shifted layout gives 249 + 8 = 257.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 249;
            return 247;
        }


        /// <summary>
        /// Position du champ Sexe de l'enr ANO (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Sexe(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 257;
            return 255;
        }

        /// <summary>
        /// Position du champ CodeParticipationAssure (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeParticipationAssure(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 258;
            return 256;
        }


        /// <summary>
        /// Position du champ RangNaissance (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangNaissance(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 268;
            return 266;
        }

        /// <summary>
        /// Position du champ NaturePieceJustif (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NaturePieceJustif(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 299;
            return 297;
        }

        /// <summary>
        /// Position du champ DateEntrÃ©e (longueur 08).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateEntree(string format)
        {
            // DateEntree is 8 characters long, so 321 + 8 = 329, exactly where DateSortie starts.
            // The shifted layout gives 323 + 8 = 331. Both values must move together.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 323;
            return 321;
        }


        /// <summary>
        /// Position du champ DateSortie (longueur 08).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateSortie(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 331;
            return 329;
        }

        /// <summary>
        /// Position du champ ID Permanent du patient (longueur 13).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IdPermanentPatient(string format)
        {
            // IdPermanentPatient is 13 characters long, so it ends before 413 in the default
            // layout and before 415 in the shifted one.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 402;
            return 400;
        }

        /// <summary>
        /// Position du champ ART 51 (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Art51(string format)
        {
            // Art51 has a fixed offset of 422 for every format. It does not take the 2-character
            // shift that the neighbouring fields in this region take.
            return 422;
        }

        #endregion

        #region ZoneChiffree3
        /// <summary>
        /// Position du champ ZoneChiffree_CNAM_RT_CT (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeCnamRct(string format)
        {
            // In this region, the formats loaded from embedded strings 0 and 10 shift the first
            // four zones by 3 characters instead of 2. For example, 502 becomes 505.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 505;
            return 502;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_PseudoDate (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreePseudoDate(string format)
        {
            // The offset changes from 846 to 849, the same 3-character shift as
            // ZoneChiffreeCnamRct.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 849;
            return 846;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_PseudoF1Chiffre (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreePseudoF1Chiffre(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 861;
            return 858;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_KeyPairs (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeKeyPairs(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 925;
            return 922;
        }

        /// <summary>
        /// Position du champ ZoneChiffreeIns (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeIns(string format)
        {
            // ZoneChiffreeIns has a fixed offset of 1286 for every format. No branch applies to
            // it.
            return 1286;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_CNAM_InfoPseudoChiffree (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeCnamInfoPseudoChiffree(string format)
        {
            // The formats loaded from embedded strings 0 and 10 shift the CNAM zones from here on
            // by 131 characters: 1283 becomes 1414, 1377 becomes 1508, 1738 becomes 1869 and 1778
            // becomes 1909. All four offsets must keep this same delta.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 1414;
            return 1283;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_CNAM_KeyPairs (longueur 999).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeCnamKeyPairs(string format)
        {
            // The gap from the previous zone is 94 characters in both layouts: 1377 - 1283 = 94,
            // and 1508 - 1414 = 94.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 1508;
            return 1377;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_CNAM_ID_Cle (longueur 11).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeCnamIdCle(string format)
        {
            // ZoneChiffreeCnamIdCle is 11 characters long, so it ends before 1749 in the default
            // layout. The NP0 témoin flag sits 40 characters after the start of the key identifier
            // in both layouts.
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 1869;
            return 1738;
        }

        /// <summary>
        /// Position du champ ZoneChiffree_CNAM_NP0temoin (longueur 01).
        /// </summary>
        /// <param name="format">Version du format des enregistrements</param>
        /// <returns>Position de la donnÃ©e demandÃ©e</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ZoneChiffreeCnamNP0temoin(string format)
        {
            if (format == ResourceDecryptor.LoadEmbeddedString(0) || format == ResourceDecryptor.LoadEmbeddedString(10))
                return 1909;
            return 1778;
        }

        #endregion
    }
}
