/*
 * Code-behind for a Xamarin.Forms page that binds a new FeedbackViewModel, scrolls MainScroll when
 * an editor gains focus on iOS, and broadcasts a "SHOW" message when the menu is requested.
 */
using System;
using Ralviren.ViewModels;
using Xamarin.Forms;

namespace Ralviren.Views
{
    public partial class FeedbackView : ContentPage
    {
        Rectangle original, moved;
        public FeedbackView()
        {
            InitializeComponent();
            BindingContext = new FeedbackViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void Editor_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // Make it scroll up by 120
                await MainScroll.ScrollToAsync(0, 120, true);
            }
        }

        async void Editor_Unfocused(object sender, FocusEventArgs e)
        {
        }

        public void ShowMenu(object sender, EventArgs e)
        {
            // Both the sender and the message are "SHOW", so a subscriber must subscribe with
            // string as the sender type and "SHOW" as the message to receive it.
            MessagingCenter.Send<string>("SHOW", "SHOW");
        }
    }
}
