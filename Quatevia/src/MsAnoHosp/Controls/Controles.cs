/*
 * Checks one hospital record's integrity string and, when it matches, rebuilds the record as
 * output text: a positional main line built from slices of the raw text plus derived flags,
 * signatures and pseudo-dates, followed by key-pair lines that carry AES-encrypted identifiers and
 * copied encrypted zones. Run reads both Data and Rawdata, so both properties must be set before
 * it is called. Run calls ConstruireLignesAno only when the recomputed MagicSign_8 value equals
 * the stored check string. Field offsets come from PositionAnoHosp, keyed by the record's format,
 * and most text constants come from StringLookup.Lookup.
 */
namespace MsAnoHosp.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using SharedAnoHosp.Messages;
	using SharedAnoHosp.Utils;
	using System.Threading.Tasks;
	using CacheManager.Core;
	using SharedCommon;
	using Quatevia.Security.Cryptography;
	using global::StringTable;

	public class Controles
	{
		/// <summary>
		/// Parsed record: Run reads the integrity fields, identifiers and dates from it and passes
		/// them to ConstruireLignesAno.
		/// </summary>
		public EnrAnoHosp Data
		{ get; set; }

		/// <summary>
		/// Raw fixed-width text: it is sliced by offset to build the output, and returned unchanged
		/// when the check fails.
		/// </summary>
		public EnrAnoHospRaw Rawdata
		{ get; set; }

		private readonly ICacheManager<object> _cache;


		public Controles(CacheManager.Core.ICacheManager<object> cache)
		{
			_cache = cache;
		}

		/// <summary>
		/// Id and the three Uid fields are copied from Data in both outcomes; only IsItOK, Errors
		/// and Data differ. Task.FromResult is already completed, so the await does not yield.
		/// </summary>
		public async Task<VerifStatus> Run()
		{
			var errors = new List<Error>();

			var goodKey = true;
			// The signature is recomputed over AnoHospStr and compared with the stored check
			// string; any difference marks the record as bad and skips line construction entirely.
			if (Quatevia.Magiclib.MagicSign.MagicSign_8(Data.Data.AnoHospStr) != Data.Data.IntegrityCheckString)
			{
				goodKey = false;
				// Message and PlusInfos use the same lookup key, so both carry the same text.
				errors.Add(new Error{Type = StringTable.StringLookup.Lookup(86498),
				                     Code = StringTable.StringLookup.Lookup(71902),
				                     Message = StringTable.StringLookup.Lookup(86516),
				                     PlusInfos = StringTable.StringLookup.Lookup(86516)
			});
			}

			if (goodKey)
			{
				var datalist = new List<string>();
				// All output of ConstruireLignesAno becomes a single list element; its separate
				// lines sit inside that one string, joined by the lookup-804 separator.
				datalist.Add(ConstruireLignesAno(Data.FinessEpmsi,
                                    Rawdata.RawData,
                                    Data.EmpreinteNumNoAdmin,
                                    Data.EmpreinteNumFinessAnneeSejNoRss,
                                    Data.DateEntree,
                                    Data.DateSortie,
                                    Data.DateNaissance,
                                    Data.Sexe,
                                    Data.Format));
				return await Task.FromResult(new VerifStatus
				                             {
					                             IsItOK = true,
					                             Type = StringTable.StringLookup.Lookup(86498),
					                             Id = Data.Id,
					                             UidTraitement = Data.UidTraitement,
					                             UidDossier = Data.UidDossier,
					                             UidRecord = Data.UidRecord,
					                             Data = datalist,
				
			}).ConfigureAwait(false);
			}
			else
			{
				// On failure the raw record text is returned as-is, so the caller still has the
				// input next to the error.
				return await Task.FromResult(new VerifStatus
				                             {
					                             IsItOK = false,
					                             Type = StringTable.StringLookup.Lookup(86498),
					                             Id = Data.Id,
					                             UidTraitement = Data.UidTraitement,
					                             UidDossier = Data.UidDossier,
					                             UidRecord = Data.UidRecord,
					                             Errors = errors,
					                             Data = new List<string> { Rawdata.RawData },
				
			}).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Slices the raw text at format-dependent offsets from PositionAnoHosp, plus the fixed
		/// offsets 16 and 19. Substring throws if data is shorter than any slice, and only the two
		/// try blocks around the hospital date catch exceptions. Birth date, entry and exit dates,
		/// sex and finess come from the parsed record, not the raw text.
		/// </summary>
		private string ConstruireLignesAno(string finess, string data, string numadmin, string numadminmere, DateTime dateEntree, DateTime dateSortie, DateTime dateNaissance, string sexe, string format)
		{
			var hashdateNaissance = string.Empty;
			var zone_chiffree_keypairs_cnam = string.Empty;
			int regrouppement;
			int statut_date_hosp;
			var datehosp = DateTime.Now;
			var zone_chiffree_keypairs_ano = StringTable.StringLookup.Lookup(454);
			var hashIPP = string.Empty;
			var commentaire = string.Empty;
			var key_num_adm_fille = string.Empty;
			var zone_chiffree_keypairs = string.Empty;
			regrouppement = 0;
			// Entry years before 1940 set the grouping value to 2; otherwise it stays 0.
			if (dateEntree.Year < 1940)
			{
				regrouppement = 2;
			}

			var date_anormale2 = StringTable.StringLookup.Lookup(474);
			// The birth date is flagged when the parsed date, formatted with the lookup-480
			// pattern, differs from the trimmed 8 characters at the birth-date offset.
			if (dateNaissance.ToString(StringTable.StringLookup.Lookup(480)) != data.Substring(PositionAnoHosp.DateNaissance(format), 8).Trim())
			{
				date_anormale2 = StringTable.StringLookup.Lookup(500);
			}

			var sexe_anormal = StringTable.StringLookup.Lookup(474);
			// Sex is compared with a single raw character, so any mismatch sets the flag.
			if (sexe != data.Substring(PositionAnoHosp.Sexe(format), 1))
			{
				sexe_anormal = StringTable.StringLookup.Lookup(500);
			}

			// A signature field of exactly eight 'X' characters means no signature; this one test
			// picks the 17-character filler, the test flag, and whether any key-pair lines after
			// the first are emitted.
			var signature_absente = data.Substring(PositionAnoHosp.SignVersion(format), 8) == string.Empty.PadLeft(8, 'X');
			var zone_signature = signature_absente
				                  ? new string('X', 17)
				                  : new string(' ', 17);
			var semafordTest = signature_absente
				                    ? StringTable.StringLookup.Lookup(500)
				                    : StringTable.StringLookup.Lookup(474);
			// Raw characters 19 to 22 and the four flags fill the lookup-506 template in this
			// order; changing the order moves the output columns.
			commentaire = string.Format(StringTable.StringLookup.Lookup(506),
			                            data.Substring(19, 4),
			                            semafordTest,
			                            regrouppement,
			                            date_anormale2,
			                            sexe_anormal,
			                            zone_signature
			);
			// Pseudo-date computed from the 12-character encrypted zone and the formatted entry
			// date.
			hashdateNaissance = SecurityUtilsQuatevia.GetDelaiPseudoDate(data.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(format), 12), dateEntree.ToString(StringTable.StringLookup.Lookup(480)));
			// Stays 0 when the hospital date parses with year 1940 or later, becomes 1 on any
			// parse failure and 2 when the year is earlier; the digit is appended to the main
			// line.
			statut_date_hosp = 0;
			try
			{
				// Reads day (offset +0, 2 chars), month (+2, 2 chars) and year (+4, 4 chars):
				// "05032021" gives 5 March 2021. Non-numeric text or an impossible date such as
				// "31022021" throws and lands in the catch.
				datehosp = new DateTime(Convert.ToInt32(data.Substring(PositionAnoHosp.DateHosp(format) + 4,
				                                                       4)),
				                        Convert.ToInt32(data.Substring(PositionAnoHosp.DateHosp(format) + 2,
				                                                       2)),
				                        Convert.ToInt32(data.Substring(PositionAnoHosp.DateHosp(format),
				                                                       2)));
				if (datehosp.Year < 1940)
				{
					statut_date_hosp = 2;
				}
			}
			catch
			{
				statut_date_hosp = 1;
			}

			// An all-blank 8-character date is passed through as eight spaces; this check runs
			// first, so blank wins over the parse status.
			var ddf = string.Empty.PadLeft(8);
			if (data.Substring(PositionAnoHosp.DateHosp(format),
			                   8) == ddf)
			{
				zone_chiffree_keypairs_ano = ddf ;
			}
			else if (regrouppement == 1)
			{
				zone_chiffree_keypairs_ano = StringTable.StringLookup.Lookup(548);
			}
			else if (statut_date_hosp == 1)
			{
				zone_chiffree_keypairs_ano = StringTable.StringLookup.Lookup(548);
			}
			else
			{
				try
				{
					// A hospital date later than the entry date gets the lookup-568 marker;
					// otherwise the raw 8 date characters are signed. Example: hospital 10/03/2021
					// with entry 05/03/2021 takes the marker branch.
					if (DateTime.Compare(datehosp.Date, dateEntree.Date) > 0)
					{
						zone_chiffree_keypairs_ano = StringTable.StringLookup.Lookup(568);
					}
					else
					{
						zone_chiffree_keypairs_ano = Quatevia.Magiclib.MagicSign.MagicSign_8(data.Substring(PositionAnoHosp.DateHosp(format),
						                                                                                8));
					}
				}
				catch
				{
					zone_chiffree_keypairs_ano = StringTable.StringLookup.Lookup(548);
				}
			}

			// Same 12-character zone, but paired with the raw hospital-date text; it is appended
			// to the main line before this variable is reused for the CNAM key-pair zone.
			zone_chiffree_keypairs_cnam = SecurityUtilsQuatevia.GetDelaiPseudoDate(data.Substring(PositionAnoHosp.ZoneChiffreePseudoDate(format), 12), data.Substring(PositionAnoHosp.DateHosp(format), 8));
			hashIPP = Quatevia.Magiclib.MagicSign.MagicSign_32(data.Substring(PositionAnoHosp.NumAdminSej(format), 20).Trim());
			var hashIPPmere2 = data.Substring(PositionAnoHosp.NumAdminSejMere(format), 20).Trim();
			var hashIPPmere = string.Empty;
			//Necessaire pour ANO de NAISSANCE : N°ADMIN MERE MARQUEUR NAUISSANCE = IPP
			if (!string.IsNullOrEmpty(hashIPPmere2))
			{
				hashIPPmere = Quatevia.Magiclib.MagicSign.MagicSign_32(hashIPPmere2);
			}
			else
			{
				// With no mother admin number, the child's own hash is reused, so the pair line
				// always carries two values.
				hashIPPmere = hashIPP;
			}

			// Set only when both single-character flags match their looked-up values: the admin
			// number trimmed, right-padded to 20, then 12 spaces, 32 characters in all.
			if (data.Substring(PositionAnoHosp.SejourFacturableAM(format),
			                   1) == StringTable.StringLookup.Lookup(474) && data.Substring(PositionAnoHosp.MotifNonFacturationAM(format),
			                                                                                                           1) == StringTable.StringLookup.Lookup(588))
			{
				key_num_adm_fille = data.Substring(PositionAnoHosp.NumAdminSej(format), 20).Trim().PadRight(20) + new string(' ', 12);
			}

			// Computed on every call, but emitted only when the permanent id is non-blank and a
			// signature is present.
			var hashIdPermanent = Quatevia.Outils.Crypto.CryptPMSI.hashIPP(data.Substring(PositionAnoHosp.IdPermanentPatient(format), 20).Trim().PadRight(20));
			var NaturePieceJ2 = string.Empty;
			if (data.Substring(PositionAnoHosp.NaturePieceJustif(format),
			                   1) == StringTable.StringLookup.Lookup(594))
			{
				NaturePieceJ2 = StringTable.StringLookup.Lookup(474);
			}
			else
			{
				NaturePieceJ2 = data.Substring(PositionAnoHosp.CrNatPieceJustif(format),
				                               1);
			}

			// One link index per call; it starts the main line and appears in every key-pair line,
			// tying them together.
			var id_PRT = SecurityUtilsQuatevia.IdxLiaisonGen();

			// The main line is purely positional: each column's place depends on the widths of
			// every slice and filler appended before it.
			var lines = new StringBuilder();
			lines.Append(id_PRT);
			lines.Append(finess);
			// Format code followed by raw characters 16 to 18.
			lines.Append(format + data.Substring(16, 3));
			lines.Append(new string(' ', 6));
			lines.Append(commentaire);
			lines.Append(new string(' ', 60));
			lines.Append(dateNaissance.ToString(StringTable.StringLookup.Lookup(480)));
			lines.Append(new string(' ', 9));
			lines.Append(hashdateNaissance);
			lines.Append(new string(' ', 10));
			lines.Append(dateEntree.ToString(StringTable.StringLookup.Lookup(480)));
			lines.Append(dateSortie.ToString(StringTable.StringLookup.Lookup(480)));
			lines.Append(data.Substring(PositionAnoHosp.GroupPosition(format),
			                            33));
			lines.Append(NaturePieceJ2);
			lines.Append(data.Substring(PositionAnoHosp.CrPecEtabliLe(format), 20));
			lines.Append(data.Substring(PositionAnoHosp.InsArt51Position(format), 2));
			lines.Append(new string(' ', 30));
			lines.Append(data.Substring(PositionAnoHosp.CodeGR(format),
			                            67));
			lines.Append(new string(' ', 32));
			lines.Append(new string(' ', 32));
			lines.Append(data.Substring(PositionAnoHosp.HospitNouveauNe(format),
			                            1));
			lines.Append(data.Substring(PositionAnoHosp.HospitPo(format),
			                            1));
			lines.Append(zone_chiffree_keypairs_ano);
			lines.Append(data.Substring(PositionAnoHosp.MontantRembAMC(format),
			                            10));
			// Participation code, CNAM pseudo-date and the hospital-date status digit form one
			// block, followed by three spaces.
			lines.Append(data.Substring(PositionAnoHosp.CodeParticipationAssure(format),
			                            1) + zone_chiffree_keypairs_cnam + statut_date_hosp + new string(' ', 3));
			lines.Append(data.Substring(PositionAnoHosp.RangNaissance(format),
			                            134));
			lines.Append(new string(' ', 44));
			lines.Append(new string(' ', 64));
			lines.Append(data.Substring(PositionAnoHosp.Art51(format),
			                            1));
			lines.Append(new string(' ', 18));
			lines.Append(new string(' ', 32));
			lines.Append(new string(' ', 32));
			lines.Append(data.Substring(PositionAnoHosp.ZoneChiffreeCnamRct(format), 344));

			var list_ano = new List<string>() { lines.ToString() };
			// This first key-pair line is emitted whether or not a signature is present and
			// carries the AES-encrypted numadminmere argument.
			list_ano.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs + StringTable.StringLookup.Lookup(448) + id_PRT
			             + StringTable.StringLookup.Lookup(600) + SecurityUtilsQuatevia.EncryptString_AES(numadminmere));

			// All remaining key-pair lines depend on a signature being present.
			if (!signature_absente)
			{
				zone_chiffree_keypairs = data.Substring(PositionAnoHosp.ZoneChiffreeKeyPairs(format), 361);
				// The zone is skipped when its first 16 characters are all 'X'; the CNAM zone
				// below uses the same test.
				if (zone_chiffree_keypairs.Substring(0, 16) != new string('X', 16))
				{
					list_ano.Add(zone_chiffree_keypairs + StringTable.StringLookup.Lookup(448) + id_PRT + StringTable.StringLookup.Lookup(632) +
					             data.Substring(PositionAnoHosp.ZoneChiffreePseudoF1Chiffre(format), 64));
				}

				if (data.Substring(PositionAnoHosp.IdPermanentPatient(format), 20).Trim() != string.Empty)
				{
					list_ano.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs + StringTable.StringLookup.Lookup(448) + id_PRT
					             + StringTable.StringLookup.Lookup(656) + SecurityUtilsQuatevia.EncryptString_AES(hashIdPermanent));
				}

				if (key_num_adm_fille != string.Empty)
				{
					list_ano.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs + StringTable.StringLookup.Lookup(448) + id_PRT
					             + StringTable.StringLookup.Lookup(678) + SecurityUtilsQuatevia.EncryptString_AES(key_num_adm_fille));
				}

				// Child and mother hashes are encrypted separately and joined with the lookup-448
				// separator on one line.
				list_ano.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs + StringTable.StringLookup.Lookup(448) + id_PRT
				             + StringTable.StringLookup.Lookup(706) + SecurityUtilsQuatevia.EncryptString_AES(hashIPP) +
				             StringTable.StringLookup.Lookup(448) + SecurityUtilsQuatevia.EncryptString_AES(hashIPPmere));

				// Only the format matching lookup 738 has an INS line, and only when its 128
				// characters are not all 'X'; it reuses the 361-character key-pair zone as prefix.
				if (format == StringTable.StringLookup.Lookup(738) && data.Substring(PositionAnoHosp.ZoneChiffreeIns(format),
				                                                                                                                       128) != new string('X',
				                                                                                                                                          128))
				{
					list_ano.Add(zone_chiffree_keypairs + StringTable.StringLookup.Lookup(448) + id_PRT + StringTable.StringLookup.Lookup(748) +
					             data.Substring(PositionAnoHosp.ZoneChiffreeIns(format), 128));
				}

				// The CNAM pseudo-date already went into the main line, so the variable can now
				// hold the 425-character key-pair zone.
				zone_chiffree_keypairs_cnam = data.Substring(PositionAnoHosp.ZoneChiffreeCnamKeyPairs(format), 425);
				if (zone_chiffree_keypairs_cnam.Substring(0, 16) != new string('X', 16))
				{
					list_ano.Add(zone_chiffree_keypairs_cnam + StringTable.StringLookup.Lookup(448) + id_PRT + StringTable.StringLookup.Lookup(770) +
					             data.Substring(PositionAnoHosp.ZoneChiffreeCnamInfoPseudoChiffree(format), 94));
				}
			}

			// Main line first, then the key-pair lines in the order they were added.
			return string.Join(StringTable.StringLookup.Lookup(804),
			                   list_ano);
		}
	}
}
