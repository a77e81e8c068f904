/*
 * Pairs an invoice identifier with its list of RsfAces strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuickType
{
    public class InfosRsfAceMco
    {
        public string IdentFacture { get; set; }
        public List<string> RsfAces { get; set; }
    }
}
