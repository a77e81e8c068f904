/*
 * Holds a code and title pair as public fields.
 */
namespace ApiResultats.Models.Customized;

public class EpmsiResponse : iEpmsiResponse
{
    public string code;

    public string title;
}
