// Stand-in for Xamarin.Essentials with only the members the app calls. There is no phone here:
// where a phone would dial or open a mail, this prints what it would do on standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        // The running app's version: that of the Xamarin.Forms application's assembly.
        public static string VersionString =>
            Forms.Application.Current?.GetType().Assembly.GetName().Version?.ToString(3);
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine($"[phone] dialling {number}");
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[mail] compose to {string.Join(", ", message.To ?? new List<string>())}, subject \"{message.Subject}\": {message.Body}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : Exception
    {
    }
}
