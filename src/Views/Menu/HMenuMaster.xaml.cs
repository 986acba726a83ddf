/*
 * Hosts the app's side menu and swaps the detail page it shows, choosing the first detail page
 * from the session's UserType. Menu taps go to one handler that routes on the tapped item's
 * PageType: a null type runs logout, ResetPasswordView confirms and returns to the login page, and
 * any other type replaces Detail. Logout calls the server first and clears the session only after
 * a successful reply. Messages named "SHOW" open the menu, and "RESET" puts the feed view back as
 * the detail page.
 */
using System;
using Xamarin.Forms;
using Entity = Ralviren.Models;
using Common = Ralviren.Common;
using Xamarin.Essentials;
using System.Linq;
using Ralviren.ViewModels;

namespace Ralviren.Views.Menu
{
    public partial class HMenuMaster : MasterDetailPage
    {
        private HMenuView menuView;
        public HMenuMaster()
        {
            InitializeComponent();
            menuView = new HMenuView();
            Master = menuView;
            // These checks are separate ifs, so a UserType matching none of "1", "2", "3" or "-1"
            // leaves Detail unassigned; for example "2" loads AccountHeatMapTab.
            if (Common.Session.Get("UserType").Equals("1"))
                Detail = new NavigationPage(new Engagement.EngagementView()); //default load engagement view
            if (Common.Session.Get("UserType").Equals("3"))
                Detail = new NavigationPage(new FeedbackView());
            if (Common.Session.Get("UserType").Equals("2"))
                Detail = new NavigationPage(new CSuite.AccountHeatMapTab());
            if (Common.Session.Get("UserType").Equals("-1"))
                Detail = new NavigationPage(new QTFeedView());  //default load feeds view
            menuView._MenuListView.ItemTapped += _MenuListView_ItemTapped;
            // Only messages sent with a string as the sender type reach these handlers.
            Xamarin.Forms.MessagingCenter.Subscribe<string>(this, "SHOW", (x) => { this.IsPresented = true; });
            Xamarin.Forms.MessagingCenter.Subscribe<string>(this, "RESET", (x) => {
                Detail = new NavigationPage(new QTFeedView());  //default load feeds view
            });
        }

        async void _MenuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Ralviren.Models.MenuItem item = e.Item as Ralviren.Models.MenuItem;
            // Clearing the selection removes the highlight from the tapped row.
            menuView._MenuListView.SelectedItem = null;
            // A menu item with no PageType stands for logout.
            if (item.PageType == null)
            {
                //check if user wants to logout
                IsPresented = false;
                bool logoff = await DisplayAlert(Common.AppConstants.Messages.Logout, Common.AppConstants.Messages.LogoutCheck, "Yes", "Cancel");
                // The busy flag is set on the current detail page's view model; a page bound to
                // a model (a details page) has none, so its flag shows nothing.
                if (logoff)
                {
                    var viewModel = (Detail as NavigationPage).CurrentPage.BindingContext as BaseViewModel ?? new BaseViewModel();
                    //show busy indicator 
                    viewModel.LoggingOut = true;
                    Entity.BaseResponse response;
                    Ralviren.DataServices.RalvirenDataService dataService = new Ralviren.DataServices.RalvirenDataService();
                    // Any failure here (a null reply, a message without "SUCCESS" in any letter
                    // case, or a thrown exception) shows the same alert, resets LoggingOut and
                    // returns before the session is touched, so the user stays signed in.
                    try
                    {
                        //1.call logout api
                        response = await dataService.Logout(new { UserID = Common.Session.Get("UserID") });
                        if (response == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", "Something went wrong. Could not logout. Please try later", "OK");
                            viewModel.LoggingOut = false;
                            return;
                        }
                        if (response != null)
                        {
                            if (!response.message.ToUpper().Contains("SUCCESS"))
                            {
                                await Application.Current.MainPage.DisplayAlert("Error", "Something went wrong. Could not logout. Please try later", "OK");
                                viewModel.LoggingOut = false;
                                return;
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Something went wrong. Could not logout. Please try later", "OK");
                        viewModel.LoggingOut = false;
                        return;
                    }
                    //2.clear session


                    string fcmToken = Common.Session.Get("fcm_token");

                                        Common.Session.Clear();

                    Common.Session.UpdateSession("fcm_token", fcmToken);


                    //3. Hide busy indicator
                    viewModel.IsBusy = false;
                    //4.show login page
                    Application.Current.MainPage = new NavigationPage(new MainPage(null));
                }
                return;
            }
            //check if user is loggin out
            if (item.PageType == typeof(ResetPasswordView))
            {
                IsPresented = false;
                bool logoff = await DisplayAlert(Common.AppConstants.Messages.Logout, Common.AppConstants.Messages.LogoutWarning, "Proceed", "Cancel");
                if (logoff)
                {
                    //1.clear session
                    Common.Session.Clear();
                    //4.show login page
                    Application.Current.MainPage = new NavigationPage(new MainPage("RESET"));
                }
                return;
            }
            // Activator.CreateInstance needs a public parameterless constructor, and the result
            // must be a Page or the cast throws. Each tap builds a new page inside a new
            // NavigationPage, so the previous detail's back stack is discarded.
            Detail = new NavigationPage((Page)Activator.CreateInstance(item.PageType));
            ((ListView)sender).SelectedItem = null;
            IsPresented = false;
        }
    }
}
