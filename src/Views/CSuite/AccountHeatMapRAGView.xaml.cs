/*
 * Page titled "RAG Status" whose menu handler broadcasts a "SHOW" message through MessagingCenter,
 * and whose list hands each newly visible item to the bound view model's TryLoadMore.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.CSuite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountHeatMapRAGView : ContentPage
	{
        ViewModels.CSuite.AccountHeatMapViewModel VM;

		public AccountHeatMapRAGView ()
		{
			InitializeComponent ();
            Title = "RAG Status";
		}

        public void ShowMenu(object sender, EventArgs e)
        {
            Xamarin.Forms.MessagingCenter.Send<string>("SHOW", "SHOW");
        }

        void ListView_ItemAppearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            // Reads the view model from BindingContext on every appearance, so it tracks whichever
            // context is currently set.
            VM = (BindingContext as ViewModels.CSuite.AccountHeatMapViewModel);
            VM.TryLoadMore(e.Item as Models.Status);
        }
    }
}
