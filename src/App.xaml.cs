/*
 * Picks the first page from the session: when a "UserID" value is stored it opens the HMenuMaster
 * menu, otherwise a NavigationPage rooted at MainPage, and ResetUser switches back to that stack
 * at any time.
 */
using Xamarin.Forms;
using Ralviren.Views;

namespace Ralviren
{
    public partial class App : Application
    { 
        public App()
        {
            InitializeComponent();


            if (Common.Session.Get("UserID") != null)
            {
                MainPage = new Ralviren.Views.Menu.HMenuMaster();
            }
            else
            {
                MainPage = new NavigationPage(new MainPage());
            }
        }

        public static void ResetUser()
        {
            // Replaces the whole current page tree, so any open menu pages are dropped; the
            // session value is left untouched here.
            App.Current.MainPage = new NavigationPage(new MainPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
