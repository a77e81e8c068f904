/*
 * Holds a status code and title for validation calls, including errors built locally.
 */
namespace ApiValidation.Models.Customized
{
    public class EpmsiResponse : iEpmsiResponse
    {
        public string code;
        public string title;
    }
}
