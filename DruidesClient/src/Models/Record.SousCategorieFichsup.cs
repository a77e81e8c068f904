// Written from its caller (ucMcoFichsup.Controle, which reports the aggregation errors of each sub-category): the
// sub-category, in lower case, of the file a record was read from, known from the record type that
// McoAgregerJsonSrv.Run gives each file's errors.
namespace DruidesClient.Models
{
    public partial class Record
    {
        public string er
        {
            get
            {
                switch (Type)
                {
                    case "103500": case "103544": return "rihn";
                    case "107910": return "lactarium";
                    case "108198": return "smur";
                    case "103750": return "ppco";
                    case "108364": return "usmp";
                    case "103932": return "pcr";
                    case "104096": return "vaccin";
                    case "104256": return "monkeypox";
                    default: return string.Empty;
                }
            }
        }
    }
}
