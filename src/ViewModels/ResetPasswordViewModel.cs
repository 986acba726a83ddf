/*
 * Drives a two-step password reset form: SendOTP checks the email and asks the data service to
 * send a code, then ResetPassword checks email, code and matching passwords and submits all three.
 * Both steps set IsBusy around the service call and report validation or server failures through
 * alerts on the current main page. A successful send switches the button caption and sets
 * IsOTPSent. A successful reset replaces the app's root page.
 */
using System;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Helpers;
using Ralviren.Models;
using Xamarin.Forms;

namespace Ralviren.ViewModels
{
    public class ResetPasswordViewModel : BaseViewModel
    {
        bool isOTPSent;
        public bool IsOTPSent
        {
            set => SetProperty(ref isOTPSent, value);
            get => isOTPSent;
        }

        /// <summary>
        /// Button caption, switched to "Resend OTP" together with IsOTPSent after the first
        /// successful send.
        /// </summary>
        string otpText = "Send OTP";
        public string OTPText
        {
            set => SetProperty(ref otpText, value);
            get => otpText;
        }

        public bool ShowPass
        {
            set => SetProperty(ref showPass, value);
            get => showPass;
        }

        public bool ShowNewPass
        {
            set => SetProperty(ref showNewPass, value);
            get => showNewPass;
        }

        string email;
        public string Email
        {
            set => SetProperty(ref email, value);
            get => email;
        }

        string otp;
        public string OTP
        {
            set => SetProperty(ref otp, value);
            get => otp;
        }

        string password;
        public string Password
        {
            set => SetProperty(ref password, value);
            get => password;
        }

        string cPassword;
        public string CPassword
        {
            set => SetProperty(ref cPassword, value);
            get => cPassword;
        }

        /// <summary>
        /// Both visibility flags start true and change only through the two toggle commands below.
        /// </summary>
        bool showPass = true;
        bool showNewPass = true;

        RalvirenDataService service;

        public ICommand SendOTPCommand { private set; get; }
        public ICommand ResetPasswordCommand { private set; get; }

        public ICommand ShowPassCommand { private set; get; }
        public ICommand ShowNewPassCommand { private set; get; }

        public ResetPasswordViewModel()
        {
            SendOTPCommand = new Command(SendOTP);
            ResetPasswordCommand = new Command(ResetPassword);

            service = new RalvirenDataService();

            // Each execution inverts the flag, so repeated taps alternate between the two states.
            ShowPassCommand = new Command(()=> {
                ShowPass = !ShowPass;
            });

            ShowNewPassCommand = new Command(()=> {
                ShowNewPass = !ShowNewPass;
            });
        }

        /// <summary>
        /// Invalid input alerts and returns before IsBusy is touched, so no busy indicator appears
        /// for validation errors.
        /// </summary>
        public async void SendOTP(object sender)
        {
            if (string.IsNullOrEmpty(Email) || !Validator.IsValidEmail(Email))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidEmail, "OK");
                return;
            }

            try
            {
                IsBusy = true;

                // The anonymous object carries a single Email property as the request payload.
                BaseResponse baseResponse = await service.SendOTP(new { Email });

                IsBusy = false;

                // A null response clears the busy flag but shows nothing and leaves IsOTPSent
                // unchanged.
                if(baseResponse != null)
                {
                    await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.Reset, AppConstants.Messages.OTPSent, "OK");
                    OTPText = "Resend OTP";
                    IsOTPSent = true;
                }
            }
            catch(Exception e)
            {
                // Any exception from the call is reported with the Unregistered message, and
                // IsBusy stays true until the alert is dismissed.
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.Unregistered, "OK");

                IsBusy = false;
            }
        }

        public async void ResetPassword(object sender)
        {
            // Checks run in order and the first failing one alerts and returns, so only one
            // message is shown per attempt.
            if (string.IsNullOrEmpty(Email) || !Validator.IsValidEmail(Email))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidEmail, "OK");
                return;
            }

            if (string.IsNullOrEmpty(OTP))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.EnterOTP, "OK");
                return;
            }

            // A code shorter than four characters gets the same message as an empty one.
            if (OTP.Length < 4)
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.EnterOTP, "OK");
                return;
            }

            // The static string.Equals treats two nulls as equal, so two untouched password fields
            // pass this check.
            if (!string.Equals(Password, CPassword))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.PassMismatch, "OK");
                return;
            }


            try
            {
                IsBusy = true;

                // This call does not depend on IsOTPSent, so a reset can be submitted without a
                // code having been sent in this session.
                BaseResponse baseResponse = await service.ResetPassword(new { Email, OTP, Password});

                IsBusy = false;

                if (baseResponse != null)
                {
                    await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.Success, AppConstants.Messages.ResetSuccess, "OK");
                    // Assigning MainPage replaces the whole root, discarding the current
                    // navigation stack; MainPage is constructed with a null argument.
                    Application.Current.MainPage = new NavigationPage(new MainPage(null));
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }
    }
}
