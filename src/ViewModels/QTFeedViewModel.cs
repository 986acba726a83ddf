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
    /// Shows the news feed in pages of feedValue items, tracked by the "skip" entry in param.
    /// </summary>
    public class QTFeedViewModel : BaseViewModel
    {
        ObservableCollection<QTFeed> qTFeeds;
        const int feedValue = 25;
        int feedCounter = 0;
        int lastLoad;
        RalvirenDataService services;
        Dictionary<string, object> param;
        public ObservableCollection<QTFeed> QTFeeds
        {
            get => qTFeeds;
            set => SetProperty(ref qTFeeds, value);
        }

        public ICommand GetQTFeedCommand { private set; get; }

        bool showZero;
        public bool ShowZero
        {
            set => SetProperty(ref showZero, value);
            get => showZero;
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            set => SetProperty(ref isRefreshing, value);
            get => isRefreshing;
        }

        public QTFeedViewModel()
        {
            param = new Dictionary<string, object>();
            // param is passed unchanged to every GetQTFeed call, so "skip" must be updated here
            // rather than rebuilt per request.
            param.Add("take", feedValue);
            param.Add("skip", feedCounter);

            QTFeeds = new ObservableCollection<QTFeed>();

            GetQTFeedCommand = new Command(Reload);

            LoadFeeds();


        }

        public void Reload(object sender)
        {
            // Back to the first page: a refresh always restarts from skip 0.
            feedCounter = 0;
            param["skip"] = feedCounter;

            IsRefreshing = true;
            QTFeeds.Clear();

            LoadFeeds();
        }

        /// <summary>
        /// async void so it can be called from the constructor and commands; failures are caught
        /// below, clear the busy flags and show an alert.
        /// </summary>
        public async void LoadFeeds()
        {
            services = new RalvirenDataService();
            IsBusy = true;
            int load = ++lastLoad;
            try
            {
                List<QTFeed> feeds = await services.GetQTFeed(param);

                // A refresh started meanwhile owns the list now, so this older page is dropped.
                if (load != lastLoad)
                    return;

                IsBusy = false;
                IsRefreshing = false;

                // An empty later page leaves ShowZero off while earlier feeds are shown.
                if (feeds.Count > 0 || QTFeeds.Count > 0)
                {
                    ShowZero = false;
                }
                else
                {
                    ShowZero = true;
                }


                foreach (var feed in feeds)
                {
                    feed.ImageURL = feed.image;
                    QTFeeds.Add(feed);
                }

                // Advances one page after a successful load, e.g. skip 0, then 25, then 50; a
                // failed load leaves skip where it was.
                param["skip"] = feedCounter + feedValue;
                feedCounter += feedValue;
            }
            catch (Exception e)
            {
                IsBusy = false;
                IsRefreshing = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }

        public void TryLoadMore(QTFeed feed)
        {
            // Only loads more when the list holds whole pages and the item shown is the last one,
            // so a short final page stops paging. The Count % feedValue check is 0 on an empty
            // list, which would make QTFeeds[-1] throw. A pending load stops it too, so no page is
            // fetched twice.
            if (!IsBusy && (QTFeeds.Count % feedValue) == 0 && QTFeeds[QTFeeds.Count-1].Equals(feed))
            {
                LoadFeeds();
            }
            

            
        }
    }
}
