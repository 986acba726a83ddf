/*
 * Backs the contact form: four bound fields and a command that checks them and sends them to the
 * server. ContactUs stops at the first failing check and shows its message. Only input that passes
 * all three checks reaches RalvirenDataService.ContactUs, and any failure there shows the generic
 * server error.
 */
using System;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Helpers;
using Xamarin.Forms;

namespace Ralviren.ViewModels
{
    public class ContactUsViewModel : BaseViewModel
    {
        string email;
        public string Email
        {
            set => SetProperty(ref email, value);
            get => email;
        }

        string mobile;
        public string Mobile
        {
            set => SetProperty(ref mobile, value);
            get => mobile;
        }

        string subject;
        public string Subject
        {
            set => SetProperty(ref subject, value);
            get => subject;
        }

        string message;
        public string Message
        {
            set => SetProperty(ref message, value);
            get => message;
        }

        public ICommand ContactUsCommand { private set; get; }

        public ContactUsViewModel()
        {
            ContactUsCommand = new Command(ContactUs);
        }

        public async void ContactUs(object sender)
        {
            // Whitespace-only fields count as empty, so a Subject of only spaces stops the send
            // here.
            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Mobile) || string.IsNullOrWhiteSpace(Subject) || string.IsNullOrWhiteSpace(Message))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.FieldErrorDesc, "OK");
                return;
            }

            if (!Validator.IsValidEmail(Email))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidEmail, "OK");
                return;
            }

            // Mobile must be exactly ten digits; "12345-67890" fails because of the dash.
            if (!Validator.IsValidPhone(Mobile))
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.InvalidMobile, "OK");
                return;
            }

            try
            {
                IsBusy = true;

                // The anonymous object is serialized with its property names, so the server
                // receives Email, Mobile, Subject and Message keys.
                await new RalvirenDataService().ContactUs(new { Email, Mobile, Subject, Message });

                // Cleared before the alert, so IsBusy is already false while the dialog is open;
                // the catch clears it on failure too.
                IsBusy = false;

                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.Thanks, AppConstants.Messages.ContactThanks, "OK");
            }
            catch (Exception)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }
    }
}
