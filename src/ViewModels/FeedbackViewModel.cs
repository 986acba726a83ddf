/*
 * Drives the star rating form. Five image properties show filled or outlined stars, RatingCommand
 * sets the rating and redraws them, and SubmitRatingCommand sends the rating with the signed-in
 * user's id and the optional text. The rating field is the state the two commands share, and
 * submit checks it before sending.
 */
using System;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Xamarin.Forms;

namespace Ralviren.ViewModels
{
    /// <summary>
    /// A client's 1 to 5 rating of the services, with an optional description.
    /// </summary>
    public class FeedbackViewModel : BaseViewModel
    {
        /// <summary>
        /// Image names that R1Image to R5Image switch between.
        /// </summary>
        const string Star = "star";
        const string EmptyStar = "starOutline";

        /// <summary>
        /// 0 until a star is tapped.
        /// </summary>
        int rating;

        /// <summary>
        /// Every star starts outlined, matching a rating of 0.
        /// </summary>
        string r1Image = EmptyStar;
        public string R1Image
        {
            set => SetProperty(ref r1Image, value);
            get => r1Image;
        }

        string r2Image = EmptyStar;
        public string R2Image
        {
            set => SetProperty(ref r2Image, value);
            get => r2Image;
        }

        string r3Image = EmptyStar;
        public string R3Image
        {
            set => SetProperty(ref r3Image, value);
            get => r3Image;
        }

        string r4Image = EmptyStar;
        public string R4Image
        {
            set => SetProperty(ref r4Image, value);
            get => r4Image;
        }

        string r5Image = EmptyStar;
        public string R5Image
        {
            set => SetProperty(ref r5Image, value);
            get => r5Image;
        }

        string feedback;
        public string Feedback
        {
            set => SetProperty(ref feedback, value);
            get => feedback;
        }

        public ICommand RatingCommand { private set; get; }
        public ICommand SubmitRatingCommand { private set; get; }

        public FeedbackViewModel()
        {
            // The stars up to the tapped one ("1" to "5") fill.
            RatingCommand = new Command((object value) => {
                // The command parameter arrives as an object, so it goes through ToString before
                // parsing. Tapping "3" fills R1Image to R3Image and leaves R4Image and R5Image
                // outlined.
                rating = int.Parse(value.ToString());
                R1Image = rating >= 1 ? Star : EmptyStar;
                R2Image = rating >= 2 ? Star : EmptyStar;
                R3Image = rating >= 3 ? Star : EmptyStar;
                R4Image = rating >= 4 ? Star : EmptyStar;
                R5Image = rating >= 5 ? Star : EmptyStar;
            });

            SubmitRatingCommand = new Command(SubmitRating);
        }

        public async void SubmitRating(object sender)
        {
            // Without a tapped star nothing is sent, and the alert asks for a rating.
            if (rating == 0)
            {
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.SelectRating, "OK");
                return;
            }

            try
            {
                IsBusy = true;

                // UserID comes from the session that login filled. The JSON keys are UserID,
                // rating and feedback; the last comes from the Feedback property and is null when
                // no text was entered.
                await new RalvirenDataService().SubmitFeedback(new { UserID = Session.Get("UserID"), rating, feedback = Feedback });

                // Cleared before the thank-you alert; the catch clears it on failure.
                IsBusy = false;

                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.Thanks, AppConstants.Messages.FeedbackThanks, "OK");
            }
            catch (Exception)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }
    }
}
