/*
 * Shows one news item in a web view. On first appearance, LoadNewsData uses cached content from
 * DatabaseHelper, or downloads it from the school's API when the cache is missing, empty or older
 * than the item. A fresh download is written back to the cache. PageHtml then wraps the content in
 * an HTML shell, where it sits in a hidden input for the referenced scripts to render. The
 * hardware back key is ignored, and the page's own back button pops navigation.
 */
using pridelia.Data;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models.Api;
using pridelia.Models.Resaneh;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// Keeps the content from reloading every time the page reappears, for example after
        /// returning from a page pushed on top of it.
        /// </summary>
        private bool pageLoaded = false;
        SchoolUser suser;
        News news;
        public NewsPage(SchoolUser user, News news)
        {
            InitializeComponent();
            suser = user;
            this.news = news;
        }

        protected override async void OnAppearing()
        {

            // Sent on every appearance, ahead of the load guard, so subscribers also receive it
            // when the page reappears.
            Xamarin.Forms.MessagingCenter.Send<NewsPage>(this, "preventLandScape");

            if (!pageLoaded)
            {
                await this.LoadNewsData();
                // Set once the load returns, including when an exception was handled inside
                // LoadNewsData, so a failed load is not retried on reappearance.
                pageLoaded = true;
            }


        }
        private async Task LoadNewsData()
        {

            try
            {
                this.browser.IsVisible = false;
                this.activityIndicator.IsVisible = true;

                NewsRecord nr = DatabaseHelper.LoadNewsCache(news.Id);

                // Refreshes when nothing is cached, the cached content is null, or the cached copy
                // is older than the item. For example, a copy cached at 10:00 for an item written
                // at 11:00 triggers a download.
                if ((nr == null) || (nr.Content == null) || (nr.WriteTime < news.WriteTime))
                {
                    // The argument is true only when there is no cached content to fall back on.
                    // When the check does not pass, the cached content is shown even if it is
                    // stale.
                    if(ErrorHandling.CheckConnectivity(nr == null || nr.Content ==null))
                    {
                        string api = suser.ApiUrl(API.NEWS, news.Id, "");
                        using HttpClient httpClient = new HttpClient();
                        news.Content = await httpClient.GetStringAsync(api);
                        // Storing the download lets the next visit for this item skip the network.
                        DatabaseHelper.UpdateNewsCache(suser, news);
                    }
                    else
                    {
                        news.Content = nr.Content;
                    }
                }
                else
                {
                    news.Content = nr.Content;

                }

                // The web view stays hidden until its source is set, so only the spinner shows
                // while fetching.
                this.browser.Source = new HtmlWebViewSource() { Html = this.PageHtml(news.Content) };
                this.browser.IsVisible = true;

 

            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                // Runs on success and failure alike, so the spinner is always cleared.
                this.activityIndicator.IsRunning = false;
                this.activityIndicator.IsVisible = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can only be left
            // through BakBtn_Clicked.
            return true;
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        /// <summary>
        /// The Angular bindings read Content fields such as Title, File and Img1 to Img4. The C#
        /// side passes data only through the two hidden inputs at the end of the body.
        /// </summary>
        private string PageHtml(string data)
        {
            //page Html
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("<!DOCTYPE html><html>");
            sb.Append("<head><link href='https://resource.example/PrideLia/themes_v1_15/Theme1001/FStyle.css' type='text/css' rel='stylesheet' />");
            sb.Append("<script type='text/javascript' src='https://resource.example/Pridelia/Scripts/V2_0/angular-data.js'></script>");
            sb.Append("<script type='text/javascript' src='https://resource.example/PrideLia/Scripts/V1_0/app_V2.min.js'></script>");
            sb.Append("</head>");
            sb.Append("<body ng-app='mobileApp' ng-controller='AppContentController' class='pageBody'>");
            sb.Append("<div class='bakTable'><div class='bakTable2'><div class='bakTable3'><div class='bakTable4'><div class='bakTable5'><div class='table0'><div class='pbody'><div class='table1'>");
            sb.Append("<div class='defaultMainBody'><article class='centerTD'><div class='centerTDBody'>");
            sb.Append("<div id='mainTable'>");
            sb.Append("<div><div>{{::Content.Title}}</div><hr style='margin:10px'/></div>");
            // The block appears if there is text, an attachment or an image. Each hr inside it
            // appears only when an earlier section in the block has content.
            sb.Append("<div ng-show =\"(Content.Context != '') || (Content.File != '') || Content.hasImage\">");
            sb.Append("<div id='contextData'></div>");
            sb.Append("<div ng-if=\"(Content.File != '')\"><hr ng-show =\"(Content.Context != '')\"/><a target='_blank' ng-href='{{::Content.File}}'>برای دريافت فايل ضميمه تيک کنيد</a></div>");
            sb.Append("<div ng-if='Content.hasImage'>");
            sb.Append("<hr ng-show =\"(Content.Context != '' || Content.File != '')\"/>");
            sb.Append("<img style='display:block;max-width:100%;margin-top:10px;' ng-src='{{::Content.Img1}}' ng-if=\"(Content.Img1 != '')\" />");
            sb.Append("<img style='display:block;max-width:100%;margin-top:10px;' ng-src='{{::Content.Img2}}' ng-if=\"(Content.Img2 != '')\" />");
            sb.Append("<img style='display:block;max-width:100%;margin-top:10px;' ng-src='{{::Content.Img3}}' ng-if=\"(Content.Img3 != '')\" />");
            sb.Append("<img style='display:block;max-width:100%;margin-top:10px;' ng-src='{{::Content.Img4}}' ng-if=\"(Content.Img4 != '')\" />");
            sb.Append("</div>");
            sb.Append("</div></div>");
            sb.Append("</div></article></div>");
            sb.Append("</div></div></div></div></div></div></div></div>");
            // Double quotes become &#34; so that quotes inside the content do not end the
            // double-quoted value attribute early.
            sb.Append($"<input type='hidden' id='settingBox' value=\"{data.Replace("\"", "&#34;") }\" />");
            sb.Append($"<input type='hidden' id='schoolUrl' value='{suser.School.BaseUrl}' />");
            sb.Append("</body>");
            sb.Append("</html>");

            return sb.ToString();
        }
    }
}
