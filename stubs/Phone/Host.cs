// The phone's screen and touch: starts the app on the main thread, shows the top page as text each time the
// main thread goes quiet, and turns typed commands into taps, typing, swipes and the back button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Host
    {
        public readonly MainThread Main = new MainThread();
        static Host current;
        /// <summary>Every line the phone printed for a device action ([toast], [open], [call] ...), in order.</summary>
        public readonly List<string> Events = new List<string>();
        readonly StringBuilder output = new StringBuilder();   // lines not yet returned by Do
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal string Loading;
        internal TaskCompletionSource<string> PathRequest;      // a photo pick or capture waits for the next line
        List<Page> shown = new List<Page>();
        List<Target> targets = new List<Target>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        class Target { public Element Element; public string Text; public bool Numbered; public Action Tap; }

        internal class Dialog
        {
            public string Text;
            public List<(string Text, Action Chosen)> Choices = new List<(string, Action)>();
        }

        /// <summary>Sets up the platform, creates the app and starts it; returns the first screen.</summary>
        public string Start()
        {
            if (current != null) current.Main.Retired = true;
            current = this;
            var services = new PhoneServices(Main) { OpenUri = uri => Print("[open] " + uri.OriginalString) };
            Device.PlatformServices = services;
            Device.Info = new PhoneInfo();
            Ticker.SetDefault(new PhoneTicker(Main));
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            HttpWatch.Install();
            Main.Crashed = e => { Print("[crash] " + e.GetType().Name + ": " + e.Message); Console.Error.WriteLine(e); };
            Devices.Install(this);
            Main.Post(() =>
            {
                NorraLix.Helpers.Constraints.BaseUrl = Environment.GetEnvironmentVariable("NORRALIX_API") ?? "http://127.0.0.1:5080";
                var app = new NorraLix.App();
                // A new main page replaces everything on the screen, modal pages too.
                app.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Main.Post(() => { while (app.MainPage.Navigation.ModalStack.Count > 0) app.MainPage.Navigation.PopModalAsync(false); });
                };
                app.SendStart();
            });
            return Settle();
        }

        /// <summary>Runs one command line and returns what the phone printed, ending with the screen once it is quiet.</summary>
        public string Do(string command)
        {
            Main.Post(() => Run(command.Trim()));
            return Settle();
        }

        internal void Print(string line)
        {
            lock (output) { Events.Add(line); output.AppendLine(line); }
        }

        string Settle()
        {
            while (true)
            {
                Main.WaitQuiet();
                bool changed = false;
                Main.Invoke(() => changed = UpdateShown());
                if (!changed) break;
            }
            string screen = null;
            Main.Invoke(() => screen = Render());
            lock (output)
            {
                var text = output + screen;
                output.Clear();
                return text;
            }
        }

        // ---- pages ----

        /// <summary>The pages on screen, outermost first: the top modal page (or the main page) and the current page
        /// of each container in it. A page coming on screen gets Appearing, one leaving gets Disappearing.</summary>
        bool UpdateShown()
        {
            var now = new List<Page>();
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (page != null)
            {
                now.Add(page);
                page = page is FlyoutPage f ? (f.IsPresented ? f.Flyout : f.Detail)     // MasterDetailPage too
                     : (page as IPageContainer<Page>)?.CurrentPage;
            }
            if (now.SequenceEqual(shown)) return false;
            var before = shown;
            shown = now;
            foreach (var p in Enumerable.Reverse(before).Where(p => !now.Contains(p))) p.SendDisappearing();
            foreach (var p in now.Where(p => !before.Contains(p))) p.SendAppearing();
            return true;
        }

        // ---- screen ----

        string Render()
        {
            targets = new List<Target>();
            var sb = new StringBuilder();
            var page = shown.LastOrDefault();
            sb.AppendLine("==== " + shown.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) + " ====");
            if (Loading != null) sb.AppendLine("[loading] " + Loading);
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null)
            {
                sb.AppendLine("+--------").AppendLine("| " + dialog.Text.Replace("\n", "\n| "));
                foreach (var choice in dialog.Choices)
                {
                    targets.Add(new Target { Text = choice.Text, Numbered = true, Tap = () => { Dialogs.Remove(dialog); choice.Chosen?.Invoke(); } });
                    sb.AppendLine($"| [{targets.Count}] {choice.Text}");
                }
                sb.AppendLine("+--------");
            }
            if (PathRequest != null) sb.AppendLine("(the next line is the picture's file path; an empty line cancels)");
            var pageTargets = new List<Target>();
            if (page != null) Walk(page, pageTargets, false);
            if (dialog == null) targets = pageTargets;
            int n = 0;
            foreach (var t in pageTargets)
                sb.AppendLine(t.Numbered && dialog == null ? $"[{++n}] {t.Text}" : (t.Numbered ? "    " : "") + t.Text);
            return sb.ToString();
        }

        /// <summary>Lists the visible elements under e in order. Inside a tappable element (inTap) its texts are already
        /// in its own line, so only further tappable or typeable elements get lines.</summary>
        void Walk(Element e, List<Target> list, bool inTap, Action listTap = null)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            if (e is ListView lv)
            {
                int i = 0;
                foreach (Cell cell in lv.TemplatedItems)
                {
                    int index = i++;
                    Walk(cell is ViewCell vc ? vc.View : (Element)cell, list, inTap, () => lv.NotifyRowTapped(index, cell));
                }
                return;
            }
            if (e is ItemsView items)
            {
                var views = ItemViews(items);
                if (items is CarouselView cv) views = views.Skip(cv.Position).Take(1).ToList();
                foreach (var (item, view) in views)
                    Walk(view, list, inTap, items is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None ? () => sv.SelectedItem = item : (Action)null);
                return;
            }
            if (listTap != null || Tappable(e) || e is InputView || e is Switch || e is CheckBox)
            {
                list.Add(new Target { Element = e, Text = Describe(e), Numbered = true, Tap = listTap });
                inTap = true;
            }
            else if (!inTap && OwnText(e) is string text && text.Trim() != "")
                list.Add(new Target { Element = e, Text = text });
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, list, inTap);
        }

        static IEnumerable<TapGestureRecognizer> Taps(Element e) =>
            (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();

        static bool Tappable(Element e) => e is Button || Taps(e).Any();

        string Describe(Element e)
        {
            string text;
            if (e is InputView input)
                text = input.Placeholder + ": " + ((e as Entry)?.IsPassword == true ? new string('*', input.Text?.Length ?? 0) : input.Text);
            else if (e is Switch s) text = "switch " + (s.IsToggled ? "on" : "off");
            else if (e is CheckBox c) text = "check box " + (c.IsChecked ? "checked" : "unchecked");
            else
            {
                var texts = new List<string>();
                Texts(e, texts, true);
                text = string.Join(" | ", texts);
                if (text == "") text = ImageOf(e) ?? "<" + e.GetType().Name + ">";
            }
            return (e as VisualElement)?.IsEnabled == false ? text + " (disabled)" : text;
        }

        /// <summary>The texts shown inside a tappable element, up to any tappable or typeable element nested in it.</summary>
        void Texts(Element e, List<string> texts, bool top)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            if (!top && (Tappable(e) || e is InputView || e is ItemsView || e is ListView)) return;
            if (OwnText(e) is string t && t.Trim() != "") texts.Add(t.Trim());
            foreach (var child in ((IElementController)e).LogicalChildren) Texts(child, texts, false);
        }

        static string ImageOf(Element e)
        {
            foreach (var el in new[] { e }.Concat(e.Descendants()))
            {
                var source = el.GetType().GetProperty("Source")?.GetValue(el);
                if (source is FileImageSource f) return "<" + f.File + ">";
                if (source is UriImageSource u) return "<" + u.Uri + ">";
                if (source is string s && s != "") return "<" + s + ">";
            }
            return null;
        }

        /// <summary>The text an element itself shows: a label's text or spans, a button's text, a web page's address,
        /// or the string Text property of any other control that shows no child elements. Icon-font glyphs (private
        /// use characters) show as their code, e.g. &lt;U+F015&gt;.</summary>
        static string OwnText(Element e)
        {
            string text;
            switch (e)
            {
                case Label l: text = l.Text ?? (l.FormattedText == null ? null : string.Concat(l.FormattedText.Spans.Select(s => s.Text))); break;
                case Button b: text = b.Text; break;
                case TextCell c: text = c.Text + (string.IsNullOrEmpty(c.Detail) ? "" : " | " + c.Detail); break;
                case WebView w: text = "(web) " + WebPage(w); break;
                case InputView _: return null;
                default:
                    if (e.GetType().Assembly == typeof(View).Assembly || ((IElementController)e).LogicalChildren.Count > 0) return null;
                    text = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(e) as string;
                    break;
            }
            return text == null ? null : Regex.Replace(text, "[\uE000-\uF8FF]", m => $"<U+{(int)m.Value[0]:X4}>");
        }

        static readonly ConditionalWeakTable<WebView, Tuple<string, string>> webPages = new ConditionalWeakTable<WebView, Tuple<string, string>>();

        /// <summary>The address a web view opens and, below it, the page's text (tags dropped), fetched when the view
        /// first shows that address.</summary>
        static string WebPage(WebView view)
        {
            var url = (view.Source as UrlWebViewSource)?.Url;
            if (url == null) return null;
            if (!webPages.TryGetValue(view, out var page) || page.Item1 != url)
            {
                string text;
                try
                {
                    using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                        text = string.Join("\n", WebUtility.HtmlDecode(Regex.Replace(client.GetStringAsync(url).Result, "<[^>]*>", "\n"))
                                                   .Split('\n').Select(l => l.Trim()).Where(l => l != ""));
                }
                catch (AggregateException e) { text = "(the page did not load: " + e.InnerException?.Message + ")"; }
                webPages.AddOrUpdate(view, page = Tuple.Create(url, text));
            }
            return url + "\n" + page.Item2;
        }

        // ---- commands ----

        void Run(string line)
        {
            if (PathRequest != null)
            {
                var request = PathRequest;
                PathRequest = null;
                request.SetResult(line);
                return;
            }
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words.FirstOrDefault())
            {
                case "tap":
                    var tapped = Find(rest);
                    if (tapped != null) Tap(tapped);
                    break;
                case "type":
                    var inputs = targets.Where(t => t.Element is InputView).ToList();
                    var byPlaceholder = inputs.Where(t => ((InputView)t.Element).Placeholder is string p && p != ""
                        && rest.StartsWith(p + " ", StringComparison.OrdinalIgnoreCase)).OrderByDescending(t => ((InputView)t.Element).Placeholder.Length).FirstOrDefault();
                    var target = byPlaceholder ?? Find(rest.Split(' ')[0], inputs);
                    var value = byPlaceholder != null ? rest.Substring(((InputView)byPlaceholder.Element).Placeholder.Length + 1)
                              : rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : "";
                    if (target?.Element is InputView input) input.Text = value;
                    else Print("(nothing to type into: " + rest + ")");
                    break;
                case "swipe":    // with no N|TEXT, the page itself is swiped
                    int cut = rest.LastIndexOf(' ');
                    var way = rest.Substring(cut + 1).ToLowerInvariant();
                    if (new[] { "left", "right", "up", "down" }.Contains(way))
                    {
                        var swiped = cut < 0 ? (Element)(shown.LastOrDefault() as ContentPage)?.Content ?? shown.LastOrDefault() : Find(rest.Substring(0, cut))?.Element;
                        if (swiped != null) Swipe(swiped, (SwipeDirection)Enum.Parse(typeof(SwipeDirection), way, true));
                    }
                    else Print("(swipe [N|TEXT] left|right|up|down)");
                    break;
                case "back":
                    Back();
                    break;
                case "push":     // an opened notification; its key=value pairs are the notification's additional data
                    OneSignal.Open(new OSNotificationOpenedResult
                    {
                        action = new OSNotificationAction(),
                        notification = new OSNotification { payload = new OSNotificationPayload { additionalData = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                            .Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => (object)(pair.Length > 1 ? pair[1] : "")) } }
                    });
                    break;
                case "network":
                    if (rest == "on" || rest == "off") Connectivity.SetNetworkAccess(rest == "on" ? NetworkAccess.Internet : NetworkAccess.None);
                    else Print("(network on|off)");
                    break;
                case "show":
                case "quit":     // the program stops reading; the screen is left as it is
                    break;
                default:
                    Print("(commands: tap N|TEXT, type N|PLACEHOLDER VALUE, swipe [N|TEXT] left|right|up|down, back, push KEY=VALUE ..., network on|off, show, quit)");
                    break;
            }
        }

        Target Find(string what, List<Target> among = null)
        {
            among = among ?? targets;
            var numbered = targets.Where(t => t.Numbered).ToList();
            var found = int.TryParse(what, out int n)
                ? (n >= 1 && n <= numbered.Count && among.Contains(numbered[n - 1]) ? numbered[n - 1] : null)
                : among.Where(t => t.Text != null && t.Text.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(t => Rank(t, what)).FirstOrDefault();
            if (found == null) Print("(not on the screen: " + what + ")");
            return found;
        }

        /// <summary>How well a target fits the text asked for, best first: tappable items before labels, and within each a
        /// text (or a " | " part of it) that is the text itself, then one that starts with it, then one that contains it.</summary>
        static int Rank(Target target, string what)
        {
            var parts = target.Text.Split(" | ");
            var fit = parts.Any(p => p.Equals(what, StringComparison.OrdinalIgnoreCase)) ? 0 : parts.Any(p => p.StartsWith(what, StringComparison.OrdinalIgnoreCase)) ? 1 : 2;
            return (target.Numbered ? 0 : 3) + fit;
        }

        /// <summary>A touch goes to the touched element, or up to the first parent that takes it.</summary>
        void Tap(Target target)
        {
            if (target.Tap != null)
            {
                target.Tap();
                foreach (var tap in Taps(target.Element).ToList()) tap.SendTapped((View)target.Element);
                return;
            }
            for (var e = target.Element; e != null; e = e.Parent)
            {
                if (e is VisualElement v && !v.IsEnabled) return;
                if (e is Button b) { b.SendClicked(); return; }
                if (e is Switch s) { s.IsToggled = !s.IsToggled; return; }
                if (e is CheckBox c) { c.IsChecked = !c.IsChecked; return; }
                if (Taps(e).Any()) { foreach (var tap in Taps(e).ToList()) tap.SendTapped((View)e); return; }
            }
        }

        void Swipe(Element target, SwipeDirection direction)
        {
            for (var e = target; e != null; e = e.Parent)
            {
                var swipes = (e as View)?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(g => (g.Direction & direction) != 0).ToList();
                if (swipes?.Count > 0) { foreach (var swipe in swipes) swipe.SendSwiped((View)e, direction); return; }
                int step = direction == SwipeDirection.Left ? 1 : direction == SwipeDirection.Right ? -1 : 0;
                if (step == 0) continue;
                if (e is CarouselView cv)
                {
                    var list = ItemViews(cv);
                    int position = cv.Position + step;
                    if (position < 0 || position >= list.Count) return;
                    cv.Position = position;
                    cv.CurrentItem = list[position].Item;
                    return;
                }
                if (e is CarouselPage cp)
                {
                    int index = cp.Children.IndexOf(cp.CurrentPage) + step;
                    if (index >= 0 && index < cp.Children.Count) cp.CurrentPage = cp.Children[index];
                    return;
                }
            }
        }

        /// <summary>The back button: a modal page gets it first and is closed unless it takes it; otherwise the main page
        /// gets it (a navigation page goes back one page).</summary>
        void Back()
        {
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync(); }
            else main.SendBackButtonPressed();
        }

        /// <summary>The item views of a CollectionView or CarouselView: ItemTemplate content per item, made once per item
        /// and kept as the view's logical children, as a phone's renderer does.</summary>
        List<(object Item, View View)> ItemViews(ItemsView items)
        {
            var made = itemViews.GetOrCreateValue(items);
            var list = new List<(object, View)>();
            foreach (var item in items.ItemsSource ?? new object[0])
            {
                if (!made.TryGetValue(item, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                    made[item] = view;
                }
                list.Add((item, view));
            }
            return list;
        }
    }
}
