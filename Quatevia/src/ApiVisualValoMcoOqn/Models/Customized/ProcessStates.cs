/*
 * Plain data holders nest into a tree: ProcessStates carries an outcome, an error value and a list
 * of ProcessStatesInfos, and each of those carries time strings, a state, a code, a Libelle and a
 * list of RelatedArchiveFileInfos. ProcessTypeInfos is not referenced by the other classes and
 * holds a code, a type and a pair of integer period bounds. No member validates, parses or
 * defaults its value, so each list stays null until it is assigned.
 */
using System.Collections.Generic;
using ApiVisualValoMcoOqn.Models.Customized;

namespace ApiVisualValoMcoOqn.Models.Customized
{
    public class ProcessStates
    {

        private string Outcome_;
        /// <summary>
        /// Typed as object, so any value may be stored here, and readers must check its runtime
        /// type before using it.
        /// </summary>
        private object ErrorMessage_;
        /// <summary>
        /// Null until set, so code walking the tree should guard against a missing list and not
        /// just an empty one.
        /// </summary>
        private List<ProcessStatesInfos> ProcessStatesList_;
        public string Outcome
        {
            get { return Outcome_; } set { Outcome_ = value; }
        }
        public object ErrorMessage
        {
            get { return ErrorMessage_; } set { ErrorMessage_ = value; }
        }

        public List<ProcessStatesInfos> ProcessStatesList
        {
            get { return ProcessStatesList_; } set { ProcessStatesList_ = value; }
        }

    }

    public class ProcessStatesInfos
    {
        /// <summary>
        /// Times are kept as raw strings, so ordering or comparing them is textual unless the
        /// caller parses them first.
        /// </summary>
        private string LastCommandTime_;
        private string LastSuccesTime_;
        private string State_;
        private string Code_;
        private string Libelle_;
        private List<RelatedArchiveFileInfos> RelatedArchiveFilesList_;

        public string LastCommandTime
        {
            get { return LastCommandTime_; } set { LastCommandTime_ = value; }
        }
        public string LastSuccesTime
        {
            get { return LastSuccesTime_; } set { LastSuccesTime_ = value; }
        }
        public string State
        {
            get { return State_; } set { State_ = value; }
        }
        public string Code
        {
            get { return Code_; } set { Code_ = value; }
        }
        public string Libelle
        {
            get { return Libelle_; } set { Libelle_ = value; }
        }
        public List<RelatedArchiveFileInfos> RelatedArchiveFilesList
        {
            get { return RelatedArchiveFilesList_; } set { RelatedArchiveFilesList_ = value; }
        }
    }

    public class RelatedArchiveFileInfos
    {
        private string LastTransmissionTime_;
        private string ArchiveFileState_;
        private string ArchiveFileTypeSigle_;
        private string ArchiveFileTypeLibelle_;
        private string DruidesTransmissionId_;


        public string LastTransmissionTime
        {
            get { return LastTransmissionTime_; } set { LastTransmissionTime_ = value; }
        }
        public string ArchiveFileState
        {
            get { return ArchiveFileState_; } set { ArchiveFileState_ = value; }
        }
        public string ArchiveFileTypeSigle
        {
            get { return ArchiveFileTypeSigle_; } set { ArchiveFileTypeSigle_ = value; }
        }
        public string ArchiveFileTypeLibelle
        {
            get { return ArchiveFileTypeLibelle_; } set { ArchiveFileTypeLibelle_ = value; }
        }
        public string DruidesTransmissionId
        {
            get { return DruidesTransmissionId_; } set { DruidesTransmissionId_ = value; }
        }

    }


    public class ProcessTypeInfos
    {
        public string Code;
        public string ProcessType;
        /// <summary>
        /// Both bounds default to 0, and nothing here requires PeriodDebut to be no greater than
        /// PeriodFin.
        /// </summary>
        public int PeriodDebut;
        public int PeriodFin;
    }
}
