using System;
using System.Text;
using System.Globalization;

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Classe représentant un événement réalisé sur un objet de type Network.
	/// </summary>
	public class NetworkEvent
	{
		/// <summary>
		/// Used to replace the list separator inside each journal field so a value never splits
		/// into extra columns.
		/// </summary>
		public const string Space = " ";

		/// <summary>
		/// Type d'évenement rencontré.
		/// </summary>
		private NetworkEventType eventType;

		/// <summary>
		/// Données additionnelles : fichier transmis, etc.
		/// </summary>
		private string eventObject;

		/// <summary>
		/// Texte correspondant à l'événement.
		/// </summary>
		private string eventText;

		/// <summary>
		/// Adresse IP distante.
		/// </summary>
		private string ipAddress;

		/// <summary>
		/// Heure à laquelle l'événement s'est produit.
		/// </summary>
		private DateTime dateTime;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_eventType">Type d'événement à l'origine de cet objet.</param>
		/// <param name="_ipAddress">Adresse IP de l'hôte distant à l'origine de cet événement.</param>
		/// <param name="_eventObject">Donnée techniques décrivants cet événement.</param>
		/// <param name="_eventText">Texte décrivant cet événement.</param>
		public NetworkEvent (NetworkEventType _eventType, string _ipAddress, object _eventObject, string _eventText)
		{
			// Initialisations

			this.eventObject = String.Empty;
			this.eventText = String.Empty;
			    this.ipAddress = String.Empty;
			// Local time is taken at construction, so the event time is when the object was built,
			// not when it is written to the journal.
			this.dateTime = DateTime.Now;

			// Paramétrage

			this.eventType = _eventType;
			this.ipAddress = _ipAddress;
			// _eventObject must not be null, since ToString is called on it here; the defaults set
			// above are only kept for the other fields.
			this.eventObject = _eventObject.ToString();
			this.eventText = _eventText;
		}

		/// <summary>
		/// Retourne une représentation sous forme de chaîne de cet événement.
		/// </summary>
		/// <returns>Chaîne décrivant cet événement.</returns>
		public override string ToString()
		{
			StringBuilder sbResult = new StringBuilder();

			// An empty address omits the address column entirely, so lines from local events start
			// directly with the date.
			if (this.ipAddress != String.Empty)
			{
				sbResult.Append ("\t");
				sbResult.Append (this.ipAddress);
				sbResult.Append ("\t");
			}

			sbResult.Append ("\t");
			sbResult.Append (this.dateTime.ToString());
			sbResult.Append ("\t");
			sbResult.Append (this.EventTypeText);

			if (this.eventObject != String.Empty)
			{
				sbResult.Append ("\t-\t");
				sbResult.Append (this.eventObject);
			}

			// The replacements run in this order so the longer "~CRLF ~" forms are collapsed
			// before the bare "~CRLF " prefix; reordering would leave stray tildes.
			return sbResult.ToString()
				.Replace("~CRLF" + Space + "~", Space)
				.Replace("~CRLF " + Space + "~", Space)
				.Replace("~CRLF"  + Space + "~", Space)
				.Replace("~CRLF"  + Space, Space);
		}

		/// <summary>
		/// Retourne une représentation sous forme de chaîne de cet événement sous forme de ligne du fichier journal.
		/// </summary>
		/// <returns>Chaîne décrivant cet événement.</returns>
		public string ToStringRow()
		{
			StringBuilder sbResult = new StringBuilder();
			// Fields are joined with the current culture's list separator, so a journal written
			// under one culture may not parse under another.
			sbResult.Append (this.ipAddress.Replace (CultureInfo.CurrentCulture.TextInfo.ListSeparator, Space));
			sbResult.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			sbResult.Append (this.dateTime.ToString().Replace (CultureInfo.CurrentCulture.TextInfo.ListSeparator, Space));
			sbResult.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			sbResult.Append (this.EventTypeText.Replace (CultureInfo.CurrentCulture.TextInfo.ListSeparator, Space));
			sbResult.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			// eventObject and eventText must be non-null here or Replace throws; the constructor
			// only guarantees eventObject.
			sbResult.Append (this.eventObject.Replace (CultureInfo.CurrentCulture.TextInfo.ListSeparator, Space));
			sbResult.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			sbResult.Append (this.eventText.Replace (CultureInfo.CurrentCulture.TextInfo.ListSeparator, Space));

			return sbResult.ToString()
				.Replace("~CRLF" + Space + "~", Space)
				.Replace("~CRLF " + Space + "~", Space)
				.Replace("~CRLF"  + Space + "~", Space)
				.Replace("~CRLF"  + Space, Space);
		}

		/// <summary>
		/// Retourne le type d'événement.
		/// </summary>
		public NetworkEventType EventType
		{
			get
			{
				return this.eventType;
			}
		}

		/// <summary>
		/// Retourne le type d'événement sous forme de chaîne littérale.
		/// </summary>
		/// <remarks>
		/// Cette propriété ne peut pas être changée.
		/// </remarks>
		public string EventTypeText
		{
			get
			{
				string result;

				// Values not listed fall back to "INCONNU", so new event types appear under that
				// label in the journal until added here.
				switch (this.eventType)
				{
					case NetworkEventType.ConnectionOpened:
						result = "CONNEXION OUVERTE";
						break;

					case NetworkEventType.ConnectionRejected:
						result = "CONNEXION REFUSEE";
						break;

					case NetworkEventType.ConnectionClosed:
						result = "CONNEXION FERMEE";
						break;

					case NetworkEventType.ListenerOpened:
						result = "MIWIG OUVERT";
						break;

					case NetworkEventType.ListenerClosed:
						result = "MIWIG FERME";
						break;

					case NetworkEventType.Exception:
						result = "EXCEPTION";
						break;

					case NetworkEventType.DataReceived:
						result = "RECEPTION";
						break;

					case NetworkEventType.DataSent:
						result = "TRANSMISSION";
						break;

					case NetworkEventType.ObjectInstanciated:
						result = "INSTANCIATION";
						break;

					case NetworkEventType.ObjectReleased:
						result = "LIBERATION";
						break;

					default:
						result = "INCONNU";
						break;
				}
				
				return result;
			}
		}

		/// <summary>
		/// Retourne la date et l'heure de production de cet événement au format JJ/MM/AA hh:mm:ss.
		/// </summary>
		/// <remarks>
		/// Cette propriété ne peut pas être changée.
		/// </remarks>
		public string EventDate
		{
			get
			{
				StringBuilder sbResult = new StringBuilder();
				sbResult.Append (this.dateTime.Day.ToString().PadLeft(2, '0'));
				sbResult.Append ('/');
				sbResult.Append (this.dateTime.Month.ToString().PadLeft(2, '0'));
				sbResult.Append ('/');
				// The year is not truncated, so it prints four digits, e.g. 05/03/2024 09:07:02,
				// despite the two-digit padding.
				sbResult.Append (this.dateTime.Year.ToString().PadLeft(2, '0'));
				sbResult.Append (' ');
				sbResult.Append (this.dateTime.Hour.ToString().PadLeft(2, '0'));
				sbResult.Append (':');
				sbResult.Append (this.dateTime.Minute.ToString().PadLeft(2, '0'));
				sbResult.Append (':');
				sbResult.Append (this.dateTime.Second.ToString().PadLeft(2, '0'));
				return sbResult.ToString();
			}
		}

		/// <summary>
		/// Retourne la description de cet événement.
		/// </summary>
		/// <remarks>
		/// Cette propriété ne peut pas être changée.
		/// </remarks>
		public string EventDesc
		{
			get
			{
				return this.eventObject;
			}
		}

		/// <summary>
		/// Retourne l'adresse IP de l'hôte distant à l'origine de cet événement.
		/// </summary>
		/// <remarks>
		/// Cette propriété ne peut pas être changée.
		/// </remarks>
		public string EventAddress
		{
			get
			{
				return this.ipAddress;
			}
		}
	}
}
