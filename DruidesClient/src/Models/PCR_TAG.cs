/*
 * Holds one row of test data: Id, Finess, file type, year and period, then test type, act code,
 * execution period and number of acts performed. Properties are plain pass-throughs to private
 * fields, and DisplayName attributes supply the French captions read through
 * System.ComponentModel.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class PCR_TAG
    {
        private long _Id;
        private string _Finess;
        private string _TypeFichier;
        private string _Annee;
        private string _Periode;
        /// <summary>
        /// Apart from _Id, all fields are strings stored unchanged; null or empty values pass
        /// through with no validation.
        /// </summary>
        private string _TypeTest;
        private string _CodeActe;
        private string _PeriodeExec;
        private string _NbActesReal;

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
        [DisplayName("Type de test")]
        public string TypeTest
        {
            get { return _TypeTest; }
            set { _TypeTest = value; }
        }

        [DisplayName("Code acte")]
        public string CodeActe
        {
            get { return _CodeActe; }
            set { _CodeActe = value; }
        }

        /// <summary>
        /// Kept apart from Periode: the type carries both a file period and an execution period,
        /// and nothing here ties the two together.
        /// </summary>
        [DisplayName("Période exécution")]
        public string PeriodeExec
        {
            get { return _PeriodeExec; }
            set { _PeriodeExec = value; }
        }
        /// <summary>
        /// A string, so totals or numeric ordering need a conversion first.
        /// </summary>
        [DisplayName("Nb actes réalisés")]
        public string NbActesReal
        {
            get { return _NbActesReal; }
            set { _NbActesReal = value; }
        }
    }
}
