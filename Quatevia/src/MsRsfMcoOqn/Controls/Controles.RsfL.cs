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
		/// Checks one lab-procedure record and appends one error to d for each rule it breaks.
		/// Errors are only added to d, never removed, so errors from earlier records stay in the
		/// list. Each rule runs on its own, so one bad field does not hide errors in the fields
		/// after it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValidateRecord(RsfL c, ref List<SharedCommon.Error> d)
		{
			// Starts true and is cleared by any failed rule. The region below folds it in with &=,
			// which can only keep or clear it.
			var e = true;

			#region control nÂ°134 RSF OQN - Format finess PMSI

			// The format result is kept in m, not just folded into e, because the next control
			// depends on it.
			var m = ControleRsfOqnFormatFinessPmsi(c.FinessPmsi, c.TypeEnrgt, nameof(c.FinessPmsi), d);

			e &= m;

			#endregion

			#region control nÂ°135 RSF OQN - finess PMSI dans le referentiel

			// The referential lookup runs only for a well-formed code, so a malformed code gets
			// only the format error.
			if (m)
			{
				m = ControleRsfOqnFinessPmsiReferentiel(c.FinessPmsi, c.TypeEnrgt, nameof(c.FinessPmsi), d);
				e &= m;
			}
			#endregion


			#region control nÂ°136 RSF OQN - Numero RSS

			// From here to the discipline check, each helper records its own errors in d and
			// returns false on failure.
			e &= ControleRsfOqnNumRss(c.NumRss, c.TypeEnrgt, nameof(c.NumRss), d);

			#endregion

			#region control nÂ°137 RSF OQN - NIR Assure

			e &= ControleRsfOqnNumImmatAss(c.NumImmatAss, c.TypeEnrgt, nameof(c.NumImmatAss), d);

			#endregion

			#region control nÂ°138 RSF OQN - Cle NIR Assure

			e &= ControleRsfOqnCleImmatAss(c.CleNumImmat, c.TypeEnrgt, nameof(c.CleNumImmat), d);

			#endregion

			#region control nÂ°139 RSF OQN - Rang benef

			e &= ControleRsfOqnRangBenef(c.RgBenef, c.TypeEnrgt, nameof(c.RgBenef), d);

			#endregion

			#region control nÂ°140 RSF OQN - NumÃ©ro de facture

			e &= ControleRsfOqnNumFacture(c.NumFact, c.TypeEnrgt, nameof(c.NumFact), d);

			#endregion

			#region control nÂ°276 RSF OQN - NIR Bénéficiaire

			e &= ControleRsfOqnNumImmatIndivid(c.NumImmatInd, c.TypeEnrgt, nameof(c.NumImmatInd), d);

			#endregion

			#region control nÂ°277 RSF OQN - Clé NIR bénéficiaire

			e &= ControleRsfOqnCleImmatIndivid(c.CleNumImmatInd, c.TypeEnrgt, nameof(c.CleNumImmatInd), d);

			#endregion

			#region control nÂ°347 RSF OQN - Mode de traitement

			e &= ControleRsfOqnModeTrait(c.ModeTrait, c.TypeEnrgt, nameof(c.ModeTrait), d);

			#endregion

			#region control nÂ°351 RSF OQN - Discipline médico-tarifaire

			e &= ControleRsfOqnDisciplPrest(c.DisciplPrest, c.TypeEnrgt, nameof(c.DisciplPrest), d);

			#endregion

			#region control nÂ°968 RSF OQN - Date de l'Acte 1

			// Date 1 is always required: unlike dates 2 to 5, "00000000" gets no exemption here.
			// The exact "yyyyMMdd" parse rejects separators, extra characters and dates that do
			// not exist, such as day 31 in a 30-day month. The parsed value is not used.
			if (!DateTime.TryParseExact(c.DateActe1, "yyyyMMdd", CultureInfo.InvariantCulture,
				DateTimeStyles.None, out var dateActe1))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "120",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Date de l'Acte 1 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Date de l'Acte 1 à la valeur (" + c.DateActe1 + ")."
				});
			}

			#endregion

			#region control nÂ°969 - RSF OQN -  Qté de l'acte 1 doit etre numéric

			// A quantity must be one or more ASCII digits, so "0" passes and an empty string
			// fails. Regex.IsMatch throws on null, so every quantity field must be non-null. The
			// same rule holds for quantities 2 to 5.
			if (!Regex.IsMatch(c.Qte1, "^[0-9]+$"))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "963",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Qté de l'acte 1 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Qté de l'acte 1 à la valeur (" + c.Qte1 + ").",
				});
			}

			#endregion

			
			#region control nÂ°970 RSF OQN - Code nabm de l'acte 1

			// Code 1 must be present and known. The cache is looked up by code in the "Nabm"
			// region, and a null result means the code is not in the nomenclature.
			if (!string.IsNullOrWhiteSpace(c.CodeActe1))
			{
				if ((RefNabm)cacheManager.Get(c.CodeActe1, "Nabm") == null)
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "964",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède un Code NABM de l'acte 1 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède un Code NABM de l'acte 1 à la valeur (" + c.CodeActe1 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			}
			else
			{
				// A blank or missing code 1 gets the same code 964 error as an unknown code, so
				// both cases read the same downstream.
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "964",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède un Code NABM de l'acte 1 qui n'est pas dans le PTU en vigueur à la date du jour.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède un Code NABM de l'acte 1 à la valeur (" + c.CodeActe1 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
				});
			}

			#endregion

			#region control nÂ°971 RSF OQN - Date de l'Acte 2

			// For acts 2 to 5, a date whose first eight characters are "00000000" marks the date
			// as absent and is not parsed. Any other value, including an empty one, must parse as
			// a real yyyyMMdd date.
			if (string.CompareOrdinal(c.DateActe2, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(c.DateActe2, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe2))
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "965",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède une Date de l'Acte 2 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède une Date de l'Acte 2 à la valeur (" + c.DateActe2 + ").", 
					});
				}
			#endregion

			#region control nÂ°972 - RSF OQN -  Qté de l'acte 2 doit etre numéric

			// Quantities 2 to 5 are checked even when the act's date and code are absent, so an
			// unused slot still needs a digits-only quantity.
			if (!Regex.IsMatch(c.Qte2, "^[0-9]+$"))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "976",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Qté de l'acte 2 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Qté de l'acte 2 à la valeur (" + c.Qte2 + ").", 
				});
			}

			#endregion

			#region control nÂ°973 RSF OQN - Code nabm de l'acte 2

			// Codes 2 to 5 are optional: a blank code is skipped, and only a non-blank code must
			// be found in the "Nabm" cache region.
			if (!string.IsNullOrWhiteSpace(c.CodeActe2))
				if ((RefNabm)cacheManager.Get(c.CodeActe2, "Nabm") == null)
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "966",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède un Code NABM de l'acte 2 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède un Code NABM de l'acte 2 à la valeur (" + c.CodeActe2 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°974 RSF OQN - Date de l'Acte 3

			// Same rule as date 2: "00000000" means absent. The error codes here do not follow the
			// control numbers in the region titles, so match them against the emitted Code values.
			if (string.CompareOrdinal(c.DateActe3, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(c.DateActe3, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe3))
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "967",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède une Date de l'Acte 3 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède une Date de l'Acte 3 à la valeur (" + c.DateActe3 + ").",
					});
				}
			#endregion

			#region control nÂ°975 - RSF OQN -  Qté de l'acte 3 doit etre numéric

			// Same digits-only rule as quantity 1.
			if (!Regex.IsMatch(c.Qte3, "^[0-9]+$"))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "971",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Qté de l'acte 3 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Qté de l'acte 3 à la valeur (" + c.Qte3 + ").", 
				});
			}
			#endregion

			#region control nÂ°976 RSF OQN - Code nabm de l'acte 3

			// Same rule as code 2: optional, but must be found in the cache when given.
			if (!string.IsNullOrWhiteSpace(c.CodeActe3))
				if ((RefNabm)cacheManager.Get(c.CodeActe3, "Nabm") == null)
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "968",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède un Code NABM de l'acte 3 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède un Code NABM de l'acte 3 à la valeur (" + c.CodeActe3 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°977 RSF OQN - Date de l'Acte 4

			// Same zero-date rule as date 2.
			if (string.CompareOrdinal(c.DateActe4, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(c.DateActe4, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe4))
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "969",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède une Date de l'Acte 4 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède une Date de l'Acte 4 à la valeur (" + c.DateActe4 + ").",
					});
				}
			#endregion

			#region control nÂ°978 - RSF OQN -  Qté de l'acte 4 doit etre numéric

			// Same digits-only rule as quantity 1.
			if (!Regex.IsMatch(c.Qte4, "^[0-9]+$"))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "973",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Qté de l'acte 4 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Qté de l'acte 4 à la valeur (" + c.Qte4 + ").",
				});
			}
			#endregion

			#region control nÂ°979 RSF OQN - Code nabm de l'acte 4

			// Same optional-code rule as code 2.
			if (!string.IsNullOrWhiteSpace(c.CodeActe4))
				if ((RefNabm)cacheManager.Get(c.CodeActe4, "Nabm") == null)
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "970",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède un Code NABM de l'acte 4 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède un Code NABM de l'acte 4 à la valeur (" + c.CodeActe4 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel."
					});
				}
			#endregion

			#region control nÂ°980 RSF OQN - Date de l'Acte 5

			// Same zero-date rule as date 2.
			if (string.CompareOrdinal(c.DateActe5, 0, "00000000", 0, "00000000".Length) != 0)
				if (!DateTime.TryParseExact(c.DateActe5, "yyyyMMdd", CultureInfo.InvariantCulture,
					DateTimeStyles.None, out var dateActe5))
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "972",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède une Date de l'Acte 5 qui ne respecte pas le format AAAAMMJJ, ou qui n'est pas une date existante.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède une Date de l'Acte 5 à la valeur (" + c.DateActe5 + ").",
					});
				}
			#endregion

			#region control nÂ°981 - RSF OQN -  Qté de l'acte 5 doit etre numéric

			// Same digits-only rule as quantity 1.
			if (!Regex.IsMatch(c.Qte5, "^[0-9]+$"))
			{
				e = false;
				d.Add(new SharedCommon.Error
				{
					Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
					Code = "975",
					Message = "L'enregistrement (" + c.TypeEnrgt +
							  ") possède une Qté de l'acte 5 qui n'est pas un numérique valide.",
					PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
								") possède une Qté de l'acte 5 à la valeur (" + c.Qte5 + ").",
				});
			}
			#endregion

			#region control nÂ°982 RSF OQN - Code nabm de l'acte 5

			// Same optional-code rule as code 2.
			if (!string.IsNullOrWhiteSpace(c.CodeActe5))
				if ((RefNabm)cacheManager.Get(c.CodeActe5, "Nabm") == null)
				{
					e = false;
					d.Add(new SharedCommon.Error
					{
						Type = ErrorsConstant.TYPE_ERROR_CONTROLE,
						Code = "974",
						Message = "L'enregistrement (" + c.TypeEnrgt +
								  ") possède un Code NABM de l'acte 5 qui n'est pas dans le PTU en vigueur à la date du jour.",
						PlusInfos = "L'enregistrement (" + c.TypeEnrgt +
									") possède un Code NABM de l'acte 5 à la valeur (" + c.CodeActe5 + ") qui n'est pas dans le PTU et à appliquer dans le référentiel." 
					});
				}
			#endregion

			return e;
		}
	}
}
