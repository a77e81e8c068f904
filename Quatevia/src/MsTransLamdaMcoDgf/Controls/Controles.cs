/*
 * Checks one transport record, read from Data, against fixed code lists and the dates of its stay,
 * and turns the outcome into a VerifStatus. Data and Rawdata must both be set before Run is
 * called. A bad CodeForfait, a bad ClassDist or a mismatch between the two marks the record
 * invalid, and Run then returns the raw input line. Date problems only change the status flag, so
 * such a record still passes. A valid record yields one line in a fixed layout that ends with that
 * flag.
 */
using CacheManager.Core;
using SharedCommon;
using SharedTransMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace MsTransLamdaMcoDgf.Controls
{
	public class Controles
	{
		private readonly ICacheManager<object> cache;

		private SharedTransMcoDgf.Messages.FichCompTransMcoDgfPub fichCompTransMcoDgfPub;

		private SharedTransMcoDgf.Messages.FichCompTransMcoDgfRaw fichCompTransMcoDgfRaw;

		public SharedTransMcoDgf.Messages.FichCompTransMcoDgfPub Data
		{
			get
			{
				return fichCompTransMcoDgfPub;
			}
			set
			{
				fichCompTransMcoDgfPub = value;
			}
		}

		public SharedTransMcoDgf.Messages.FichCompTransMcoDgfRaw Rawdata
		{
			get
			{
				return fichCompTransMcoDgfRaw;
			}
			set
			{
				fichCompTransMcoDgfRaw = value;
			}
		}

		public Controles(ICacheManager<object> cache)
		{
			this.cache = cache;
		}

		public async Task<SharedCommon.VerifStatus> Run()
		{
			List<SharedCommon.Error> errors = new List<SharedCommon.Error>();

			bool isValid = true;

			// The flag may be set more than once, and the last value set wins: with CodeForfait
			// "10", a date before entry first sets "94", then sets "8" because it is not the
			// discharge day.
			string statusFlag = "1";

			// A blank date empties the flag and adds no error, and the failed parse below skips
			// every later date check.
			if (Data.Data.DateTransAller.Trim() == string.Empty)
			{
				statusFlag = string.Empty;
			}

			DateTime dttrans;
			// The date is a two-digit year, month and day, so "230415" reads as 15 April 2023; a
			// parse failure leaves dttrans at its default and isDateTransValid false.
			bool isDateTransValid = DateTime.TryParseExact(Data.Data.DateTransAller, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dttrans);
			// A bad date is reported but does not clear isValid, so the record can still pass with
			// status "4".
			if (Data.Data.DateTransAller.Trim() != string.Empty && !isDateTransValid)
			{
				statusFlag = "4";
				errors.Add(new SharedCommon.Error
				{
					Type = "3",
					Code = "37",
					Message = "Date illicite",
					PlusInfos = "pour DateTransAller invalide => " + Data.Data.DateTransAller + ". Date attendue au format AASSMM"
				});
			}

			List<string> acceptedCodesForfait = new List<string> { "10", "20" };
			// List.Contains compares strings exactly, so "10 " or a lowercase class code is
			// rejected.
			if (!acceptedCodesForfait.Contains(Data.Data.CodeForfait))
			{
				isValid = false;
				errors.Add(new SharedCommon.Error
				{
					Type = "3",
					Code = "112",
					Message = "Valeur invalide pour CodeForfait",
					PlusInfos = "Valeur trouvée dans la BDD : " + Data.Data.CodeForfait + ", valeurs attendues : [" + string.Join("|", acceptedCodesForfait) + "]"
				});
			}

			List<string> acceptedClassDists = new List<string> { "ES", "ESC", "ESST", "ESR", "ESO", "ML", "MLC", "MLST", "MLR" };
			if (!acceptedClassDists.Contains(Data.Data.ClassDist))
			{
				isValid = false;
				errors.Add(new SharedCommon.Error
				{
					Type = "3",
					Code = "123",
					Message = "Valeur invalide pour ClassDist",
					PlusInfos = "Valeur trouvée dans la BDD : " + Data.Data.ClassDist + ", valeurs attendues : [" + string.Join("|", acceptedClassDists) + "]"
				});
			}

			// The pairing check runs only when both codes are valid on their own, so a single bad
			// code never also yields error 606; for example, "10" with "MLC" or "20" with "ES"
			// fails here.
			if (isValid)
			{
				List<string> esClassDists = new List<string> { "ES", "ESC", "ESST", "ESR", "ESO" };
				List<string> mlClassDists = new List<string> { "ML", "MLC", "MLST", "MLR" };
				if ((Data.Data.CodeForfait == "10" && !esClassDists.Contains(Data.Data.ClassDist)) || (Data.Data.CodeForfait == "20" && !mlClassDists.Contains(Data.Data.ClassDist)))
				{
					isValid = false;
					errors.Add(new SharedCommon.Error
					{
						Type = "3",
						Code = "606",
						Message = "Codes incompatibles",
						PlusInfos = "CodeForfait trouvé dans la BDD : " + Data.Data.CodeForfait + ", CodeClassDist trouvé dans la BDD : " + Data.Data.ClassDist + "."
					});
				}
			}

			// Both bounds are inclusive; DateEntree is compared by calendar day, the comparison
			// includes the time of day of DateSortie, and dttrans is at midnight.
			if (isValid && isDateTransValid && (!(dttrans >= Data.DateEntree.Date) || !(dttrans <= Data.DateSortie)))
			{
				// This sets only the flag; isValid stays true.
				statusFlag = "94";
				errors.Add(new SharedCommon.Error
				{
					Type = "3",
					Code = "2042",
					Message = "Date hors du séjour",
					PlusInfos = "Date = " + dttrans.ToString("dd/MM/yyyy") + ", avec date d'entree = " + Data.DateEntree.ToString("dd/MM/yyyy") + " et date de sortie = " + Data.DateSortie.ToString("dd/MM/yyyy") + "."
				});
			}

			// Forfait "10" requires the transport to happen on the discharge day, compared by
			// calendar date only.
			if (isValid && Data.Data.CodeForfait == "10")
			{
				if (isDateTransValid && dttrans.Date != Data.DateSortie.Date)
				{
					statusFlag = "8";
					errors.Add(new SharedCommon.Error
					{
						Type = "3",
						Code = "2046",
						Message = "Transports inter sejours interdit",
						PlusInfos = "Date = " + dttrans.ToString("dd/MM/yyyy") + ", date de sortie = " + Data.DateSortie.ToString("dd/MM/yyyy") + ", le transport doit avoir lieu le jour de la sortie."
					});
				}
			}

			// Errors returned here also include any date error found earlier.
			if (!isValid)
			{
				return new SharedCommon.VerifStatus
				{
					IsItOK = false,
					Type = "3",
					Id = Data.Id,
					UidTraitement = Data.UidTraitement,
					UidDossier = Data.UidDossier,
					UidRecord = Data.UidRecord,
					Errors = errors,
					Data = new List<string>
					{
						Rawdata.RawData
					}
				};
			}

			SharedCommon.VerifStatus verifStatus = new SharedCommon.VerifStatus();
			verifStatus.IsItOK = true;
			verifStatus.Type = "3";
			verifStatus.Id = Data.Id;
			verifStatus.UidTraitement = Data.UidTraitement;
			verifStatus.UidDossier = Data.UidDossier;
			verifStatus.UidRecord = Data.UidRecord;
			verifStatus.Errors = errors;
			List<string> outputLines = new List<string>();
			// The fields are joined without padding, with 14 spaces after FinessGeo and 9 at the
			// end, so the line length varies with ClassDist (2 to 4 characters) and with the flag
			// (0 to 2 characters).
			outputLines.Add(Data.Data.FinessGeo + "              " + Data.Data.DateTransAller + Data.Data.CodeForfait + Data.Data.ClassDist + statusFlag + "         ");
			verifStatus.Data = outputLines;
			// Nothing in Run awaits real work, so the result is wrapped in a completed task.
			return await Task.FromResult(verifStatus).ConfigureAwait(continueOnCapturedContext: false);
		}
	}
}
