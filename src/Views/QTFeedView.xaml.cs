/*
 * Code-behind for a feed list page that makes its own view model the binding context, opens a
 * detail page for a tapped row or pressed button, broadcasts "SHOW" for the menu, and passes each
 * appearing row to the view model for paging.
 */
using System;

using Xamarin.Forms;

using Ralviren.ViewModels;
using Ralviren.Models;

namespace Ralviren.Views
{
    public partial class QTFeedView : ContentPage
    {
        public QTFeedView()
        {
            InitializeComponent();
            Title = @"QT Feed";
            BindingContext = new QTFeedViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void ShowFeed(object sender, EventArgs e)
        {
            // Expects a Button whose CommandParameter holds the QTFeed to open.
            var item = (sender as Button).CommandParameter as QTFeed;
            Navigation.PushAsync(new QTFeedDetailView(item));
        }

        public void ShowMenu(object sender, EventArgs e)
        {
            // The string is both sender and message, so only string-typed "SHOW" subscribers
            // receive it.
            MessagingCenter.Send<string>("SHOW", "SHOW");
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Navigation.PushAsync(new QTFeedDetailView(e.Item as QTFeed));
        }

        /// <summary>
        /// Runs as each row scrolls into view; the view model decides from that item whether to
        /// fetch more.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (BindingContext as QTFeedViewModel).TryLoadMore(e.Item as QTFeed);
        }
    }
}
