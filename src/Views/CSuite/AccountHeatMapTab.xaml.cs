/*
 * Builds a two-tab page whose page and both tab views bind to one shared AccountHeatMapViewModel
 * instance.
 */
using Ralviren.ViewModels.CSuite;
using Ralviren.Views.CSuite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.CSuite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountHeatMapTab : TabbedPage
    {
        public AccountHeatMapTab()
        {
            // XAML content loads first, so any tabs it declares come before the two added below.
            InitializeComponent();

            // Create ViewModel
            var viewModel = new AccountHeatMapViewModel();
            BindingContext = viewModel;

            // Create Views
            var ragHeatMapView = new AccountRAGHeatMapView();
            var otherView = new AccountHeatMapOtherView();

            // Set BindingContext for each tab
            ragHeatMapView.BindingContext = viewModel;
            otherView.BindingContext = viewModel;

            // Add tabs
            Children.Add(ragHeatMapView);
            Children.Add(otherView);
        }
    }
}
