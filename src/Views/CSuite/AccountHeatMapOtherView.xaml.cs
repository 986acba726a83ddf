/*
 * Page listing account statuses: each row that scrolls into view is handed to the view model to
 * decide on loading more, tapping a row opens that account's engagement heat map, and the menu
 * handler broadcasts a show request.
 */
using Ralviren.Common;
using Ralviren.Models;
using Ralviren.ViewModels.CSuite;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.CSuite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountHeatMapOtherView : ContentPage
    {
        public AccountHeatMapOtherView()
        {
            InitializeComponent();
            Title = "Other Status";
            this.IconImageSource = "O";
            
        }

        public void ShowMenu(object sender, EventArgs e)
        {
            // Subscribers listening for the "SHOW" message on string senders react to this.
            MessagingCenter.Send<string>("SHOW", "SHOW");
        }

        /// <summary>
        /// Requires the BindingContext to be an AccountHeatMapViewModel.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (BindingContext as AccountHeatMapViewModel).TryLoadMore(e.Item as Status);
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
           

            Status item = e.Item as Status;
            // The tapped row's account id selects which heat map opens.
            Navigation.PushAsync(new EngHeatMapTab(item.Accountid));
        }
    }
}
