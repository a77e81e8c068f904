/*
 * Response type carrying a public code and title, implementing iEpmsiResponse.
 */
namespace ApiVisualValoMcoDgf.Models.Customized
{
    public class EpmsiResponse : iEpmsiResponse
    {
        public string code;
        public string title;
    }
}
