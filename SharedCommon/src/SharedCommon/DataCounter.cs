/*
 * Holds a record type name paired with its count, both kept as strings.
 */
namespace SharedCommon
{
    public class DataCounter
    {
        public string recordtype { get; set; }
        public string counter { get; set; }
    }
}
