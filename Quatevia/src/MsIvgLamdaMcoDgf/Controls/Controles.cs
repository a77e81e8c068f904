/*
 * Checks three IVG fields of a parsed record against format rules from Fmt, collecting an Error
 * for each mismatch, then returns a VerifStatus. When IsItOK is true the result carries a rebuilt
 * fixed-width line made from the entry month and year of the raw record, the three fields and
 * trailing spaces; otherwise it carries the raw line. Both Data and Rawdata must be set before
 * Run.
 */
namespace MsIvgLamdaMcoDgf.Controls
{

	using CacheManager.Core;

	using Newtonsoft.Json;

	using SharedCommon;

	using SharedIvgMcoDgf.Messages;

	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using System.Threading.Tasks;

	public class Controles
	{
		#region Variables locales

		private readonly ICacheManager<object> _cache;

		/// <summary>
		/// Parsed record supplying the fields checked and copied by Run.
		/// </summary>
		private FichCompIvgMcoDgfPub _data;

		/// <summary>
		/// </summary>
		public FichCompIvgMcoDgfPub Data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// Supplies the entry date used in the output line and RawData on the other branch.
		/// </summary>
		private FichCompIvgMcoDgfRaw _rawdata;

		/// <summary>
		/// </summary>
		public FichCompIvgMcoDgfRaw Rawdata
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

			// No check below sets this to false, so Run takes the first branch and any format
			// errors travel only in Errors.
			bool IsItOK = true;

			// Controle nombre IVG anterieures format N(1)
			if (!Regex.IsMatch(_data.Data.NbIvgAnter, Fmt.RegleAnneeIvg1chiffre))
			{
				// Previous IVG count must match the one-digit rule.
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7329.NombreIVGAnterieuresInvalide, Message = Anomalie7329.LabelNombreIVGAnterieuresInvalide, PlusInfos = $"{Anomalie7329.LabelInfoNombreIvgAnter1}{_data.Data.NbIvgAnter}{Anomalie7329.LabelFormatOctetN1}"
				});
			}

			// Controle annee dernière IVG format N(4)
			if (!Regex.IsMatch(_data.Data.AnneeDernIvg, Fmt.RegleAnneeIvg4chiffres))
			{
				// Year of the last IVG is tested against the four-digit rule; its detail text
				// reuses the one-digit format label.
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7321.AnneeDerniereIVGInvalide, Message = Anomalie7321.LabelAnneDerniereIVGInvalide, PlusInfos = $"{Anomalie7329.LabelAnneeDernIvg1}{_data.Data.AnneeDernIvg}{Anomalie7329.LabelFormatOctetN1}"
				});
			}

			// Controle nb d enfant ne vivants format N(1)
			if (!Regex.IsMatch(_data.Data.NbNaisVivAnter, Fmt.RegleAnneeIvg1chiffre))
			{
				// Count of previous live births uses the same one-digit rule as the IVG count.
				Err.Add(new Error()
				{
					Type = MessagesConsts.TYP_ERR_INT, Code = Anomalie7329.NbEnfantAnterieursVivantsInvalide, Message = Anomalie7329.LabelNbEnfantAnterieursVivantsInvalide, PlusInfos = $"{Anomalie7329.LabelInfoNbEnfantANt}{_data.Data.NbNaisVivAnter}{Anomalie7329.LabelFormatOctetN1}"
				});
			}

			// Création du data Raw

			if (IsItOK)
			{
				// Layout is MM and YYYY of the entry date, the three fields as submitted, then 30
				// spaces; an entry in March 2021 starts the line with "032021".
				return await Task.FromResult(new VerifStatus()
				{
					IsItOK = true, Type = MessagesConsts.TYP_ERR_INT, Id = _data.Id, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Errors = Err, Data = new List<string>
						{
							$"{_rawdata.DateEntree.Month.ToString().PadLeft(2, '0')}" +
							$"{_rawdata.DateEntree.Year.ToString().PadLeft(4, '0')}" +
							$"{_data.Data.NbIvgAnter}" +
							$"{_data.Data.AnneeDernIvg}" +
							$"{_data.Data.NbNaisVivAnter}" +
							$"{string.Empty.PadLeft(30)}"
					}
				}).ConfigureAwait(false);
			}
			else
			{
				// Returns the source line unchanged alongside the collected errors.
				return await Task.FromResult(new VerifStatus()
				{
					IsItOK = false, Type = MessagesConsts.TYP_ERR_INT, Id = _data.Id, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Errors = Err, Data = new List<string> { _rawdata.RawData }
				}).ConfigureAwait(false);
			}
		}

		#endregion
	}
}
