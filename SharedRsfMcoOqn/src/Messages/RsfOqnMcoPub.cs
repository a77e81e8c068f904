/*
 * Carries one message: identifier strings, birth and stay dates as DateTime, a bool flag, and
 * Data, a list of IRsf records such as RsfP. The attribute routes type conversion to
 * RsfTypeConverter.
 */
using System;
using System.Collections.Generic;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using System.ComponentModel;
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Messages
{
    [TypeConverter(typeof(RsfTypeConverter))]
    public class RsfOqnMcoPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public DateTime DateNaissance { get; set; }
        public string Sexe { get; set; }
        public bool FactureSansSejour { get; set; }
        public DateTime DateEntreeSejour { get; set; }
        public DateTime DateSortieSejour { get; set; }
        public string CodePostal { get; set; }
        /// <summary>
        /// Data is not initialised here, so it is null until a caller assigns a list.
        /// </summary>
        public List<IRsf> Data { get; set; }
        
    }
}
