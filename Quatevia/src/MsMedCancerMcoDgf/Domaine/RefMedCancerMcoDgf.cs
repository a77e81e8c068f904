/*
 * Holds a pair of string codes, a short one and a long one, as a plain object with get and set
 * properties and no checks.
 */
namespace MsMedCancerMcoDgf.Domaine
{
    public class RefMedCancerMcoDgf
    {
        private string longCode;
        private string shortCode;

        public string ShortCode
        {
            get { return shortCode; }
            set { shortCode = value; }
        }

        public string LongCode
        {
            get { return longCode; }
            set { longCode = value; }
        }
    }
}
