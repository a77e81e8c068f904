/*
 * Message carrying a typed MaisnaisMcoDgf record in Data, alongside four string identifiers, as an
 * IFichPmsi implementation.
 */
using SharedCommon;
using SharedMaisnaisMcoDgf.Domaine;
using System.Diagnostics;

namespace SharedMaisnaisMcoDgf.Messages
{
    public class FichCompMaisnaisMcoDgfPub : IFichPmsi
    {
        public string Id { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidTraitement { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidDossier { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidRecord { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        /// <summary>
        /// MaisnaisMcoDgfTypeConverter can build this record from a fixed-width string.
        /// </summary>
        public MaisnaisMcoDgf Data { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    }
}
