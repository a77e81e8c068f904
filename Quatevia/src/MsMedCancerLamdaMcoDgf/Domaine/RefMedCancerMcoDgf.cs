/*
 * Reference entry pairing a short code with its long code.
 */
namespace MsMedCancerLamdaMcoDgf.Domaine
{
    public class RefMedCancerMcoDgf
    {
        public string ShortCode { get; set; }
        public string LongCode { get; set; }
    }
}
