/*
 * Code-behind for a page listing engagements: it binds a new view model on each appearance, opens
 * the details page from row or button taps, and asks the view model to load more as rows scroll
 * into view.
 */
using System;
using Ralviren.ViewModels.Engagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.Engagement
{
    public partial class EngagementHistoryView : ContentPage
    {
        EngagementHistoryViewModel VM;
        public EngagementHistoryView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilt on every appearance, so returning from the details page binds a fresh view
            // model.
            VM = new EngagementHistoryViewModel();
            this.BindingContext = VM;
        }

        public void ShowMenu(object sender, EventArgs e)
        {
            // Broadcasts "SHOW" with a string sender for any subscriber to handle.
            MessagingCenter.Send<string>("SHOW", "SHOW");
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var val = e.Item as Models.Engagement;
            Navigation.PushAsync(new EngagementDetailsView(val));
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Each row reports itself as it appears, letting the view model decide whether to
            // fetch more.
            VM.TryLoadMore(e.Item as Models.Engagement);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The button's CommandParameter carries its row's engagement, so it opens the same
            // page as tapping the row.
            var val = (sender as Button).CommandParameter as Models.Engagement;
            Navigation.PushAsync(new EngagementDetailsView(val));
        }

    }
}
