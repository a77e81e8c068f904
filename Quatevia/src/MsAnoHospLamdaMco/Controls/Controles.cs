/*
 * Checks one record's integrity and, when it passes, rebuilds its fixed-width raw text as an
 * output record. A caller sets Data and Rawdata before awaiting Run. Run compares a signature of
 * Data.Data.AnoHospStr with the stored check string. On a match it calls BuildAnonymizedRecord,
 * which reads fields from RawData at offsets PositionAnoHosp gives for the record's format and
 * swaps identifiers for signatures, delays or AES-encrypted values. It then joins one fixed-width
 * line and several key-pair lines with semicolons. On a mismatch the result holds one error and
 * the unchanged raw text.
 */
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using Quatevia.Magiclib;
using Quatevia.Security.Cryptography;
using Quatevia.Outils.Crypto;
using SharedAnoHosp.Utils;
using SharedAnoHosp.Messages;
using SharedCommon;

namespace MsAnoHospLamdaMco.Controls
{
	public class Controles
	{
		private readonly ICacheManager<object> _cache;
		private EnrAnoHosp _data;
		private EnrAnoHospRaw _rawdata;
		public Controles(ICacheManager<object> cache)
		{
			_cache = cache;
		}
		public EnrAnoHosp Data { get => _data; set => _data = value; }
		public EnrAnoHospRaw Rawdata { get => _rawdata; set => _rawdata = value; }
		/// <summary>
		/// Data and Rawdata must both be set first, because both are dereferenced without checks.
		/// Each branch copies Id and the three Uid values from Data, and Task.FromResult means
		/// nothing here runs asynchronously.
		/// </summary>
		public async Task<VerifStatus> Run()
		{
			var errors = new System.Collections.Generic.List<SharedCommon.Error>();
			bool isItOk = true;
			// MagicSign_8 of the record string must equal IntegrityCheckString exactly, using C#'s
			// ordinal string comparison; any difference records a single IntegrityControlFail
			// error.
			if (Quatevia.Magiclib.MagicSign.MagicSign_8(_data.Data.AnoHospStr) != _data.Data.IntegrityCheckString)
			{
				isItOk = false;
				errors.Add(new SharedCommon.Error { Type = TypeControlBordereau.Alimentation, Code = SharedCommon.MessageCode.IntegrityControlFail, Message = "Structure de la fiche d'anonymisation non conforme (Nombre de zones controle et structure de variables).", PlusInfos = "Structure de la fiche d'anonymisation non conforme (Nombre de zones controle et structure de variables)." });
			}
			if (isItOk)
			{
				// Data holds one string: the semicolon-joined output of BuildAnonymizedRecord.
				var res = new SharedCommon.VerifStatus { IsItOK = true, Type = TypeControlBordereau.Alimentation, Id = Data.Id, UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Data = new System.Collections.Generic.List<string> { BuildAnonymizedRecord(_data.FinessEpmsi, _rawdata.RawData, _data.EmpreinteNumNoAdmin, _data.EmpreinteNumFinessAnneeSejNoRss, _data.DateEntree, _data.DateSortie, _data.DateNaissance, _data.Sexe, _data.Format) } };
				return await Task.FromResult(res).ConfigureAwait(false);
			}
			else
			{
				// On failure the raw text goes back unchanged next to the error list, and
				// BuildAnonymizedRecord is never called.
				var res = new SharedCommon.VerifStatus { IsItOK = false, Type = TypeControlBordereau.Alimentation, Id = Data.Id, UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Errors = errors, Data = new System.Collections.Generic.List<string> { _rawdata.RawData } };
				return await Task.FromResult(res).ConfigureAwait(false);
			}
		}
		/// <summary>
		/// Each Substring call assumes rawData reaches the offset PositionAnoHosp returns for this
		/// format. A shorter string throws ArgumentOutOfRangeException, except inside the two try
		/// blocks around the hospitalisation date.
		/// </summary>
		private string BuildAnonymizedRecord(string finessEpmsi, string rawData, string empreinteNumNoAdmin, string empreinteNumFinessAnneeSejNoRss, System.DateTime dateEntree, System.DateTime dateSortie, System.DateTime dateNaissance, string sexe, string format)
		{
			string keyPairs = string.Empty;
			string delaiEntree;
			string cnamKeyPairs = string.Empty;
			int entryDateStatus;
			System.DateTime hospDate = System.DateTime.Now;
			int hospDateStatus;
			string idSejour = string.Empty;
			string signNumAdmin;
			string delaiHosp;
			string signDateHosp = "I";
			string controlCodes;
			entryDateStatus = 0;
			// Entry dates before 1940 get status 2, which the control codes write as three digits,
			// so 2 becomes "002".
			if (dateEntree.Year < 1940)
			{
				entryDateStatus = 2;
			}
			string codeDateNaissance = "Z";
			if (dateNaissance.ToString("yyyyMMdd") != rawData.Substring(PositionAnoHosp.DateNaissance(format), 8).Trim())
			{
				codeDateNaissance = "Z";
			}
			string codeSexe;
			codeSexe = "Z";
			if (sexe != rawData.Substring(PositionAnoHosp.Sexe(format), 1))
			{
				codeSexe = "Z";
			}

			// A sign-version zone of eight 'X' characters turns the 17-character filler into X's
			// and skips every key-pair line after I1.
			bool noSignVersion = rawData.Substring(PositionAnoHosp.SignVersion(format), 8) == new string('X', 8);
			string filler = noSignVersion ? new string('X', 17) : new string(' ', 17);
			string codeSign = noSignVersion ? "Z" : "Z";
			// Layout: 4 raw characters from offset 19, one sign code, the entry-date status as
			// three digits, the birth-date and sex codes, then 17 filler characters, 27 characters
			// in all.
			controlCodes = string.Format("{0}{1}{2:000}{3}{4}{5}", rawData.Substring(19, 4), codeSign, entryDateStatus, codeDateNaissance, codeSexe, filler);
			// The delay comes from the 12-character pseudo-date zone combined with the entry date
			// as yyyyMMdd.
			delaiEntree = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.GetDelaiPseudoDate(rawData.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(format), 12), dateEntree.ToString("yyyyMMdd"));
			hospDateStatus = 0;
			try
			{
				// The date is read as ddMMyyyy: day at offset 0, month at +2, year at +4, so
				// "15032021" gives 15 March 2021. Non-digits or an impossible date throw and set
				// status 1, and years before 1940 set status 2.
				hospDate = new System.DateTime(System.Convert.ToInt32(rawData.Substring(PositionAnoHosp.DateHosp(format) + 4, 4)), System.Convert.ToInt32(rawData.Substring(PositionAnoHosp.DateHosp(format) + 2, 2)), System.Convert.ToInt32(rawData.Substring(PositionAnoHosp.DateHosp(format), 2)));
				if (hospDate.Year < 1940)
				{
					hospDateStatus = 2;
				}
			}
			catch
			{
				hospDateStatus = 1;
			}

			string blankDate = "".PadLeft(8);
			// A blank eight-character date is copied through as spaces before any other test, so
			// it never reaches the comparison below.
			if (rawData.Substring(PositionAnoHosp.DateHosp(format), 8) == blankDate)
			{
				signDateHosp = blankDate;
			}
			else if (entryDateStatus == 1)
			{
				signDateHosp = "Z";
			}
			else if (hospDateStatus == 1)
			{
				signDateHosp = "Z";
			}
			else
			{
				try
				{
					// A hospitalisation date after the entry date gives "I"; a date on or before
					// it gives a MagicSign_8 signature of the raw eight characters.
					if (System.DateTime.Compare(hospDate.Date, dateEntree.Date) > 0)
					{
						signDateHosp = "I";
					}
					else
					{
						signDateHosp = Quatevia.Magiclib.MagicSign.MagicSign_8(rawData.Substring(PositionAnoHosp.DateHosp(format), 8));
					}
				}
				catch
				{
					signDateHosp = "Z";
				}
			}
			// This is computed even for blank or unparsable dates, because it receives the raw
			// eight characters rather than hospDate.
			delaiHosp = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.GetDelaiPseudoDate(rawData.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(format), 12), rawData.Substring(PositionAnoHosp.DateHosp(format), 8));
			// Leading and trailing spaces are trimmed before signing, so padding does not affect
			// the signature.
			signNumAdmin = Quatevia.Magiclib.MagicSign.MagicSign_32(rawData.Substring(PositionAnoHosp.NumAdminSej(format), 20).Trim());
			string numAdminMere = rawData.Substring(PositionAnoHosp.NumAdminSejMere(format), 20).Trim();
			string signNumAdminMere = string.Empty;
			// With no mother admission number the stay's own signature is reused, so the V1 line
			// always carries two encrypted values.
			if (!string.IsNullOrEmpty(numAdminMere))
			{
				signNumAdminMere = Quatevia.Magiclib.MagicSign.MagicSign_32(numAdminMere);
			}
			else
			{
				signNumAdminMere = signNumAdmin;
			}
			// idSejour is filled only when these two flags are "Z" and "0". It is the trimmed
			// admission number padded to 20 plus 12 spaces, 32 characters, and a non-empty value
			// adds the IID line.
			if (rawData.Substring(PositionAnoHosp.SejourFacturableAM(format), 1) == "Z" && rawData.Substring(PositionAnoHosp.MotifNonFacturationAM(format), 1) == "0")
			{
				idSejour = rawData.Substring(PositionAnoHosp.NumAdminSej(format), 20).Trim().PadRight(20) + new string(' ', 12);
			}
			string hashedIpp = Quatevia.Outils.Crypto.CryptPMSI.hashIPP(rawData.Substring(PositionAnoHosp.IdPermanentPatient(format), 20).Trim().PadRight(20));
			string natPieceJustif;
			// A '+' in the nature field becomes "Z"; any other value is replaced by the character
			// at the CrNatPieceJustif offset.
			if (rawData.Substring(PositionAnoHosp.NaturePieceJustif(format), 1) == "+")
			{
				natPieceJustif = "Z";
			}
			else
			{
				natPieceJustif = rawData.Substring(PositionAnoHosp.CrNatPieceJustif(format), 1);
			}
			// One link index per call ties the main line to each key-pair line through
			// "+idxLiaison+".
			string idxLiaison = Quatevia.Security.Cryptography.SecurityUtilsQuatevia.IdxLiaisonGen();
			// The order and widths of these appends define the output layout, so adding or
			// resizing a segment shifts every later field.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(idxLiaison);
			builder.Append(finessEpmsi);
			builder.Append(format + rawData.Substring(16, 3));
			builder.Append(new string(' ', 6));
			builder.Append(controlCodes);
			builder.Append(new string(' ', 60));
			builder.Append(dateNaissance.ToString("yyyyMMdd"));
			builder.Append(new string(' ', 9));
			builder.Append(delaiEntree);
			builder.Append(new string(' ', 10));
			builder.Append(dateEntree.ToString("yyyyMMdd"));
			builder.Append(dateSortie.ToString("yyyyMMdd"));
			builder.Append(rawData.Substring(PositionAnoHosp.GroupPosition(format), 33));
			builder.Append(natPieceJustif);
			builder.Append(rawData.Substring(PositionAnoHosp.CrPecEtabliLe(format), 20));
			builder.Append(rawData.Substring(PositionAnoHosp.InsArt51Position(format), 2));
			builder.Append(new string(' ', 30));
			builder.Append(rawData.Substring(PositionAnoHosp.CodeGR(format), 67));
			builder.Append(new string(' ', 32));
			builder.Append(new string(' ', 32));
			builder.Append(rawData.Substring(PositionAnoHosp.HospitNouveauNe(format), 1));
			builder.Append(rawData.Substring(PositionAnoHosp.HospitPo(format), 1));
			builder.Append(signDateHosp);
			builder.Append(rawData.Substring(PositionAnoHosp.MontantRembAMC(format), 10));
			// This appends the participation code, the hospitalisation delay, the one-digit date
			// status (0, 1 or 2) and three spaces.
			builder.Append(rawData.Substring(PositionAnoHosp.CodeParticipationAssure(format), 1) + delaiHosp + hospDateStatus.ToString() + new string(' ', 3));
			builder.Append(rawData.Substring(PositionAnoHosp.RangNaissance(format), 134));
			builder.Append(new string(' ', 44));
			builder.Append(new string(' ', 64));
			builder.Append(rawData.Substring(PositionAnoHosp.Art51(format), 1));
			builder.Append(new string(' ', 18));
			builder.Append(new string(' ', 32));
			builder.Append(new string(' ', 32));
			builder.Append(rawData.Substring(PositionAnoHosp.ZoneChiffreeCnamRct(format), 344));
			System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string> { builder.ToString() };
			// The I1 line is added for every record, signed or not.
			lines.Add(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesCryptedKeyPairs + "+" + idxLiaison + "+I1+" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(empreinteNumFinessAnneeSejNoRss));
			if (!noSignVersion)
			{
				keyPairs = rawData.Substring(PositionAnoHosp.ZoneChiffreeKeyPairs(format), 361);
				// A key zone whose first 16 characters are all 'X' counts as absent and its V2
				// line is skipped. The CNAM key zone below uses the same test.
				if (!(keyPairs.Substring(0, 16) == new string('X', 16)))
				{
					lines.Add(keyPairs + "+" + idxLiaison + "+V2+" + rawData.Substring(PositionAnoHosp.ZoneChiffreePseudoF1Chiffre(format), 64));
				}
				if (rawData.Substring(PositionAnoHosp.IdPermanentPatient(format), 20).Trim() != "")
				{
					lines.Add(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesCryptedKeyPairs + "+" + idxLiaison + "+IPP+" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(hashedIpp));
				}
				if (idSejour != string.Empty)
				{
					lines.Add(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesCryptedKeyPairs + "+" + idxLiaison + "+IID+" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(idSejour));
				}
				lines.Add(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesCryptedKeyPairs + "+" + idxLiaison + "+V1+" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(signNumAdmin) + "+" + Quatevia.Security.Cryptography.SecurityUtilsQuatevia.EncryptString_AES(signNumAdminMere));
				// INS1 is added only for format "3" when the 128-character zone is not all 'X'.
				if (format == "3" && rawData.Substring(PositionAnoHosp.ZoneChiffreeIns(format), 128) != new string('X', 128))
				{
					lines.Add(keyPairs + "+" + idxLiaison + "+INS1+" + rawData.Substring(PositionAnoHosp.ZoneChiffreeIns(format), 128));
				}
				cnamKeyPairs = rawData.Substring(PositionAnoHosp.ZoneChiffreeCnamKeyPairs(format), 425);
				if (!(cnamKeyPairs.Substring(0, 16) == new string('X', 16)))
				{
					lines.Add(cnamKeyPairs + "+" + idxLiaison + "+CNAMAK+" + rawData.Substring(PositionAnoHosp.ZoneChiffreeCnamInfoPseudoChiffree(format), 94));
				}
			}
			// For example, a signed record with every zone present yields the main line followed
			// by I1, V2, IPP, IID, V1, INS1 and CNAMAK, separated by ';'.
			return string.Join(";", lines);
		}
	}
}
