/*
 * Checks one semicolon-separated patient record against its expected field count, a cached
 * facility reference, fixed file identifiers, and required or yyyyMMdd-formatted fields, and
 * collects each failure as a fatal Error. Callers must set Data (the parsed record with facility,
 * period and tracking ids) and Rawdata (the raw line) before awaiting Run. Run reads the facility
 * reference from the injected cache. When no check fails, it passes the raw line to
 * IdentifiantAndEncode, which builds an output line keyed by a generated link id plus
 * hashed-then-encrypted IPP and INS entries. Otherwise the raw line is returned as is.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using CacheManager.Core;
using Quatevia.Outils;
using Quatevia.Outils.Crypto;
using Quatevia.Security.Cryptography;

using SharedCommon;

using SharedDatexpCarTCellsPatientMcoOqn.Messages;
using Constants = SharedDatexpCarTCellsPatientMcoOqn.Utils.Constants;

using MsDatexpCarTCellsPatientMcoOqn.Domaine;

namespace MsDatexpCarTCellsPatientMcoOqn.Controls
{
	/// <summary>
	/// Controle sur fichier MsDatexpCarTCellsPatientMcoOqn réceptionné
	/// </summary>
	public class Controles
	{
		#region Properties
		/// <summary>
		/// Backing field for Data; Run reads the split record, facility, period and tracking ids
		/// from it, so it must be set before Run.
		/// </summary>
		private DatexpCarTCellsPatientMcoOqnPub datax;
		public SharedDatexpCarTCellsPatientMcoOqn.Messages.DatexpCarTCellsPatientMcoOqnPub Data { set => datax = value; get => datax; }
		/// <summary>
		/// Backing field for Rawdata; its RawData string becomes the returned payload, either
		/// encoded on success or returned as is on failure.
		/// </summary>
		private DatexpCarTCellsPatientMcoOqnRaw old_datax;
		public SharedDatexpCarTCellsPatientMcoOqn.Messages.DatexpCarTCellsPatientMcoOqnRaw Rawdata { set => old_datax = value; get => old_datax; }
		/// <summary>
		/// Injected cache, read only for the facility reference keyed by Data.FinessEpmsi in the
		/// "Datexp_LFPMSI" region.
		/// </summary>
		readonly ICacheManager<object> Cache;
		#endregion

		/// <summary>
		/// Creation d'une instance
		/// </summary>
		public Controles(ICacheManager<object> cache)
		{
			this.Cache = cache;
		}

		#region "Controle"
		/// <summary>
		/// Runs every check in sequence and records each failure rather than stopping at the first
		/// one. Only a wrong field count skips the remaining checks.
		/// </summary>
		public async Task<VerifStatus> Run()
		{
			//<declare>
			List<Error> lstErreurs = new List<Error>();
			// verif decides the final outcome; superok records whether the facility reference was
			// found, and findi stays true throughout this method.
			bool verif = true; //gestion des erreurs
			bool findi = true;
			bool superok = true;
			// Split keeps empty fields, so "a;;b" yields 3 columns and a trailing ";" adds one
			// more empty column.
			string[] cols = Data.Data.CarTCellsPatient.Split(';');
			// The expected count depends on the period, e.g. if NB_CHAMPS returns 12 and the line
			// has 11 columns, the error reports 11 and 12. The column positions used below are
			// meaningless without this match, so the whole block that follows is skipped.
			if (cols.Length != Constants.NB_CHAMPS(Data.AnneePeriode))
			{
				verif = false;	// on ne peut pas controler cette ligne car mauvaise longueur
				lstErreurs.Add(new Error()
				{
					Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
					Code = Quatevia.Outils.Constants.ERR_MAUVAIS_NB_CHAMPS,
					Message = Quatevia.Outils.Constants.MSG_ERR_MAUVAIS_NB_CHAMPS,
					PlusInfos = string.Format(Quatevia.Outils.Constants.FORMAT_ERR_MAUVAIS_NB_CHAMPS, cols.Length, Constants.NB_CHAMPS(Data.AnneePeriode)),
				});
			}

			//</declare>
			if (verif)
			{
				// Verif sur le finess chargé en cache
				FinessRef finessref = (FinessRef)Cache.Get(Data.FinessEpmsi, "Datexp_LFPMSI");
				// A missing cache entry casts to null; the later checks in this block still run,
				// so further errors can be added after this one.
				if (finessref is null)
				{
					superok = false;
					verif = false; // on ne peut pas controler cette ligne car manque le finess_ref
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_SVC_ACE_02,
						Message = Quatevia.Outils.Constants.MSG_ERRSVCACE_02,
						PlusInfos = $"{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_02}{Data.FinessEpmsi}{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_02_2}"
					});
				}
				// Because & binds tighter than &&, this reads (findi & superok) && query. When
				// superok is false the query is never evaluated, so a null finessref is not
				// dereferenced. A match needs Mco "1", Annee equal to the first four characters of
				// AnneePeriode, and FinessGeo equal to the record's finess_geo column.
				if ((findi) & (superok) && (finessref.listFinessInfos.Where(f => (f.Mco == "1") && (f.Annee == Data.AnneePeriode.Substring(0, 4)) && (f.FinessGeo == cols[Constants.Position.finess_geo(Data.AnneePeriode)])).Count() == 0))
				{
					// This error clears verif, so a record whose geographic facility is
					// not registered is rejected.
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_SVC_ACE_03,
						Message = Quatevia.Outils.Constants.MSG_ERRSVCACE_03,
						PlusInfos = $"{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_03}{cols[Constants.Position.finess_geo(Data.AnneePeriode)]}{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_03_2}{Data.FinessEpmsi}{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_03_3}{Data.AnneePeriode.Substring(0, 4)}{Quatevia.Outils.Constants.PLUSINFOS_ERRSVCACE_03_4}"
					});
				}
				// vérif de id_exp et id_ord
				if (cols[Constants.Position.id_exp(Data.AnneePeriode)] != Quatevia.Outils.Constants.IDENTIFIANT_DATEXP_CART_TCELLS_PATIENT_MCO_ID_EXP | cols[Constants.Position.id_ord(Data.AnneePeriode)] != Quatevia.Outils.Constants.IDENTIFIANT_DATEXP_CART_TCELLS_PATIENT_MCO_ID_ORD)
				{
					// The non-short-circuit | compares both identifier columns, and a mismatch in
					// either one raises the same error.
					verif = false; // on ne peut pas controler cette ligne car mauvais identifant du fichier
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_SVC_IDX_01,
						Message = Quatevia.Outils.Constants.MSG_ERR_SVC_IDX_01,
						PlusInfos = $"{Quatevia.Outils.Constants.PLUSINFOS_ERR_SVC_IDX_01}{cols[Constants.Position.id_exp(Data.AnneePeriode)]}{cols[Constants.Position.id_ord(Data.AnneePeriode)]}{Quatevia.Outils.Constants.PLUSINFOS_ERR_SVC_IDX_01_2}"
					});
				}

				// champs obligatoires
				if (cols[Constants.Position.ipp(Data.AnneePeriode)].Trim() == string.Empty)
				{
					// A value made only of spaces counts as missing, because it is trimmed before
					// the comparison.
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_IPP_MANQUANT,
						Message = Quatevia.Outils.Constants.MSG_ERR_IPP_MANQUANT,
						PlusInfos = Quatevia.Outils.Constants.MSG_ERR_IPP_MANQUANT
					});
				}
				// The mandatory-date checks come in pairs: this one catches blanks and the next
				// one catches bad formats, so one field yields at most one of the two errors.
				if (cols[Constants.Position.date_comm_cart(Data.AnneePeriode)].Trim() == string.Empty)
				{
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATECOMMCART_OBLIG,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATECOMMCART_OBLIG,
						PlusInfos = Quatevia.Outils.Constants.MSG_ERR_DATECOMMCART_OBLIG
					});
				}
				// Blank input was already reported as missing above, so only a non-blank value
				// that is not an exact yyyyMMdd date lands here, e.g. "2023-01-05". This error
				// clears verif, so the record is rejected.
				if (cols[Constants.Position.date_comm_cart(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(cols[Constants.Position.date_comm_cart(Data.AnneePeriode)], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date_comm_cart))
				{
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATECOMMCART_BAD,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATECOMMCART_BAD,
						PlusInfos = $"{Quatevia.Outils.Constants.MSG_ERR_DATECOMMCART_BAD}: {cols[Constants.Position.date_comm_cart(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_FORMAT_DATE_VERIF}",
					});
				}
				// Same blank-then-format pairing as date_comm_cart.
				if (cols[Constants.Position.date_rcp(Data.AnneePeriode)].Trim() == string.Empty)
				{
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATERCP_OBLIG,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATERCP_OBLIG,
						PlusInfos = Quatevia.Outils.Constants.MSG_ERR_DATERCP_OBLIG
					});
				}
				// As with date_comm_cart, a malformed date_rcp adds an error and clears
				// verif.
				if (cols[Constants.Position.date_rcp(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(cols[Constants.Position.date_rcp(Data.AnneePeriode)], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date_rcp))
				{
					verif = false;
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATERCP_BAD,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATERCP_BAD,
						PlusInfos = $"{Quatevia.Outils.Constants.MSG_ERR_DATERCP_BAD}: {cols[Constants.Position.date_rcp(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_FORMAT_DATE_VERIF}",
					});
				}

				//controle des dates si renseignées
				if (cols[Constants.Position.date_admin_cart(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(cols[Constants.Position.date_admin_cart(Data.AnneePeriode)], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date_admin_cart))
				{
					// Unlike the two dates above, date_admin_cart and date_apherese may be blank;
					// only a non-blank value that fails the exact yyyyMMdd parse is rejected.
					verif = false; // on ne peut pas controler cette ligne car format de date invalide
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATEADMINCART_BAD,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATEADMINCART_BAD,
						PlusInfos = $"{Quatevia.Outils.Constants.MSG_ERR_DATEADMINCART_BAD}: {cols[Constants.Position.date_admin_cart(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_FORMAT_DATE_VERIF}",
					});
				}
				//controle des dates si renseignées
				if (cols[Constants.Position.date_apherese(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(cols[Constants.Position.date_apherese(Data.AnneePeriode)], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date_apherese))
				{
					verif = false; // on ne peut pas controler cette ligne car format de date invalide
					lstErreurs.Add(new Error()
					{
						Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL,
						Code = Quatevia.Outils.Constants.ERR_DATEAPHERESE_BAD,
						Message = Quatevia.Outils.Constants.MSG_ERR_DATEAPHERESE_BAD,
						PlusInfos = $"{Quatevia.Outils.Constants.MSG_ERR_DATEAPHERESE_BAD}: {cols[Constants.Position.date_apherese(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_FORMAT_DATE_VERIF}",
					});
				}

			} //on compile les retours
			// Both outcomes carry the fatal type and the same tracking ids; only IsItOK and Data
			// differ. Task.FromResult wraps an already computed value, so the method completes
			// synchronously.
			return verif
				? await Task.FromResult(new VerifStatus() { IsItOK = true, Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL, UidTraitement = this.Data.UidTraitement, UidDossier = this.Data.UidDossier, UidRecord = this.Data.UidRecord, Errors = lstErreurs, Data = IdentifiantAndEncode(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) }).ConfigureAwait(false)
				: await Task.FromResult(new VerifStatus() { IsItOK = false, Type = Quatevia.Outils.Constants.TYPE_RETOUR_SERVICE_ERR_FATAL, UidTraitement = this.Data.UidTraitement, UidDossier = this.Data.UidDossier, UidRecord = this.Data.UidRecord, Errors = lstErreurs, Data = new List<string>() { Rawdata.RawData } }).ConfigureAwait(false);
		}

		/// <summary>
		/// Rebuilds the record for storage as a list of exactly three strings: the main line, the
		/// IPP entry, and the INS entry. The last two are empty strings when their column is empty.
		/// </summary>
		private List<string> IdentifiantAndEncode(string csv, string finessepmsi, string periode)
		{
			List<string> res = new List<string>();

			// One link id per call ties the three returned entries together.
			string idsejour = SecurityUtilsQuatevia.IdxLiaisonGen();
			// Re-splits the raw line rather than Data's record; the positions assume it has the
			// same field layout.
			string[] cols = csv.Split(';');

			//identifiant et encodage des champs sensibles à stocker dans csv
			string line = $"{idsejour}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{finessepmsi}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{cols[Constants.Position.id_exp(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{cols[Constants.Position.id_ord(Data.AnneePeriode)]}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{periode.Substring(0, 4)}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{periode.Substring(4, 2)}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{cols[Constants.Position.finess_geo(Data.AnneePeriode)]}";
			// Columns from no_trait up to the last expected field are appended after the fixed
			// prefix. The prefix splits the period into year and month, e.g. "202305" gives "2023"
			// and "05".
			for (int i = Constants.Position.no_trait(Data.AnneePeriode); i < Constants.NB_CHAMPS(Data.AnneePeriode); i++)
			{
				// Commas become dots, e.g. "1,5" is stored as "1.5".
				line = $"{line}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{cols[i].Replace(',', '.')}";
			}
			res.Add(line);

			// The IPP is trimmed, right-padded to 20 characters, hashed, then AES-encrypted, and
			// prefixed with the key id and the link id. Run has already rejected blank IPPs, so
			// this branch is normally taken.
			if (!string.IsNullOrEmpty(cols[Constants.Position.ipp(Data.AnneePeriode)]))
			{
				//hash+encodage
				res.Add($"{SecurityUtilsQuatevia.AesKeyId}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{idsejour.ToString()}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(cols[Constants.Position.ipp(Data.AnneePeriode)].Trim().PadRight(20, ' ')))}");
			}
			else
			{

				// An empty placeholder keeps the INS entry at index 2.
				res.Add(string.Empty);
			}
			// Run does not require an INS. When present, it is padded to 128 characters and hashed
			// with SHA-256 before encryption.
			if (!string.IsNullOrEmpty(cols[Constants.Position.ins(Data.AnneePeriode)]))
			{
				//hash+encodage
				res.Add($"{SecurityUtilsQuatevia.AesKeyId}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{idsejour.ToString()}{Quatevia.Outils.Constants.CST_SEPARATOR_CHAR}{SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(cols[Constants.Position.ins(Data.AnneePeriode)].Trim().PadRight(128, ' ')))}");
			}
			else
			{

				res.Add(string.Empty);
			}

			// The caller sends this list as VerifStatus.Data on success, main line first.
			return res;
		}
		#endregion
	}

}
