/*
 * Backs a paged list of account heat-map statuses with an optional region filter, plus the region
 * list used to pick that filter. Every load goes through LoadHeatMap, which sends the shared param
 * dictionary (take, skip and accountid) to the data service and appends the results to HeatMap.
 * Refine and Reload rewrite that dictionary, clear the list and load again. TryLoadMore keeps the
 * list and moves skip to its count. The constructor starts the region fetch and the first page
 * without waiting for either.
 */
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Models;
using Region = Ralviren.Models.Region;
using Xamarin.Forms;

namespace Ralviren.ViewModels.CSuite
{
    public class AccountHeatMapViewModel : BaseViewModel
    {
        ObservableCollection<Status> heatMap;
        ObservableCollection<Region> regions;
        /// <summary>
        /// Page size sent as take, and also the divisor TryLoadMore uses to tell whether the last
        /// page was full.
        /// </summary>
        const int feedValue = 25;
        int feedCounter = 0;
        /// <summary>
        /// Incremented by each LoadHeatMap call; a call whose captured value no longer matches when
        /// its response arrives discards that response.
        /// </summary>
        int lastLoad;
        bool Asc = true;
        private string order = "Date";
        private string dir = "desc";

        RalvirenDataService services;
        /// <summary>
        /// Query shared by every load; skip and accountid are rewritten in place, so they must be
        /// set before LoadHeatMap runs.
        /// </summary>
        Dictionary<string, Object> param;
        bool isRefreshing;
        bool showOptions;
        bool showZero;

        Region region;
        string regionName;

        public ObservableCollection<Status> HeatMap
        {
            get { return heatMap; }
            set { SetProperty(ref heatMap, value); }
        }
        public ObservableCollection<Region> Regions
        {
            get { return regions; }
            set { SetProperty(ref regions, value); }
        }

        public bool ShowZero { get => showZero; set => SetProperty(ref showZero, value); }
        public string Order { get => order; set => SetProperty(ref order, value); }
        public string Dir { get => dir; set => SetProperty(ref dir, value); }
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public bool ShowOptions { get => showOptions; set => SetProperty(ref showOptions, value); }
        public ICommand GetHeatMapsCommand { get; private set; }
        public ICommand RefineCommand { get; private set; }
        public ICommand ShowFrameCommand { get; private set; }
        public ICommand HideCommand { get; private set; }
        public ICommand ClearFilterCommand { get; private set; }
        public string RegionName { get => regionName; set => SetProperty(ref regionName, value); }

        public AccountHeatMapViewModel()
        {
            param = new Dictionary<string, object>() { { "take", feedValue }, { "skip", feedCounter } };
            // region is still null here, so the first load has no accountid key; later indexer
            // assignments in Refine and Reload insert it.
            if (region != null)
                param.Add("accountid", region.regionid);
            HeatMap = new ObservableCollection<Status>();
            GetHeatMapsCommand = new Command(Reload);
            RefineCommand = new Command(Refine);
            ShowFrameCommand = new Command(() => { ShowOptions = true; });
            HideCommand = new Command(() => { ShowOptions = false; });
            ClearFilterCommand = new Command(() => { RegionName = "";  ShowOptions = false; Reload(this); });
            HeatMap = new ObservableCollection<Status>();
            services = new RalvirenDataService();

            GetRegions();
            LoadHeatMap();
        }
        
        public void TryLoadMore(Status status)
        {
            // Paging only continues when the list holds a whole number of pages and the item being
            // shown is the last one; a short final page (say 60 items with a page size of 25)
            // stops further loads. An empty list would fail on the index, so this relies on being
            // called only for an item already in the list. A pending load stops it too, so no page
            // is fetched twice.
            if (!IsBusy && (HeatMap.Count % feedValue == 0) && HeatMap[HeatMap.Count - 1].Equals(status))
            {
                // With 50 items shown, skip becomes 50 and take stays 25, so the next page brings
                // items 51 to 75, appended below the rest.
                param["skip"] = HeatMap.Count;
                LoadHeatMap();
            }
        }
        public void Refine(object sender)
        {
            // Expects the tapped item to be a Region; its name goes to the display and its id into
            // the filter.
            region = (sender as ItemTappedEventArgs).Item as Region;
            RegionName = region.regionname;
            ShowOptions = false;
            feedCounter = 0;
            param["skip"] = feedCounter;
            param["accountid"] = region.regionid;
            // Clearing here, together with the newer lastLoad token, means the filtered page
            // replaces earlier results rather than mixing with them.
            HeatMap.Clear();
            LoadHeatMap();
        }
        public void Reload(object sender)
        {
            feedCounter = 0;
            param["skip"] = feedCounter;
            // Replaces any region id put in by Refine, so the reload is no longer limited to one
            // region.
            param["accountid"] = "";
            // Set back to false once the load finishes or fails.
            IsRefreshing = true;
            HeatMap.Clear();
            LoadHeatMap();
        }

        /// <summary>
        /// Async void, so callers cannot await it; when a refresh or a region starts a newer call
        /// while one is pending, the older call's page is dropped.
        /// </summary>
        public async void LoadHeatMap()
        {
            IsBusy = true;
            int load = ++lastLoad;
            try
            {
                List<AccountHeatMapStatus> accounts = await services.GetAccountHeatMap(param);
                // The newer call owns IsBusy and IsRefreshing, so this stale call leaves them and
                // the list alone.
                if (load != lastLoad)
                    return;
                IsBusy = false;
                IsRefreshing = false;
                // An empty later page leaves ShowZero off while earlier items are shown.
                if (accounts.Count > 0 || HeatMap.Count > 0)
                    ShowZero = false;
                else
                    ShowZero = true;
                // Each service record is wrapped in a Status and added in the order the service
                // returned it.
                foreach (AccountHeatMapStatus status in accounts)
                {
                    HeatMap.Add(new Status(status));
                }
            }
            catch (Exception ex)
            {
                IsBusy = false; IsRefreshing = false;
                // On failure the list keeps whatever it already held, which is empty after Reload
                // or Refine.
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }
        public async void GetRegions()
        {
            IsBusy = true;
            // A new collection replaces the old one before the fetch, so bound views show no
            // regions until the response arrives.
            Regions = new ObservableCollection<Region>();
            try
            {
                List<Region> regs = await services.GetRegions();
                IsBusy = false;
                foreach (Region reg in regs)
                {
                    Regions.Add(reg);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false; IsRefreshing = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }

    }
}
