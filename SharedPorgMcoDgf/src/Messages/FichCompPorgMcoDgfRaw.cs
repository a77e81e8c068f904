/*
 * Carries one record before parsing. It has the same identifier, date and death-flag fields as
 * FichCompPorgMcoDgfPub, but keeps the raw text line in RawData instead of a structured
 * PorgMcoDgf. That text can be parsed with PorgMcoDgfTypeConverter.ConvertFrom.
 */
using System;
using System.Runtime.CompilerServices;
using SharedCommon;

namespace SharedPorgMcoDgf.Messages
{
    public class FichCompPorgMcoDgfRaw : IFichPmsi
    {
        public string Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DateTime DateEntree { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DateTime DateSortie { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool EstDecede { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// For parsing to succeed, it must run at least to offset 72 plus Longueur.LG_NOMBRE. A
        /// shorter line makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public string RawData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
