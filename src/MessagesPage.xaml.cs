/*
 * Shows the school user's messages, fetching from the server only when ApiHelper says a call is
 * needed, storing the result in the local cache and then filling an observable list from that
 * cache one page at a time. OnAppearing runs the load once per page instance. Pull-to-refresh adds
 * the next cached page to the same list and switches itself off when no page comes back. Deleting
 * goes to the server, then the cache, then the visible list.
 */
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Message;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ContentPage
    {
        /// <summary>
        /// Set only after the first load, so coming back from a pushed MessagePage does not rebuild
        /// the list.
        /// </summary>
        bool pageLoaded;
        /// <summary>
        /// Zero-based cache page index; it advances only when a refresh returns data.
        /// </summary>
        int page;
        SchoolUser suser;
        ObservableCollection<MessageBean> mlist;
        public MessagesPage(SchoolUser suser)
        {
            InitializeComponent();
            this.suser = suser;
        }
        protected override async  void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");
            if (!pageLoaded)
            {
                await LoadMessageData();
                pageLoaded = true;
            }

        }
        async Task LoadMessageData()
        {
            try
            {
                
                  if (ApiHelper.NeedsServerCall(Session.MessagesLoaded, API.MESSAGES))
                  {
                      string callUrl = suser.ApiUrl(API.MESSAGES, "0");
                      using HttpClient client = new HttpClient();
                      client.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                      string json = await client.GetStringAsync(callUrl);
                      List<MessageBean> rlist = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiData<List<MessageBean>>>(json).Entity;
                      DatabaseHelper.UpdateMessageCache(rlist);
                      // Set only after the cache update, so a failed request or parse leaves the
                      // flag unset and the next load tries the server again.
                      Session.MessagesLoaded = true;
                  }
                
                // A new collection on each load; messagesView receives it only if it is not empty.
                mlist = new ObservableCollection<MessageBean>();
                messagesView.IsPullToRefreshEnabled = true;


                LoadMessages(page);
                  // An empty first page shows the warning instead of the list, and ItemsSource
                  // stays unset.
                  if (mlist.Count == 0 && page == 0)
                  {
                    messagesView.IsVisible = false;
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                    return;
                  }
                  messagesView.ItemsSource = mlist;
                
            }
            catch (System.Exception ex) { await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL); }
            finally { activityIndicator.IsRunning = false; activityIndicator.IsVisible = false; }
        }
        /// <summary>
        /// Fills mlist from the given cache page; MessagesView_Refreshing uses the returned bool to
        /// decide whether page advances.
        /// </summary>
        bool LoadMessages(int mpage)
        {
           return DatabaseHelper.LoadMessageCache(mpage, mlist);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true blocks the hardware back button, so the page is left only through
            // BakBtn_Clicked.
            return true;
        }

        async void Delete_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                ErrorHandling.CheckConnectivity(true);
                  var menuItem = sender as MenuItem;
                  MessageBean message = menuItem.CommandParameter as MessageBean;
                  // The server delete runs first; if it throws, the cache and list stay unchanged
                  // and the page is not popped.
                  string callUrl = suser.ApiUrl(API.DELETE_MESSAGES, message.Id.ToString());
                  using HttpClient client = new HttpClient();
                  await client.GetStringAsync(callUrl);
                  DatabaseHelper.DeleteFromMessageCache(message.Id);
                  mlist.Remove(message);
                
            }
            catch (System.Exception ex) { await ErrorHandling.HandleException(this, ex, PagePopMode.NONE); }
        }

        private  async void MessagesView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                MessageBean mb=e.SelectedItem as MessageBean;
                DatabaseHelper.MessageVisited(mb.Id);
                await Navigation.PushAsync(new MessagePage(mb));
                // Clearing the selection lets the same message be tapped again, since ItemSelected
                // fires only when the selection changes.
                messagesView.SelectedItem = null;

            }
        }

        /// <summary>
        /// Loads the next page rather than reloading: with page 0 shown, a pull loads page 1 and
        /// sets page to 1, and a pull that finds nothing disables further pulls.
        /// </summary>
        private void MessagesView_Refreshing(object sender, EventArgs e)
        {
            if (LoadMessages(page + 1))
            {
                page++;
            }
            else
            {
                messagesView.IsPullToRefreshEnabled = false;
            }
            // Runs on both branches so the refresh spinner always stops.
            messagesView.EndRefresh();
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
