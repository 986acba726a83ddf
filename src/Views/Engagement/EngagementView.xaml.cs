/*
 * Shows a page whose binding context is a new EngagementViewModel, with the account list's row
 * template built in code. Each row binds a hidden label to "id" and a visible label to
 * "account_name", separated by a BoxView.
 */
using Ralviren.ViewModels.Engagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views.Engagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementView : ContentPage
    {
        public EngagementView()
        {
            // Must run first: AccountsList only exists after the XAML loads, so setting
            // ItemTemplate earlier would fail.
            InitializeComponent();
            BindingContext = new EngagementViewModel();
            AccountsList.ItemTemplate = CreateAccountTemplate();
        }

        private DataTemplate CreateAccountTemplate()
        {
            // The factory runs for each new cell, so every row gets its own labels and bindings.
            return new DataTemplate(() =>
            {
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "id");

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "account_name");
                // If no resource holds "QTStyle", this sets Style to null and the label keeps its
                // default look.
                nameLabel.Style = FindStyle("QTStyle");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10)
                };
                row.Children.Add(idLabel);
                row.Children.Add(nameLabel);

                var content = new StackLayout();
                content.Children.Add(row);
                content.Children.Add(new BoxView());

                return new ViewCell { View = content };
            });
        }

        private Style FindStyle(string key)
        {
            object style;
            // Page resources are checked before application resources, so a page-level key wins;
            // an entry that isn't a Style yields null.
            if (Resources != null && Resources.TryGetValue(key, out style))
                return style as Style;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out style))
                return style as Style;
            return null;
        }
    }
}
