/*
 * Message carrying an unparsed text line in RawData with the same four identifier strings as
 * FichCompMaisnaisMcoDgfPub, which holds a typed record instead.
 */
using SharedCommon;
using System.Diagnostics;

namespace SharedMaisnaisMcoDgf.Messages
{
    public class FichCompMaisnaisMcoDgfRaw : IFichPmsi
    {
        public string Id { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidTraitement { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidDossier { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string UidRecord { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
        public string RawData { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    }
}
