/*
 * Wraps a single string so that Validation can carry its tracking link as a nested object.
 */
namespace DruidesClient.Models
{
    public class Url
    {
        public string url { get; set; }
    }
}
