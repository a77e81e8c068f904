/*
 * Gathers the fixed strings and column indexes for this record type: archive and file naming,
 * topic names derived from RECORD_TYPE, and the input and output header lines. Position gives
 * zero-based indexes into a semicolon-separated input line.
 */
using SharedCommon;
using SharedDatexpMedCancerMcoDgf.Domaine;
using SharedDatexpMedCancerMcoDgf.Messages;

namespace SharedDatexpMedCancerMcoDgf.Utils
{
	public static class Constants
	{
		public const string EPMSI_ARCHIVETYPE = "genrsa";
		public const string EPMSI_FILEEXT = "n99061.datexp";
		public const string RECORD_TYPE = "DATEXP.MED.CANCER.MCO.DGF";
		/// <summary>
		/// Topics are built by suffixing, giving "DATEXP.MED.CANCER.MCO.DGF.ORIGINAL" and
		/// ".VERIFIED".
		/// </summary>
		public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
		public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";

		/// <summary>
		/// Holds 29 semicolon-separated names, the same count as NB_CHAMPS.
		/// </summary>
		public const string REF_ENTETE = "finess_pmsi;IPP;INS;id_exp;id_ord;date_debtrait;date_remont;UCD;poids_debtrait;taille;discussion_rcp;niveau_rcp;info_patient;ind;tumsolide_loc;tumsolide_stade;stade_tnm;ligne;metastase;situation_trait;phase_trait_tum;statut_mutationnel;statut_hormonal;statut_pdL1;rationnel_modif_trait;date_fintrait;poids_fintrait;crit_recist_per;score_EQ5D";
		/// <summary>
		/// Moves ipp and ins after id_ord and inserts annee_periode and mois_periode, giving 31
		/// names.
		/// </summary>
		public const string REF_ENTETE_SORTIE = "finess_pmsi;id_exp;id_ord;annee_periode;mois_periode;ipp;ins;date_debtrait;date_remont;UCD;poids_debtrait;taille;discussion_rcp;niveau_rcp;info_patient;ind;tumsolide_loc;tumsolide_stade;stade_tnm;ligne;metastase;situation_trait;phase_trait_tum;statut_mutationnel;statut_hormonal;statut_pdL1;rationnel_modif_trait;date_fintrait;poids_fintrait;crit_recist_per;score_EQ5D";
		public const int NB_CHAMPS = 29;
		public const string CODE_DATEXP = "N9906";
		public const string CODE_DATEXP_ORD = "1";
		public class Position
		{
			public const int finess_pmsi = 0;
			public const int ipp = 1;
			public const int ins = 2;
			public const int id_exp = 3;
			public const int id_ord = 4;
			public const int date_debtrait = 5;
			public const int date_remont = 6;
			/// <summary>
			/// date_fintrait is the 26th name in REF_ENTETE, hence index 25.
			/// </summary>
			public const int date_fintrait = 25;
			public Position()
			{
			}
		}
	}
}
