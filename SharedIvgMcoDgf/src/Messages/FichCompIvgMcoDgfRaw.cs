using System;
using System.Runtime.CompilerServices;
using SharedCommon;

namespace SharedIvgMcoDgf.Messages
{
    /// <summary>
    /// FichCompIvgMcoDgfRaw
    /// </summary>
    public class FichCompIvgMcoDgfRaw : IFichPmsi
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// UID traitement
        /// </summary>
        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// UID Dossier
        /// </summary>
        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// UID Record
        /// </summary>
        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Date d'entrée séjour
        /// </summary>
        public DateTime DateEntree { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Date de sortie
        /// </summary>
        public DateTime DateSortie { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Données à la ligne
        /// </summary>
        public string RawData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
