/*
 * Carries one record in structured form. It has the identifier fields, the entry and exit dates
 * and the death flag, and it implements IFichPmsi. Data holds the parsed PorgMcoDgf. Apart from
 * Data, it matches FichCompPorgMcoDgfRaw field for field, so values can be copied across one by
 * one.
 */
using System;
using System.Runtime.CompilerServices;
using SharedCommon;
using SharedPorgMcoDgf.Domaine;

namespace SharedPorgMcoDgf.Messages
{
    public class FichCompPorgMcoDgfPub : IFichPmsi
    {
        public string Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// If never set, this and DateSortie stay at DateTime.MinValue, not null.
        /// </summary>
        public DateTime DateEntree { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DateTime DateSortie { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool EstDecede { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Stays null until assigned, so callers must check it before reading Code or Quantite.
        /// </summary>
        public PorgMcoDgf Data { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
