/*
 * Account and region choices, deserialized by RalvirenDataService from the server's lists.
 */
namespace Ralviren.Models
{
    public class Account
    {
        public int id { get; set; }
        public string account_name { get; set; }
    }

    public class Region
    {
        public int regionid { get; set; }
        public string regionname { get; set; }
    }
}
