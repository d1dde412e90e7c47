/*
 * Shows a paged list of online exams or votes for a school user, with the kind chosen by etype. On
 * first appearance, LoadExamsData may fetch the list as JSON from the server and store it in the
 * local database cache, then always reads it back from that cache into list. LoadExams copies one
 * page of list into elist, the collection bound to the list view, and sets each item's command
 * label, color and click handler. Pulling to refresh appends the next page and stops once a short
 * page shows the data is used up.
 */
namespace pridelia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using pridelia.Exception;
    using pridelia.Helper;
    using pridelia.Models;
    using pridelia.Models.Api;
    using pridelia.Models.OnlineExam;
    using pridelia.Models.UserInterface;
    using pridelia.Models.Users;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineExamsPage : ContentPage
    {

        /// <summary>
        /// Set after the first load attempt so returning from a pushed exam page does not reload or
        /// duplicate elist.
        /// </summary>
        bool pageLoaded = false;
        /// <summary>
        /// Index of the last page appended to elist; it advances only when a refresh returns a full
        /// page.
        /// </summary>
        private int page = 0;

        SchoolUser suser = null;
        String etype = null;

        private List<OnlineExamsBean> list;
        /// <summary>
        /// Grows page by page; items are only appended, never removed.
        /// </summary>
        private ObservableCollection<OnlineExamsBean> elist = new ObservableCollection<OnlineExamsBean>();

        public OnlineExamsPage(SchoolUser suser, String etype)
        {
            InitializeComponent();
            this.suser = suser;
            this.etype = etype;
        }

        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");
            if (!pageLoaded)
            {
                await LoadExamsData();
                // LoadExamsData catches its own exceptions, so this is set even after a failed
                // load and no retry happens on later appearances.
                pageLoaded = true;
            }
        }

        private async Task LoadExamsData()
        {
            try
            {
                this.HeaderLabel.Text = etype == "Exam" ? "ليست آزمونها" : "ليست نظرسنجيها";


                // The session flag for the current kind is passed in; when no server call is
                // needed, the cached data is used as is.
                bool load = ApiHelper.NeedsServerCall(etype == "Exam" ? Session.ExamsLoaded : Session.VotesLoaded, API.ONLINE_EXAMS, etype);

                if (load)
                {
                    var requestUrl = suser.ApiUrl(API.ONLINE_EXAMS, etype, "");
                    
                    using HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);

                    var json = await httpClient.GetStringAsync(requestUrl);

                    // The response is only stored here; both paths then read the list back from
                    // the cache below.
                    DatabaseHelper.UpdateOnlineExamsCache(etype, json);
                }

                list = DatabaseHelper.LoadOnlineExamsCache(etype).Entity;

                // Marks this kind as loaded for the session, which is fed to NeedsServerCall on
                // the next visit.
                if (etype == "Exam")
                {
                    Session.ExamsLoaded = true;
                }
                else
                {
                    Session.VotesLoaded = true;
                }


                if (list.Count == 0)
                {
                    exams.IsVisible = false;
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                }
                else
                {
                    exams.IsPullToRefreshEnabled = true;

                    // Loads page 0; its return value is ignored, so pull-to-refresh stays enabled
                    // even if this first page is short.
                    LoadExams(this.page);
                    exams.ItemsSource = elist;

                }
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                this.activityIndicator.IsRunning = false;
                this.activityIndicator.IsVisible = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button; the page can only be left through
            // BakBtn_Clicked.
            return true;
        }

        async void Exam_Clicked(Object sender)
        {
            // The command parameter is cast here; a parameter of any other type gives a null item.
            var item = sender as OnlineExamsBean;
            await this.Navigation.PushAsync(new OnlineExamPage(suser, item));
        }
        async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        private bool LoadExams(int mpage)
        {
            bool reloadable = false;

            List<OnlineExamsBean> rangeList = ListHelper<OnlineExamsBean>.GetRange(list, mpage, StaticData.EXAM_PAGE_SIZE);

            foreach (OnlineExamsBean item in rangeList)
            {
                item.Type = etype;

                // Statuses matching none of these branches leave Command and CommandColor as they
                // were; both answered states get the same label and color.
                if (item.Status == OnlineExamStatus.ACTIVE.ToString())
                {
                    item.Command = "شروع";
                    item.CommandColor = "#bce467";
                }
                else if (item.Status == OnlineExamStatus.PASSED.ToString())
                {
                    item.Command = "غيرفعال";
                    item.CommandColor = "#f4b7c0";
                }
                else if (item.Status == OnlineExamStatus.BEEN_ANSWERED.ToString())
                {
                    item.Command = "مشاهده";
                    item.CommandColor = "#92c4e5";
                }
                else if(item.Status == OnlineExamStatus.AVAILABLE_ANSWER.ToString())
                {
                    item.Command = "مشاهده";
                    item.CommandColor = "#92c4e5";

                }
               

                item.CommandClick = new Command(Exam_Clicked);
                elist.Add(item);
            }

            //recieved less than needed records, indicating there won't be any more to be downloaded
            if (rangeList.Count > 0)
            {
                // A full page means more may follow; for example, a page size of 10 with 4 items
                // returned gives false. An empty range leaves reloadable false.
                reloadable = rangeList.Count == StaticData.EXAM_PAGE_SIZE;
                rangeList.Clear();
            }

            return reloadable;
        }
        
        /// <summary>
        /// بارگذاری آزمونها در صورت کشیدن به پایین
        /// </summary>
        private void Exams_Refreshing(object sender, EventArgs e)
        {
            // Items from the next page are appended even when it is short; only the page counter
            // depends on the result.
            if (LoadExams(this.page + 1))
            {
                page++;
            }
            else
            {
                this.exams.IsPullToRefreshEnabled = false;
            }

            // Called on every path so the refresh spinner stops whether or not more pages remain.
            exams.EndRefresh();
        }
    }
}
