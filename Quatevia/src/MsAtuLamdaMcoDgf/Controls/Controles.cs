/*
 * Validates one parsed ATU record and returns a VerifStatus with the errors found. It checks the
 * administration date, the code length, the reference entry fetched from the cache, the quantity,
 * price and validation formats, the indication and whether the date falls within the stay. If
 * IsItOK is still true at the end, Run builds a new fixed-width line from the checked fields and
 * the reference; otherwise it returns the raw line unchanged. Data must be set before Run is
 * called, and Rawdata as well whenever a failure is possible. Run does no real asynchronous work
 * and completes synchronously.
 */
namespace MsAtuLamdaMcoDgf.Controls
{

	using CacheManager.Core;

	using Newtonsoft.Json;

	using SharedAtuMcoDgf.Messages;

	using SharedCommon;

	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Threading.Tasks;

	using MsAtuLamdaMcoDgf.Domaine;

	public class Controles
	{
		#region Variables locales

		/// <summary>
		/// Reference entries of type RefAtuMcoDgf, looked up by record code in the "Atu" region.
		/// </summary>
		private readonly ICacheManager<object> _cache;

		/// <summary>
		/// Parsed record read by every check in Run; must be set before Run.
		/// </summary>
		private FichCompAtuMcoDgfPub _data;

		/// <summary>
		/// </summary>
		public FichCompAtuMcoDgfPub Data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// Source record whose RawData is returned as is when IsItOK ends false.
		/// </summary>
		private FichCompAtuMcoDgfRaw _rawdata;

		/// <summary>
		/// </summary>
		public FichCompAtuMcoDgfRaw Rawdata
		{
			get { return _rawdata; }
			set { _rawdata = value; }
		}

		#endregion

		#region Constructeurs

		/// <summary>
		/// </summary>
		/// <param name="cache"> </param>
		public Controles(ICacheManager<object> cache)
		{
			_cache = cache;
		}

		#endregion

		#region Run

		/// <summary>
		/// </summary>
		/// <returns> </returns>
		public async Task<VerifStatus> Run()
		{
			var Err = new List<Error>();

			bool IsItOK = true;
			bool haveRef = true;
			RefAtuMcoDgf DataRef = null;

			// Vérification de la date d'administration

			DateTime DateCaisson;
			string dagrement = string.Empty;

			// On a parse failure DateCaisson stays default(DateTime), but clearing IsItOK keeps it
			// out of the range check and the output line.
			if (!DateTime.TryParseExact(_data.Data.DateAdministration, Fmt.RegleDatAda, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateCaisson))
			{
				IsItOK = false;
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7321.DateAdministrationInvalide, Message = Anomalie7321.LabelDateAdministrationInvalide, PlusInfos = $"{Anomalie7327.LabelInfoDateAdministration}{_data.Data.DateAdministration}{Anomalie7321.LabelInfo2}"
				});
			}

			// Vérification du Code ATU13 / ATU7

			if (_data.Data.Code.Length != 7 && _data.Data.Code.Length != 13)
			{
				// Only 7- or 13-character codes reach the cache lookup; clearing haveRef skips it.
				IsItOK = false;
				haveRef = false;
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7322.CodeAtu13Incorrect, Message = Anomalie7322.LabelCodeAtu13Incorrect, PlusInfos = $"{Anomalie7322.LabelInfoCode}{_data.Data.Code}{Anomalie7322.LabelInfoCode2}"
				});
			}

			// Vérification de l'existence de la spécialité dans la ref + recupération de la ref

			if (haveRef)
			{
				// A missing key, or an entry of another type, gives null through the as cast.
				DataRef = _cache.Get(_data.Data.Code, "Atu") as RefAtuMcoDgf;
				if (DataRef == null)
				{
					dagrement = string.Empty;
					IsItOK = false;
					haveRef = false;
					Err.Add(new Error()
					{
						Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7324.CodeAtu13MalRenseigne, Message = Anomalie7324.LabelCodeAtu13MalRenseigne, PlusInfos = $"{Anomalie7322.LabelInfoCode}{_data.Data.Code}{Anomalie7324.LabelInfoValidation}"
					});
				}
				else
				{
					// The output line carries the reference's MedAtu13 rather than the submitted
					// code, so a 7-character code is written in that form.
					dagrement = DataRef.MedAtu13;
				}
			}

			// controle format champ quantite
			if (!Regex.IsMatch(_data.Data.Quantite, Fmt.RegleQuantiteAchat))
			{
				IsItOK = false;
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7325.NombreUCDDispenseeInvalide, Message = Anomalie7325.LabelNombreUCDDispenseeInvalide, PlusInfos = $"{Anomalie7325.LabelInfoQuantiteAttendu}{_data.Data.Quantite}{Anomalie7321.LabelInfo1}"
				});
			}

			//Controle format champ prix unitaire d'achat
			if (!Regex.IsMatch(_data.Data.PrixUnitaireAchat, Fmt.RegleQuantiteAchat))
			{
				IsItOK = false;
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7320.ValeurPrixUnitaireAchatInvalide, Message = Anomalie7320.LabelValeurPrixUnitaireAchatInvalide, PlusInfos = $"{Anomalie7320.LabelInfoPrixUnitaireAchatAttendu}{_data.Data.PrixUnitaireAchat}{Anomalie7321.LabelInfo1}"
				});
			}

			//Controle du code validation
			if (!Regex.IsMatch(_data.Data.Validation, Fmt.RegleValidation))
			{
				// This error leaves IsItOK unchanged, so a record whose only fault is here still
				// gets the rebuilt line, with the error listed in Errors.
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7323.CodeValidationInvalide, Message = Anomalie7323.LabelCodeValidationInvalide, PlusInfos = $"{Anomalie7323.LabelInfoCodeValidation}{Anomalie7323.LabelInfoCodeValidation2}{_data.Data.Validation}{Anomalie7323.LabelInfoCodeValidation3}"
				});
			}

			// IsItOK can only still be true if the lookup found an entry, so DataRef is non-null
			// here; the indication must match one listed for that reference.
			if (IsItOK && DataRef.listIndications.Where(c => c.Indication == _data.Data.Indication).Count() == 0)
			{
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7326.IndicationAbsenteDeLarefTableIndication, Message = Anomalie7326.LabelIndicationAbsenteDeLarefTableIndication, PlusInfos = $"{Anomalie7326.LabelInfoIndication}{_data.Data.Indication}{Anomalie7326.LabelInfoIndiction2}{_data.Data.Code}{Anomalie7321.LabelInfo3}"
				});
			}

			//Controle date administration comprise entre date d'entree sejour et date de sortie
			if (IsItOK && (DateCaisson.Date < _data.DateEntree.Date || DateCaisson.Date > _data.DateSortie.Date))
			{
				// Compares calendar days, so dates on the entry or exit day pass; this error also
				// leaves IsItOK unchanged.
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7327.DateAdministrationPosterieureDateEntreejourPostAvantDateSortieJourPost, Message = Anomalie7327.LabelDateAdministrationPosterieureDateEntreejourPostAvantDateSortieJourPost, PlusInfos = $"{Anomalie7327.LabelInfoDateAdministration}{_data.Data.DateAdministration}{Anomalie7327.LabelInfoDateAdministration2}{_data.DateEntree.ToString(Fmt.DateLongWithSlash)}{Anomalie7327.LabelInfoDateAdministration3}{_data.DateSortie.ToString(Fmt.DateLongWithSlash)}{Anomalie7327.LabelInfoDateAdministration4}"
				});
			}

			// Création du data Raw

			if (IsItOK)
			{
				// Concatenates fields in a fixed order: 8 spaces, Filler padded with zeros to 6,
				// reference code, quantity, price, month MM, year YYYY, 4-digit day offset from
				// entry, validation, Filler, indication, 18 spaces. The offset is clamped to
				// 0..9999: entry 3 Jan and administration 10 Jan give 7, written "0007"; a date
				// before entry gives "0000".
				return await Task.FromResult(new VerifStatus()
				{
					IsItOK = true, Type = MessagesConsts.TYP_ERR_INT, Id = _data.Id, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Errors = Err, Data = new List<string>
						{
							$"{string.Empty.PadLeft(8)}" +
							$"{Fmt.Filler.PadLeft(6, '0')}" +
							$"{dagrement}" +
							$"{_data.Data.Quantite}" +
							$"{_data.Data.PrixUnitaireAchat}" +
							$"{DateCaisson.Month.ToString().PadLeft(2, '0')}" +
							$"{DateCaisson.Year.ToString().PadLeft(4, '0')}" +
							$"{(Math.Min(Math.Max((DateCaisson.Date - _data.DateEntree.Date).Days, 0), 9999)).ToString().PadLeft(4, '0')}" +
							$"{_data.Data.Validation}" +
							$"{Fmt.Filler}" +
							$"{_data.Data.Indication}" +
							$"{string.Empty.PadLeft(18)}"

					}
				}).ConfigureAwait(false);
			}
			else
			{
				// Returns the source line untouched so the rejected record is passed on with its
				// errors.
				return await Task.FromResult(new VerifStatus()
				{
					IsItOK = false, Type = MessagesConsts.TYP_ERR_INT, Id = _data.Id, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Errors = Err, Data = new List<string> { _rawdata.RawData }
				}).ConfigureAwait(false);
			}
		}

		#endregion
	}
}
