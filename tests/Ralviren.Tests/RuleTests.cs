/*
 * Checks the validation, branching and failure paths behind the jobs: refused input on the reset,
 * login and engagement forms, guards on QT feed paging, sort and filter parameters, a logout the
 * server refuses, and the mapping from rating to colour. Most tests drive the screen, but some
 * call view models inside Screen.Do or Screen.Phone.Do, and others change the store or stop the
 * server to force a branch. The last test builds view models from plain models without a screen.
 */
using Ralviren.Common;
using Ralviren.Models;
using Ralviren.ViewModels;
using Ralviren.ViewModels.CSuite;
using Ralviren.ViewModels.Engagement;
using Ralviren.Views;
using Ralviren.Views.Menu;
using Xunit;

namespace Ralviren.Tests;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : AppTest
{
    [Fact]
    public void Reset_refuses_a_bad_email_a_short_otp_and_passwords_that_differ()
    {
        Tap("Login");
        Tap("Reset Password");
        Type("Enter your email id", "staff@ralviren");
        // An address without a dotted domain is marked red as it is typed, before any submit.
        Assert.Contains("staff@ralviren (red)", Screen.Text);
        Tap("Send OTP");
        Assert.Equal(AppConstants.Messages.InvalidEmail, Alert);
        Tap("OK");

        Type("Enter your email id", "staff@ralviren.example");
        Tap("Send OTP");
        Tap("OK");
        // A three-digit code is refused as incomplete.
        Type("Enter OTP", "123");
        Tap("Submit");
        Assert.Equal(AppConstants.Messages.EnterOTP, Alert);
        Tap("OK");

        Type("Enter OTP", Store.Otps["staff@ralviren.example"]);
        Type("Enter New Password", "fresh22");
        Type("Confirm Password", "fresh23");
        Tap("Submit");
        Assert.Equal(AppConstants.Messages.PassMismatch, Alert);
        // After the mismatch the stored password is still the seeded one.
        Assert.Equal("staff1", Store.users.Single(u => u.type == "-1").password);
    }

    [Fact]
    public void A_refused_login_stays_on_the_login_page_with_no_session()
    {
        LogIn("client", "wrong");

        Assert.Equal(AppConstants.Messages.InvalidLogin, Alert);
        Tap("OK");
        Assert.IsType<LoginView>(Screen.Page);
        Assert.Null(Session.Get("UserID"));
    }

    [Fact]
    public void Engagement_form_refuses_an_empty_field_and_a_name_that_matches_no_account_and_outlives_a_lost_server()
    {
        LogIn("manager");
        FillOverview();
        var form = ViewModel<EngagementViewModel>();
        // Risks is set directly to a single space, to show that whitespace counts as an empty
        // field.
        Screen.Do(() => form.Risks = " ");
        Tap("Submit");
        Assert.Equal(AppConstants.Messages.FieldErrorDesc, Alert);
        Tap("OK");

        Type("Risks", "None so far");
        // This name is longer than any account, so it matches none even though it starts with a
        // real account name.
        Type("Search account", "Acme Retail Group");
        Tap("Submit");
        Assert.Equal(AppConstants.Messages.InvalidAccountDesc, Alert);
        // Six overviews at this point means neither refused submit added anything to the store.
        Assert.Equal(6, Store.overviews.Count);
        Tap("OK");

        Type("Search account", "Acme Retail");
        StopServer();
        Tap("Submit");
        Assert.Equal(AppConstants.Messages.ServerError, Alert);
        Tap("OK");
        // After the network error the form must clear IsBusy, or it would stay locked.
        Assert.False(form.IsBusy);

        Restart();
        // On a fresh start with no server, the default page's first load already fails with the
        // same alert. Typing afterwards must neither hang the form nor produce unhandled error
        // text.
        Assert.Equal(AppConstants.Messages.ServerError, Alert);
        Tap("OK");
        Type("Search account", "Acme");
        Assert.False(ViewModel<EngagementViewModel>().IsBusy);
        Assert.DoesNotContain("the app threw", Screen.Text);
    }

    [Fact]
    public void Paging_stops_on_a_short_page_fetches_no_page_twice_and_an_empty_page_keeps_the_rows()
    {
        LogIn("staff");
        var feed = ViewModel<QTFeedViewModel>();
        int loads = 0;
        // The handler counts only changes of IsBusy to true, so each started load adds one.
        feed.PropertyChanged += (sender, e) => loads += e.PropertyName == nameof(feed.IsBusy) && feed.IsBusy ? 1 : 0;

        Screen.Do(() => feed.TryLoadMore(feed.QTFeeds.Last()));
        // The last page was short, so reaching the last row starts no load.
        Assert.Equal(0, loads);

        Screen.Do(feed.LoadFeeds);
        // An explicit LoadFeeds still runs once and gives back the same 30 rows with the empty
        // marker off.
        Assert.Equal((1, 30, false), (loads, feed.QTFeeds.Count, feed.ShowZero));

        Screen.Phone.Do(() => feed.Reload(null));
        // Reload runs on the phone's thread. The two back-to-back TryLoadMore calls must not fetch
        // the same page twice or change the row count.
        Screen.Do(() => { feed.TryLoadMore(feed.QTFeeds.Last()); feed.TryLoadMore(feed.QTFeeds.Last()); });
        Assert.Equal(30, feed.QTFeeds.Count);
    }

    [Fact]
    public void QT_feed_retry_loads_the_feed_after_an_empty_one()
    {
        var feeds = Store.qtfeed.ToList();
        Store.qtfeed.Clear();
        LogIn("staff");
        // The store is emptied before login, so the first load finds nothing and the empty text
        // appears.
        Assert.Contains("No QT Feeds yet", Screen.Text);

        Store.qtfeed.AddRange(feeds);
        // Once the feeds are back in the store, Retry alone must fill the list.
        Tap("Retry");

        Assert.Equal(30, ViewModel<QTFeedViewModel>().QTFeeds.Count);
        Assert.DoesNotContain("No QT Feeds yet", Screen.Text);
    }

    [Fact]
    public void History_sends_the_sort_direction_and_the_order()
    {
        LogIn("manager");
        Menu("Engagement History");
        var history = ViewModel<EngagementHistoryViewModel>();

        Tap("SORT BY");
        // One tap of SORT BY switches the direction the view model sends to "asc".
        Assert.Equal("asc", history.Dir);
        Assert.Equal("Store Modernisation", history.Engagements.First().engname);

        Tap("ORDER BY");
        Tap("Eng Name");
        // Ordering by Eng Name keeps the ascending direction, so the names come back alphabetical.
        Assert.Equal(new[] { "Core Banking Upgrade", "Fleet Tracking", "Loyalty App" }, history.Engagements.Take(3).Select(e => e.engname));
    }

    [Fact]
    public void Heat_map_filters_by_region_until_the_filter_is_cleared()
    {
        LogIn("csuite");
        var heatMap = ViewModel<AccountHeatMapViewModel>();

        Tap("filter");
        Tap("Europe");
        Assert.Equal("Europe", heatMap.RegionName);
        Assert.Equal(new[] { "Borealis Bank" }, heatMap.HeatMap.Select(s => s.Account));

        Tap("filter");
        Tap("Clear Filter");
        // Clearing the filter brings back all five accounts.
        Assert.Equal(5, heatMap.HeatMap.Count);
    }

    [Fact]
    public void A_failed_logout_keeps_the_session()
    {
        LogIn("client");
        // Removing the client user, type "3", from the store makes the server refuse the logout.
        Store.users.RemoveAll(u => u.type == "3");
        Menu("Logout");
        Tap("Yes");

        Assert.Equal("Something went wrong. Could not logout. Please try later", Alert);
        Tap("OK");
        Assert.IsType<HMenuMaster>(Screen.Root);
        Assert.Equal("3", Session.Get("UserID"));
        // The session, the menu root and a cleared LoggingOut flag together show that nothing was
        // half undone.
        Assert.False(ViewModel<FeedbackViewModel>().LoggingOut);
    }

    [Fact]
    public void Ratings_turn_into_the_legends_colours()
    {
        // Rating 4 gives blue, 3 green, 2 amber, 1 red and 0 the default colour. Status uses the
        // same scale, so overall 2 is amber and crmlevel 4 is blue.
        var overview = new EngOverview(new Engagement { deliveryv2 = 4, scopev2 = 3, resourcev2 = 2, custv2 = 1, futureopp = 0 });
        var status = new Status(new AccountHeatMapStatus { overall = 2, crmlevel = 4 });

        Assert.Equal(new[] { Colors.BlueColor, Colors.GreenColor, Colors.QTAmber, Colors.RedColor, Xamarin.Forms.Color.Default },
            new[] { overview.Delivery, overview.Scope, overview.Resources, overview.Customer, overview.FutOpps });
        Assert.Equal((Colors.QTAmber, Colors.BlueColor), (status.Overall, status.CRMLevel));
    }
}
