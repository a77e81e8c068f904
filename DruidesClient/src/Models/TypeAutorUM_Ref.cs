/*
 * Reference row for an authorization type, with DisplayName captions used by data binding.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class TypeAutorUM_Ref
    {
        string typeAutorisation;
        [DisplayName("TypeAutorisation")]
        public string TypeAutorisation { get => typeAutorisation; set => typeAutorisation = value; }

        string libelle;
        [DisplayName("Libelle")]
        public string Libelle { get => libelle; set => libelle = value; }

        string listeModesHospit;
        [DisplayName("ListeModesHospit")]
        public string ListeModesHospit { get => listeModesHospit; set => listeModesHospit = value; }

        /// <summary>
        /// Joins code and label, e.g. "X" and "Y" give "X | Y"; a null part becomes empty, and
        /// ListeModesHospit is not included.
        /// </summary>
        public override string ToString()
        {
            return TypeAutorisation + " | " + Libelle;
        }
    }
}
