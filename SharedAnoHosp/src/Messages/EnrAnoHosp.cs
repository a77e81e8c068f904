/*
 * Holds one EnrAnoHosp record as a plain data object. It carries identifiers for the processing
 * run (traitement), the dossier and the record, a few stay and patient fields, the format string,
 * and the parsed AnoHosp payload in Data. Every property reads or writes its own private backing
 * field with no check, conversion or side effect. No call order is required, and each value stays
 * exactly as the caller last set it.
 */
using SharedAnoHosp.Domaine;
using SharedCommon;
using System;
using System.Runtime.CompilerServices;

namespace SharedAnoHosp.Messages
{
    /// <summary>
    /// Every property has a public setter, so an instance can be filled one field at a time and
    /// read later by any consumer. Nothing here keeps the top-level fields such as DateEntree or
    /// Sexe in step with the values inside Data.
    /// </summary>
    public class EnrAnoHosp : IFichPmsi
    {
        #region Propriétés

        /// <summary>
        /// A reference field, so it stays null until it is set. The same holds for every string
        /// field below.
        /// </summary>
        private string _Id;

        /// <summary>
        /// Identifiant de la donnée 
        /// </summary>
        public string Id
        {
            // NoInlining stops the JIT from inlining this accessor, so each get and set stays a
            // real method call. The same attribute is on every accessor in the class and does not
            // change what is stored.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Id = value;
        }

        private string _UidTraitement;

        /// <summary>
        /// Identifiant unique du traitement dans l'Eoh 
        /// </summary>
        public string UidTraitement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _UidTraitement;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _UidTraitement = value;
        }

        private string _UidDossier;

        /// <summary>
        /// Identifiant unique du dossier dans l'Eoh (StudyId)
        /// </summary>
        public string UidDossier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _UidDossier;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _UidDossier = value;
        }

        private string _UidRecord;

        /// <summary>
        /// Identifiant unique du record dans le dossier dans l'Eoh
        /// </summary>
        public string UidRecord
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _UidRecord;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _UidRecord = value;
        }

        private string _FinessEpmsi;

        /// <summary>
        /// Champ Finess_EPMSI.
        /// </summary>
        public string FinessEpmsi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _FinessEpmsi;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _FinessEpmsi = value;
        }

        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue (0001-01-01), not
        /// null. That value cannot be told apart from a date that was deliberately set to it.
        /// </summary>
        private DateTime _DateEntree;

        /// <summary>
        /// Champ DateEntrée.
        /// </summary>
        public DateTime DateEntree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _DateEntree;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _DateEntree = value;
        }

        /// <summary>
        /// Stored on its own, without reference to DateEntree, so their order is not enforced here.
        /// </summary>
        private DateTime _DateSortie;

        /// <summary>
        /// Champ DateSortie.
        /// </summary>
        public DateTime DateSortie
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _DateSortie;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _DateSortie = value;
        }

        /// <summary>
        /// Like the other dates, it defaults to DateTime.MinValue when never assigned.
        /// </summary>
        private DateTime _DateNaissance;

        /// <summary>
        /// Champ DateNaissance.
        /// </summary>
        public DateTime DateNaissance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _DateNaissance;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _DateNaissance = value;
        }

        private string _Sexe;

        /// <summary>
        /// Champ Sexe.
        /// </summary>
        public string Sexe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Sexe;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Sexe = value;
        }

        private string _EmpreinteNumNoAdmin;

        /// <summary>
        /// Champ EmpreinteNumNoAdmin.
        /// </summary>
        public string EmpreinteNumNoAdmin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _EmpreinteNumNoAdmin;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _EmpreinteNumNoAdmin = value;
        }

        private string _EmpreinteNumFinessAnneeSejNoRss;

        /// <summary>
        /// Champ EmpreinteNumFinessAnneeSejNoRss.
        /// </summary>
        public string EmpreinteNumFinessAnneeSejNoRss
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _EmpreinteNumFinessAnneeSejNoRss;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _EmpreinteNumFinessAnneeSejNoRss = value;
        }

        /// <summary>
        /// Kept as the raw string it was given. No parsing or comparison happens in this class.
        /// </summary>
        private string _Format;

        /// <summary>
        /// Champ Format.
        /// </summary>
        public string Format
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Format;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Format = value;
        }

        /// <summary>
        /// Stays null until assigned, so callers reading Data must handle a record whose payload
        /// was never attached.
        /// </summary>
        private AnoHosp _Data;

        /// <summary>
        /// Données de l'enregistrement.
        /// </summary>
        public AnoHosp Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Data;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Data = value;
        }
        #endregion
    }
}
