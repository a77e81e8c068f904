/*
 * Plain data holder for one transmission: a Guid identifier, string fields and a tracking URL kept
 * as a plain string.
 */
using IO.Swagger.Models;
using System;

namespace DruidesClient.Models
{
    public class Transmission
    {
        public System.Guid UidTraitement { get; set; }
        public string Finess { get; set; }
        public string ChampsPmsi { get; set; }
        public string Secteur { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Year and period are long here, not the nullable int used by the status and validation
        /// models.
        /// </summary>
        public long Annee { get; set; }
        public long Periode { get; set; }
        public string TrackingUrl { get; set; }
    }
}
