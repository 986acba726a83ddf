using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Models;
using Xamarin.Forms;

namespace Ralviren.ViewModels
{
    /// <summary>
    /// The signed-in client's reviews, in pages of feedValue, with sort direction and order.
    /// </summary>
    public class HistoryViewModel : BaseViewModel
    {
        const int feedValue = 25;
        int lastLoad;
        ObservableCollection<Feedback> reviews;
        Dictionary<string, object> param;
        bool Asc;
        string order = "Date";
        string dir = "desc";
        bool isRefreshing;
        bool showOptions;
        bool showZero;

        public ObservableCollection<Feedback> Reviews
        {
            get => reviews;
            set => SetProperty(ref reviews, value);
        }

        public string Order { get => order; set => SetProperty(ref order, value); }
        public string Dir { get => dir; set => SetProperty(ref dir, value); }
        public bool ShowOptions { get => showOptions; set => SetProperty(ref showOptions, value); }
        public bool ShowZero { get => showZero; set => SetProperty(ref showZero, value); }
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }

        public ICommand GetReviewsCommand { get; private set; }
        public ICommand RefineCommand { get; private set; }
        public ICommand SortCommand { get; private set; }
        public ICommand ShowFrameCommand { get; private set; }
        public ICommand HideCommand { get; private set; }

        public HistoryViewModel()
        {
            param = new Dictionary<string, object>() { { "take", feedValue }, { "skip", 0 }, { "UserID", Session.Get("UserID") } };
            Reviews = new ObservableCollection<Feedback>();
            GetReviewsCommand = new Command(Reload);
            RefineCommand = new Command(Refine);
            SortCommand = new Command(Sort);
            ShowFrameCommand = new Command(() => { ShowOptions = true; });
            HideCommand = new Command(() => { ShowOptions = false; });

            LoadReviews();
        }

        public void Reload(object sender)
        {
            IsRefreshing = true;
            Restart();
        }

        /// <summary>
        /// Orders by "rating" or "createdon".
        /// </summary>
        public void Refine(object sender)
        {
            Order = sender.ToString() == "rating" ? "Rating" : "Date";
            ShowOptions = false;
            param["orderby"] = sender;
            Restart();
        }

        /// <summary>
        /// Flips the direction; the list starts "desc", so the first tap gives "asc".
        /// </summary>
        public void Sort(object sender)
        {
            Asc = !Asc;
            Dir = Asc ? "asc" : "desc";
            param["dir"] = Dir;
            Restart();
        }

        void Restart()
        {
            param["skip"] = 0;
            Reviews.Clear();
            LoadReviews();
        }

        /// <summary>
        /// A load started meanwhile, by a refresh, sort or order, drops this one's page.
        /// </summary>
        public async void LoadReviews()
        {
            IsBusy = true;
            int load = ++lastLoad;
            try
            {
                List<Feedback> items = await new RalvirenDataService().GetReviews(param);
                if (load != lastLoad)
                    return;
                IsBusy = false;
                IsRefreshing = false;
                foreach (var item in items)
                {
                    Reviews.Add(item);
                }
                ShowZero = Reviews.Count == 0;
            }
            catch (Exception)
            {
                IsBusy = false;
                IsRefreshing = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }

        /// <summary>
        /// Loads the next page when the last row shows and the list holds whole pages, so a short
        /// page stops paging; a pending load stops it too.
        /// </summary>
        public void TryLoadMore(Feedback feedback)
        {
            if (!IsBusy && Reviews.Count % feedValue == 0 && Reviews[Reviews.Count - 1].Equals(feedback))
            {
                param["skip"] = Reviews.Count;
                LoadReviews();
            }
        }
    }
}
