/*
 * Handles the contact page's actions: going back, opening the phone dialer, opening the mail
 * composer, and sliding MainLayout up while an entry has focus. OnAppearing records the two bounds
 * that the focus handlers animate between, so it must run before any focus event. Unsupported
 * features fail silently.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using Ralviren.Common;
using System.Collections.Generic;
using Ralviren.ViewModels;

namespace Ralviren.Views
{
    public partial class ContactUsView: ContentPage
    {
        Rectangle original, moved;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rectangle is a struct, so moved is a separate copy and changing it leaves original
            // untouched; both are captured again each time the page appears.
            original = moved = MainLayout.Bounds;

            // Example: bounds at Y 40 give moved a Y of -60, with the same size.
            moved.Y = moved.Y - 100;
        }

        public async void GoBack(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public void DialPhone(object sender, System.EventArgs e)
        {
            try
            {
                PhoneDialer.Open("+915550100200");
            }
            catch (FeatureNotSupportedException)
            {
                // Phone calls are not supported on this device
            }
        }

        public async void ComposeEmail(object sender, System.EventArgs e)
        {
            List<string> recipients = new List<string>
            {
                "sales@company.example"
            };

            // Empty subject and body, so the composer opens with only the recipient filled in.
            await SendEmail("", "", recipients);
        }

        public async System.Threading.Tasks.Task SendEmail(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients,
                };

                // All failures are caught below, so callers get no signal when nothing opened.
                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (System.Exception)
            {
                // Some other exception occurred
            }
        }

        async void Entry_Focused(object sender, FocusEventArgs e)
        {
            // Animates over 250 ms; Entry_Unfocused reverses it.
            await MainLayout.LayoutTo(moved, 250);
        }

        async void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            await MainLayout.LayoutTo(original, 250);
        }
    }
}
