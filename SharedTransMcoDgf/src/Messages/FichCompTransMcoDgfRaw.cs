/*
 * Carries one unparsed fixed-width line with the same identifiers and entry and exit dates as
 * FichCompTransMcoDgfPub, implementing IFichPmsi.
 */
using System;
using System.Runtime.CompilerServices;
using SharedCommon;

namespace SharedTransMcoDgf.Messages
{
    public class FichCompTransMcoDgfRaw : IFichPmsi
    {
        public string Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public DateTime DateEntree { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public DateTime DateSortie { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// TransMcoDgfTypeConverter can slice this into a TransMcoDgf. The line must reach past the
        /// last field it reads, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public string RawData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
