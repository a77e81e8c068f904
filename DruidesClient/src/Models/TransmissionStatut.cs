/*
 * Status record for one transmission, built from the generated IO.Swagger status type through an
 * explicit cast. Year and period stay nullable, so a missing value passes through unchanged.
 */
using System;

namespace DruidesClient.Models
{
    public class TransmissionStatut
    {
        public string ChampsPmsi { get; set; }
        public string Secteur { get; set; }
        public string Type { get; set; }
        public string Libelle { get; set; }
        public Nullable<int> Annee { get; set; }
        public Nullable<int> Periode { get; set; }
        public string Etat { get; set; }
        public string Dernieretrans { get; set; }
        public string Plusinfos { get; set; }

        /// <summary>
        /// Copies all nine properties one to one. A null source throws NullReferenceException on
        /// the first property read.
        /// </summary>
        public static explicit operator TransmissionStatut(IO.Swagger.Models.TransmissionStatut v)
        {
            return new TransmissionStatut
            {
                 Annee = v.Annee, ChampsPmsi = v.ChampsPmsi, Dernieretrans = v.Dernieretrans, Etat = v.Etat, Libelle = v.Libelle, Periode = v.Periode, Plusinfos = v.Plusinfos, Secteur = v.Secteur, Type = v.Type
            };
        }
    }
}
