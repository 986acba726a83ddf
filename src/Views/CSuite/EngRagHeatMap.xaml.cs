/*
 * Code-behind for a page listing status items: each item that scrolls into view is handed to the
 * bound view model's TryLoadMore, a tapped item opens its details page, and GoBack pops this page.
 */
using Ralviren.Common;
using Ralviren.ViewModels.CSuite;
using Ralviren.Views.Engagement;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ralviren.Views.CSuite
{
    public partial class EngRagHeatMap : ContentPage
    {
        public EngRagHeatMap()
        {
            InitializeComponent();

            Title = "RAG Status";
            IconImageSource = "R";
        }

        public async void GoBack(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Requires BindingContext to be an EngHeatMapViewModel; any other context makes the cast
        /// null and the call throws.
        /// </summary>
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (this.BindingContext as EngHeatMapViewModel).TryLoadMore(e.Item as Models.Status);
        }

        private  void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var status = e.Item as Models.Status;
            // The tapped item is cast to Status and passed to the details page's constructor.
            var engagementDetailView = new EngagementDetailsView(status);

            Navigation.PushAsync(engagementDetailView);
        }
    }
}
