/*
 * Holds the code and title that ProcessCommand reads from the service reply.
 */
namespace ApiTraitement.Models.Customized
{
    public class EpmsiResponseStatut
    {
        public string code;
        public string title;
    }
}
