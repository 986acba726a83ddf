/*
 * Shows the heat-map rows of one account's engagements, each server row wrapped in a Status that
 * carries its colours. The constructor stores the account id with take and skip in param, which
 * every request reuses, and starts the first load. TryLoadMore then moves skip forward and loads
 * again, adding rows after those already shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Models;
using Xamarin.Forms;

namespace Ralviren.ViewModels.CSuite
{
    /// <summary>
    /// The engagements of one account, paged like AccountHeatMapViewModel.
    /// </summary>
    public class EngHeatMapViewModel : BaseViewModel
    {
        ObservableCollection<Status> heatMap;
        /// <summary>
        /// Page size, sent as take and used by TryLoadMore to tell a full page from a short one.
        /// </summary>
        const int feedValue = 25;
        RalvirenDataService services = new RalvirenDataService();
        Dictionary<string, object> param;

        public ObservableCollection<Status> HeatMap
        {
            get { return heatMap; }
            set { SetProperty(ref heatMap, value); }
        }

        public EngHeatMapViewModel(string accountId)
        {
            param = new Dictionary<string, object>() { { "take", feedValue }, { "skip", 0 }, { "accountid", accountId } };
            HeatMap = new ObservableCollection<Status>();
            LoadHeatMap();
        }

        public void TryLoadMore(Status status)
        {
            // Only a whole page ending with the row shown asks for the next one, and not while a
            // load is pending.
            if (!IsBusy && (HeatMap.Count % feedValue == 0) && HeatMap[HeatMap.Count - 1].Equals(status))
            {
                // With 25 rows shown, skip becomes 25, so the next request asks for the 25 rows
                // after those.
                param["skip"] = HeatMap.Count;
                LoadHeatMap();
            }
        }

        public async void LoadHeatMap()
        {
            IsBusy = true;
            try
            {
                List<AccountHeatMapStatus> engagements = await services.GetEngHeatMap(param);
                // Failures go to the catch below, which also clears IsBusy so that paging can
                // resume.
                IsBusy = false;
                foreach (AccountHeatMapStatus status in engagements)
                {
                    HeatMap.Add(new Status(status));
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
            }
        }
    }
}
