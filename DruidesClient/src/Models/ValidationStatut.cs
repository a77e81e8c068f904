/*
 * Partial status class filled from the generated IO.Swagger validation status by an explicit cast.
 * Unlike TransmissionStatut, its year and period are non-nullable int.
 */
namespace DruidesClient.Models
{
    public partial class ValidationStatut
    {
        public string Finess { get; set; }
        public string ChampsPmsi { get; set; }
        public string Secteur { get; set; }
        public int Annee { get; set; }
        public int Periode { get; set; }
        public string Etat { get; set; }
        public string Plusinfos { get; set; }

        /// <summary>
        /// Unwraps Annee and Periode with .Value, so a source missing either one throws
        /// InvalidOperationException instead of giving zero.
        /// </summary>
        public static explicit operator ValidationStatut(IO.Swagger.Models.ValidationStatut v)
        {
            return new ValidationStatut
            {
                Annee = v.Annee.Value, ChampsPmsi = v.ChampsPmsi, Etat = v.Etat, Finess = v.Finess, Periode = v.Periode.Value, Plusinfos = v.Plusinfos, Secteur = v.Secteur
            };
        }
    }
}
