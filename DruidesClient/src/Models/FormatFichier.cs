/*
 * Models a file layout as a list of field descriptions held in order. The constructor starts with
 * an empty list. MonkeyPoxFormat builds a ready-made layout of eight named columns, Id first.
 */
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public class FormatFichier : IFormatFichier
    {
        public FormatFichier()
        {
            _champsFormat = new List<IChampFormat>();
        }

        /// <summary>
        /// Champs de la table MpsMonkeyPox (written from MonkeyPoxSrv), Id first.
        /// </summary>
        public static FormatFichier MonkeyPoxFormat
        {
            get
            {
                // A new instance is built on every read, so changes made to one returned format
                // never reach the next read.
                FormatFichier format = new FormatFichier();
                foreach (string nom in new[] { "Id", "IddFinessGeo", "IddTypeFichier", "IddAnnee", "IddPeriode", "IddTypePresta", "IddPeriodePresta", "IddNbPresta" })
                    format.ChampsFormat.Add(new ChampFormat(nom, 0, 0, nom == "Id" ? System.Data.DbType.Int64 : System.Data.DbType.String, null));
                return format;
            }
        }

        /// <summary>
        /// The setter can swap in another list, including null, which replaces the one created by
        /// the constructor.
        /// </summary>
        private List<IChampFormat> _champsFormat;

        public List<IChampFormat> ChampsFormat
        {
            get { return _champsFormat; }
            set { _champsFormat = value; }
        }
    }
}
