using System;
using System.Collections.Generic;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Users;
using pridelia.Models.UserInterface;
using SharedSpace.CustomControls;
using SharedSpace.DomainObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using pridelia.Models.Api;
using System.Threading.Tasks;
using pridelia.Models.Report;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KarbargsPage : ContentPage
    {
        /// <summary>
        /// Guards against rebuilding the list. OnAppearing runs again when the user returns from a
        /// pushed ReportPage, and without this flag a second list view would be added to
        /// karbargsBox.
        /// </summary>
        bool pageLoaded = false;
        SchoolUser suser;
        /// <summary>
        /// Kept after loading so DisplayKarbargAsync can find the report that belongs to a tapped
        /// child row.
        /// </summary>
        List<KarbargBeans> list;

        public KarbargsPage(SchoolUser user)
        {
            InitializeComponent();

            suser = user;
        }

        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");

            if (!pageLoaded)
            {
                await LoadKarbargData();
                // Set even when loading failed, because LoadKarbargData catches its own
                // exceptions, so a failed load is not retried on a later appearance.
                pageLoaded = true;
            }
        }

        async Task LoadKarbargData()
        {
            try
            {
                // The server is queried only when this check asks for it; otherwise the cached
                // copy from an earlier load is used.
                if (ApiHelper.NeedsServerCall(Session.KarbargsLoaded, API.KARBARGS))
                {
                    var url = suser.ApiUrl(API.KARBARGS);
                    using HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                    // The raw response is written to the cache and then read back below, so both
                    // paths fill the list from the cache.
                    DatabaseHelper.UpdateKarbargsCache(await httpClient.GetStringAsync(url));
                    Session.KarbargsLoaded = true;
                }

                list = DatabaseHelper.LoadKarbargsCache().Entity;

                // On an empty result only the warning is shown; the finally block still hides the
                // activity indicator.
                if (list.Count == 0)
                {
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                    return;
                }

                List<ExpandableListItem> groups = new List<ExpandableListItem>();
                foreach (var p in list)
                {
                    ExpandableListItem group = new ExpandableListItem { Name = p.Month, ChildItems = new List<ExpandableListItem>() };
                    groups.Add(group);

                    foreach (var ch in p.Reports)
                    {
                        // Each report gets its group's month, so the bean passed to ReportPage
                        // carries it.
                        ch.Month = p.Month;
                        // Rows are identified only by report text, which DisplayKarbargAsync later
                        // matches on.
                        ExpandableListItem child = new ExpandableListItem { Name = ch.Text, Description = null };
                        group.ChildItems.Add(child);
                    }
                }

                MultiLevelListView multiView = new MultiLevelListView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    GroupBackColor = StaticData.LISTVIEW_GROUP_BG_COLOR,
                    ChildBackColor = StaticData.LISTVIEW_CHILD_BG_COLOR
                };

                multiView.ChildSelectedCommand = new Command(async (selectedItem) =>
                {
                    var item = (selectedItem as ExpandableListItem);
                    await DisplayKarbargAsync(item.Name);
                });

                multiView.Items = groups;

                // The view is built in code and added at run time, so this line runs once per page
                // because of pageLoaded.
                karbargsBox.Children.Add(multiView);

            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                // Runs on success, on the empty-list return and after an error.
                activityIndicator.IsRunning = false;

                activityIndicator.IsVisible = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so BakBtn_Clicked is the way off
            // this page.
            return true;
        }

        async Task DisplayKarbargAsync(String item)
        {
            // A linear search where the first text match wins. If two months both hold a report
            // titled the same, tapping either row opens the one in the earlier month.
            foreach (KarbargBeans p in list)
            {
                foreach (KarbargBean ch in p.Reports)
                {
                    if (ch.Text == item)
                    {
                        await Navigation.PushAsync(new ReportPage(suser, null,ch));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Pops this page off the navigation stack.
        /// </summary>
        async void BakBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
