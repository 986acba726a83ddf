/*
 * Page that lists account RAG statuses, passes each appearing item to its view model so it can
 * load more, and pushes a per-account heat map page on tap.
 */
using System;
using Ralviren.Common;
using Ralviren.ViewModels.CSuite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.CSuite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountRAGHeatMapView : ContentPage
    {
        public AccountRAGHeatMapView()
        {
            InitializeComponent();
            Title = "RAG Status";
            IconImageSource = "R";
        }


        public void ShowMenu(object sender, EventArgs e)
        {
            // Broadcasts "SHOW" so any MessagingCenter subscriber can open the menu.
            MessagingCenter.Send<string>("SHOW", "SHOW");
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // BindingContext must be an AccountHeatMapViewModel before items appear.
            var viewModel = BindingContext as AccountHeatMapViewModel;
            viewModel.TryLoadMore(e.Item as Models.Status);
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Models.Status;
            // Opens the tapped account's heat map on the navigation stack, keyed by its Accountid.
            Navigation.PushAsync(new EngHeatMapTab(item.Accountid));
        }
    }
}
