/*
 * Models the JSON reply of a process state query: an outcome, an error message, and a list of
 * per-process entries. Each entry carries last command and success times, a state, a code, a label
 * and related archive files. ProcessStatesGet fills these types by deserializing the reply, and on
 * any failure returns a ProcessStates whose properties are all null.
 */
using System.Collections.Generic;

namespace ApiTraitement.Models.Customized
{
    public class ProcessStates
    {
        private string _outcome;
        /// <summary>
        /// Declared as object, so the error message is not tied to one JSON shape.
        /// </summary>
        private object _errorMessage;
        private List<ProcessStatesInfos> _processStatesList;

        public string Outcome { get => _outcome; set => _outcome = value; }
        public object ErrorMessage { get => _errorMessage; set => _errorMessage = value; }
        public List<ProcessStatesInfos> ProcessStatesList { get => _processStatesList; set => _processStatesList = value; }
    }

    public class ProcessStatesInfos
    {
        private string _lastCommandTime;
        private string _lastSuccesTime;
        private string _state;
        private string _code;
        private string _libelle;
        private List<RelatedArchiveFileInfos> _relatedArchiveFileInfos;

        public string LastCommandTime { get => _lastCommandTime; set => _lastCommandTime = value; }
        public string LastSuccesTime { get => _lastSuccesTime; set => _lastSuccesTime = value; }
        public string State { get => _state; set => _state = value; }
        public string Code { get => _code; set => _code = value; }
        public string Libelle { get => _libelle; set => _libelle = value; }
        public List<RelatedArchiveFileInfos> RelatedArchiveFilesList { get => _relatedArchiveFileInfos; set => _relatedArchiveFileInfos = value; }
    }
}
