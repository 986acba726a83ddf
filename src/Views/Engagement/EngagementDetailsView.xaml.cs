/*
 * Shows details for either an engagement, wrapped in an EngOverview that becomes the binding
 * context, or a Status bound directly. Button handlers close the page by popping it from the
 * navigation stack, or show and hide help panels declared in the page's XAML.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralviren.Models;


namespace Ralviren.Views.Engagement
{
    public partial class EngagementDetailsView : ContentPage
    {
        public EngOverview Engagement;

        public EngagementDetailsView(Ralviren.Models.Engagement eng)
        {
            InitializeComponent();
            Engagement = new EngOverview(eng);
            BindingContext = Engagement;
        }

        /// <summary>
        /// The Engagement field stays null on this path, so code that reads it must allow for that.
        /// </summary>
        public EngagementDetailsView(Status status)
        {
            InitializeComponent();
            BindingContext = status;
        }

        public void GoBack(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void CRMLHelpShowHide(object sender, EventArgs e)
        {
            // Each tap flips the panel's visibility, so a second tap hides it again.
            CRMLHelp.IsVisible = !CRMLHelp.IsVisible;
        }

        void FutsShowHide(object sender, EventArgs e)
        {
            FutHelp.IsVisible = !FutHelp.IsVisible;
        }

        void CFShowHide(object sender, EventArgs e)
        {

        }

        void QFShowHide(object sender, EventArgs e)
        {
            QFHelp.IsVisible = !QFHelp.IsVisible;

        }
    }
}
