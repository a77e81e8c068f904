/*
 * Carries one parsed record with its processing, folder and record identifiers and its entry and
 * exit dates, implementing IFichPmsi. It matches FichCompTransMcoDgfRaw field for field, except
 * that the raw line is replaced by a TransMcoDgf.
 */
using System;
using System.Runtime.CompilerServices;
using SharedCommon;
using SharedTransMcoDgf.Domaine;

namespace SharedTransMcoDgf.Messages
{
    public class FichCompTransMcoDgfPub : IFichPmsi
    {
        public string Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public DateTime DateEntree { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public DateTime DateSortie { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Null until assigned, because nothing in this class builds it from a string.
        /// </summary>
        public TransMcoDgf Data { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
