using System;

using Ralviren.Common;
using Ralviren.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Ralviren.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class LoginView : ContentPage
    {

       
        public LoginView(string mode = null)
        {
            InitializeComponent();
            // Bindings for email, password, busy overlay and commands all resolve against this
            // view model.
            BindingContext = new LoginViewModel(); //donot pass any constructor

            // Wired here because the Cancel button declares no Clicked handler in XAML.
            Cancel.Clicked += Cancel_Clicked;

            // if password reset is emailed to user then open this view immediately
            if (mode != null)
            {
                // Pushed from the constructor without awaiting, so the reset page lands on top of
                // this page as soon as it opens. Any non-null mode triggers it, whatever its
                // value.
                Navigation.PushAsync(new ResetPasswordView("RESET"), false);
            }
        }

        /// <summary>
        /// Same back navigation as GoBack, reached from the bottom Cancel button.
        /// </summary>
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            // pop to previous page
            await Navigation.PopAsync();
        }


        /// <summary>
        /// Goes to previous page
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public async void GoBack(object sender, EventArgs e)
        {

            // pop to previous page
            await Navigation.PopAsync();
        }

       

        /// <summary>
        /// Opens the reset password view
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void ResetPassword(object sender, EventArgs e)
        {

            // opens the reset password view
            Navigation.PushAsync(new ResetPasswordView("LOGIN"));
        }


    }
}
