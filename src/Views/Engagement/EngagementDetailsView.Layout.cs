/*
 * Builds the engagement detail page in code: a header with a back button and a title bound to
 * "Account", then a scrolling white panel of numbered sections whose texts and indicator colors
 * are bound by property path to the page's binding context. Static factory helpers produce the
 * captions, bound labels, status rows, info icons, info buttons and legend frames that this layout
 * repeats. Three legend frames start hidden and are kept in properties, so the click handlers
 * wired to the info buttons can reach them after layout. Named styles are read from the
 * application resources while building, so those resources must be loaded before the page is
 * created.
 */
#pragma warning disable RCS1320 // Annotate element name with 'name'.

namespace Ralviren.Views.Engagement
{
    using System;
    using System.Linq;

    using FFImageLoading.Forms;

    using Ralviren.Common;
    using Ralviren.Models;
    using Ralviren.ViewModels;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// This class has the logic of the detail page for engagements.
    /// </summary>
    public partial class EngagementDetailsView : ContentPage
    {
        /// <summary>
        /// Gets or sets CRMLHelp.
        /// </summary>
        public Frame CRMLHelp { get; set; }

        /// <summary>
        /// Gets or sets FutHelp.
        /// </summary>
        public Frame FutHelp { get; set; }
        
        /// <summary>
        /// Gets or sets Quality Feedback Help
        /// </summary>
        public Frame QFHelp { get; set; }

        /// <summary>
        /// Builds the layout of the page.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = Colors.QTPurple },
                        new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    },
                },
            };

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Style = GetStyle("AppPage");

            // Header with back navigation and account title
            var backImage = new CachedImage { Source = ImageSource.FromFile("back") };
            AbsoluteLayout.SetLayoutBounds(backImage, new Rectangle(20, 0.5, 20, 20));
            AbsoluteLayout.SetLayoutFlags(backImage, AbsoluteLayoutFlags.YProportional);

            var backButton = new Button
            {
                WidthRequest = 60,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
            };
            backButton.Clicked += GoBack;

            var title = new Label { Style = GetStyle("TitleStyle") };
            title.SetBinding(Label.TextProperty, "Account");
            AbsoluteLayout.SetLayoutBounds(title, new Rectangle(0.5, 0.5, 0.75, -1));
            AbsoluteLayout.SetLayoutFlags(title, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var header = new AbsoluteLayout
            {
                Padding = 10,
                Children = { backImage, backButton, title },
            };

            // Details
            var details = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(20, 10),
                Spacing = 12,
            };

            details.Children.Add(CreateCaption("1. Engagement Manager"));
            details.Children.Add(CreateBoundLabel("EngManager"));
            details.Children.Add(new BoxView());

            details.Children.Add(CreateCaption("2. Engagement Name"));
            details.Children.Add(CreateBoundLabel("EngName"));
            details.Children.Add(new BoxView());

            var ragCaption = CreateCaption("Delivery RAG Status");
            ragCaption.HorizontalOptions = LayoutOptions.Center;
            ragCaption.Margin = new Thickness(0, 10, 0, 0);
            details.Children.Add(ragCaption);

            details.Children.Add(CreateCaption("3. Account Overview"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Delivery", "Delivery"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Scope", "Scope"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Resources", "Resources"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Customer", "Customer"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Infrastructure", "Infra"));
            details.Children.Add(new BoxView());
            details.Children.Add(CreateStatusRow("Quality governance", "Quality", true));
            details.Children.Add(new BoxView());

            // Client relationship maturity level
            var crmlNumber = CreateCaption("4.");
            crmlNumber.VerticalOptions = LayoutOptions.Center;

            var crmlCaption = CreateCaption("Client Relationship Maturity Level");
            crmlCaption.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(crmlCaption, 1);

            var crmlIndicator = new BoxView
            {
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 15,
            };
            crmlIndicator.SetBinding(BoxView.ColorProperty, "CRMLevel");
            Grid.SetColumn(crmlIndicator, 2);

            details.Children.Add(new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 20 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = 40 },
                },
                Children = { crmlNumber, crmlCaption, crmlIndicator, CreateInfoImage(), CreateInfoButton(CRMLHelpShowHide) },
            });

            CRMLHelp = CreateHelpFrame(
                CreateLegendRow(Colors.BlueColor, "Optimize"),
                CreateLegendRow(Colors.GreenColor, "Managed"),
                CreateLegendRow(Colors.QTAmber, "Captured"),
                CreateLegendRow(Colors.RedColor, "Ad-Hoc"));
            details.Children.Add(CRMLHelp);
            details.Children.Add(new BoxView());

            // Future opportunities uncovered
            var futNumber = CreateCaption("5.");

            var futCaption = CreateCaption("Future Opportunities Uncovered");
            Grid.SetColumn(futCaption, 1);

            var futIndicator = new BoxView
            {
                HeightRequest = 30,
                CornerRadius = 15,
                VerticalOptions = LayoutOptions.Center,
            };
            futIndicator.SetBinding(BoxView.ColorProperty, "FutOpps");
            Grid.SetColumn(futIndicator, 2);

            details.Children.Add(new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 20 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = 40 },
                },
                Children = { futNumber, futCaption, futIndicator, CreateInfoImage(), CreateInfoButton(FutsShowHide) },
            });

            FutHelp = CreateHelpFrame(
                CreateLegendRow(Colors.BlueColor, "4 or more"),
                CreateLegendRow(Colors.GreenColor, "3"),
                CreateLegendRow(Colors.QTAmber, "2"),
                CreateLegendRow(Colors.RedColor, "1"));
            details.Children.Add(FutHelp);
            details.Children.Add(new BoxView());

            // Quality feedback
            var qfNumber = CreateCaption("6.");
            qfNumber.VerticalOptions = LayoutOptions.Center;

            var qfCaption = CreateCaption("Quality Feedback");
            qfCaption.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(qfCaption, 1);

            var qfIndicator = new BoxView
            {
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 15,
            };
            qfIndicator.SetBinding(BoxView.ColorProperty, "QualityFeedback");
            Grid.SetColumn(qfIndicator, 2);

            details.Children.Add(new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = 40 },
                },
                Children = { qfNumber, qfCaption, qfIndicator, CreateInfoImage(), CreateInfoButton(QFShowHide) },
            });

            QFHelp = CreateHelpFrame(
                CreateLegendRow(Colors.BlueColor, "Excellent"),
                CreateLegendRow(Colors.GreenColor, "Good"),
                CreateLegendRow(Colors.QTAmber, "Needs Improvement", true),
                CreateLegendRow(Colors.RedColor, "Terrible"));
            details.Children.Add(QFHelp);
            details.Children.Add(new BoxView());

            details.Children.Add(CreateCaption("7. Positive/Negative Feedback from Client"));
            details.Children.Add(CreateBoundLabel("ClientFeedback"));
            details.Children.Add(new BoxView());

            details.Children.Add(CreateCaption("8. New Updates on Engagement"));
            details.Children.Add(CreateBoundLabel("UpdatesOnEngagement"));
            details.Children.Add(new BoxView());

            details.Children.Add(CreateCaption("9. Dependencies"));
            details.Children.Add(CreateBoundLabel("Dependencies"));
            details.Children.Add(new BoxView());

            details.Children.Add(CreateCaption("10. Risks"));
            details.Children.Add(CreateBoundLabel("Risks"));
            details.Children.Add(new BoxView());

            Content = new StackLayout
            {
                Children =
                {
                    header,
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = details,
                    },
                },
            };
        }

        /// <summary>
        /// Looks up a style from the application resources.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <returns>The style.</returns>
        private static Style GetStyle(string key)
        {
            // Application.Current must exist and hold this key as a Style; a missing key or a
            // value of another type makes the lookup or the cast fail rather than yield a null
            // style.
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Creates a caption label.
        /// </summary>
        /// <param name="text">The caption text.</param>
        /// <returns>The label.</returns>
        private static Label CreateCaption(string text)
        {
            return new Label { Text = text, Style = GetStyle("CaptionStyle") };
        }

        /// <summary>
        /// Creates a label whose text is bound to the given path.
        /// </summary>
        /// <param name="path">The binding path.</param>
        /// <returns>The label.</returns>
        private static Label CreateBoundLabel(string path)
        {
            var label = new Label();
            // No binding source is set here, so the path resolves against the inherited
            // BindingContext; until a context with this property is set, the label stays empty.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Creates a row with a caption and a status indicator bound to the given path.
        /// </summary>
        /// <param name="caption">The caption text.</param>
        /// <param name="path">The binding path of the indicator color.</param>
        /// <param name="centerIndicator">Whether the indicator is centered vertically.</param>
        /// <returns>The row.</returns>
        private static Grid CreateStatusRow(string caption, string path, bool centerIndicator = false)
        {
            var label = CreateCaption(caption);
            // The 20-unit side margin indents these captions under the numbered "Account Overview"
            // caption.
            label.Margin = new Thickness(20, 0);
            label.VerticalOptions = LayoutOptions.Center;

            // No width is requested, so the 30-wide column sets the width; with height 30 and
            // corner radius 15 the indicator draws as a circle.
            var indicator = new BoxView { HeightRequest = 30, CornerRadius = 15 };
            if (centerIndicator)
            {
                indicator.VerticalOptions = LayoutOptions.Center;
            }

            indicator.SetBinding(BoxView.ColorProperty, path);
            Grid.SetColumn(indicator, 1);

            // The empty 20-wide third column leaves a right gutter, so the indicators line up at
            // the same distance from the edge.
            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = 20 },
                },
                Children = { label, indicator },
            };
        }

        /// <summary>
        /// Creates the info icon of a scored row.
        /// </summary>
        /// <returns>The image.</returns>
        private static CachedImage CreateInfoImage()
        {
            var image = new CachedImage
            {
                Source = ImageSource.FromFile("info"),
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
            };
            // Column 3 is the fourth, 40-wide column of the section grids; CreateInfoButton places
            // its button in the same cell.
            Grid.SetColumn(image, 3);
            return image;
        }

        /// <summary>
        /// Creates the transparent button over the info icon of a scored row.
        /// </summary>
        /// <param name="handler">The click handler.</param>
        /// <returns>The button.</returns>
        private static Button CreateInfoButton(EventHandler handler)
        {
            // The button is transparent and shares the icon's cell; in the section grids it is
            // added after the icon, so it draws over the icon and takes the tap.
            var button = new Button { BackgroundColor = Color.Transparent };
            Grid.SetColumn(button, 3);
            button.Clicked += handler;
            return button;
        }

        /// <summary>
        /// Creates a hidden frame holding a legend.
        /// </summary>
        /// <param name="rows">The legend rows.</param>
        /// <returns>The frame.</returns>
        private static Frame CreateHelpFrame(params View[] rows)
        {
            var content = new StackLayout();
            // Rows are stacked in argument order, so callers list the legend from top to bottom.
            foreach (var row in rows)
            {
                content.Children.Add(row);
            }

            // The frame starts hidden; it only appears when a handler sets IsVisible.
            return new Frame
            {
                Padding = 10,
                Margin = 5,
                IsVisible = false,
                BorderColor = Color.LightGray,
                BackgroundColor = Colors.QTLightGray,
                Content = content,
            };
        }

        /// <summary>
        /// Creates a legend row with a colored dot and its meaning.
        /// </summary>
        /// <param name="color">The dot color.</param>
        /// <param name="text">The meaning.</param>
        /// <param name="centerDot">Whether the dot is centered vertically.</param>
        /// <returns>The row.</returns>
        private static Grid CreateLegendRow(Color color, string text, bool centerDot = false)
        {
            // A 30 by 30 box with corner radius 15 draws as a circle, matching the indicators it
            // explains.
            var dot = new BoxView
            {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 15,
                Color = color,
            };
            // Only the amber "Needs Improvement" row passes true, which vertically centers its
            // dot.
            if (centerDot)
            {
                dot.VerticalOptions = LayoutOptions.Center;
            }

            var label = new Label { Text = text, VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(label, 1);

            // The label goes in column 1 beside the dot in column 0.
            return new Grid { Children = { dot, label } };
        }
    }
}
