/*
 * Holds two string codes, Ucd7 and Ucd13, as plain get/set properties with no validation and no
 * conversion between them.
 */
namespace MsMedCancerMcoOqn.Domaine
{
    public class RefMedCancerMcoOqn
    {
        private string ucd7;
        private string ucd13;
             
        public string Ucd7
        {
            get { return ucd7; }
            set { ucd7 = value; }
        }
         

        public string Ucd13
        {
            get { return ucd13; }
            set { ucd13 = value; }
        }
        
    }
}
