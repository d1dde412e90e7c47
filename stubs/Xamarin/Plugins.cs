// Stand-ins for the plugins the app uses: IconEntry (an Entry with an icon), HtmlLabel (a Label showing
// HTML text), Plugin.DownloadManager (downloads the file over HTTP into the app's Download folder) and
// SharedSpace's MultiLevelListView (an expandable list: one group open at a time, a tapped child runs a command).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace IconEntry.FormsPlugin.Abstractions
{
    public class IconEntry : Entry
    {
        public string Icon { get; set; }
    }
}

namespace LabelHtml.Forms.Plugin.Abstractions
{
    /// <summary>
    /// Empty here, so HTML in Text shows as raw markup, unlike the plugin, which renders it.
    /// </summary>
    public class HtmlLabel : Label { }
}

namespace Plugin.DownloadManager.Abstractions
{
    public interface IDownloadFile
    {
        string Url { get; }
    }

    public interface IDownloadManager
    {
        IDownloadFile CreateDownloadFile(string url);
        void Start(IDownloadFile file, bool mobileNetworkAllowed);
    }
}

namespace Plugin.DownloadManager
{
    using Plugin.DownloadManager.Abstractions;

    public static class CrossDownloadManager
    {
        public static IDownloadManager Current { get; } = new DownloadManager();

        private class DownloadFile : IDownloadFile
        {
            public string Url { get; set; }
        }

        private class DownloadManager : IDownloadManager
        {
            public IDownloadFile CreateDownloadFile(string url) => new DownloadFile { Url = url };

            /// <summary>
            /// Ignores mobileNetworkAllowed, which in the plugin keeps a download off mobile data
            /// when false; here HttpClient fetches at once and the outcome is only reported.
            /// </summary>
            public async void Start(IDownloadFile file, bool mobileNetworkAllowed)
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Download");
                string target = Path.Combine(folder, Path.GetFileName(new Uri(file.Url).LocalPath));
                try
                {
                    using HttpClient client = new HttpClient();
                    byte[] data = await client.GetByteArrayAsync(file.Url);
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(target, data);
                    Host.Report("download: " + target);
                }
                catch (Exception ex)
                {
                    Host.Report($"download failed: {file.Url} {ex.Message}");
                }
            }
        }
    }
}

namespace SharedSpace.DomainObjects
{
    public class ExpandableListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<ExpandableListItem> ChildItems { get; set; }
    }
}

namespace SharedSpace.CustomControls
{
    using SharedSpace.DomainObjects;

    public class MultiLevelListView : StackLayout
    {
        private List<ExpandableListItem> items;
        private ExpandableListItem openGroup;

        public string GroupBackColor { get; set; }
        public string ChildBackColor { get; set; }
        public ICommand ChildSelectedCommand { get; set; }

        public List<ExpandableListItem> Items { get { return items; } set { items = value; Build(); } }

        private void Build()
        {
            Children.Clear();
            foreach (var group in items)
            {
                Children.Add(Row(group, GroupBackColor, () => { openGroup = openGroup == group ? null : group; Build(); }));
                if (group == openGroup)
                    foreach (var child in group.ChildItems)
                        Children.Add(Row(child, ChildBackColor, () => ChildSelectedCommand?.Execute(child)));
            }
        }

        private static Label Row(ExpandableListItem item, string color, Action tapped)
        {
            var label = new Label { Text = item.Name, BackgroundColor = Color.FromHex(color) };
            label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(tapped) });
            return label;
        }
    }
}
