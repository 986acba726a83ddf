/*
 * Loads the page's XAML layout, stores the given mode string, binds a new ResetPasswordViewModel,
 * and goes back to the previous page when GoBack runs by popping this page off the navigation
 * stack.
 */
using System;
using Xamarin.Forms;
using Ralviren.ViewModels;

namespace Ralviren.Views
{
    public partial class ResetPasswordView : ContentPage
    {
        string mode;
        public ResetPasswordView(string mode)
        {
            InitializeComponent();
            this.mode = mode;
            BindingContext = new ResetPasswordViewModel();
        }

        async public void GoBack(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
