// Stand-in for the Android head (MainActivity and the renderers): it starts the app on the main-thread
// stand-in, shows the page on top as text and passes a user's commands (type, tap, select, refresh,
// action, back) to the views, as the touch screen would.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Droid
{
    public class Screen
    {
        private readonly UiThread ui = new UiThread();

        public Application App { get; private set; }

        public Page Page => App.VisiblePage;

        /// <summary>Starts the app as MainActivity's LoadApplication does.</summary>
        public void Start() => ui.Run(() => App = new pridelia.App());

        /// <summary>Runs one command line on the main thread until the app is idle; returns false for an unknown command.</summary>
        public bool Do(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            Action action = null;
            switch (words[0])
            {
                case "type":
                    string[] typed = rest.Split(' ', 2);
                    action = () => ((InputView)Find(typed[0])).Text = typed.Length > 1 ? typed[1] : "";
                    break;
                case "tap":
                    action = () => Tap(Find(rest));
                    break;
                case "select":
                    action = () => { var list = (ListView)Find(rest.Split(' ')[0]); list.SelectedItem = Items(list)[int.Parse(rest.Split(' ')[1])]; };
                    break;
                case "refresh":
                    action = () => { var list = (ListView)Find(rest); if (list.IsPullToRefreshEnabled) list.BeginRefresh(); };
                    break;
                case "action":
                    string[] parts = rest.Split(' ', 3);
                    action = () => Cell((ListView)Find(parts[0]), int.Parse(parts[1])).ContextActions.First(m => m.Text == parts[2]).Activate();
                    break;
                case "back":
                    action = Back;
                    break;
                case "airplane":
                    action = () => Xamarin.Essentials.Connectivity.AirplaneMode = rest == "on";
                    break;
            }
            if (action == null)
                return false;
            ui.Run(action);
            return true;
        }

        private void Back()
        {
            // This taps a visible bak.png button first; on Android the hardware back key only
            // calls SendBackButtonPressed on the main page and never taps a button.
            var back = Visible(Page).OfType<Button>().FirstOrDefault(b => b.Image?.File == "bak.png");
            if (back != null)
                back.SendClicked();
            else if (!(App.MainPage is NavigationPage navigation && navigation.CurrentPage == Page ? navigation : Page).SendBackButtonPressed())
                App.Quit();
        }

        private static void Tap(Element element)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                if (e is Button button)
                {
                    button.SendClicked();
                    return;
                }
                if (e is View view && view.GestureRecognizers.Count > 0)
                {
                    foreach (var recognizer in view.GestureRecognizers.ToList())
                        recognizer.SendTapped(view);
                    return;
                }
            }
            throw new InvalidOperationException("nothing to tap there");
        }

        /// <summary>The visible element named (x:Name/StyleId) or showing this text or image; "TEXT N" picks the N-th such.</summary>
        public Element Find(string key)
        {
            var matches = Visible(Page).Where(e => Shows(e, key)).ToList();
            int space = key.LastIndexOf(' ');
            if (matches.Count == 0 && space > 0 && int.TryParse(key.Substring(space + 1), out int index))
                matches = Visible(Page).Where(e => Shows(e, key.Substring(0, space))).Skip(index).ToList();
            return matches.FirstOrDefault() ?? throw new KeyNotFoundException("nothing visible is called " + key);
        }

        private static bool Shows(Element e, string key)
            => e.StyleId == key || (e as Label)?.Text == key || (e as Button)?.Text == key || (e as Button)?.Image?.File == key || (e as Entry)?.Placeholder == key || (e as Image)?.Source?.ToString() == key;

        private static List<object> Items(ListView list) => list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        private static Cell Cell(ListView list, int index)
        {
            var cell = (Cell)list.ItemTemplate.CreateContent();
            cell.BindingContext = Items(list)[index];
            return cell;
        }

        /// <summary>Every visible element in screen order, list cells included.</summary>
        public static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            var children = element.LogicalChildren;
            if (element is ListView list)
                children = new[] { list.Header as Element }.Concat(Items(list).Select((item, i) => Cell(list, i))).Append(list.Footer as Element).Where(c => c != null);
            foreach (var child in children)
                foreach (var e in Visible(child))
                    yield return e;
        }

        private static bool InCell(Element e) => e is Cell || (e.Parent != null && InCell(e.Parent));

        /// <summary>The page on top as text, then what the app showed or asked of the device since the last look.</summary>
        public string Show()
        {
            var lines = new List<string> { $"== {Page.GetType().Name} ==" };
            foreach (var e in Visible(Page))
            {
                if (!(e is Cell) && InCell(e))
                    continue;
                switch (e)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        lines.Add(label.Text);
                        break;
                    case Image image when image.GestureRecognizers.Count > 0:
                        lines.Add($"({image.Source})");
                        break;
                    case Entry entry:
                        lines.Add($"[{entry.StyleId}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}] {entry.Placeholder}");
                        break;
                    case Editor editor:
                        lines.Add($"[{editor.StyleId}: {editor.Text}]");
                        break;
                    case Button button:
                        lines.Add($"({button.Text ?? button.Image?.File}){(button.StyleId == null ? "" : " " + button.StyleId)}");
                        break;
                    case ListView list:
                        lines.Add($"<{list.StyleId}: {Items(list).Count} items{(list.IsPullToRefreshEnabled ? ", pull to refresh" : "")}>");
                        break;
                    case ViewCell cell:
                        lines.Add("- " + string.Join(" | ", Visible(cell.View).Select(v => (v as Label)?.Text ?? (v is Button b ? $"({b.Text ?? b.Image?.File})" : null)).Where(t => !string.IsNullOrEmpty(t))));
                        break;
                    case WebView web when web.Source is HtmlWebViewSource html:
                        lines.Add(html.Html);
                        break;
                }
            }
            lines.AddRange(Host.TakeReports().Select(r => "! " + r));
            return string.Join(Environment.NewLine, lines);
        }
    }
}
