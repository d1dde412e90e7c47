/*
 * Builds the main dashboard for a signed-in school user. On first appearance it posts the user's
 * authentication request, caches the returned front page JSON, then fills the page from that
 * cache. The page sections are daily items, news feeds, photo albums, contacts and menus. Loader
 * flags kept in the shared Session decide which icons the menus get. The two icon menus work like
 * tabs: tapping an icon shows its section and hides its siblings. An empty server reply signs the
 * user out, but any network or HTTP failure is swallowed and the last cached front page is shown
 * instead.
 */
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using pridelia.Data;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Frontpage;
using pridelia.Models.Pictures;
using pridelia.Models.Users;
using pridelia.Models.UserInterface;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Guards against reloading when this page instance appears again; Session.MainPageLoaded
        /// additionally stops a fresh MainPage from reloading within the same session.
        /// </summary>
        private bool pageLoaded = false;
        /// <summary>
        /// Index of the last album page appended to albumList, starting at page 0.
        /// </summary>
        private int albumPage = 0;
        private SchoolUser suser;
        /// <summary>
        /// Stays null until LoadRemoteData reaches the album step, and is bound to albumsView
        /// there.
        /// </summary>
        private ObservableCollection<AlbumBean> albumList;

        /// <summary>
        /// Publishes the school id and user code to the static Session so other helpers can read
        /// them without a reference to this page.
        /// </summary>
        public MainPage(SchoolUser suser)
        {
            InitializeComponent();
            this.suser = suser;
            Session.SchoolId = suser.School.Sid;
            Session.UserCode = suser.User.Code;
        }

        protected override async void OnAppearing()
        {
            MessagingCenter.Send<MainPage>(this, "preventLandScape"); // حالت چرخش قفل شود
            
            // The remote load is awaited before the notification labels are refreshed, so the
            // labels reflect the data just cached; the labels themselves are refreshed on every
            // appearance.
            if (!pageLoaded)
            {
                if(!Session.MainPageLoaded)
                {
                    await LoadRemoteData();
                    // Set after the await even when loading failed inside LoadRemoteData, because
                    // that method catches its own exceptions.
                    Session.MainPageLoaded = true;
                }
                pageLoaded = true;
            }

            ApiLoaded apiLoaded = DatabaseHelper.GetApiLoaded();
            NotificationHelper.UpdateMainMenuNotificationLabels(menu, apiLoaded);            
            NotificationHelper.UpdateButtomMenuNotificationLabels(ftodayFrame, fnewsFrame, falbumFrame, apiLoaded);
        }

        protected override void OnDisappearing()
        {
            // Makes the user info panel start hidden again the next time the page is shown.
            userInfoLayout.IsVisible = false;
        }

        private async Task LoadRemoteData()
        {
            // Stays UNKNOWN if anything in the try block throws, so a failed request is treated
            // like a successful one and falls through to the cached data below.
            AutheticationType authenticated = AutheticationType.UNKNOWN;

            try
            {
                using HttpClient client = new HttpClient();

                String[] url = StaticData.AuthenticationUrl(suser).Split('?');

                activityIndicator.IsRunning = true;
                activityIndicator.IsVisible = true;

                String response = "";
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Caught by the empty catch below, so going offline skips the request and the
                    // page is built from the existing cache.
                    throw new PelnerelCommonException(StaticData.INTERNET_CONNECTION_ERROR);
                }

                using HttpResponseMessage answer = await client.PostAsync(url[0], new StringContent(url[1], System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
                // EnsureSuccessStatusCode throws on a non-2xx status, which also ends in the catch
                // with authenticated still UNKNOWN.
                response = await answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                // A blank body is read as rejected credentials rather than an error.
                if (String.IsNullOrWhiteSpace(response))
                {
                    authenticated = AutheticationType.NOT_AUTHENTICATED;

                    // Clearing and persisting the code makes the stored login invalid, and the
                    // app's root page is then swapped to the login screen.
                    suser.User.Code = "";
                    DatabaseHelper.UpdateUserAuth(suser);

                    (Xamarin.Forms.Application.Current as App).MainPage = new LoginPage(suser);
                }
                else
                {
                    authenticated = AutheticationType.AUTHENTICATED;

                    // Only a non-empty response replaces the cache, so a failed request keeps the
                    // previous front page.
                    DatabaseHelper.UpdateFrontpageCache(response);
                }
            } // try
            catch(System.Exception)
            {
            }
            finally
            {
                // Runs whether the request succeeded, was rejected or threw, so the spinner never
                // stays on.
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
            }

            // Both AUTHENTICATED and UNKNOWN reach here; only an explicit rejection skips building
            // the page.
            if (authenticated != AutheticationType.NOT_AUTHENTICATED)
            {
                Database.InitializeDatabase();

                FrontPage frontpage = DatabaseHelper.LoadFrontpageCache();
                if (frontpage == null)
                {
                    // With no cached front page nothing is rendered and no menus are built.
                    return;
                }

                // موارد تغذیه شده از فایل آخرین بروزرسانی اپ

                Session.ChangesSinceLastRun = frontpage.Uinfo.Changes + frontpage.Uinfo.DailyChanges;                

                if (frontpage != null)
                {
                    // بارگیری آیات قرآن
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.AYEHROOZ))
                    {
                        // Each loader that finds its item sets a Session flag, and LoadRecentMenu
                        // later reads these flags to decide which icons to add.
                        RecentItemsHelper.LoadAyeh(frontpage, ayehLayout, sooreh, arabi, farsi, tafsir);
                        Session.AyehLoaded = true;
                    }

                    // بارگیری حدیث
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.HADIS))
                    {
                        RecentItemsHelper.LoadHadis(frontpage, hadisLayout, hadis, hadisRavi, hadisSource);
                        Session.HadithLoaded = true;
                    }

                    // بارگیری واژه روز
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.VERBOSE))
                    {
                        RecentItemsHelper.LoadVerbose(frontpage, verboseLayout, verbose, verboseMeaning);
                        Session.VerboseLoaded = true;
                    }

                    // بارگیری سخن روز
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.SOKHANEROOZ))
                    {
                        RecentItemsHelper.LoadQuotation(frontpage, quotationLayout, quotation, quotationRavi);
                        Session.QuotationLoaded = true;
                    }

                    // بارگیری نقل قول موفقیت
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.SUCCESSQUOTE))
                    {
                        RecentItemsHelper.LoadSuccessQuote(frontpage, successQuoteLayout, successQuote, successQuoteRavi);
                        Session.SuccessQuoteLoaded = true;
                    }

                    // بارگیری طنز روز
                    if (frontpage.Pinfo.Pagedata.HasItem(StaticData.JOKE))
                    {
                        RecentItemsHelper.LoadJoke(frontpage, jokeLayout, joke);
                        Session.JokeLoaded = true;
                    }
                }
                
                // بررسی نسخه جاری اپ با نسخه فرانت بیج
                await ErrorHandling.CheckVersion(this, frontpage.Ainfo, true, true);

                // Counters come from the front page user info; if the user record there differs
                // from the local one, the local copy is updated and saved.
                Session.SetCounters(frontpage.Uinfo);

                if (!suser.User.Equals(Session.Counters.User))
                {
                    suser.User.Update(Session.Counters.User);
                    DatabaseHelper.UpdateUserAuth(suser);
                }

                if (frontpage != null)
                {
                    // نمایش هدر
                    RecentItemsHelper.LoadHeader(suser, HeaderLabel, unameLabel, uclassLabel);

                    // نمایش آیتم های هوشمند امروز
                    RecentItemsHelper.LoadToday(suser, frontpage, todayItemsLayout);

                    // نمایش اخبار داخلی مدرسه
                    NewsHelper.LoadInternalNews(this, suser, frontpage, schoolNews);

                    // نمایش اخبار خارجی
                    NewsHelper.LoadExternalNews(frontpage, quranNews, ExternalNewsType.QURAN_NEWS);
                    // The same loader serves all five external feeds, with the enum choosing which
                    // list of the front page goes into which view.
                    NewsHelper.LoadExternalNews(frontpage, sportNews, ExternalNewsType.SPORT_NEWS);
                    NewsHelper.LoadExternalNews(frontpage, kidNews, ExternalNewsType.KID_NEWS);
                    NewsHelper.LoadExternalNews(frontpage, itNews, ExternalNewsType.IT_NEWS);
                    NewsHelper.LoadExternalNews(frontpage, eduNews, ExternalNewsType.EDU_NEWS);

                    // نمایش فهرست آلبوم های عکس
                    await AlbumHelper.UpdateAlbumsCache(suser, frontpage);
                    // A new collection is created and filled from page 0 before it is bound, so
                    // the list view receives the first page at once.
                    albumList = new ObservableCollection<AlbumBean>();
                    // Pull-to-refresh is reused to fetch the next album page rather than to
                    // reload.
                    albumsView.IsPullToRefreshEnabled = true;
                    LoadAlbums(albumPage);
                    albumsView.ItemsSource = albumList;

                    // نمایش اطلاعات تماس
                    ContactHelper.ShowContacts(this, suser, frontpage, contacts);

                    // منوی اصلی
                    MenuHelper.UpdateMainMenu(this, suser, frontpage, menu);

                    // نمایش منوی موارد امروز
                    LoadRecentMenu(suser);

                    // نمایش منوی اخبار
                    LoadNewsMenu(suser, frontpage);

                    // نمایش منیوی فوتر
                    SetFooterMenuLayoutVisible(menuLayout, fmenu);

                }

            }
        }

        /// <summary>
        /// Asks the album cache for page apage into albumList; the boolean result tells the caller
        /// whether that page could be loaded.
        /// </summary>
        private bool LoadAlbums(int apage)
        {
            return DatabaseHelper.LoadAlbumsCache(apage, albumList);
        }

        private void AlbumsView_Refreshing(object sender, EventArgs e)
        {
            // Tries the page after the current one and advances albumPage only on success.
            // Example: at page 0, loading page 1 moves to 1. If page 2 then fails, pull-to-refresh
            // is turned off so no further pages are requested.
            if(LoadAlbums(albumPage+1))
            {
                albumPage++;
            } else
            {
                albumsView.IsPullToRefreshEnabled = false;
            }
            // Called in both branches so the refresh indicator always stops.
            albumsView.EndRefresh();
        }

        /// <summary>
        /// Builds a styled icon whose tap shows sourceVisualElement through the tab handler for
        /// menuType. For the recent menu, the ref pair is filled only while still null, so the
        /// first icon created becomes the default selection. The lambda captures menuImage so the
        /// tapped icon is the one highlighted.
        /// </summary>
        private Image MenuImage(VisualElement sourceVisualElement, string source, MenuType menuType, ref VisualElement targetVisualElement, ref Image targetIcon)
        {
            // The style is looked up by key in the application resources; if the key is not a
            // Style, the as cast yields null and the image is unstyled.
            Style menuImageStyle = Application.Current.Resources["ItemMenuImage"] as Style;

            Image menuImage = new Image
            {
                Source = source,
                Style = menuImageStyle
            };

            if (menuType == MenuType.RECENT_MENU)
            {
                menuImage.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { SetVisibleRecentMenu(sourceVisualElement, menuImage); }) });

                if (targetVisualElement == null)
                {
                    targetVisualElement = sourceVisualElement;
                    targetIcon = menuImage;
                }

            } 
            else if (menuType == MenuType.NEWS_MENU)
            {
                // News icons never set the default targets; LoadNewsMenu selects its first icon
                // itself.
                menuImage.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { SetVisibleNewsMenu(sourceVisualElement, menuImage); }) });
            }

            return menuImage;
        }

        private void LoadRecentMenu(SchoolUser suser)
        {
            // The menu is built only once, so later calls cannot add duplicate icons.
            if (recentmenu.Children.Count == 0)
            {
                VisualElement defaultVisualElement = null;
                Image defaultIcon = null;
                // The today icon is added first and so becomes the default section through the ref
                // arguments.
                recentmenu.Children.Add(MenuImage(todayLayout, "recent_menu.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));

                if (Session.AyehLoaded)
                {
                    recentmenu.Children.Add(MenuImage(ayehLayout, "quranicon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if (Session.HadithLoaded)
                {
                    recentmenu.Children.Add(MenuImage(hadisLayout, "hadithicon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if (Session.QuotationLoaded)
                {
                    recentmenu.Children.Add(MenuImage(quotationLayout, "quoteicon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if (Session.SuccessQuoteLoaded)
                {
                    recentmenu.Children.Add(MenuImage(successQuoteLayout, "targeticon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if (Session.VerboseLoaded)
                {
                    recentmenu.Children.Add(MenuImage(verboseLayout, "verboseicon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if (Session.JokeLoaded)
                {
                    recentmenu.Children.Add(MenuImage(jokeLayout, "jokeicon.png", MenuType.RECENT_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                // With only the today icon there is nothing to switch between, so the menu bar is
                // hidden.
                recentmenu.IsVisible = (recentmenu.Children.Count > 1);

                if (defaultIcon != null)
                {
                    // Shows the default section and highlights its icon when the menu is first
                    // built.
                    SetVisibleRecentMenu(defaultVisualElement, defaultIcon);
                }
            }
        }

        private void LoadNewsMenu(SchoolUser suser, FrontPage frontPage)
        {
            // Built only once, like the recent menu, so repeat calls add no icons.
            if (newsmenu.Children.Count == 0)
            {
                VisualElement firstOprtion = schoolNews;
                VisualElement defaultVisualElement = null;
                Image defaultIcon = null;

                // School news is always present and always the initially selected tab; external
                // feeds get an icon only when their list is non-null and non-empty.
                Image firsIcon = MenuImage(schoolNews, "schoolicon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon);
                newsmenu.Children.Add(firsIcon);

                if ((frontPage.Pinfo.Extarnaldata.Qurannews != null) && (frontPage.Pinfo.Extarnaldata.Qurannews.Count > 0))
                {
                    newsmenu.Children.Add(MenuImage(quranNews, "quranicon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if ((frontPage.Pinfo.Extarnaldata.Edunews != null) && (frontPage.Pinfo.Extarnaldata.Edunews.Count > 0))
                {
                    newsmenu.Children.Add(MenuImage(eduNews, "eduicon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if ((frontPage.Pinfo.Extarnaldata.Tebyankidnews != null) && (frontPage.Pinfo.Extarnaldata.Tebyankidnews.Count > 0))
                {
                    newsmenu.Children.Add(MenuImage(kidNews, "kidicon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if ((frontPage.Pinfo.Extarnaldata.Sportnews != null) && (frontPage.Pinfo.Extarnaldata.Sportnews.Count > 0))
                {
                    newsmenu.Children.Add(MenuImage(sportNews, "sporticon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                if ((frontPage.Pinfo.Extarnaldata.Itnews != null) && (frontPage.Pinfo.Extarnaldata.Itnews.Count > 0))
                {
                    newsmenu.Children.Add(MenuImage(itNews, "iticon.png", MenuType.NEWS_MENU, ref defaultVisualElement, ref defaultIcon));
                }

                SetVisibleNewsMenu(firstOprtion, firsIcon);
                // Hidden when school news is the only option.
                newsmenu.IsVisible = (newsmenu.Children.Count > 1);
            }
        }
                
        /// <summary>
        /// Tab switch for the daily items: hides the user info panel and all seven sections, then
        /// shows the chosen one.
        /// </summary>
        private void SetVisibleRecentMenu(VisualElement layout, Image selectedIcon)
        {
            userInfoLayout.IsVisible = false;

            todayLayout.IsVisible = false;
            ayehLayout.IsVisible = false;
            hadisLayout.IsVisible = false;
            verboseLayout.IsVisible = false;
            quotationLayout.IsVisible = false;
            successQuoteLayout.IsVisible = false;
            jokeLayout.IsVisible = false;

            layout.IsVisible = true;

            // Every child must be an Image, since the foreach casts each one; all icons are dimmed
            // to 0.6 and only the selected one is set back to full opacity.
            foreach (Image imageChild in recentmenu.Children)
            {
                imageChild.Opacity = 0.6;
            }
            selectedIcon.Opacity = 1;
        }

        /// <summary>
        /// Same tab pattern as SetVisibleRecentMenu, applied to the six news views and the newsmenu
        /// icons.
        /// </summary>
        private void SetVisibleNewsMenu(VisualElement layout, Image selectedIcon)
        {
            userInfoLayout.IsVisible = false;

            schoolNews.IsVisible = false;
            kidNews.IsVisible = false;
            itNews.IsVisible = false;
            sportNews.IsVisible = false;
            quranNews.IsVisible = false;
            eduNews.IsVisible = false;

            layout.IsVisible = true;

            foreach (Image imageChild in newsmenu.Children)
            {
                imageChild.Opacity = 0.6;
            }
            selectedIcon.Opacity = 1;
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            // Runs the same footer helper used at the end of LoadRemoteData.
            SetFooterMenuLayoutVisible(menuLayout, fmenu);
        }

    }
}
