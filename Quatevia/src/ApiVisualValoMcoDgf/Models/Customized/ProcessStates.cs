/*
 * Result model pairing an outcome string and an untyped error message with a ProcessStatesInfos
 * list.
 */
using System.Collections.Generic;

namespace ApiVisualValoMcoDgf.Models.Customized
{
    public class ProcessStates
    {
        public string Outcome { get; set; }
        public object ErrorMessage { get; set; }

        public List<ProcessStatesInfos> ProcessStatesList { get; set; }
    }
}
