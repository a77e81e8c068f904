/*
 * Describes one profile by its FINESS code and company name, with lists of Champs and Statuts
 * entries.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace DruidesClient.Models
{
    public class Profil
    {
        private string finess;
        public string Finess { get => finess; set => finess = value; }
        private string raisonSociale;
        public string RaisonSociale { get => raisonSociale; set => raisonSociale = value; }

        private List<Champs> lstChamps;
        private List<Statuts> lstStatuts;

        public List<Champs> LstChamps { get => lstChamps; set => lstChamps = value; }
        public List<Statuts> LstStatuts { get => lstStatuts; set => lstStatuts = value; }

        /// <summary>
        /// Both lists start empty, so a new instance never returns null from LstChamps or
        /// LstStatuts. A setter can still replace either list with null.
        /// </summary>
        public Profil()
        {
            lstChamps = new List<Champs>();
            lstStatuts = new List<Statuts>();
        }
    }
}
