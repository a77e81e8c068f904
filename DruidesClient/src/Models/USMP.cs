/*
 * Holds one row keyed by Id and Finess, with file type, year, period, a UCD code and an amount.
 * Properties pass straight through to private fields, and DisplayName attributes supply captions
 * for System.ComponentModel readers.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class USMP
    {
        private long _Id;
        private string _Finess;
        private string _TypeFichier;
        private string _Annee;
        private string _Periode;
        /// <summary>
        /// Code and amount stay strings: leading zeros in a code survive, but the amount must be
        /// parsed before any sum or comparison, and no decimal format is enforced.
        /// </summary>
        private string _CodeUCD;
        private string _Montant;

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
        [DisplayName("Code UCD")]
        public string CodeUCD
        {
            get { return _CodeUCD; }
            set { _CodeUCD = value; }
        }
        [DisplayName("Montant")]
        public string Montant
        {
            get { return _Montant; }
            set { _Montant = value; }
        }
    }
}
