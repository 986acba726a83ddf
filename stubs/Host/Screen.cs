// Stand-in for the phone's screen: shows the current page as text, numbering each element that
// can be acted on, and carries out the user's typed taps, typing, back, menu and refresh.
using System.Reflection;
using Xamarin.Forms;

namespace Ralviren.Host;

public class Screen
{
    record Target(int Number, string Key, Action Tap, Action<string> Type);

    static Dictionary<Color, string> colorNames;
    readonly Dictionary<ListView, HashSet<object>> appeared = new();
    readonly List<Target> targets = new();
    readonly List<string> lines = new();
    List<string> tokens = new();
    List<Page> shown = new();
    ListView refreshable;
    bool changed;
    bool quiet;

    public Screen(Phone phone) => Phone = phone;

    public Phone Phone { get; }

    public Page Root => Application.Current.MainPage;

    /// <summary>The page on the screen: the side menu while it is presented, else the innermost page.</summary>
    public Page Page => shown.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented)?.Flyout ?? shown.LastOrDefault();

    /// <summary>The page as text, as last shown.</summary>
    public string Text { get; private set; }

    /// <summary>Runs the action on the main thread, then shows the page once it stops changing.</summary>
    public string Do(Action action)
    {
        Phone.Do(action);
        return Show();
    }

    public string Show()
    {
        // Android keeps redrawing as the app changes. Here, each pass sends the page events and
        // renders, then repeats only while that pass changed something. It stops after 20 passes,
        // so a page that never settles is shown as it stands after the last pass.
        for (int i = 0; i < 20; i++)
        {
            changed = false;
            Phone.Do(UpdatePages);
            Phone.Do(() => { try { Render(); } catch (Exception e) { Text = "!! the host could not show the page: " + e; } });
            if (!changed)
                break;
        }
        return Text;
    }

    /// <summary>One typed command: tap N|text, type N|placeholder text, back, menu, refresh.</summary>
    public string Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        string note = null;
        switch (words[0].ToLowerInvariant())
        {
            case "tap":
                var target = Find(rest, t => t.Tap != null);
                if (target == null)
                    note = $"(nothing to tap called {rest})";
                else
                    Phone.Do(target.Tap);
                break;
            case "type":
                var first = rest.Split(' ')[0];
                bool numbered = int.TryParse(first, out _);
                var input = numbered ? Find(first, t => t.Type != null)
                    : targets.Where(t => t.Type != null && rest.StartsWith(t.Key + " ", StringComparison.OrdinalIgnoreCase)).MaxBy(t => t.Key.Length);
                if (input == null)
                    note = $"(no field for {rest})";
                else
                {
                    var text = rest.Substring(numbered ? first.Length : input.Key.Length).Trim();
                    Phone.Do(() => input.Type(text));
                }
                break;
            case "back":
                // On Android, a back press that no page handles leaves the app. Here, the app
                // keeps running on the same page and only a note says so.
                Phone.Do(() =>
                {
                    if (Root is FlyoutPage { IsPresented: true } flyout)
                        flyout.IsPresented = false;
                    else if (!Root.SendBackButtonPressed())
                        note = "(back on the first page: the app would close)";
                });
                break;
            case "menu":
                if (Root is FlyoutPage menu)
                    Phone.Do(() => menu.IsPresented = true);
                else
                    note = "(this page has no side menu)";
                break;
            case "refresh":
                if (refreshable == null)
                    note = "(nothing to refresh here)";
                else
                    Phone.Do(refreshable.BeginRefresh);
                break;
            default:
                note = "(commands: tap N|text, type N|placeholder text, back, menu, refresh, quit)";
                break;
        }
        Show();
        return note == null ? Text : Text + "\n" + note;
    }

    Target Find(string key, Func<Target, bool> can)
    {
        var candidates = targets.Where(can).ToList();
        if (int.TryParse(key, out int number))
            return candidates.FirstOrDefault(t => t.Number == number);
        return candidates.FirstOrDefault(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase))
            ?? candidates.FirstOrDefault(t => t.Key.Contains(key, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The pages on the screen, the outermost first: they are enabled and sent Appearing; those gone, Disappearing.</summary>
    void UpdatePages()
    {
        var pages = new List<Page>();
        for (var page = Root; page != null;)
        {
            pages.Add(page);
            if (page is FlyoutPage withMenu)
                pages.Add(withMenu.Flyout);
            page = page switch
            {
                FlyoutPage flyout => flyout.Detail,
                // The top of the stack, as Android shows it (pages pushed while the stack is built come first).
                NavigationPage navigation => ((INavigationPageController)navigation).Pages.Last(),
                TabbedPage tabs => tabs.CurrentPage,
                _ => null,
            };
        }
        foreach (var page in Enumerable.Reverse(shown).Except(pages))
        {
            page.SendDisappearing();
            changed = true;
        }
        var added = pages.Except(shown).ToList();
        shown = pages;
        foreach (var page in added)
            page.IsPlatformEnabled = true;
        foreach (var page in added)
        {
            page.SendAppearing();
            changed = true;
        }
    }

    void Render()
    {
        targets.Clear();
        lines.Clear();
        tokens.Clear();
        refreshable = null;
        var page = Page;
        quiet = Phone.Alerts.Count > 0;
        bool menu = page != shown.LastOrDefault();
        lines.Add($"== {page.GetType().Name} ==" + (menu ? " (side menu)" : ""));
        var tabs = shown.OfType<TabbedPage>().LastOrDefault();
        if (tabs != null && !menu)
        {
            tokens.Add("tabs:");
            foreach (var child in tabs.Children)
                tokens.Add(Act(child.Title + (child == tabs.CurrentPage ? " *" : ""), () => tabs.CurrentPage = child));
            Flush();
        }
        if (page is ContentPage content)
            Walk(content.Content, false);
        Flush();
        quiet = false;
        if (Phone.Alerts.Count > 0)
        {
            var alert = Phone.Alerts[0];
            tokens.Add($"-- alert: {alert.Title}: {alert.Message} --");
            if (alert.Accept != null)
                tokens.Add(Act(alert.Accept, () => Phone.Answer(true)));
            tokens.Add(Act(alert.Cancel, () => Phone.Answer(false)));
            Flush();
        }
        foreach (var error in Phone.Errors)
            lines.Add($"!! the app threw {error.GetType().Name}: {error.Message}");
        Phone.Errors.Clear();
        Text = string.Join("\n", lines);
    }

    void Walk(Element element, bool inline, bool tapped = false)
    {
        if (element is VisualElement { IsVisible: false } or null)
            return;
        switch (element)
        {
            case ListView list:
                Flush();
                Rows(list);
                return;
            case Button button:
                tokens.Add(Act(ButtonName(button), button.SendClicked));
                return;
            case ImageButton button:
                tokens.Add(Act(Name(button.Source), button.SendClicked));
                return;
            case InputView input:
                var kind = input is Editor ? "editor" : input is SearchBar ? "search" : "entry";
                var value = input is Entry { IsPassword: true } ? new string('*', input.Text?.Length ?? 0) : input.Text;
                value += input.TextColor == Color.Red ? " (red)" : "";
                tokens.Add(Act($"{kind} \"{input.Placeholder}\": {value}", () => { }, text => input.Text = text, input.Placeholder ?? ""));
                return;
            case BoxView box:
                if (box.CornerRadius.TopLeft > 0)
                    tokens.Add("(" + ColorName(box.Color) + ")");
                return;
        }
        var tap = ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        if (tap != null && !tapped)
        {
            tokens.Add(Act(TextOf(element), () => tap.SendTapped((View)element)));
            return;
        }
        switch (element)
        {
            case Label label:
                var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                if (!string.IsNullOrEmpty(text))
                    tokens.Add(text);
                return;
            case Layout:
                var children = ((IElementController)element).LogicalChildren.OfType<View>().ToList();
                // A row of simple views shares a line; a vertical stack gives each its own.
                bool flat = inline || element is not StackLayout { Orientation: StackOrientation.Vertical }
                    && children.All(c => c is not (Layout or ListView) || c.GestureRecognizers.Count > 0);
                foreach (var child in children)
                {
                    if (!flat)
                        Flush();
                    Walk(child, flat);
                }
                if (!flat)
                    Flush();
                return;
        }
    }

    /// <summary>A row for each item, built from the list's template; a row shown the first time is sent ItemAppearing.</summary>
    void Rows(ListView list)
    {
        if (list.IsPullToRefreshEnabled)
            refreshable ??= list;
        if (list.IsRefreshing)
            lines.Add("(refreshing)");
        if (!appeared.TryGetValue(list, out var seen))
            appeared[list] = seen = new HashSet<object>();
        var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        for (int i = 0; i < items.Count; i++)
        {
            var cell = cells[i];
            int index = i;
            var row = Act("", () => list.NotifyRowTapped(index, cell));
            int number = targets.Count;
            Walk((cell as ViewCell)?.View, true);
            if (!quiet)
                targets[number - 1] = targets[number - 1] with { Key = string.Join(" ", tokens) };
            tokens.Insert(0, row);
            Flush();
            // Each item is sent ItemAppearing the first time it is rendered, however long the list
            // is. Android sends it only as a row comes into view, and again each time the row
            // scrolls back. Here, the seen set holds it to once per item for each list.
            if (seen.Add(items[i]))
            {
                list.SendCellAppearing(cell);
                changed = true;
            }
        }
    }

    string TextOf(Element element)
    {
        var outer = tokens;
        bool wasQuiet = quiet;
        tokens = new List<string>();
        quiet = true;
        if (element is Image image)
            tokens.Add("image " + Name(image.Source));
        else
            Walk(element, true, true);
        var text = string.Join(" ", tokens);
        tokens = outer;
        quiet = wasQuiet;
        return text;
    }

    /// <summary>Numbers what can be acted on; while an alert is up, only its buttons can be.</summary>
    string Act(string label, Action tap, Action<string> type = null, string key = null)
    {
        if (quiet)
            return label;
        targets.Add(new Target(targets.Count + 1, key ?? label, tap, type));
        return $"[{targets.Count}] {label}".TrimEnd();
    }

    void Flush()
    {
        if (tokens.Count > 0)
            lines.Add(string.Join("  ", tokens));
        tokens.Clear();
    }

    /// <summary>A button with no text is named after the image beside it.</summary>
    static string ButtonName(Button button)
    {
        var image = Name(button.ImageSource);
        if (!string.IsNullOrEmpty(button.Text))
            return image.Length > 0 ? $"{button.Text} ({image})" : button.Text;
        if (image.Length == 0 && button.Parent is Layout<View> layout)
            image = Name(layout.Children.Take(layout.Children.IndexOf(button)).OfType<Image>().LastOrDefault()?.Source);
        return image.Length > 0 ? image : "button";
    }

    static string Name(ImageSource source) => source switch
    {
        FileImageSource file => file.File ?? "",
        UriImageSource uri => uri.Uri?.ToString() ?? "",
        _ => "",
    };

    /// <summary>The app's colour names (Ralviren.Common.Colors), else Xamarin.Forms' own.</summary>
    static string ColorName(Color color)
    {
        colorNames ??= typeof(Common.Colors).GetFields().Concat(typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(f => f.FieldType == typeof(Color))
            .GroupBy(f => (Color)f.GetValue(null))
            .ToDictionary(g => g.Key, g => g.First().Name);
        return color == Color.Default ? "no colour" : colorNames.GetValueOrDefault(color, color.ToHex());
    }
}
