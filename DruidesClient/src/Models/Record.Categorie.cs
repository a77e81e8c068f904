// Written from its callers (the FICHSUP OQN screen, which filters the aggregation errors it reports on): the category
// and sub-category a record was aggregated for.
namespace DruidesClient.Models
{
    public partial class Record
    {
        [Newtonsoft.Json.JsonIgnore] public Categories Categorie;
        [Newtonsoft.Json.JsonIgnore] public SousCategories SousCategorie;
    }
}
