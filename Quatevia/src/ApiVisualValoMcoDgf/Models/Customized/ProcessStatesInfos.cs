/*
 * Plain data classes with no behavior: process states with their related archive files, and
 * dictionary entries that pair a code with a process type and a period range.
 */
using System;
using System.Collections.Generic;

namespace ApiVisualValoMcoDgf.Models.Customized
{
    public class ProcessStatesInfos
    {
        /// <summary>
        /// Times are kept as strings and are not parsed.
        /// </summary>
        public string LastCommandTime { get; set; }
        public string LastSuccesTime { get; set; }
        public string State { get; set; }
        public string Code { get; set; }
        public string Libelle { get; set; }
        /// <summary>
        /// This list has no initializer, so it stays null unless it is set or deserialized.
        /// </summary>
        public List<RelatedArchiveFileInfos> RelatedArchiveFilesList { get; set; }
    }

    public class RelatedArchiveFileInfos
    {
        public string LastTransmissionTime { get; set; }
        public string ArchiveFileState { get; set; }
        public string ArchiveFileTypeSigle { get; set; }
        public string ArchiveFileTypeLibelle { get; set; }
        public string DruidesTransmissionId { get; set; }
    }

    public class ProcessTypeInfos
    {
        public string Code;
        /// <summary>
        /// Type du processus pour les correspondance avec le dictionnaire c#
        /// </summary>
        public string ProcessType;
        public int PeriodDebut;
        public int PeriodFin;
    }
}
