/*
 * Holds the same identifier and stay fields as RsfOqnMcoPub plus Annee. It keeps the records as
 * plain strings in RawData rather than as IRsf objects, and it has no TypeConverter attribute.
 */
using System;
using System.Collections.Generic;
using SharedCommon;

namespace SharedRsfMcoOqn.Messages
{
    public class RsfRaw:IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string Annee { get; set; }
        public DateTime DateNaissance { get; set; }
        public string Sexe { get; set; }
        public bool FactureSansSejour { get; set; }
        public DateTime DateEntreeSejour { get; set; }
        public DateTime DateSortieSejour { get; set; }
        public string CodePostal { get; set; }        
        /// <summary>
        /// RawData starts null, and nothing here fills it.
        /// </summary>
        public List<string> RawData { get; set; }
    }
}
