namespace Ralviren.Views.CSuite {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Ralviren.ViewModels.CSuite;
    
    
    public partial class EngHeatMapTab : TabbedPage {

        public EngHeatMapTab(string accountId)
        {
            this.InitializeComponent();
            // this is the view Model that is going to be binded to this page
            var vm = new EngHeatMapViewModel(accountId);
            var ragHeatMap = new EngRagHeatMap();
            var otherHeatMap = new EngOtherHeatMap();
            // Both tabs share one view model, so the account is loaded once and both tabs show the
            // same data.
            ragHeatMap.BindingContext = vm;
            otherHeatMap.BindingContext = vm;
            // Adding order sets tab order, so the RAG heat map is the first tab.
            this.Children.Add(ragHeatMap);
            this.Children.Add(otherHeatMap);
        }
    }
}
