/*
 * Shows a single QTFeed by making it the page's binding context, and pops the page from navigation
 * when GoBack runs.
 */
using System;
using Ralviren.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ralviren.Views
{
    public partial class QTFeedDetailView : ContentPage
    {
        public QTFeed Feed { get; set; }

        public QTFeedDetailView(QTFeed feed)
        {
            InitializeComponent();
            Feed = feed;
            // Later assignments to Feed do not change the binding context.
            this.BindingContext = Feed;
        }

        public async void GoBack(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    } 
}
