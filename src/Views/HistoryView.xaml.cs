/*
 * Gives the page a new history view model on every appearance, sends a message when the menu is
 * tapped, and asks the view model to load more as list items scroll into view.
 */
using System;
using Ralviren.Models;
using Ralviren.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryView : ContentPage
    {
        HistoryViewModel VM;
        public HistoryView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Built again on each appearance, so list state resets whenever the page returns.
            VM = new HistoryViewModel();
            BindingContext = VM;
        }

        public void ShowMenu(object sender, EventArgs e){
            MessagingCenter.Send("SHOW", "SHOW");
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // An item that is not a Feedback is passed on as null.
            VM.TryLoadMore(e.Item as Feedback);
        }
    }
}
