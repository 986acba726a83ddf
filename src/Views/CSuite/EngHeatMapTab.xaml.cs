namespace Ralviren.Views.CSuite {
    using System.Resources;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;
    using Ralviren.ViewModels.CSuite;
    
    
    public partial class EngHeatMapTab : Xamarin.Forms.TabbedPage {

        public EngHeatMapTab(string AccountID)
        {
            this.InitializeComponent();
            // this is the view Model that is going to be binded to this page
            var vm = new EngHeatMapViewModel(AccountID);
            var RAGHM = new EngRagHeatMap();
            var OtherHM = new EngOtherHeatMap();
            // Both tabs share one view model, so the account is loaded once and both tabs show the
            // same data.
            RAGHM.BindingContext = vm;
            OtherHM.BindingContext = vm;
            // Adding order sets tab order, so the RAG heat map is the first tab.
            this.Children.Add(RAGHM);
            this.Children.Add(OtherHM);
        }
    }
}
