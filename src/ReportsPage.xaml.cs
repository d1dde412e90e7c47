/*
 * Shows one type of report for a school user as a list of tappable titles, each opening a detail
 * page. On first appearance the page asks the helper whether a server call is needed. If one is,
 * it fetches the reports, writes the raw response to the local cache and sets the session flag.
 * Either way it builds the list from the cache. Any error goes to the shared handler, and the
 * loading indicator is hidden whether loading succeeds or fails.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;
using pridelia.Models.UserInterface;
using pridelia.Exception;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Helper;
using Xamarin.Essentials;
using pridelia.Models.Users;
using pridelia.Models.Report;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsPage : ContentPage
    {
        /// <summary>
        /// Returning from a detail page raises OnAppearing again, so this flag stops a second load
        /// from appending duplicate labels.
        /// </summary>
        private bool pageLoaded = false;
        private SchoolUser suser;
        private string rtype;

        public ReportsPage(SchoolUser user,string rtype)
        {
            InitializeComponent();
            suser = user;
            this.rtype = rtype;
        }

        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");

            if (!pageLoaded)
            {
                await LoadReportData();
                // The flag is set even after a failed load, because LoadReportData handles its own
                // exceptions, so the page does not retry.
                pageLoaded = true;
            }
        }

        private async Task LoadReportData()
        {
            try
            {
                // The same index selects both the header title and the session flag, so rtype must
                // map to a valid position in both arrays.
                int rindex = StaticData.ReportTypeIndex(rtype);
                HeaderLabel.Text = StaticData.REPORT_TITLES[rindex];

                if (ApiHelper.NeedsServerCall(Session.ReportLoaded[rindex], API.REPORTS, rtype))
                {
                    string url = suser.ApiUrl(API.REPORTS, rtype);
                    using HttpClient client = new HttpClient();
                    // GetStringAsync throws on a non-success status, which skips the cache update
                    // and leaves the session flag false.
                    client.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                    string result = await client.GetStringAsync(url);
                    DatabaseHelper.UpdateReportsCache(rtype, result);
                    Session.ReportLoaded[rindex] = true;
                }

                // The list is always read from the cache, so fresh and cached data follow the same
                // path.
                List<ReportBeans> list = DatabaseHelper.LoadReportsCache(rtype).Entity;

                foreach (ReportBeans report_beans in list)
                {
                    foreach (ReportBean report in report_beans.Reports)
                    {
                        // Each report gets its group's Num as its Year before being handed to the
                        // detail page.
                        report.Year = report_beans.Num;

                        Label label = new Label
                        {
                            FontSize = 20,
                            Margin = 10,
                            TextColor = Color.Navy,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = report.Title
                        };

                        // Each foreach iteration has its own report variable, so every label opens
                        // its own report.
                        label.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            Command = new Command(async () =>
                            {
                                await DisplayReportAsync(report);
                            })
                        });
                        reportsLayout.Children.Add(label);

                        BoxView boxView = new BoxView
                        {
                            Margin = new Thickness(50, 10),
                            Color = Color.Silver,
                            HeightRequest = 2
                        };
                        reportsLayout.Children.Add(boxView);
                    }
                }
                // With no groups, a warning shows instead of an empty list.
                if (list.Count == 0)
                {
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                }
                else
                { 
                    list.Clear(); 
                }

            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                activityIndicator.IsRunning=false;
                activityIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Returning true cancels hardware back navigation, leaving BakBtn_Clicked as the way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }


        private async Task DisplayReportAsync(ReportBean report)
        {
            await Navigation.PushAsync(new ReportPage(suser, report));
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

    }
}
