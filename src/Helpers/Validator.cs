/*
 * Format checks on input text, used by the entry behaviors and by the view models before sending.
 */
using System.Text.RegularExpressions;

namespace Ralviren.Helpers
{
    public static class Validator
    {
        public static bool IsValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// A mobile number: ten digits.
        /// </summary>
        public static bool IsValidPhone(string phone)
        {
            // "12345 67890" fails here because of the space.
            return phone != null && Regex.IsMatch(phone, @"^\d{10}$");
        }
    }
}
