/*
 * Shows the principals of one category, selected by ctype, as a paged list. On first appearance it
 * may fetch the list from the server into the local database cache, then always reads the full
 * list back from that cache. The first page of the cached list goes into plist, the collection
 * bound to the view. Each pull-to-refresh appends the next page, using the shared page counter,
 * until a short page ends paging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

using pridelia.Models.Principal;
using pridelia.Models.Users;
using pridelia.Models.UserInterface;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Exception;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrincipalPage : ContentPage
    {
        /// <summary>
        /// Set after the first load finishes, so OnAppearing does not reload when the page
        /// reappears; it is set even when loading failed, because the exception is handled inside.
        /// </summary>
        private bool pageLoaded = false;
        private int page = 0;
        private SchoolUser suser;
        private byte ctype;
        private List<PrincipalBean> list = null;
        private ObservableCollection<PrincipalBean> plist = new ObservableCollection<PrincipalBean>();
        public PrincipalPage(SchoolUser suser, byte ctype)
        {
            InitializeComponent();
            this.suser = suser;
            this.ctype = ctype;
        }

        protected async override void OnAppearing()
        {
            MessagingCenter.Send<PrincipalPage>(this, "preventLandScape");
            if (!pageLoaded)
            {
                await LoadPrincipalsData();
                pageLoaded = true;
            }
        }

        private async Task LoadPrincipalsData()
        {
            try
            {
                HeaderLabel.Text = StaticData.PRINCIPAL_TITLES[ctype];
                // The session flag is passed to ApiHelper to decide on a refetch; it is set once
                // the fetch succeeds, so later visits can use the cache.
                if (ApiHelper.NeedsServerCall(Session.PrincipalLoaded[ctype], API.PRINCIPALS, ctype + ""))
                {
                    string surl = suser.ApiUrl(API.PRINCIPALS, ctype + "");
                    using HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                    string serializedPrincipals = await client.GetStringAsync(surl);
                    DatabaseHelper.UpdatePrincipalCache(ctype, serializedPrincipals);
                    Session.PrincipalLoaded[ctype] = true;
                }
                
                // Reads from the cache even right after a fetch, so the same path fills the
                // display either way.
                list = DatabaseHelper.LoadPrincipalCache(ctype).Entity;

                if(list.Count == 0)
                {
                    principals.IsVisible = false;
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                    return;
                }

                principals.IsPullToRefreshEnabled = true;
                LoadPrincipal(page);
                principals.ItemsSource = plist;
            }
            catch(System.Exception e)
            {
                await ErrorHandling.HandleException(this, e);
            }
            finally
            {
                // Runs on success, on the empty-list return and on error, so the spinner always
                // stops.
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the hardware back action, so the back button is the only way
            // to leave.
            return true;
        }

        async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// True only when a full page was added. With a page size of 10, 10 items returns true,
        /// while 7 or 0 returns false.
        /// </summary>
        private bool LoadPrincipal(int mpage)
        {
            bool hasItems = false;
            List<PrincipalBean> toAdd = ListHelper<PrincipalBean>.GetRange(list, mpage, StaticData.PRINCIPAL_PAGE_SIZE);
            foreach (PrincipalBean item in toAdd)
            {
                // Tags each item with this page's category before it is shown.
                item.Ctype = ctype;
                plist.Add(item);
            }

            if (toAdd.Count > 0)
            {
                hasItems = toAdd.Count == StaticData.PRINCIPAL_PAGE_SIZE;
                toAdd.Clear();
            }
            return hasItems;
        }

        /// <summary>
        /// Pull-to-refresh loads the next page instead of reloading. The counter advances only on a
        /// full page, and any shorter result turns pulling off.
        /// </summary>
        void Principals_Refreshing(object sender, EventArgs e)
        {
            if (LoadPrincipal(page + 1))
            {
                page++;
            }
            else
            {
                principals.IsPullToRefreshEnabled = false;
            }
            // Stops the refresh spinner on both branches.
            principals.EndRefresh();
        }
    }
}
