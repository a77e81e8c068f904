// Stand-in written from DruidesApiControler.cs (catch (ApiException e) { throw CreateWrappedException(e); },
// with "using static ApiTransmissions.Models.Utils"): the error of a platform call and its wrapping.
using System;

namespace ApiTransmissions.Models
{
    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message, Exception inner = null) : base(message, inner) { ErrorCode = errorCode; }

        public int ErrorCode { get; }
    }

    public static class Utils
    {
        /// <summary>Wraps a platform error so the caller sees its code in the message and the original as inner exception.</summary>
        public static Exception CreateWrappedException(ApiException e) => new Exception($"Erreur API {e.ErrorCode} : {e.Message}", e);
    }
}
