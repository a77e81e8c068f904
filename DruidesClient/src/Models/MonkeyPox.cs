/*
 * Holds one row of data keyed by Id and Finess, with year, period, prestation type, prestation
 * period and prestation count. Each property passes straight through to its private field, and its
 * DisplayName gives the caption that System.ComponentModel consumers show for it.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class MonkeyPox
    {
        /// <summary>
        /// Every field except the long Id is text, so nothing is parsed or checked on set; null and
        /// empty strings are stored as given.
        /// </summary>
        private long _Id;
        private string _Finess;
        private string _TypeFichier;
        private string _Annee;
        private string _Periode;
        private string _TypePresta;
        private string _PeriodePresta;
        private string _NbPresta;

        [DisplayName("ID")]
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// N°Finess,
        /// </summary>
        [DisplayName("N°Finess")]
        public string Finess
        {
            get { return _Finess; }
            set { _Finess = value; }
        }
        [DisplayName("Type fichier")]
        public string TypeFichier
        {
            get { return _TypeFichier; }
            set { _TypeFichier = value; }
        }

        [DisplayName("Année")]
        public string Annee
        {
            get { return _Annee; }
            set { _Annee = value; }
        }

        [DisplayName("Période")]
        public string Periode
        {
            get { return _Periode; }
            set { _Periode = value; }
        }
        [DisplayName("Prestation")]
        public string TypePresta
        {
            get { return _TypePresta; }
            set { _TypePresta = value; }
        }

        [DisplayName("Période de prestation")]
        public string PeriodePresta
        {
            get { return _PeriodePresta; }
            set { _PeriodePresta = value; }
        }

        /// <summary>
        /// The count is a string, so any arithmetic or numeric sort needs a conversion by the
        /// caller.
        /// </summary>
        [DisplayName("Nb prestation")]
        public string NbPresta
        {
            get { return _NbPresta; }
            set { _NbPresta = value; }
        }
    }
}
