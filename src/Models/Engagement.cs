namespace Ralviren.Models
{
    /// <summary>
    /// An engagement overview: what EngagementViewModel sends, with the account's name and the
    /// date the server adds. id is the account's id.
    /// </summary>
    public class Engagement
    {
        public string id { get; set; }
        public string engname { get; set; }
        public int engmanager { get; set; }
        public string engmanagername { get; set; }
        public int crmlevel { get; set; }
        public int futureopp { get; set; }
        public string custfeedback { get; set; }
        public int qualityfeedback { get; set; }
        public string updates { get; set; }
        public string dependency { get; set; }
        public string risks { get; set; }
        public int deliveryv2 { get; set; }
        public int scopev2 { get; set; }
        public int resourcev2 { get; set; }
        public int custv2 { get; set; }
        public int infrav2 { get; set; }
        public int qltyv2 { get; set; }
        public string account_name { get; set; }
        public string updatedon { get; set; }
    }

    /// <summary>
    /// A heat-map row as the server sends it: an overview with its overall rating, the lowest of
    /// the six delivery ratings.
    /// </summary>
    public class AccountHeatMapStatus : Engagement
    {
        public int overall { get; set; }
    }
}
