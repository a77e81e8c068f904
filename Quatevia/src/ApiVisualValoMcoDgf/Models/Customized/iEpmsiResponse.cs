// Stand-in written from its callers: marker of an answer of the platform.
namespace ApiVisualValoMcoDgf.Models.Customized
{
    public interface iEpmsiResponse
    {
    }
}
