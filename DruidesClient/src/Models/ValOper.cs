/*
 * Data holder that carries a single Operation string and nothing else.
 */
namespace DruidesClient.Models
{
    public class ValOper
    {
        public string Operation { get; set; }
    }
}
