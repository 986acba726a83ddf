/*
 * Page listing Status items: as each row appears it hands that item to the bound
 * EngHeatMapViewModel's TryLoadMore, and tapping a row opens an EngagementDetailsView for that
 * Status.
 */
using Ralviren.Models;
using Ralviren.ViewModels.CSuite;
using Ralviren.Views.Engagement;
using System;
using Xamarin.Forms;

namespace Ralviren.Views.CSuite
{
    public partial class EngOtherHeatMap : ContentPage
    {
        public EngOtherHeatMap()
        {
            InitializeComponent();
            this.Title = "Other Status";
            this.IconImageSource = "O";
        }
        public async void GoBack(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Runs for every row that scrolls into view.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = BindingContext as EngHeatMapViewModel;
            viewModel.TryLoadMore(e.Item as Status);
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Status account = e.Item as Status;
            // The push is not awaited, so this handler returns before navigation completes.
            Navigation.PushAsync(new EngagementDetailsView(account));
        }
    }
}
