using System.Runtime.CompilerServices;
using SharedCommon;

namespace SharedFsRihnd.Messages
{
    /// <summary>
    /// FS avec métadonnées.
    /// </summary>
    public class FichsupRihndRaw : IFichPmsi
    {
        /// <summary>
        /// Obtient ou définit la clé de traitement.
        /// </summary>
        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit la clé de dossier.
        /// </summary>
        public string UidDossier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit la clé d'enregistrement.
        /// </summary>
        public string UidRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit les données brutes du Fichsup.
        /// </summary>
        public string RawData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit la période.
        /// </summary>
        public string IdPeriode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
