/*
 * Partial data class for one transmission URL entry: a numeric Id plus string fields. Year, period
 * and timestamp are strings, and Dialyse is the only boolean, so it defaults to false.
 */
namespace DruidesClient.Models
{
    public partial class TransmissionUrl
    {
        public long Id { get; set; }
        public string HatUid { get; set; }
        public string Finess { get; set; }
        public string Annee { get; set; }
        public string Periode { get; set; }
        public string Champ { get; set; }
        public string Categorie { get; set; }
        public string SousCategorie { get; set; }
        public string FinessData { get; set; }
        public bool Dialyse { get; set; }
        public string Url { get; set; }
        public string MsgInventaireTrans { get; set; }
        public string DateHeureGene { get; set; }
    }
}
