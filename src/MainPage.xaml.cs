/*
 * Start page that refreshes the app version label on each appearance and pushes login or contact
 * views from its handlers; any non-null mode opens login in reset mode at once.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Ralviren.Views;

namespace Ralviren
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage(string mode = null)
        {
            InitializeComponent();
            // The push is not awaited, since constructors cannot await.
            if(mode != null)
                Navigation.PushAsync(new LoginView("RESET"));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            VersionLabel.Text = "Version No: " + Xamarin.Essentials.AppInfo.VersionString;
        }

        public async void Login(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LoginView(null));
        }

        public async void ContactUs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ContactUsView());
        }
    }
}
