/*
 * Holds one row keyed by Id and Finess, with file type, year and period, then producing Finess,
 * act code, act count and amount. Each property forwards to its private field, and DisplayName
 * attributes give the captions seen through System.ComponentModel.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class RIHN_Demand
    {
        private long _Id;
        private string _Finess;
        private string _TypeFichier;
        private string _Annee;
        private string _Periode;
        /// <summary>
        /// Two Finess values coexist: _Finess for the row itself and _FinessProducteur as a
        /// separate number; both are free text with no format check.
        /// </summary>
        private string _FinessProducteur;
        private string _CodeActe;
        private string _NbActe;
        private string _MntActe;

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

        [DisplayName("Finess producteur")]
        public string FinessProducteur
        {
            get { return _FinessProducteur; }
            set { _FinessProducteur = value; }
        }

        [DisplayName("Code Acte")]
        public string CodeActe
        {
            get { return _CodeActe; }
            set { _CodeActe = value; }
        }

        [DisplayName("Nombre Acte")]
        public string NbActe
        {
            get { return _NbActe; }
            set { _NbActe = value; }
        }
        /// <summary>
        /// Labelled as a total, yet stored as the raw string set by the caller; nothing here
        /// multiplies or sums NbActe or checks the amount against it.
        /// </summary>
        [DisplayName("Montant total")]
        public string MntActe
        {
            get { return _MntActe; }
            set { _MntActe = value; }
        }
    }
}
