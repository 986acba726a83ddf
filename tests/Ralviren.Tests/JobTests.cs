/*
 * Runs each main job of the app from start to finish through the base class's screen, as an
 * anonymous or logged-in user would, and then checks both what the screen shows and what reached
 * the stub server's store. Each test builds its own server, store and app in the base constructor,
 * and tests run one at a time. Users log in by role name, and the password comes from the base
 * LogIn rule. The stub's seeded users, reviews, feeds and overviews supply the expected names and
 * numbers.
 */
using Ralviren.Common;
using Ralviren.Models;
using Ralviren.StubServer;
using Ralviren.ViewModels;
using Ralviren.ViewModels.CSuite;
using Ralviren.ViewModels.Engagement;
using Ralviren.Views;
using Ralviren.Views.CSuite;
using Ralviren.Views.Engagement;
using Ralviren.Views.Menu;
using Xunit;

namespace Ralviren.Tests;

/// <summary>One test a job of the app, run as a user would run it.</summary>
public class JobTests : AppTest
{
    /// <summary>
    /// The version check runs before any login. AppInfo.VersionString cuts the Forms application
    /// assembly's version to three parts, which gives the 1.0.0 form. Restart then starts a new
    /// phone on the same properties file, so the login has to survive a fresh start.
    /// </summary>
    [Fact]
    public void Start_shows_the_welcome_page_then_the_menu_page_once_logged_in()
    {
        Assert.IsType<MainPage>(Screen.Page);
        Assert.Contains("Version No: 1.0.0", Screen.Text);

        LogIn("client");
        Restart();

        Assert.IsType<HMenuMaster>(Screen.Root);
        Assert.IsType<FeedbackView>(Screen.Page);
    }

    [Fact]
    public void Login_keeps_the_user_in_the_session_and_opens_the_default_page()
    {
        LogIn("manager");

        Assert.IsType<EngagementView>(Screen.Page);
        // Session.Get is applied to each key in turn, so the expected array lines up with UserID,
        // UserType and UserName in that order.
        Assert.Equal(new[] { "1", "1", "Asha Menon" }, new[] { "UserID", "UserType", "UserName" }.Select(Session.Get));
    }

    [Fact]
    public void Reset_password_from_the_menu_sets_the_new_password_with_the_mailed_otp()
    {
        LogIn("staff");
        Menu("Reset Password");
        Tap("Proceed");
        Assert.IsType<ResetPasswordView>(Screen.Page);
        // Proceed already clears the session before the reset page asks for anything, so a reset
        // from the menu also logs the user out.
        Assert.Null(Session.Get("UserID"));

        Type("Enter your email id", "staff@ralviren.example");
        Tap("Send OTP");
        // OK dismisses the alert raised by Send OTP. The code itself is read straight from the
        // store, which keeps issued codes by email.
        Tap("OK");
        Type("Enter OTP", Store.Otps["staff@ralviren.example"]);
        Type("Enter New Password", "fresh22");
        Type("Confirm Password", "fresh22");
        Tap("Submit");

        Assert.Equal(AppConstants.Messages.ResetSuccess, Alert);
        Tap("OK");
        Assert.IsType<MainPage>(Screen.Page);
        // The staff user is found in the store by its type "-1". The empty Otps afterwards shows
        // that the used code was dropped.
        Assert.Equal("fresh22", Store.users.Single(u => u.type == "-1").password);
        Assert.Empty(Store.Otps);
    }

    [Fact]
    public void Contact_us_sends_the_message_to_the_server()
    {
        Tap("Contact Us");
        Type("Email", "buyer@shop.example");
        Type("Enter Mobile Number", "9876543210");
        Type("Enter Subject", "Pricing");
        Type("Enter Message", "Please call me");
        Tap("Submit");

        Assert.Equal(AppConstants.Messages.ContactThanks, Alert);
        // Single also proves that exactly one message was stored.
        Assert.Equal(new ContactMessage("buyer@shop.example", "9876543210", "Pricing", "Please call me"), Store.messages.Single());
    }

    [Fact]
    public void Side_menu_shows_the_users_pages_and_logs_out()
    {
        LogIn("csuite");
        Screen.Command("menu");
        var menu = ViewModel<MenuViewModel>();
        Assert.Equal("Vikram Rao", menu.Name);
        // These are the pages a C-suite user gets, in the order the side menu lists them.
        Assert.Equal(new[] { "Heat Map", "QT Feed", "Reset Password", "Logout" }, menu.Pages.Select(p => p.PageName));

        Tap("QT Feed");
        Assert.IsType<QTFeedView>(Screen.Page);

        Tap("Quality week #2");
        // Menu opens the side menu from the feed detail page, so logout works from a pushed page
        // too.
        Menu("Logout");
        Tap("Yes");
        Assert.IsType<MainPage>(Screen.Page);
        Assert.Null(Session.Get("UserID"));
    }

    [Fact]
    public void Feedback_sends_the_rating_and_text()
    {
        LogIn("client");
        var feedback = ViewModel<FeedbackViewModel>();
        // The rating is set through the bound command inside Screen.Do, as a string, and the store
        // holds it as the number 4 under the client's id "3".
        Screen.Do(() => feedback.RatingCommand.Execute("4"));
        Type("Describe your experience", "Smooth release");
        Tap("Submit");

        Assert.Equal(AppConstants.Messages.FeedbackThanks, Alert);
        var review = Store.reviews.Last();
        Assert.Equal(("3", 4, "Smooth release"), (review.UserID, review.rating, review.feedback));
    }

    [Fact]
    public void Feedback_history_lists_the_clients_reviews_newest_first_then_sorts_and_orders_them()
    {
        LogIn("client");
        Menu("Feedback History");
        int[] Ratings() => ViewModel<HistoryViewModel>().Reviews.Select(r => r.rating).ToArray();
        // The seeded reviews arrive newest first.
        Assert.Equal(new[] { 5, 2, 4 }, Ratings());

        Tap("SORT BY");
        // The first SORT BY reverses that order, which leaves the direction ascending.
        Assert.Equal(new[] { 4, 2, 5 }, Ratings());

        Tap("ORDER BY");
        Tap("Rating");
        // Ordering by rating keeps the ascending direction, which gives 2, 4, 5.
        Assert.Equal(new[] { 2, 4, 5 }, Ratings());
    }

    [Fact]
    public void QT_feed_loads_every_page_and_opens_a_feed()
    {
        LogIn("staff");
        var feed = ViewModel<QTFeedViewModel>();
        // The whole seeded feed is expected in the list after login, not just a first page.
        Assert.Equal(30, feed.QTFeeds.Count);

        Tap("Wellness programme #3");

        Assert.Equal("Wellness programme #3", ((QTFeedDetailView)Screen.Page).Feed.title);
    }

    [Fact]
    public void Engagement_overview_is_sent_and_the_menu_page_shows_the_feed()
    {
        LogIn("manager");
        FillOverview();
        Tap("Submit");

        Assert.Equal(AppConstants.Messages.Overview, Alert);
        Tap("OK");
        Assert.IsType<QTFeedView>(Screen.Page);
        var sent = Store.overviews.Last();
        // FillOverview chose None, so futureopp is 0. The G choice is sent as 3 and the R choice
        // as 1, the same scale the colour rule in RuleTests maps to green and red. The id "1" is
        // the manager's.
        Assert.Equal(("1", "Acme Retail", "Mobile Revamp", 0, 3, 1), ((string)sent["id"], (string)sent["account_name"],
            (string)sent["engname"], (int)sent["futureopp"], (int)sent["deliveryv2"], (int)sent["qltyv2"]));
    }

    [Fact]
    public void Engagement_history_searches_by_name_and_opens_the_details()
    {
        LogIn("manager");
        Menu("Engagement History");
        Type("Engagement Name", "fleet");
        Tap("Go");

        // The lower-case search text still finds the engagement, so the name match ignores case.
        Assert.Equal(new[] { "Fleet Tracking" }, ViewModel<EngagementHistoryViewModel>().Engagements.Select(e => e.engname));
        Tap("Fleet Tracking");
        Assert.Equal("Cobalt Logistics", ViewModel<EngOverview>().Account);
    }

    [Fact]
    public void Account_heat_map_shows_each_accounts_latest_overview_and_opens_its_engagements()
    {
        LogIn("csuite");
        var rows = ViewModel<AccountHeatMapViewModel>().HeatMap;
        // Rows come back in alphabetical order of account, one row for each account.
        Assert.Equal(new[] { "Acme Retail", "Borealis Bank", "Cobalt Logistics", "Delta Health", "Falcon Telecom" }, rows.Select(r => r.Account));
        Assert.Equal(Colors.GreenColor, rows[0].Overall);
        Tap("Other Status");
        // Other Status switches the rows to a date followed by four more colour columns.
        Assert.Contains("Acme Retail  2026-11-20  (GreenColor)  (BlueColor)  (GreenColor)  (BlueColor)", Screen.Text);

        Tap("Acme Retail");

        // An account opens a page inside a tabbed parent, so the check looks at Page.Parent.
        Assert.IsType<EngHeatMapTab>(Screen.Page.Parent);
    }

    [Fact]
    public void Engagement_heat_map_lists_the_accounts_engagements_and_opens_one()
    {
        LogIn("csuite");
        Tap("Borealis Bank");
        Assert.Equal(new[] { "Core Banking Upgrade" }, ViewModel<EngHeatMapViewModel>().HeatMap.Select(s => s.EngName));

        Tap("Core Banking Upgrade");

        // Status carries the colours of the chosen engagement, and this one is red overall.
        Assert.Equal(Colors.RedColor, ViewModel<Status>().Overall);
        Assert.IsType<EngagementDetailsView>(Screen.Page);
    }

    [Fact]
    public void Engagement_details_show_the_ratings_colours_and_toggle_the_legends()
    {
        LogIn("manager");
        Menu("Engagement History");
        Tap("Patient Portal");
        Assert.Contains("Delivery  (RedColor)\nScope  (QTAmber)", Screen.Text);
        // The legends stay hidden until info is tapped. The blue legend reads Optimize.
        Assert.DoesNotContain("Optimize", Screen.Text);

        Tap("info");

        Assert.Contains("(BlueColor)  Optimize", Screen.Text);
        Assert.Equal("Patient Portal", ViewModel<EngOverview>().EngName);
    }
}
