/*
 * Shows a school user's HTML report in a web view: a report, or a karbarg's daily report when one
 * is given. On first appearance it sets the header, then uses the locally cached HTML if its
 * modification time matches the item's write time. Otherwise it downloads the HTML with the user's
 * token and refreshes the cache. Errors go to ErrorHandling, and the loading indicator is hidden
 * afterwards either way. While shown, the page asks through MessagingCenter for both orientations,
 * and asks to prevent landscape when it leaves.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using pridelia.Data;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Report;
using pridelia.Models.Users;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        /// <summary>
        /// Set after the first load so that coming back to this page does not fetch again;
        /// LoadReportData catches its own exceptions, so this becomes true even after a failed
        /// load.
        /// </summary>
        bool pageLoaded = false;

        SchoolUser user;
        ReportBean report;
        KarbargBean karbarg;

        /// <summary>
        /// A null karbarg selects report mode; a non-null karbarg supplies the header, cache, URL
        /// and write time instead.
        /// </summary>
        public ReportPage(SchoolUser user, ReportBean report, KarbargBean karbarg = null)
        {
            InitializeComponent();

            this.user = user;
            this.report = report;
            this.karbarg = karbarg;
        }

        protected async override void OnAppearing()
        {
            MessagingCenter.Send<ReportPage>(this, "allowLandScapePortrait");

            if (!pageLoaded)
            {
                await LoadReportData();
                pageLoaded = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Send<ReportPage>(this, "preventLandScape");
        }

        private async Task LoadReportData()
        {
            try
            {
                if (karbarg == null)
                {
                    if (report.Type == StaticData.MTREPORTS_TYPE)
                    {
                        HeaderLabel.Text = "گزارش جامع ماهانه";
                    }
                    else if (report.Type == StaticData.PTREPORTS_TYPE)
                    {
                        HeaderLabel.Text = "گزارش جامع دوره ای";
                    }
                    else
                    {
                        HeaderLabel.Text = report.Title;
                    }
                }
                else
                {
                    HeaderLabel.Text = $"گزارش روزانه {karbarg.Text}";
                }

                browser.IsVisible = false;
                activityIndicator.IsVisible = true;

                Setting setting = karbarg == null ? DatabaseHelper.LoadReportCache(report) : DatabaseHelper.LoadKarbargCache(karbarg);
                string source = "";

                // The cache is stale when missing or when its stored time differs from the current
                // WriteTime; equal times skip the network entirely.
                if (setting == null || setting.ModificationTime != (karbarg == null ? report.WriteTime : karbarg.WriteTime))
                {
                    // When there is no connection, the stale cached HTML is shown instead of a
                    // fresh copy.
                    if (ErrorHandling.CheckConnectivity(setting == null))
                    {
                        string url = karbarg == null ? report.ReportUrl(user) : karbarg.ReportUrl(user);

                        using HttpClient httpClient = new HttpClient();

                        // The user's token is sent as a request header on the download.
                        httpClient.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, user.User.Token);

                        source = await httpClient.GetStringAsync(url);

                        if (karbarg == null)
                        {
                            // Storing the fresh HTML lets the next visit with an unchanged write
                            // time skip the download.
                            DatabaseHelper.UpdateReportCache(report, source);
                        }
                        else
                        {
                            DatabaseHelper.UpdateKarbargCache(karbarg, source);
                        }
                    }
                    else
                    {
                        source = setting.Value;
                    }
                }
                else
                {
                    source = setting.Value;
                }

                browser.Source = new HtmlWebViewSource { Html = source };
                browser.IsVisible = true;
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, Models.UserInterface.PagePopMode.NORMAL);
            }
            finally
            {
                // Runs on success and failure alike, so the spinner never stays up.
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page closes only through
        /// BakBtn_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
