/*
 * Cache entry that Run reads for a PMSI Finess; its FinessInfos rows are filtered on Mco, Annee
 * and FinessGeo to authorise the record.
 */
using Newtonsoft.Json;
using SharedDatexpCarTCellsSuiviMcoDgf.Messages;
using System;
using System.Collections.Generic;
using FinessInfos = MsDatexpCarTCellsPatientMcoDgf.Domaine.FinessInfos;

namespace MsDatexpCarTCellsSuiviMcoDgf.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public String FinessPmsi { get; set; }

        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }

    }
}
