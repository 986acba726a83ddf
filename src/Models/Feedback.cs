namespace Ralviren.Models
{
    /// <summary>
    /// A client's review as the server lists it.
    /// </summary>
    public class Feedback
    {
        public string date { get; set; }
        public int rating { get; set; }
        public string feedback { get; set; }

        /// <summary>
        /// The image of the rating's stars.
        /// </summary>
        public string ratingImage => "rating" + rating;
    }
}
