/*
 * Builds the side menu's contents once, when the view model is made: the user's name and a list of
 * pages, both read from Session. The pages for the user's type come first, then the entries every
 * user gets, with Logout always last.
 */
using System.Collections.Generic;
using Ralviren.Common;
using Ralviren.Models;
using Ralviren.Views;
using Ralviren.Views.CSuite;
using Ralviren.Views.Engagement;

namespace Ralviren.ViewModels
{
    /// <summary>
    /// The side menu: the user's name and the pages of the user's type.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Read once, when the object is made, so a later change to the name in Session does not
        /// reach this menu.
        /// </summary>
        public string Name { get; } = Session.Get("UserName");

        public List<MenuItem> Pages { get; } = new List<MenuItem>();

        public MenuViewModel()
        {
            // Any UserType other than "1", "2" or "3" matches no case, which leaves only the three
            // common entries.
            switch (Session.Get("UserType"))
            {
                case "1":
                    Pages.Add(new MenuItem { PageName = "Engagement", PageType = typeof(EngagementView) });
                    Pages.Add(new MenuItem { PageName = "Engagement History", PageType = typeof(EngagementHistoryView) });
                    break;
                case "2":
                    Pages.Add(new MenuItem { PageName = "Heat Map", PageType = typeof(AccountHeatMapTab) });
                    break;
                case "3":
                    Pages.Add(new MenuItem { PageName = "Feedback", PageType = typeof(FeedbackView) });
                    Pages.Add(new MenuItem { PageName = "Feedback History", PageType = typeof(HistoryView) });
                    break;
            }
            Pages.Add(new MenuItem { PageName = "QT Feed", PageType = typeof(QTFeedView) });
            Pages.Add(new MenuItem { PageName = "Reset Password", PageType = typeof(ResetPasswordView) });
            // No page: HMenuMaster logs out.
            Pages.Add(new MenuItem { PageName = "Logout", PageType = null });
        }
    }
}
