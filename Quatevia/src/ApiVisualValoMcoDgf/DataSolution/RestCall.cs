// Stand-in written from its callers (ApiVisualValoMcoDgf.Services.DruidesEPmsi): a GET with basic
// credentials; Code is the HTTP status, Result the JSON body as read without a target type.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using IO.Swagger.Models;
using Newtonsoft.Json;

namespace MiWig
{
    public static class RestCall
    {
        public static async Task<ApiResponse> callGetApi(HttpClient client, string uri, string username, string password)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, uri))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return new ApiResponse
                    {
                        Code = (int)response.StatusCode,
                        Status = response.StatusCode.ToString(),
                        Message = response.ReasonPhrase,
                        Result = response.IsSuccessStatusCode && !string.IsNullOrEmpty(body) ? JsonConvert.DeserializeObject(body) : null
                    };
                }
            }
        }
    }
}
