/*
 * Carries a code and title as public fields behind iEpmsiResponse.
 */
namespace ApiVisualValoMcoOqn.Models.Customized
{
    public class EpmsiResponse : iEpmsiResponse
    {
        public string code;
        public string title;
    }
}
