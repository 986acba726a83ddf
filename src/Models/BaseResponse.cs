namespace Ralviren.Models
{
    public class BaseResponse
    {
        public string message { get; set; }
    }

    /// <summary>
    /// What login returns: the values the app keeps in its session.
    /// </summary>
    public class LoginResponse : BaseResponse
    {
        public string UserID { get; set; }
        public string UserType { get; set; }
        public string UserName { get; set; }
    }
}
