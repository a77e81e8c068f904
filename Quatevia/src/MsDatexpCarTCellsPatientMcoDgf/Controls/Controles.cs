/*
 * Validates one semicolon-separated CAR-T cells patient line and turns it into storage lines. Run
 * first compares the field count with the count expected for the period, and only when it matches
 * does it check the geographic FINESS against a cached reference, the fixed exploitation
 * identifiers, the IPP and four date fields, collecting each failure as an AVERTIS error. With no
 * error it returns the line reshaped by TransfoDataToList from Rawdata, otherwise the raw line
 * unchanged. Data, Rawdata and the cache entry for the sending FINESS must be in place before Run
 * is called.
 */
using Quatevia.Security.Cryptography;
using CacheManager.Core;
using MsDatexpCarTCellsPatientMcoDgf.Domaine;
using SharedDatexpCarTCellsPatientMcoDgf.Messages;
using SharedDatexpCarTCellsPatientMcoDgf.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace MsDatexpCarTCellsPatientMcoDgf.Controls
{
    /// <summary>
    /// Controles
    /// </summary>
    public class Controles
    {
        // readonly
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Getter/Setter de la Data
        /// </summary>
        public DatexpCarTCellsPatientMcoDgfPub Data { get; set; }

        /// <summary>
        /// Getter/Setter de Rawdata
        /// </summary>
        public DatexpCarTCellsPatientMcoDgfRaw Rawdata { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="cache"></param>
        public Controles(ICacheManager<object> cache)
        {
            // The cache is only read, in Run, to fetch the FinessRef of the sending establishment.
            _cache = cache;
        }

        /// <summary>
        /// cette methode fait les verifications associées 
        /// à la donnée
        /// </summary>
        /// <returns></returns>
        public async Task<SharedCommon.VerifStatus> Run()
        {

            // Variable de stockage des erreurs
            List<SharedCommon.Error> lstErreurs = new List<SharedCommon.Error>();

            // Variable de contrôle pour la validation des checks
            bool goodChecks = true;
            bool goodStru = true;
            // goodFiness turns false only when the reference lookup misses; it keeps the next
            // check from reading the list of a null reference.
            bool goodFiness = true;

			// Split keeps empty fields, so "a;;b" gives three fields and a trailing ';' adds one
			// more, which matters for the count check below.
			var _enumValuesCarTCellsPatient = Data.Data.CarTCellsPatient.Split(';');

			// NB Champs donnees

			if (_enumValuesCarTCellsPatient.Length != Constants.NB_CHAMPS(Data.AnneePeriode))
            {
                // A count mismatch skips every later check, so the positional reads below only run
                // on a line with the expected count for the period, and error 854 is then the only
                // error reported.
                goodChecks = false;
                lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "854", Message = "Le nombre de champs à l'envoi doit être égal à " + Constants.NB_CHAMPS(Data.AnneePeriode), PlusInfos = "Le nombre de champs déclaré est de " + _enumValuesCarTCellsPatient.Length + " au lieu de " + Constants.NB_CHAMPS(Data.AnneePeriode) });
            }

            // test si codes geo
            // on recupere le fichier referentiel des codes geo
            if (goodChecks)
            {
                // The key is the sending FINESS and the second argument selects the cache region;
                // a miss gives null, which the next test reports as error 856.
                FinessRef finessCodeRef = (FinessRef)_cache.Get(Data.FinessEpmsi, StringTable.StringLookup.Lookup(68836));
                if (finessCodeRef == null)
				{
					goodFiness = false;
                    goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "856", Message = "Le finess géographique n'a pas été trouvé dans Filess", PlusInfos = "Identifiant FINESS envoyant : " + Data.FinessEpmsi + StringTable.StringLookup.Lookup(82610) });

				}
                // The reference must hold an MCO entry for the period's year whose geographic
                // FINESS equals the line's field; for AnneePeriode "202403" the year compared is
                // "2024".
                if(goodChecks && goodFiness && finessCodeRef.listFinessInfos.Where(c => c.Mco == "MCO" && c.Annee == Data.AnneePeriode.Substring(0, 4) && c.FinessGeo == _enumValuesCarTCellsPatient[Constants.Position.finess_geo(Data.AnneePeriode)]).Count() == 0)
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "858", Message = "Le finess géographique n'était pas actif à la date de la fin de période du fichier", PlusInfos = "Le code géographie " + _enumValuesCarTCellsPatient[Constants.Position.finess_geo(Data.AnneePeriode)] + " pour le finess establissement " + Data.FinessEpmsi + " est non actif pour l'année " + Data.AnneePeriode.Substring(0, 4) + StringTable.StringLookup.Lookup(3270) });
				}

                // on controle l'id exportation
				if (_enumValuesCarTCellsPatient[Constants.Position.id_exp(Data.AnneePeriode)] != "DATEXP-CAR-T-CELLS-PAT-MCO-DGF" || _enumValuesCarTCellsPatient[Constants.Position.id_ord(Data.AnneePeriode)] != "44")
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "860", Message = "Les champs identifiant d'exposition et le numéro d'ordre de l’expérimentation doivent être renseignés et respectivement égales à DATEXP-CAR-T-CELLS-PAT-MCO-DGF et 44", PlusInfos = "Identifiant expérimentation envoyé : " + _enumValuesCarTCellsPatient[Constants.Position.id_exp(Data.AnneePeriode)] + _enumValuesCarTCellsPatient[Constants.Position.id_ord(Data.AnneePeriode)] + StringTable.StringLookup.Lookup(106180) });
				}


                // Trimming makes a field of only spaces count as blank.
                if (_enumValuesCarTCellsPatient[Constants.Position.ipp(Data.AnneePeriode)].Trim() == string.Empty) {
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "863", Message = "Le champ IPP (identifiant permanent patient) ne doit pas être à blanc", PlusInfos = "Le champ IPP (identifiant permanent patient) ne doit pas être à blanc" });
				}


				// Each mandatory date yields either the "empty" error or the format error below,
				// never both, because the format check requires a non-blank value.
				if (_enumValuesCarTCellsPatient[Constants.Position.date_comm_cart(Data.AnneePeriode)].Trim() == string.Empty)
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = StringTable.StringLookup.Lookup(74560), Message = "Le champ date de la CPSM doit être renseignée", PlusInfos = "Le champ date de la CPSM doit être renseignée" });
				}

				// Parsing uses the untrimmed value with DateTimeStyles.None, so "05/03/2024"
				// passes while "5/3/2024" or a value with surrounding spaces fails.
				if (_enumValuesCarTCellsPatient[Constants.Position.date_comm_cart(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(_enumValuesCarTCellsPatient[Constants.Position.date_comm_cart(Data.AnneePeriode)], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date_comm_cart))
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "864", Message = "la date de la CPSM doit être une date au format jj/mm/aaaa", PlusInfos = "La date de la CPSM envoyée " + _enumValuesCarTCellsPatient[Constants.Position.date_comm_cart(Data.AnneePeriode)] + " doit être une date au format jj/mm/aaaa" });
				}

				if (_enumValuesCarTCellsPatient[Constants.Position.date_rcp(Data.AnneePeriode)].Trim() == string.Empty)
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "868", Message = "Le champ date de la RCP doit être renseignée", PlusInfos = "Le champ date de la RCP doit être renseignée" });
				}

				if (_enumValuesCarTCellsPatient[Constants.Position.date_rcp(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(_enumValuesCarTCellsPatient[Constants.Position.date_rcp(Data.AnneePeriode)], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date_rcp))
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "869", Message = "la date de la RCP doit être une date au format jj/mm/aaaa", PlusInfos = "La date de la RCP envoyée " + _enumValuesCarTCellsPatient[Constants.Position.date_rcp(Data.AnneePeriode)] + " doit être une date au format jj/mm/aaaa" });
				}

				// The administration and apheresis dates are optional: an empty field passes, and
				// only a filled field in the wrong format is an error.
				if (_enumValuesCarTCellsPatient[Constants.Position.date_admin_cart(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(_enumValuesCarTCellsPatient[Constants.Position.date_admin_cart(Data.AnneePeriode)], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date_admin_cart))
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "870", Message = "la date d'administration du CAR-T-Cells doit être une date au format jj/mm/aaaa", PlusInfos = "La date d'administration du CAR-T-Cells envoyée " + _enumValuesCarTCellsPatient[Constants.Position.date_admin_cart(Data.AnneePeriode)] + " doit être une date au format jj/mm/aaaa" });
				}

				if (_enumValuesCarTCellsPatient[Constants.Position.date_apherese(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(_enumValuesCarTCellsPatient[Constants.Position.date_apherese(Data.AnneePeriode)], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date_apherese))
				{
					goodChecks = false;
					lstErreurs.Add(new SharedCommon.Error() { Type = "AVERTIS", Code = "871", Message = "la date de l'aphérèse du CAR-T-Cells doit être une date au format jj/mm/aaaa", PlusInfos = "La date d'aphérèse du CAR-T-Cells envoyée " + _enumValuesCarTCellsPatient[Constants.Position.date_apherese(Data.AnneePeriode)] + " doit être une date au format jj/mm/aaaa" });
				}


			}

			if (goodChecks)
			{
				// Errors is always empty here, since every added error also clears goodChecks;
				// Task.FromResult means nothing is actually awaited.
				return await Task.FromResult(new SharedCommon.VerifStatus { IsItOK = true, Type = "AVERTIS", UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Errors = lstErreurs, Data = TransfoDataToList(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) }).ConfigureAwait(false);
			}
			else
			{
				// On failure the output data is the raw line as a single entry, so nothing is
				// split, hashed or encrypted.
				return await Task.FromResult(new SharedCommon.VerifStatus { IsItOK = false, Type = "AVERTIS", UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Errors = lstErreurs, Data = new List<string> { Rawdata.RawData } }).ConfigureAwait(false);
			}

		}

		/// <summary>
		/// Builds three entries from the raw line: the record line, the protected IPP line and the
		/// protected INS line, all carrying the same key from IdxLiaisonGen so they can be linked.
		/// </summary>
		private List<string> TransfoDataToList(string datacontent, string Finess, string anneePeriode)
		{
			// retour de la fonction
			List<string> retour = new List<string>();

			// clef idx
			string strKeyId = SecurityUtilsQuatevia.IdxLiaisonGen();

			// contenu à stocker res_crl_data0
			string[] _resCrlData0Data = datacontent.Split(';');

			// Contenu de res_crl_data1_data pour le fichier recu
			string _resCrlData1 = strKeyId + StringTable.StringLookup.Lookup(448) +
				Finess + StringTable.StringLookup.Lookup(448) +
				_resCrlData0Data[Constants.Position.id_exp(anneePeriode)] + StringTable.StringLookup.Lookup(448) +
				_resCrlData0Data[Constants.Position.id_ord(anneePeriode)] + StringTable.StringLookup.Lookup(448) +
				anneePeriode.Substring(0, 4) + StringTable.StringLookup.Lookup(448) +
				anneePeriode.Substring(4, 2) + StringTable.StringLookup.Lookup(42746) + _resCrlData0Data[Constants.Position.finess_geo(anneePeriode)];


			// Fields from no_trait up to the last expected field are appended after the header
			// built above, each preceded by the looked-up string.
			for (int i = Constants.Position.no_trait(anneePeriode); i < Constants.NB_CHAMPS(anneePeriode); i++)
			{
				// Commas become dots in every copied field, so "12,5" is stored as "12.5".
				_resCrlData1 = _resCrlData1 + StringTable.StringLookup.Lookup(448) + _resCrlData0Data[i].Replace(',', '.');
			}


			retour.Add(_resCrlData1);

			// Contenu de res_crl_data1_data pour l'IPP
			if (!string.IsNullOrEmpty(_resCrlData0Data[Constants.Position.ipp(anneePeriode)]))
			{
				// The IPP is trimmed and right-padded to 20 characters, hashed with hashIPP, then
				// AES-encrypted, and prefixed by the AES key id and the shared link key.
				retour.Add(SecurityUtilsQuatevia.AesKeyId + StringTable.StringLookup.Lookup(448) + strKeyId.ToString() + StringTable.StringLookup.Lookup(656) + SecurityUtilsQuatevia.EncryptString_AES(Quatevia.Outils.Crypto.CryptPMSI.hashIPP(_resCrlData0Data[Constants.Position.ipp(anneePeriode)].Trim().PadRight(20, ' '))));
			}
			else
			{
				// An empty entry keeps the IPP at the second position even when the field is
				// empty.
				retour.Add(string.Empty);
			}


			// Contenu de res_crl_data1_data pour le NIR
			if (!string.IsNullOrEmpty(_resCrlData0Data[Constants.Position.ins(anneePeriode)]))
			{
				// The INS is trimmed, right-padded to 128 characters, SHA-256 hashed and
				// AES-encrypted, using the same key prefix layout as the IPP entry.
				retour.Add(SecurityUtilsQuatevia.AesKeyId + StringTable.StringLookup.Lookup(448) + strKeyId.ToString() + StringTable.StringLookup.Lookup(748) + SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(_resCrlData0Data[Constants.Position.ins(anneePeriode)].Trim().PadRight(128, ' '))));
			}
			else
			{
				retour.Add(string.Empty);
			}




			// The list always holds three entries in the order record, IPP, INS.
			return retour;
		}
	}
}
