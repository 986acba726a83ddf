/*
 * Collects one engagement overview form and sends it to the server through RalvirenDataService.
 * The constructor takes the manager name from the session, wires every selection command in
 * setRadios, binds SubmitOverview to Submit and starts the account load. Each selection command
 * sets one display string, blanks its sibling strings and stores a number in a private rating
 * field. Submit checks those fields with fieldsValidated, matches the typed account name against
 * the visible Accounts list, builds the payload in getParams and then sends a "RESET" message.
 * Accounts is the list the view shows and filters, while _accounts keeps the full list that was
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Ralviren.Common;
using Ralviren.DataServices;
using Ralviren.Models;
using Xamarin.Forms;

namespace Ralviren.ViewModels.Engagement
{
    


	/// <summary>
	/// The form keeps two parallel kinds of state: string properties that drive what the view
	/// shows, and private ints that fieldsValidated checks and getParams sends.
	/// </summary>
	public class EngagementViewModel :BaseViewModel
	{


        #region RadioVariables


		/// <summary>
		/// Each traffic-light row has a G, an A and an R image property. Its commands put an image
		/// file name in one of them and blank the other two, so after a tap only one of the three
		/// names an image.
		/// </summary>
		string deliveryGImage;
		public string DeliveryGImage
		{
			get { return deliveryGImage; }
			set
			{
				SetProperty(ref deliveryGImage, value);
			}
		}

		string deliveryAImage;
		public string DeliveryAImage
		{
			get { return deliveryAImage; }
			set
			{
				SetProperty(ref deliveryAImage, value);
			}
		}

		string deliveryRImage;
		public string DeliveryRImage
		{
			get { return deliveryRImage; }
			set
			{
				SetProperty(ref deliveryRImage, value);
			}
		}

		string scopeGImage;
		public string ScopeGImage
		{
			get { return scopeGImage; }
			set
			{
				SetProperty(ref scopeGImage, value);
			}
		}

		string scopeAImage;
		public string ScopeAImage
		{
			get { return scopeAImage; }
			set
			{
				SetProperty(ref scopeAImage, value);
			}
		}

		string scopeRImage;
		public string ScopeRImage
		{
			get { return scopeRImage; }
			set
			{
				SetProperty(ref scopeRImage, value);
			}
		}

		string resourceGImage;
		public string ResourceGImage
		{
			get { return resourceGImage; }
			set
			{
				SetProperty(ref resourceGImage, value);
			}
		}

		string resourceAImage;
		public string ResourceAImage
		{
			get { return resourceAImage; }
			set
			{
				SetProperty(ref resourceAImage, value);
			}
		}

		string resourceRImage;
		public string ResourceRImage
		{
			get { return resourceRImage; }
			set
			{
				SetProperty(ref resourceRImage, value);
			}
		}

		string customerGImage;
		public string CustomerGImage
		{
			get { return customerGImage; }
			set
			{
				SetProperty(ref customerGImage, value);
			}
		}

		string customerAImage;
		public string CustomerAImage
		{
			get { return customerAImage; }
			set
			{
				SetProperty(ref customerAImage, value);
			}
		}

		string customerRImage;
		public string CustomerRImage
		{
			get { return customerRImage; }
			set
			{
				SetProperty(ref customerRImage, value);
			}
		}

		string infraGImage;
		public string InfraGImage
		{
			get { return infraGImage; }
			set
			{
				SetProperty(ref infraGImage, value);
			}
		}

		string infraAImage;
		public string InfraAImage
		{
			get { return infraAImage; }
			set
			{
				SetProperty(ref infraAImage, value);
			}
		}

		string infraRImage;
		public string InfraRImage
		{
			get { return infraRImage; }
			set
			{
				SetProperty(ref infraRImage, value);
			}
		}

		string qualityGImage;
		public string QualityGImage
		{
			get { return qualityGImage; }
			set
			{
				SetProperty(ref qualityGImage, value);
			}
		}

		string qualityAImage;
		public string QualityAImage
		{
			get { return qualityAImage; }
			set
			{
				SetProperty(ref qualityAImage, value);
			}
		}

		string qualityRImage;
		public string QualityRImage
		{
			get { return qualityRImage; }
			set
			{
				SetProperty(ref qualityRImage, value);
			}
		}

		/// <summary>
		/// Rating values stay 0 until a choice is made, and fieldsValidated treats 0 as unset;
		/// FutureOpp stays -1 until then, as 0 is None. Traffic lights use 3 for green, 2 for
		/// amber and 1 for red.
		/// </summary>
		int delivery;
		int scope;
		int resources;
		int customer;
		int infrastructure;
		int quality;
		int CRMLevel;
		int FutureOpp = -1;
		int QualityFeedback;

		public ICommand DeliveryGCommand
		{
			get; private set;
		}

		public ICommand DeliveryACommand
		{
			get; private set;
		}

		public ICommand DeliveryRCommand
		{
			get; private set;
		}

		public ICommand ScopeGCommand
		{
			get; private set;
		}

		public ICommand ScopeACommand
		{
			get; private set;
		}

		public ICommand ScopeRCommand
		{
			get; private set;
		}

		public ICommand ResourceGCommand
		{
			get; private set;
		}

		public ICommand ResourceACommand
		{
			get; private set;
		}

		public ICommand ResourceRCommand
		{
			get; private set;
		}

		public ICommand CustomerGCommand
		{
			get; private set;
		}

		public ICommand CustomerACommand
		{
			get; private set;
		}

		public ICommand CustomerRCommand
		{
			get; private set;
		}

		public ICommand InfraGCommand
		{
			get; private set;
		}

		public ICommand InfraACommand
		{
			get; private set;
		}

		public ICommand InfraRCommand
		{
			get; private set;
		}

		public ICommand QualityGCommand
		{
			get; private set;
		}

		public ICommand QualityACommand
		{
			get; private set;
		}

		public ICommand QualityRCommand
		{
			get; private set;
		}

		/// <summary>
		/// The command properties have private auto-setters that raise no change notice, so this
		/// must run in the constructor before the view reads them. Assigning them later would not
		/// reach an existing binding.
		/// </summary>
		private void setRadios()
		{
			DeliveryGCommand = new Command(() =>
			{
				DeliveryGImage = "green.png";
				// Only this int is submitted, as deliveryv2. A green tap sends 3, while the image
				// name is display-only.
				delivery = 3;
				DeliveryAImage = DeliveryRImage = "";
			});

			DeliveryACommand = new Command(() =>
			{
				DeliveryAImage = "amber.png";
				delivery = 2;
				DeliveryGImage = DeliveryRImage = "";
			});

			DeliveryRCommand = new Command(() =>
			{
				DeliveryRImage = "red.png";
				delivery = 1;
				DeliveryAImage = DeliveryGImage = "";
			});

			ScopeGCommand = new Command(() =>
			{
				ScopeGImage = "green.png";
				scope = 3;
				ScopeAImage = ScopeRImage = "";
			});

			ScopeACommand = new Command(() =>
			{
				ScopeAImage = "amber.png";
				scope = 2;
				ScopeRImage = ScopeGImage = "";
			});

			ScopeRCommand = new Command(() =>
			{
				ScopeRImage = "red.png";
				scope = 1;
				ScopeAImage = ScopeGImage = "";
			});

			ResourceGCommand = new Command(() =>
			{
				ResourceGImage = "green.png";
				resources = 3;
				ResourceAImage = ResourceRImage = "";
			});

			ResourceACommand = new Command(() =>
			{
				ResourceAImage = "amber.png";
				resources = 2;
				ResourceGImage = ResourceRImage = "";
			});

			ResourceRCommand = new Command(() =>
			{
				ResourceRImage = "red.png";
				resources = 1;
				ResourceAImage = ResourceGImage = "";
			});

			CustomerGCommand = new Command(() =>
			{
				CustomerGImage = "green.png";
				customer = 3;
				CustomerAImage = CustomerRImage = "";
			});

			CustomerACommand = new Command(() =>
			{
				CustomerAImage = "amber.png";
				customer = 2;
				CustomerGImage = CustomerRImage = "";
			});

			CustomerRCommand = new Command(() =>
			{
				CustomerRImage = "red.png";
				customer = 1;
				CustomerAImage = CustomerGImage = "";
			});

			InfraGCommand = new Command(() =>
			{
				InfraGImage = "green.png";
				infrastructure = 3;
				InfraAImage = InfraRImage = "";
			});

			InfraACommand = new Command(() =>
			{
				InfraAImage = "amber.png";
				infrastructure = 2;
				InfraGImage = InfraRImage = "";
			});

			InfraRCommand = new Command(() =>
			{
				InfraRImage = "red.png";
				infrastructure = 1;
				InfraAImage = InfraGImage = "";
			});

			QualityGCommand = new Command(() =>
			{
				QualityGImage = "green.png";
				quality = 3;
				QualityAImage = QualityRImage = "";
			});

			QualityACommand = new Command(() =>
			{
				QualityAImage = "amber.png";
				quality = 2;
				QualityGImage = QualityRImage = "";
			});

			QualityRCommand = new Command(() =>
			{
				QualityRImage = "red.png";
				quality = 1;
				QualityAImage = QualityGImage = "";
			});

			// Quality feedback runs from 4 for Excellent down to 1 for Terrible. These properties
			// hold colour names, not image file names as the traffic-light rows do.
			ExcellCommand = new Command(() =>
			{
				Excellent = "blue";
				Good = Improve = Terrible = "";
				QualityFeedback = 4;
			});

			GoodCommand = new Command(() =>
			{
				Good = "green";
				Improve = Terrible = Excellent = "";
				QualityFeedback = 3;
			});

			ImproveCommand = new Command(() =>
			{
				Improve = "amber";
				Good = Terrible = Excellent = "";
				QualityFeedback = 2;
			});

			TerribleCommand = new Command(() =>
			{
				Terrible = "red";
				Good = Improve = Excellent = "";
				QualityFeedback = 1;
			});


            //FOUR
			FourCommand = new Command(() =>
			{
				// Future opportunity uses 4 to 1 for blue, green, amber and red. Clearing None
				// here keeps the choice exclusive, because NoneCommand has its own display string.
				Four = "blue";
				One = Two = Three = None = "";
				FutureOpp = 4;
			});

			ThreeCommand = new Command(() =>
			{
				Three = "green";
				One = Two = Four = None = "";
				FutureOpp = 3;
			});

			TwoCommand = new Command(() =>
			{
				Two = "amber";
				One = Four = Three = None = "";
				FutureOpp = 2;
			});

			OneCommand = new Command(() =>
			{
				One = "red";
				Two = Four = Three = None = "";
				FutureOpp = 1;
			});

			// None stores FutureOpp as 0, apart from the unset -1.
			NoneCommand = new Command(() =>
			{
				None = "circle";
				Two = One = Four = Three = "";
				FutureOpp = 0;
			});

			// CRM level runs from 4 for Optimize down to 1 for AdHoc. CRMLevel stays 0 until one
			// of these four commands runs, and fieldsValidated rejects 0.
			OptimizeCommand = new Command(() =>
			{
				Optimize = "blue";
				Captured = Managed = AdHoc = "";
				CRMLevel = 4;
			});

			ManagedCommand = new Command(() =>
			{
				Managed = "green";
				Captured = AdHoc = Optimize = "";
				CRMLevel = 3;
			});

			CapturedCommand = new Command(() =>
			{
				Captured = "amber";
				Optimize = AdHoc = Managed = "";
				CRMLevel = 2;
			});

			ADHocCommand = new Command(() =>
			{
				AdHoc = "red";
				Captured = Optimize = Managed = "";
				CRMLevel = 1;
			});
		}

		public string Optimize
		{
			get { return optimize;}
			set
			{
				SetProperty(ref optimize, value);
			}
		}

		public string Managed
		{
			get { return managed; }
			set
			{
				SetProperty(ref managed, value);
			}
		}

		public string Captured
		{
			get { return captured; }
			set
			{
				SetProperty(ref captured, value);
			}
		}

		public string AdHoc
		{
			get { return adHoc; }
			set
			{
				SetProperty(ref adHoc, value);
			}
		}

		public string Four
		{
			get { return four; }
			set
			{
				SetProperty(ref four, value);
			}
		}

		public string Three
		{
			get { return three; }
			set
			{
				SetProperty(ref three, value);
			}
		}

		public string Two
		{
			get { return two; }
			set
			{
				SetProperty(ref two, value);
			}
		}

		public string One
		{
			get { return one; }
			set
			{
				SetProperty(ref one, value);
			}
		}

		public string None
		{
			get { return none; }
			set
			{
				SetProperty(ref none, value);
			}
		}

		public string Terrific
		{
			get { return terrific; }
			set
			{
				SetProperty(ref terrific, value);
			}
		}

		public string Happy
		{
			get { return happy; }
			set
			{
				SetProperty(ref happy, value);
			}
		}

		public string HappyUnhappy
		{
			get { return happyUnhappy; }
			set
			{
				SetProperty(ref happyUnhappy, value);
			}
		}

		public string Poor
		{
			get { return poor; }
			set
			{
				SetProperty(ref poor, value);
			}
		}

		public string Terrible
		{
			get { return terrible; }
			set
			{
				SetProperty(ref terrible, value);
			}
		}

		public string Excellent
		{
			get { return excellent; }
			set
			{
				SetProperty(ref excellent, value);
			}
		}

		public string Good
		{
			get { return good; }
			set
			{
				SetProperty(ref good, value);
			}
		}

		public string Improve
		{
			get { return improve; }
			set
			{
				SetProperty(ref improve, value);
			}
		}

		public ICommand OptimizeCommand
		{
			get; private set;
		}

		public ICommand ManagedCommand
		{
			get; private set;
		}

		public ICommand CapturedCommand
		{
			get; private set;
		}

		public ICommand ADHocCommand
		{
			get; private set;
		}

		public ICommand FourCommand
		{
			get; private set;
		}

		public ICommand ThreeCommand
		{
			get; private set;
		}

		public ICommand TwoCommand
		{
			get; private set;
		}

		public ICommand OneCommand
		{
			get; private set;
		}

		public ICommand NoneCommand
		{
			get; private set;
		}

		public ICommand ExcellCommand
		{
			get; private set;
		}

		public ICommand GoodCommand
		{
			get; private set;
		}

		public ICommand ImproveCommand
		{
			get; private set;
		}

		public ICommand TerribleCommand
		{
			get; private set;
		}

		string optimize;
		string managed;
		string captured;
		string adHoc;

		string four;
		string three;
		string two;
		string one;
		string none;

		string terrific;
		string happy;
		string happyUnhappy;
		string poor;
		string terrible;

		string excellent;
		string good;
		string improve;



		/// <summary>
		/// Assigned to Submit in the constructor. Submit does its own validation, so the command
		/// can always be executed.
		/// </summary>
		public ICommand SubmitOverview
		{
			get; private set;
		}

        #endregion

        public Ralviren.Models.Account Account {
			get
			{
				return account;
			}
			set
			{
				SetProperty(ref account, value);

			}
		}

	

		string accountName;
		public string EngName
		{
			get { return engName; }
			set
			{
				SetProperty(ref engName, value);
			}
		}

		public string AccountName
		{
			get { return accountName; }
			set
			{
				SetProperty(ref accountName, value);
			}
		}

		public string EngManager
		{
			get { return engManager; }
			set
			{
				SetProperty(ref engManager, value);
			}
		}


		public string Opportunities
		{
			get { return opportunities; }
			set
			{
				SetProperty(ref opportunities, value);
			}
		}

		public ObservableCollection<Ralviren.Models.Account> Accounts
		{
			get { return accounts; }
			set
			{
				SetProperty(ref accounts, value);
			}
		}

		Ralviren.Models.Account account;

		ObservableCollection<Ralviren.Models.Account> accounts;
		/// <summary>
		/// Holds the full list returned by the service, and FilterAccountsCommand rebuilds Accounts
		/// from it. Typing a narrower filter and then a wider one brings back rows that were
		/// hidden. GetAccounts replaces this list as a whole and may leave it null.
		/// </summary>
		List<Ralviren.Models.Account> _accounts = new List<Ralviren.Models.Account>();
		public ICommand FilterAccountsCommand
		{
			get; private set;
		}

		public ICommand SelectAccountCommand
		{
			get; private set;
		}

		/// <summary>
		/// Both initialisers read the session while the object is being built. If the stored user
		/// id is not an integer string, Int32.Parse throws and the view model is never created.
		/// </summary>
		public string Name { get; set; } = Session.Get("UserName");
		public int engManagerId { get; set;} = Int32.Parse(Session.Get("UserID"));
		string engName = "";
		string engManager = "";
		string opportunities = "";



        #region CustomerFeedBack
		string custfeedback = "";
		public string CustFeedBack
		{
			get { return custfeedback; }
			set
			{
				SetProperty(ref custfeedback, value);
			}
		}

		string updatesOnEngagement = "";
		public string UpdatesOnEngagement
		{
			get { return updatesOnEngagement; }
			set
			{
				SetProperty(ref updatesOnEngagement, value);
			}
		}

		string dependencies = "";
		public string Dependencies
		{
			get { return dependencies; }
			set
			{
				SetProperty(ref dependencies, value);
			}
		}

		string risks = "";
		public string Risks
		{
			get { return risks; }
			set
			{
				SetProperty(ref risks, value);
			}
		}
        #endregion



		/// <summary>
		/// GetAccounts is async void and runs synchronously up to its first await, so Accounts is
		/// already a fresh empty collection when the command lambdas below are created. The account
		/// rows arrive later on the same instance.
		/// </summary>
		public EngagementViewModel()
		{
			EngManager = Name;
			setRadios();
			SubmitOverview = new Command(Submit);
			GetAccounts(this);

			FilterAccountsCommand = new Command((object obj) =>
			{
				// Refills the visible list with every account whose name contains the new text,
				// compared with case. For example, "Hub" keeps "North Hub" but "hub" does not. The
				// command parameter must be the TextChangedEventArgs of the entry.
				Accounts.Clear();
				var accounts = _accounts.Where(i => i.account_name.Contains((obj as Xamarin.Forms.TextChangedEventArgs).NewTextValue));
				foreach (var account in accounts)
				{
					Accounts.Add(account);
				}
			});

			SelectAccountCommand = new Command((object obj) =>
			{
				// Tapping a row fills AccountName for display. Submit still resolves the account
				// again from that name, so editing the text afterwards changes which account is
				// sent.
				Account = (obj as ItemTappedEventArgs).Item as Ralviren.Models.Account;
				AccountName = Account.account_name;

			});
		}

		/// <summary>
		/// Blank or whitespace text counts as missing. For FutureOpp only a negative value fails,
		/// so None (0) passes while the unset -1 does not. If every field is filled but no
		/// future-opportunity choice was made, the method returns false and no field is named to
		/// the user.
		/// </summary>
		bool fieldsValidated()
		{
			if (string.IsNullOrWhiteSpace(EngName) || string.IsNullOrWhiteSpace(AccountName) || string.IsNullOrWhiteSpace(CustFeedBack) || string.IsNullOrWhiteSpace(UpdatesOnEngagement)
			   || string.IsNullOrWhiteSpace(Dependencies) || string.IsNullOrWhiteSpace(Risks) ||
			   delivery == 0 || scope == 0 || quality == 0 || infrastructure == 0 || resources == 0 || customer==0 || QualityFeedback == 0 || CRMLevel == 0 || FutureOpp < 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The steps run in order: validate, resolve the account, send, then signal a reset.
		/// Exceptions from the awaited service call are caught here, because an async void method
		/// gives callers nothing to observe.
		/// </summary>
		public async void Submit(object sender)
		{
			if (!fieldsValidated())
			{
				await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.FieldError, AppConstants.Messages.FieldErrorDesc, "OK");
				return;
			}
			// The match ignores case, so "north hub" finds "North Hub". It only searches the
			// current, possibly filtered Accounts list, so a name hidden by the filter is reported
			// as invalid. If two names match, the first one is used.
			var account = Accounts.Where(i => i.account_name.ToLower() == AccountName.ToLower()).FirstOrDefault();
			if(account == null)
			{
				await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.InvalidAccount, AppConstants.Messages.InvalidAccountDesc, "OK");
				return;
			}
			// Overwrites any account chosen by tapping, so the id in getParams always comes from
			// the name match above.
			Account = account;
			try
			{
                IsBusy = true;
                var dataservice = new RalvirenDataService();
            var param = getParams();
				var response = await dataservice.SubmitEngagementOverView(param);
				// A null response shows no thanks alert, but the busy flag is still cleared and
				// the reset message is still sent below.
				if(response != null)
				{
					await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.Thanks, AppConstants.Messages.Overview, "OK");
				}
                IsBusy = false;
				// The message is sent after any reply that did not throw. It is not sent when the
				// call fails or when validation stops Submit early.
				MessagingCenter.Send<string>("RESET", "RESET");
            }
			catch (Exception ex)
			{
				// Clearing IsBusy on this path as well keeps a failed submit from leaving the view
				// stuck busy.
				IsBusy = false;
				await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
			}




		}


		/// <summary>
		/// Replaces Accounts with a new collection before awaiting the service, so any filtered
		/// view is dropped and the bound list is swapped. A null result leaves Accounts empty and
		/// _accounts null.
		/// </summary>
		public async void GetAccounts(object sender)
		{
			
			
			try
			{
				IsBusy = true;
				RalvirenDataService dataservice = new RalvirenDataService();
				Accounts = new ObservableCollection<Ralviren.Models.Account>();
				List<Ralviren.Models.Account> list = await dataservice.GetAccountsList();
				_accounts = list;
				if (_accounts != null)
				{
					foreach (var account in _accounts)
					{
						Accounts.Add(account);
					}
				}
				// Only the success path reaches here, and the catch below clears IsBusy for
				// failures.
				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
				await Application.Current.MainPage.DisplayAlert(AppConstants.Messages.OOPS, AppConstants.Messages.ServerError, "OK");
			}
		}




		/// <summary>
		/// The anonymous object's member names become the field names the service receives. Account
		/// must already be set, as Submit ensures. Rating fields carry the chosen numbers, for
		/// example green scope gives scopev2 3 and None gives futureopp 0.
		/// </summary>
		private object getParams()
		{
			return new
			{

				id = Account.id.ToString(),
				engname = EngName,
				engmanager = engManagerId,
				engmanagername = EngManager,
				crmlevel = CRMLevel,
				futureopp = FutureOpp,
				custfeedback = CustFeedBack,
				qualityfeedback = QualityFeedback,
				updates = UpdatesOnEngagement,
				dependency = Dependencies,
				risks = Risks,
				deliveryv2 = delivery,
				scopev2 = scope,
				resourcev2 = resources,
				custv2 = customer,
				infrav2 = infrastructure,
				qltyv2 = quality

			};
		}
	}
}
