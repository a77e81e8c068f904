/*
 * Runs the per-record checks on an RsfL record and reports whether every one passed. The identity
 * and billing fields are each handed to a ControleRsfOqn helper of the Controles class, along with
 * the record type and the field name. The five act slots are checked inline: each date must parse
 * as yyyyMMdd, each quantity must be all digits, and each code must be found in the "Nabm" region
 * of cacheManager. Slot 1 requires both its date and its code, while slots 2 to 5 skip an all-zero
 * date and a blank code. Each failure appends a SharedCommon.Error and clears the returned flag,
 * so cacheManager must already hold the Nabm entries or every code is reported unknown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CacheManager.Core;
using MsRsfMcoOqn.Context;
using MsRsfMcoOqn.Domaine;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {

		/// <summary>
		/// Checks one lab-procedure record and appends one error to errors for each rule it breaks.
		/// Errors are only added to errors, never removed, so errors from earlier records stay in the
		/// list. Each rule runs on its own, so one bad field does not hide errors in the fields
		/// after it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValidateRecord(RsfL record, ref List<SharedCommon.Error> errors)
		{
			// The flag starts true and is only ever lowered, never raised again, so the method
			// returns true only when no rule below failed. errors is never reassigned here, so its
			// list is filled in place through Add.
			var isValid = true;

			#region control nÂ°134 RSF OQN - Format finess PMSI

			// The format result is kept in isFinessPmsiValid, not just folded into isValid, because the next control
			// depends on it.
			var isFinessPmsiValid = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, nameof(record.FinessPmsi), errors);

			// The non-short-circuit &= combines a result that is already computed, so the format
			// check runs and records its error whatever isValid held before.
			isValid &= isFinessPmsiValid;

			#endregion

			#region control nÂ°135 RSF OQN - finess PMSI dans le referentiel

			// The referential lookup is skipped for a badly formed FINESS, so such a value yields
			// one format error rather than a format error plus a referential one.
			if (isFinessPmsiValid)
			{
				// The variable now holds the referential result, so it is true only when the value
				// is both well formed and known.
				isFinessPmsiValid = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, nameof(record.FinessPmsi), errors);
				// A FINESS missing from the referential lowers isValid here even though its format
				// was valid.
				isValid &= isFinessPmsiValid;
			}
			#endregion


			#region control nÂ°136 RSF OQN - Numero RSS

			// From here to the discipline check, each helper records its own entries in errors and
			// returns false on failure.
			isValid &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt, nameof(record.NumRss), errors);

			#endregion

			#region control nÂ°137 RSF OQN - NIR Assure

			// Like the other helper calls, this passes nameof(record.NumImmatAss), which is the
			// literal text "NumImmatAss", not the field's value.
			isValid &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt, nameof(record.NumImmatAss), errors);

			#endregion

			#region control nÂ°138 RSF OQN - Cle NIR Assure

			// The key is checked by its own helper, with no dependency on whether the number above
			// passed.
			isValid &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt, nameof(record.CleNumImmat), errors);

			#endregion

			#region control nÂ°139 RSF OQN - Rang benef

			// The result is folded in and the checks go on whatever it returns.
			isValid &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt, nameof(record.RgBenef), errors);

			#endregion

			#region control nÂ°140 RSF OQN - NumÃ©ro de facture

			// The invoice number is checked on its own, with no link to the act fields below.
			isValid &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt, nameof(record.NumFact), errors);

			#endregion

			#region control nÂ°276 RSF OQN - NIR Bénéficiaire

			// The beneficiary number has its own helper, separate from the insured number checked
			// above.
			isValid &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, nameof(record.NumImmatInd), errors);

			#endregion

			#region control nÂ°277 RSF OQN - Clé NIR bénéficiaire

			// The beneficiary key goes through its own helper, so it can fail while the number
			// above passes, or the reverse.
			isValid &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, nameof(record.CleNumImmatInd), errors);

			#endregion

			#region control nÂ°347 RSF OQN - Mode de traitement

			// The record type is passed so that any error the helper adds can name the record.
			isValid &= ControleRsfOqnModeTrait(record.ModeTrait, record.TypeEnrgt, nameof(record.ModeTrait), errors);

			#endregion

			#region control nÂ°351 RSF OQN - Discipline médico-tarifaire

			// This is the last helper call; the act checks that follow build their errors inline.
			isValid &= ControleRsfOqnDisciplPrest(record.DisciplPrest, record.TypeEnrgt, nameof(record.DisciplPrest), errors);

			#endregion

			#region control nÂ°968 RSF OQN - Date de l'Acte 1

			// Unlike slots 2 to 5, the date of act 1 has no all-zero exemption, so it is
			// mandatory. The exact format with invariant culture and no styles requires exactly
			// eight digits with no spaces and a real calendar day, so the 31st of a 30-day month
			// fails.
			if (!DateTime.TryParseExact(record.DateActe1, "yyyyMMdd", CultureInfo.InvariantCulture,
				DateTimeStyles.None, out var dateActe1))
			{
				// The date errors build nothing from the parsed value, so a failure only lowers
				// the flag and records the raw text.
				isValid = false;
				// Message names the record type and the rule broken, while PlusInfos repeats the
				// raw field value in parentheses so the bad input is visible in the report.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "120",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Date de l'Acte 1 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Date de l'Acte 1 à la valeur (" + record.DateActe1 + ")."
				});
			}

			#endregion

			#region control nÂ°969 - RSF OQN -  Qté de l'acte 1 doit etre numéric

			// The pattern needs at least one digit and nothing else, so "0003" passes while an
			// empty string, " 3" or "-1" fails.
			if (!Regex.IsMatch(record.Qte1, "^[0-9]+$"))
			{
				// A quantity failure does not stop the code check of the same slot below.
				isValid = false;
				// The same shape is used for every quantity error, with the raw quantity shown in
				// PlusInfos.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "963",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Qté de l'acte 1 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Qté de l'acte 1 à la valeur (" + record.Qte1 + ").",
				});
			}

			#endregion

			
			#region control nÂ°970 RSF OQN - Code nabm de l'acte 1

			// Code 1 must be present and known. The cache is looked up by code in the "Nabm"
			// region, and a null result means the code is not in the nomenclature.
			if (!string.IsNullOrWhiteSpace(record.CodeActe1))
			{
				// The cache result is cast to RefNabm, and only a null result counts as a miss;
				// any entry found under that key in the region is accepted.
				if ((RefNabm)cacheManager.Get(record.CodeActe1, "Nabm") == null)
				{
					// An unknown code lowers the flag.
					isValid = false;
					// Both branches of this slot add the same code and texts, so the only
					// difference in the report is the value shown in PlusInfos.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "964",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède un Code NABM de l'acte 1 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède un Code NABM de l'acte 1 à la valeur (" + record.CodeActe1 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			}
			else
			{
				// A null or blank code for act 1 is reported with the same error 964 as a code
				// missing from the nomenclature.
				isValid = false;
				// The message reuses the unknown-code wording even though the cause here is a
				// blank or null value.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "964",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède un Code NABM de l'acte 1 qui n'est pas dans le PTU en vigueur à la date du jour.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède un Code NABM de l'acte 1 à la valeur (" + record.CodeActe1 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
				});
			}

			#endregion

			#region control nÂ°971 RSF OQN - Date de l'Acte 2

			// Only the first eight characters are compared ordinally with "00000000". A value that
			// starts with them is treated as no date and is not parsed.
			if (string.CompareOrdinal(record.DateActe2, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(record.DateActe2, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe2))
				{
					// A non-zero date that fails parsing lowers the flag.
					isValid = false;
					// Built like the act 1 date error, with the slot number and error code
					// changed.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "965",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède une Date de l'Acte 2 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède une Date de l'Acte 2 à la valeur (" + record.DateActe2 + ").", 
					});
				}
			#endregion

			#region control nÂ°972 - RSF OQN -  Qté de l'acte 2 doit etre numéric

			// The quantity of act 2 is checked even when its date was zero and its code blank, so
			// an empty slot still needs digits, such as "0".
			if (!Regex.IsMatch(record.Qte2, "^[0-9]+$"))
			{
				// The failure is recorded and the slot's code check below still runs.
				isValid = false;
				// Same shape as the act 1 quantity error, for slot 2.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "976",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Qté de l'acte 2 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Qté de l'acte 2 à la valeur (" + record.Qte2 + ").", 
				});
			}

			#endregion

			#region control nÂ°973 RSF OQN - Code nabm de l'acte 2

			// Codes 2 to 5 are optional: a blank code is skipped, and only a non-blank code must
			// be found in the "Nabm" cache region.
			if (!string.IsNullOrWhiteSpace(record.CodeActe2))
				if ((RefNabm)cacheManager.Get(record.CodeActe2, "Nabm") == null)
				{
					// Reached only for a non-blank code that the "Nabm" region does not hold.
					isValid = false;
					// Slot 2 has no error for a blank code, unlike slot 1.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "966",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède un Code NABM de l'acte 2 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède un Code NABM de l'acte 2 à la valeur (" + record.CodeActe2 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°974 RSF OQN - Date de l'Acte 3

			// As for slot 2, a date whose first eight characters are all zeros means no act 3
			// date.
			if (string.CompareOrdinal(record.DateActe3, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(record.DateActe3, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe3))
				{
					// The flag is lowered only for a non-zero date that does not parse.
					isValid = false;
					// Same shape as the other date errors, for slot 3.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "967",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède une Date de l'Acte 3 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède une Date de l'Acte 3 à la valeur (" + record.DateActe3 + ").",
					});
				}
			#endregion

			#region control nÂ°975 - RSF OQN -  Qté de l'acte 3 doit etre numéric

			// The quantity of act 3 is required to be digits whatever the slot's date and code
			// hold.
			if (!Regex.IsMatch(record.Qte3, "^[0-9]+$"))
			{
				// The failure lowers the flag and the checks go on.
				isValid = false;
				// Same shape as the other quantity errors, for slot 3.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "971",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Qté de l'acte 3 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Qté de l'acte 3 à la valeur (" + record.Qte3 + ").", 
				});
			}
			#endregion

			#region control nÂ°976 RSF OQN - Code nabm de l'acte 3

			// A blank act 3 code is skipped, and only a present code is looked up.
			if (!string.IsNullOrWhiteSpace(record.CodeActe3))
				if ((RefNabm)cacheManager.Get(record.CodeActe3, "Nabm") == null)
				{
					// Reached only when the lookup returns null.
					isValid = false;
					// Same shape as the code errors for slots 2 to 5.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "968",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède un Code NABM de l'acte 3 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède un Code NABM de l'acte 3 à la valeur (" + record.CodeActe3 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°977 RSF OQN - Date de l'Acte 4

			// An all-zero act 4 date is skipped, and anything else must parse.
			if (string.CompareOrdinal(record.DateActe4, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(record.DateActe4, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe4))
				{
					// The flag is lowered only when a non-zero date fails parsing.
					isValid = false;
					// Same shape as the other date errors, for slot 4.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "969",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède une Date de l'Acte 4 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède une Date de l'Acte 4 à la valeur (" + record.DateActe4 + ").",
					});
				}
			#endregion

			#region control nÂ°978 - RSF OQN -  Qté de l'acte 4 doit etre numéric

			// The quantity of act 4 must contain digits only.
			if (!Regex.IsMatch(record.Qte4, "^[0-9]+$"))
			{
				// The failure is recorded and the slot's code check still runs.
				isValid = false;
				// Same shape as the other quantity errors, for slot 4.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "973",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Qté de l'acte 4 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Qté de l'acte 4 à la valeur (" + record.Qte4 + ").",
				});
			}
			#endregion

			#region control nÂ°979 RSF OQN - Code nabm de l'acte 4

			// A blank act 4 code is skipped, and only a present code must be in the cache.
			if (!string.IsNullOrWhiteSpace(record.CodeActe4))
				if ((RefNabm)cacheManager.Get(record.CodeActe4, "Nabm") == null)
				{
					// Reached only when the lookup returns null.
					isValid = false;
					// Same shape as the code errors for slots 2 to 5.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "970",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède un Code NABM de l'acte 4 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède un Code NABM de l'acte 4 à la valeur (" + record.CodeActe4 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°980 RSF OQN - Date de l'Acte 5

			// The act 5 date follows the same zero-means-absent rule as slots 2 to 4.
			if (string.CompareOrdinal(record.DateActe5, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(record.DateActe5, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe5))
				{
					// The flag is lowered only when a non-zero date fails parsing.
					isValid = false;
					// Same shape as the other date errors, for slot 5.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "972",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède une Date de l'Acte 5 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède une Date de l'Acte 5 à la valeur (" + record.DateActe5 + ").",
					});
				}
			#endregion

			#region control nÂ°981 - RSF OQN -  Qté de l'acte 5 doit etre numéric

			// The quantity of act 5 must contain digits only, whatever the rest of the slot holds.
			if (!Regex.IsMatch(record.Qte5, "^[0-9]+$"))
			{
				// The failure is recorded and the slot's code check still runs.
				isValid = false;
				// Same shape as the other quantity errors, for slot 5.
				errors.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "975",
					Message = "L'enregistrement (" + record.TypeEnrgt +
							  ") possède une Qté de l'acte 5 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
								") possède une Qté de l'acte 5 à la valeur (" + record.Qte5 + ").",
				});
			}
			#endregion

			#region control nÂ°982 RSF OQN - Code nabm de l'acte 5

			// The last code check follows the optional-code rule of slots 2 to 4.
			if (!string.IsNullOrWhiteSpace(record.CodeActe5))
				if ((RefNabm)cacheManager.Get(record.CodeActe5, "Nabm") == null)
				{
					// Reached only when the lookup returns null.
					isValid = false;
					// This is the last error the method can add for the record.
					errors.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "974",
						Message = "L'enregistrement (" + record.TypeEnrgt +
								  ") possède un Code NABM de l'acte 5 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + record.TypeEnrgt +
									") possède un Code NABM de l'acte 5 à la valeur (" + record.CodeActe5 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel." 
					});
				}
			#endregion

			// The result is false if any rule failed, and errors then holds at least one new entry
			// for each failed rule.
			return isValid;
		}
	}
}
