// Stand-in written from its callers (Api* services, DruidesApiControler, RestCall): the answer
// a service call hands back.
namespace IO.Swagger.Models
{
    public class ApiResponse
    {
        /// <summary>HTTP-like code (200, 400, 500).</summary>
        public int Code { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        /// <summary>Deserialized body, or file bytes.</summary>
        public object Result { get; set; }
        public string ResultAsFile { get; set; }
    }
}
