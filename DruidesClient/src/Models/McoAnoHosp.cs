using System.ComponentModel;

namespace DruidesClient.Models
{
    /// <summary>
    /// Classe rappresentant les données McO_ANO_HOSP
    /// </summary>
    public class McoAnoHosp
    {
        /// <summary>
        /// ID unique
        /// </summary>
        [DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Identification de sejour
        /// </summary>
        [DisplayName("NumAdminSej")]
        public string NumAdminSej { get; set; }

        /// <summary>
        /// Ligne complete concaténée
        /// </summary>
        [DisplayName("LigneComplete")]
        public string LigneComplete { get; set; }
    }
}
