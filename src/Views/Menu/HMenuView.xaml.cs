/*
 * Sets up the menu page with a fixed title and icon, binds it to a new MenuViewModel, and exposes
 * its XAML list view.
 */
using Ralviren.Common;
using Ralviren.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HMenuView : ContentPage
    {
        /// <summary>
        /// Returns the MenuListView element, which is created by InitializeComponent, so other code
        /// can reach the list.
        /// </summary>
        public ListView _MenuListView
        {
            get { return MenuListView; }
        }

        public HMenuView()
        {
            InitializeComponent();
            Title = "Menu";
            IconImageSource = "menuIcon";
            // Set the BindingContext of the page to a new MenuViewModel
            BindingContext = new MenuViewModel();
        }
    }
}
