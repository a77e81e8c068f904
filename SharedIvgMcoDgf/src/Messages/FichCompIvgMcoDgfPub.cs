using System;
using System.Runtime.CompilerServices;
using SharedCommon;
using SharedIvgMcoDgf.Domaine;

namespace SharedIvgMcoDgf.Messages
{
    /// <summary>
    /// FichCompIvgMcoDgfPub
    /// </summary>
    public class FichCompIvgMcoDgfPub : IFichPmsi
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
        /// Data
        /// </summary>
        public IvgMcoDgf Data { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
