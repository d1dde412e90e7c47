// Stand-in for Xamarin.Forms: the views, cells, lists and templates the app uses, with their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = new BindableProperty("Text");

        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment XAlign { get { return HorizontalTextAlignment; } set { HorizontalTextAlignment = value; } }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public FileImageSource Image { get; set; }
        public double FontSize { get; set; } = 14;
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }

    public class InputView : View
    {
        public string Text { get; set; }
        public int MaxLength { get; set; } = int.MaxValue;
        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public double FontSize { get; set; } = 14;
    }

    public class Entry : InputView
    {
        public string Placeholder { get; set; }
        public bool IsPassword { get; set; }
    }

    public class Editor : InputView { }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = new BindableProperty("Source");

        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; } = Color.Default;
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
    }

    public class WebView : View
    {
        public WebViewSource Source { get; set; }
    }

    public abstract class WebViewSource { }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
    }

    public class TapGestureRecognizer
    {
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        /// <summary>
        /// Only runs the command; Xamarin.Forms also raises Tapped with the parameter.
        /// </summary>
        public void SendTapped(View sender)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }

    public class MenuItem : Element
    {
        public string Text { get; set; }
        public bool IsDestructive { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        public void Activate()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }

    public abstract class Cell : Element
    {
        protected Cell() { ContextActions = new ElementList<MenuItem>(this); }

        public IList<MenuItem> ContextActions { get; }

        public override IEnumerable<Element> LogicalChildren => ContextActions;
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        private View view;

        public View View { get { return view; } set { view = Adopt(value); } }

        public override IEnumerable<Element> LogicalChildren => view == null ? base.LogicalChildren : base.LogicalChildren.Append(view);
    }

    public class DataTemplate
    {
        public DataTemplate() { }

        public DataTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }

        public Func<object> LoadTemplate { get; set; }

        public object CreateContent() => LoadTemplate();
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }

        public object SelectedItem { get; }
    }

    public class ListView : View
    {
        private object selectedItem;
        private bool isRefreshing;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public object Header { get; set; }
        public object Footer { get; set; }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
        public bool IsPullToRefreshEnabled { get; set; }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Setting true here raises Refreshing, so BeginRefresh does too; in Xamarin.Forms only the
        /// platform's pull gesture raises it, and BeginRefresh just sets the flag.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                if (value)
                    Refreshing?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginRefresh() => IsRefreshing = true;

        public void EndRefresh() => IsRefreshing = false;

        public override IEnumerable<Element> LogicalChildren => new[] { Header, Footer }.OfType<Element>();
    }

    /// <summary>
    /// Never checks the action for null, always reports that it can run, and drops any
    /// CanExecuteChanged handler; Xamarin.Forms' Command throws on a null action, takes a
    /// canExecute test and raises the event from ChangeCanExecute.
    /// </summary>
    public sealed class Command : ICommand
    {
        private readonly Action<object> execute;

        public Command(Action execute) { this.execute = parameter => execute(); }

        public Command(Action<object> execute) { this.execute = execute; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }

    [ContentProperty("Setters")]
    public class Style
    {
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<StyleSheets.StyleSheet> styleSheets = new List<StyleSheets.StyleSheet>();

        public object this[string key] { get { return values[key]; } set { values[key] = value; } }

        public void Add(string key, object value) => values.Add(key, value);

        /// <summary>
        /// Only keeps the sheet; Xamarin.Forms applies its rules to the elements.
        /// </summary>
        public void Add(StyleSheets.StyleSheet styleSheet) => styleSheets.Add(styleSheet);

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public bool TryGetValue(string key, out object value) => values.TryGetValue(key, out value);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class MessagingCenter
    {
        // The Android head's orientation lock listens here; this host has no screen to rotate.
        public static void Send<TSender>(TSender sender, string message) where TSender : class { }
    }

    public static class Device
    {
        public const string Android = "Android";

        /// <summary>
        /// Always Android, whatever machine runs the code.
        /// </summary>
        public static string RuntimePlatform => Android;

        /// <summary>
        /// Passes the address to Host.Report instead of opening it.
        /// </summary>
        public static void OpenUri(Uri uri) => Host.Report("open: " + uri);
    }
}

namespace Xamarin.Forms.StyleSheets
{
    public sealed class StyleSheet
    {
        private StyleSheet(string text) { Text = text; }

        public string Text { get; }

        /// <summary>
        /// Keeps the raw text; Xamarin.Forms parses it into CSS rules.
        /// </summary>
        public static StyleSheet FromAssemblyResource(System.Reflection.Assembly assembly, string resourceId)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceId))
            {
                if (stream == null)
                    throw new System.IO.FileNotFoundException("No style sheet resource " + resourceId);
                return new StyleSheet(new System.IO.StreamReader(stream).ReadToEnd());
            }
        }
    }
}
