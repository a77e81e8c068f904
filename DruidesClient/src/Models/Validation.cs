/*
 * Validation data with a nullable year and period, and its tracking link nested in a Url object.
 */
using System;

namespace DruidesClient.Models
{
    public class Validation
    {
        public string Finess { get; set; }
        public string ChampsPmsi { get; set; }
        public string Secteur { get; set; }
        public Nullable<int> Annee { get; set; }
        public Nullable<int> Periode { get; set; }
        public Url Tracking { get; set; }
    }
}
