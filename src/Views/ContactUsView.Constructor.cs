/*
 * Builds the page from its compiled XAML, then binds it to a new ContactUsViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using Ralviren.Common;
using Ralviren.ViewModels;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Ralviren.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsView : ContentPage
	{
		public ContactUsView ()
		{
            InitializeComponent ();

            // Set after InitializeComponent so the XAML bindings can resolve against the existing
            // controls.
            this.BindingContext = new ContactUsViewModel();
		}
	}
}
