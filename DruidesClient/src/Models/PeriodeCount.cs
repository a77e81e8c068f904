/*
 * Pairs a year and a period with an integer count and turns the pair into a caption.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class PeriodeCount
    {
        private string _Annee;
        private string _Periode;
        private int _Count;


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

        [DisplayName("Count")]
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        /// <summary>
        /// Period "13" yields the current-month caption; otherwise "3" reads Cst.Mois[2], followed
        /// by a space and the year; non-numeric text throws FormatException.
        /// </summary>
        public string Libelle()
        {
            return (Periode == "13" ? "Relevé du mois en cours" : Cst.Mois[Convert.ToInt32(Periode) - 1]) + " " + Annee;
        }
    }
}
