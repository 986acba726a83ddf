/*
 * Backs the login page: email and password fields, a toggle for hiding the password, a reset that
 * blanks both fields, and LoginCommand. Login checks the fields and posts them to the server. It
 * stores the returned user id, type and name in Session and then replaces the main page with
 * HMenuMaster, so later view models read the user from Session.
 */
using System;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Helpers;
using Ralviren.Models;
using Ralviren.Views.Menu;
using Xamarin.Forms;

namespace Ralviren.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        string email;
        public string Email
        {
            set => SetProperty(ref email, value);
            get => email;
        }

        string password;
        public string Password
        {
            set => SetProperty(ref password, value);
            get => password;
        }

        /// <summary>
        /// Starts true so the password begins hidden; ShowPasswordCommand toggles it.
        /// </summary>
        bool isPassword = true;
        public bool IsPassword
        {
            set => SetProperty(ref isPassword, value);
            get => isPassword;
        }

        public ICommand ShowPasswordCommand { private set; get; }
        public ICommand LoginCommand { private set; get; }
        public ICommand ResetCommand { private set; get; }

        public LoginViewModel()
        {
            ShowPasswordCommand = new Command(() => {
                IsPassword = !IsPassword;
            });

            LoginCommand = new Command(Login);

            ResetCommand = new Command(() => {
                // The chained assignment blanks Password first, then gives Email the same empty
                // string.
                Email = Password = "";
            });
        }

        public async void Login(object sender)
        {
            // An empty email and a badly formed one get the same message, and the email is checked
            // before the password.
            if (string.IsNullOrEmpty(Email) || !Validator.IsValidEmail(Email))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidEmail, "OK");
                return;
            }

            if (string.IsNullOrEmpty(Password))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.EnterPassword, "OK");
                return;
            }

            try
            {
                IsBusy = true;

                LoginResponse user = await new RalvirenDataService().Login(new { Email, Password });

                IsBusy = false;

                // These keys are the ones other view models read back, such as UserID in the
                // feedback and review requests.
                Session.UpdateSession("UserID", user.UserID);
                Session.UpdateSession("UserType", user.UserType);
                Session.UpdateSession("UserName", user.UserName);

                // The side menu page opens the user's default page.
                Application.Current.MainPage = new HMenuMaster();
            }
            catch (Exception)
            {
                IsBusy = false;
                // Every failure here, a rejected login or an unreachable server alike, shows the
                // invalid login message rather than the server-error alert the other forms use.
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidLogin, "OK");
            }
        }
    }
}
