using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Journal des événements du MIWIG.
	/// </summary>
	public class NetworkEventLog
	{
		private string logFilePath;

		private int flushedCount;

		private int rollCount;

		/// <summary>
		/// Liste des événements à sauvegarder.
		/// </summary>
		private List<NetworkEvent> events;

		/// <summary>
		/// Gestionnaire de l'événement NetworkListenerLogEventHandler.
		/// </summary>
		private NetworkListenerLogEventHandler logEventAdded;

		/// <summary>
		/// Effectue les initialisations de la classe.
		/// </summary>
		/// <param name="_logFilePath">Chemin du fichier pour exposer les événements.</param>
		public NetworkEventLog (string _logFilePath)
		{
			this.logFilePath = String.Empty;
			this.events = new List<NetworkEvent>();

			this.logFilePath = _logFilePath;
		}

		/// <summary>
		/// Ajoute un événement au journal et le rempli dans le fichier.
		/// </summary>
		/// <param name="_event">Objet NetworkEvent représentant l'événement.</param>
		public void AddEvent (NetworkEvent _event)
		{
			this.events.Add(_event);

			// Writes happen in batches: a flush is triggered once more than 100 events are pending
			// beyond the last flushed index.
			if (this.events.Count > (this.flushedCount + 100))
			{
				this.Flush();

				// After a flush with more than 64999 events, the list is emptied and a new
				// numbered file is started, e.g. journal.log then journal.1.log, journal.2.log.
				if (this.events.Count > 64999)
				{
					this.events.Clear();
					this.flushedCount = 0;

					string extension = Path.GetExtension (this.logFilePath);
					string directory = Path.GetDirectoryName (this.logFilePath);
					string filename = Path.GetFileNameWithoutExtension (this.logFilePath);
					// From the second roll on, the previous ".N" suffix is stripped first so
					// numbers replace rather than accumulate.
					if (rollCount > 0)
						filename = Path.GetFileNameWithoutExtension (filename);

					this.logFilePath = (directory + "\\" + filename + "." + ++rollCount + extension);
				}
			}

			if (this.logEventAdded != null)
			{
				try
				{
					// Handler exceptions are swallowed so a failing subscriber cannot stop events
					// from being recorded.
					this.logEventAdded (this,
						new NetworkListenerLogEventArgs (_event));
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Sauvegarde dans le fichier les événements restants non sauvegardés.
		/// </summary>
		public void Flush()
		{
			try
			{
				if (!String.IsNullOrEmpty(Path.GetDirectoryName(this.logFilePath)) && !Directory.Exists(Path.GetDirectoryName(this.logFilePath)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(this.logFilePath));
				}

				// Appends when the file exists; flushedCount advances only if every write
				// succeeds, so a failure leaves those events pending for the next flush.
				StreamWriter sw = new StreamWriter (this.logFilePath, File.Exists (this.logFilePath));
				for (int i=this.flushedCount; i<events.Count; i++)
				{
					// The header row is written only when index 0 is flushed, i.e. at the start of
					// each new file after a roll.
					if (i == 0)
					{
						StringBuilder sbLine = new StringBuilder();
						sbLine.Append ("IP");
						sbLine.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						sbLine.Append ("DATE_HEURE");
						sbLine.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						sbLine.Append ("EVENEMENT");
						sbLine.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						sbLine.Append ("OBJET");
						sbLine.Append (CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						sbLine.Append ("TEXTE");
						sw.Write(sbLine.ToString() + "\r\n");
					}
					sw.Write(events[i].ToStringRow() + "\r\n");
				}
				this.flushedCount = this.events.Count;
				sw.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Retourne la liste des événements du journal.
		/// </summary>
		/// <remarks>
		/// Cette propriété ne peut pas être changée.
		/// </remarks>
		public List<NetworkEvent> Events
		{
			get
			{
				return this.events;
			}
		}

		/// <summary>
		/// Evénement permetant de prendre en charge un nouvel événement correspondant à une nouvelle entrée du journal.
		/// </summary>
		/// <param name="sender">Objet invoquant.</param>
		/// <param name="e">Informations accompagnant l'invocation.</param>
		public event NetworkListenerLogEventHandler EventAdded
		{
			add
			{
				this.logEventAdded += value;
			}
			remove
			{
				this.logEventAdded -= value;
			}
		}
	}
}
