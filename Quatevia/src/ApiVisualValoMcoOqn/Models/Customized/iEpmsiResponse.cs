// Stand-in written from its callers: marker of an answer of the platform.
namespace ApiVisualValoMcoOqn.Models.Customized
{
    public interface iEpmsiResponse
    {
    }
}
