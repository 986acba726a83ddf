/*
 * Holds app-wide settings and texts: the server base address that RalvirenDataService reads on
 * every request, and the alert strings the view models show. BaseAddress is a settable property
 * rather than a constant, so a new value takes effect from the next request on.
 */
namespace Ralviren.Common
{
    public static class AppConstants
    {
        /// <summary>
        /// The company server's base address; the host and the tests point it elsewhere.
        /// </summary>
        public static string BaseAddress { get; set; } = "http://127.0.0.1:5080/";

        /// <summary>
        /// Alert texts, used in pairs with DisplayAlert. Short ones such as FieldError, OOPS and
        /// Thanks are titles, and the sentences are the bodies shown under them;
        /// ContactUsViewModel, for one, pairs FieldError with InvalidEmail or InvalidMobile.
        /// </summary>
        public static class Messages
        {
            public const string FieldError = "Invalid Input";
            public const string FieldErrorDesc = "Please fill in all the fields.";
            public const string InvalidEmail = "Please enter a valid email address.";
            public const string EnterPassword = "Please enter your password.";
            public const string InvalidLogin = "Invalid email or password.";
            /// <summary>
            /// The ten digits here match Validator.IsValidPhone, so a change to either needs the
            /// other changed with it.
            /// </summary>
            public const string InvalidMobile = "Please enter a valid 10-digit mobile number.";
            public const string EnterOTP = "Please enter the 4-digit OTP sent to your email.";
            public const string PassMismatch = "The passwords do not match.";
            public const string Reset = "Reset Password";
            public const string OTPSent = "An OTP has been sent to your email.";
            public const string Unregistered = "This email is not registered with us.";
            public const string Success = "Success";
            public const string ResetSuccess = "Your password has been reset. Please log in with the new password.";
            public const string Logout = "Logout";
            public const string LogoutCheck = "Are you sure you want to logout?";
            public const string LogoutWarning = "You will be logged out to reset your password. Do you want to proceed?";
            public const string InvalidAccount = "Invalid Account";
            public const string InvalidAccountDesc = "Please choose an account from the list.";
            public const string SelectRating = "Please choose a rating.";
            public const string Thanks = "Thank You";
            public const string Overview = "Your engagement overview has been submitted.";
            public const string FeedbackThanks = "Your feedback has been submitted.";
            public const string ContactThanks = "Your message has been sent. We will get back to you soon.";
            public const string OOPS = "Oops";
            public const string ServerError = "Something went wrong. Please try again later.";
        }
    }
}
