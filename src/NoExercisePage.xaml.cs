/*
 * Shows the school user's no-exercise entries as a list that grows one page at a time. On first
 * appearance it fetches the data from the server when ApiHelper asks for a server call, stores the
 * response in the local cache, and then always reads the list back from that cache. An empty list
 * shows a warning instead. Otherwise the first page fills the bound collection, and each
 * pull-to-refresh adds the next page rather than reloading.
 */
using Plugin.DownloadManager;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Report;
using pridelia.Models.Users;
using pridelia.Models.UserInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoExercisePage : ContentPage
    {
        /// <summary>
        /// Set after the first load attempt, even a failed one, because errors are handled inside
        /// LoadNoExerciseData; later appearances skip loading.
        /// </summary>
        private bool pageLoaded = false;
        /// <summary>
        /// Index of the last page added to elist. It only advances when that page came back full.
        /// </summary>
        private int page = 0;

        ObservableCollection<NoExerciseBean> elist = new ObservableCollection<NoExerciseBean>();
        SchoolUser suser;
        private List<NoExerciseBean> list;
        public NoExercisePage(SchoolUser suser)
        {
            InitializeComponent();
            this.suser = suser;
        }
        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");
            if (!pageLoaded)
            {
                await LoadNoExerciseData();
                pageLoaded = true;
            }
        }
        private async Task LoadNoExerciseData()
        {
            try
            {
                // Session.NoExerciseLoaded is set only after the cache update, so a failed request
                // leaves it unset.
                if (ApiHelper.NeedsServerCall(Session.NoExerciseLoaded, API.NO_EXERCISE, ""))
                {
                    string url = suser.ApiUrl(API.NO_EXERCISE, "", "");
                    using HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                    string serverResponse = await httpClient.GetStringAsync(url);
                    DatabaseHelper.UpdateNoExerciseCache(serverResponse);
                    Session.NoExerciseLoaded = true;
                }
                list = DatabaseHelper.LoadNoExerciseCache().Entity;
                if (list.Count == 0)
                {
                    exercises.IsVisible = false;
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                    return;
                }
                exercises.IsPullToRefreshEnabled = true;

                LoadExercise(page);
                // Bound after the first page is added; later Add calls on the ObservableCollection
                // update the view directly.
                exercises.ItemsSource = elist;
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Hardware back is ignored, so BakBtn_Clicked is the only way out.
            return true;//Suppress the back button
        }
        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only for a full page. For example, with a page size of 10, seven items
        /// return false, and zero items also return false.
        /// </summary>
        private bool LoadExercise(int mpage)
        {
            bool isMoreDataAvailable = false;
            List<NoExerciseBean> data = ListHelper<NoExerciseBean>.GetRange(list, mpage, StaticData.NO_EXERCISE_PAGE_SIZE);
            foreach (NoExerciseBean exercise in data)
            {
                elist.Add(exercise);
            }
            if (data.Count > 0)
            {
                isMoreDataAvailable = data.Count == StaticData.NO_EXERCISE_PAGE_SIZE;
                data.Clear();
            }
            return isMoreDataAvailable;
        }

        /// <summary>
        /// A short last page is still added but turns pull-to-refresh off. If the last page is
        /// exactly full, the next pull adds nothing and then turns it off.
        /// </summary>
        private void Exercises_Refreshing(object sender, EventArgs e)
        {
            if (LoadExercise(page + 1))
            {
                page++;
            }
            else
            {
                exercises.IsPullToRefreshEnabled = false;
            }
            exercises.EndRefresh();
        }


    }
}
