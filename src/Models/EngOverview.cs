/*
 * Turns an Engagement received from the server into display values. Names, dates and free text are
 * copied as they are, and each rating becomes a colour through ToColor. Status extends it for
 * heat-map rows by adding an Overall colour from the row's overall rating; a plain EngOverview
 * leaves Overall at its default value.
 */
using Xamarin.Forms;
using Ralviren.Common;

namespace Ralviren.Models
{
    /// <summary>
    /// An engagement overview as the details and heat-map pages show it, ratings turned into
    /// their colours.
    /// </summary>
    public class EngOverview
    {
        public EngOverview(Engagement engagement)
        {
            Account = engagement.account_name;
            Accountid = engagement.id;
            EngName = engagement.engname;
            EngManager = engagement.engmanagername;
            // CreatedOn takes the updatedon text unchanged.
            CreatedOn = engagement.updatedon;
            // A rating the server leaves out deserializes as 0, and ToColor turns 0 into
            // Color.Default.
            Delivery = ToColor(engagement.deliveryv2);
            Scope = ToColor(engagement.scopev2);
            Resources = ToColor(engagement.resourcev2);
            Customer = ToColor(engagement.custv2);
            Infra = ToColor(engagement.infrav2);
            Quality = ToColor(engagement.qltyv2);
            CRMLevel = ToColor(engagement.crmlevel);
            FutOpps = ToColor(engagement.futureopp);
            QualityFeedback = ToColor(engagement.qualityfeedback);
            // ClientFeedback, UpdatesOnEngagement, Dependencies and Risks are copied as they are,
            // with null included.
            ClientFeedback = engagement.custfeedback;
            UpdatesOnEngagement = engagement.updates;
            Dependencies = engagement.dependency;
            Risks = engagement.risks;
        }

        public string Account { get; }
        public string Accountid { get; }
        public string EngName { get; }
        public string EngManager { get; }
        public string CreatedOn { get; }
        /// <summary>
        /// Only Status sets Overall, through this protected setter; every other colour is fixed in
        /// the constructor.
        /// </summary>
        public Color Overall { get; protected set; }
        public Color Delivery { get; }
        public Color Scope { get; }
        public Color Resources { get; }
        public Color Customer { get; }
        public Color Infra { get; }
        public Color Quality { get; }
        public Color CRMLevel { get; }
        public Color FutOpps { get; }
        public Color QualityFeedback { get; }
        public string ClientFeedback { get; }
        public string UpdatesOnEngagement { get; }
        public string Dependencies { get; }
        public string Risks { get; }

        /// <summary>
        /// As the legends show it: 4 blue, 3 green, 2 amber, 1 red; anything else has no colour.
        /// </summary>
        public static Color ToColor(int rating)
        {
            switch (rating)
            {
                case 4: return Colors.BlueColor;
                case 3: return Colors.GreenColor;
                case 2: return Colors.QTAmber;
                case 1: return Colors.RedColor;
                default: return Color.Default;
            }
        }
    }

    /// <summary>
    /// A heat-map row with its overall colour.
    /// </summary>
    public class Status : EngOverview
    {
        /// <summary>
        /// AccountHeatMapStatus derives from Engagement, so the base constructor fills every shared
        /// field first and Overall is added after.
        /// </summary>
        public Status(AccountHeatMapStatus status) : base(status)
        {
            Overall = ToColor(status.overall);
        }
    }
}
