using System;
namespace Ralviren.ViewModels.Engagement
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows.Input;
	using Ralviren.Common;
	using Ralviren.DataServices;
	using Ralviren.Models;


	using Xamarin.Forms;

	/// <summary>
	/// View model for the engagement history list, holding paging, search, sort and the options
	/// panel state in one shared parameter set.
	/// </summary>
	public class EngagementHistoryViewModel : BaseViewModel
	{

		private ObservableCollection<Models.Engagement> engagements;

		public bool ShowZero
		{
			get { return showZero; }
			set
			{
				SetProperty(ref showZero, value);
			}
		}


		/// <summary>
		/// Page size sent as "take"; TryLoadMore relies on a full page being exactly this many
		/// items.
		/// </summary>
		private const int feedValue = 25;
		private int feedCounter;
		private int lastLoad;

		public string Order {
			get { return order;}
			set
			{
				SetProperty(ref order, value);

			}
		}

		public string Dir
		{
			get { return dir; }
			set
			{
				SetProperty(ref dir, value);

			}
		}

		public bool ShowOptions {
			get { return showOptions;}
			set
			{
				SetProperty(ref showOptions, value);

			}
		}

		public string SearchText
		{
			get { return searchText; }
			set
			{
				SetProperty(ref searchText, value);

			}
		}

		private string order = "Date";
		private string dir = "desc";
		private string searchText = "";
		private RalvirenDataService services;
		private Dictionary<string, Object> param;
		private bool isRefreshing;
		private bool showOptions;
		private bool Asc = false;
		private bool showZero;

		public bool IsRefreshing
		{
			get { return isRefreshing; }

			set
			{
				SetProperty(ref isRefreshing, value);
			}
		}

		public ObservableCollection<Models.Engagement> Engagements
		{
			get { return engagements; }
			set
			{
				SetProperty(ref engagements, value);
			}
		}

		public ICommand GetEngagementsCommand
		{
			get; private set;
		}

		public ICommand RefineCommand
		{
			get; private set;
		}
		public ICommand SortCommand
		{
			get; private set;
		}

		public ICommand ShowFrameCommand
		{
			get; private set;
		}

		public ICommand HideCommand
		{
			get; private set;
		}
		public ICommand SearchCommand
		{
			get; private set;
		}
		public EngagementHistoryViewModel()
		{
			param = new Dictionary<string, object>();
			// The counter is copied into the "skip" entry, so that entry has to be reassigned
			// whenever the counter changes.
			param.Add("take", feedValue);
			param.Add("skip", feedCounter);
			param.Add("engname",SearchText);
			Engagements = new ObservableCollection<Models.Engagement>();

			GetEngagementsCommand = new Command((sender) =>
			{
				Reload(sender);

			});

			RefineCommand = new Command(Refine);
			SortCommand = new Command(Sort);

			ShowFrameCommand = new Command(() =>
			{
				ShowOptions = true;

			});

			HideCommand = new Command(() =>
			{
				ShowOptions = false;

			});
			// A new search restarts from the first page, so skip is reset and the list emptied
			// before the fetch.
			SearchCommand = new Command(() =>
			{
				param["engname"]= SearchText;
				feedCounter = 0;
				param["skip"] = feedCounter;
				Engagements.Clear();
				GetEngagements();

			});

			GetEngagements();
		}

		/// <summary>
		/// Pull to refresh clears the search as well as the paging, so the refreshed list is
		/// unfiltered.
		/// </summary>
		public void Reload(object sender)
		{
			feedCounter = 0;
			param["skip"] = feedCounter;
			param["engname"] = "";
			SearchText = "";
			IsRefreshing = true;
			Engagements.Clear();
			GetEngagements();
		}

		public void Refine(object sender)
		{
			// Only "engname" and "createdon" change the displayed Order label, but the raw sender
			// is still sent as "orderby" whatever its value.
			string order = sender.ToString();
			switch (order)
			{
				case "engname":
					Order = "engname";
					break;
				case "createdon":
					Order = "Date";
					break;
				default:break;
			}

			ShowOptions = false;
			feedCounter = 0;
			param["skip"] = feedCounter;
			param["orderby"] = sender;
			Engagements.Clear();
			GetEngagements();
		}

		public void Sort(object sender)
		{
			feedCounter = 0;
			param["skip"] = feedCounter;
			// Each call flips the direction. Asc starts false, matching the initial Dir "desc", so
			// the first tap gives "asc".
			Asc = !Asc;

			if(Asc == true)
			{
				param["dir"]= "asc";
				Dir = "asc";
			}
			else
			{
				param["dir"] = "desc";
				Dir = "desc";
			}

			Engagements.Clear();
			GetEngagements();



		}

		/// <summary>
		/// A new data service is made on every fetch. Results are appended, so callers clear
		/// Engagements first when they want a fresh list; a fetch started meanwhile drops the
		/// older one's results.
		/// </summary>
		public async void GetEngagements()
		{
			services = new RalvirenDataService();

			IsBusy = true;
			int load = ++lastLoad;
			try
			{

				// retrieves and install engagements in list of engagement object
				var items = await services.GetEngagements(param);
				if (load != lastLoad)
					return;
				IsBusy = false;
				IsRefreshing = false;

				// An empty next page leaves ShowZero off while earlier rows are shown.
				if(items.Count > 0 || Engagements.Count > 0)
				{
					ShowZero = false;
				}
				else
				{
					ShowZero = true;
				}

				foreach (var item in items)
				{
					Engagements.Add(item);
				}
			}
			catch (Exception)
			{
				IsBusy = false;
				IsRefreshing = false;
				await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
			}
		}

		/// <summary>
		/// Loads the next page only when the item shown is the last one and the count is a whole
		/// multiple of the page size. For example, 50 items gives skip 50, while 37 items means the
		/// last page was short and nothing more is fetched.
		/// </summary>
		public void TryLoadMore(Models.Engagement engagement)
		{
			// An empty list would make this index -1 and throw. A pending load stops it too, so no
			// page is fetched twice.
			if (!IsBusy && Engagements.Count % feedValue == 0 && Engagements[Engagements.Count - 1].Equals(engagement))
			{
				param["skip"] = Engagements.Count;
				GetEngagements();
			}
		}

		string Date(string date)
		{
			return DateTime.Parse(date).ToString("MMM dd, yyyy");
		}

	}
}
