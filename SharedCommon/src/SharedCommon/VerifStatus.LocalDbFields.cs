using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SharedCommon
{
    /// <summary>
    /// Members of VerifStatus read by the local databases of Quatevia (MiWig Sejours, SejoursLamda and
    /// RsfOqn DruidesLocalDb), written from those readers. They are not part of the JSON form.
    /// </summary>
    public partial class VerifStatus
    {
        /// <summary>Marks the rows of the verification table: every key there is "identification|||file".</summary>
        public const string TypeRecord = "|||";

        /// <summary>Prepares the folder that receives the shared verification lists.</summary>
        public static Task CreateSharedList(string tmpdir)
        {
            Directory.CreateDirectory(tmpdir);
            return Task.CompletedTask;
        }

        [JsonIgnore] public bool different;
        /// <summary>Differences found, by key (empty when none).</summary>
        [JsonIgnore] public Dictionary<string, List<(int, string)>> differenceList = new Dictionary<string, List<(int, string)>>();
        [JsonIgnore] public List<(int, string)> differenceFirstNELines;
        [JsonIgnore] public string localid;
        [JsonIgnore] public string différents;
        [JsonIgnore] public string uid;
        [JsonIgnore] public string cle, sev, actionprecon, contact, path, finess, idperiode, processtype, hatuid, domaine, pb, rapportverif, verificateur;
        [JsonIgnore] public string error, critic, rowno, root, champ, champprevu, champpresent, description, erreurtype, slib, seq, saseq, growno, erreurtypeorig;
    }
}
