/*
 * One item of the feed GetQTFeed returns: title, images and description.
 */
namespace Ralviren.Models
{
    public class QTFeed
    {
        public string title { get; set; }
        public string image { get; set; }
        public string ImageURL { get; set; }
        public string description { get; set; }
    }
}
