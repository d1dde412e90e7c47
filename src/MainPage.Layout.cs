/*
 * Builds the main page's whole view tree in code and attaches its event handlers. A three-row grid
 * holds a header, a body and a 70-unit footer of section buttons. The body stacks every section:
 * menu, news lists, daily items, albums and the contact form, with only the menu visible at start.
 * Named styles come from FindResource, and class styles come from an embedded CSS sheet.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Security.Principal;
using LabelHtml.Forms.Plugin.Abstractions;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using Color = Xamarin.Forms.Color;
using Image = Xamarin.Forms.Image;
using ListView = Xamarin.Forms.ListView;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace pridelia
{
    public partial class MainPage : ContentPage
    {
        private Label HeaderLabel;
        private ScrollView menuLayout;
        private FlexLayout menu;
        private StackLayout newsLayout;
        private StackLayout newsmenu;
        private ListView schoolNews;
        private ListView quranNews;
        private ListView eduNews;
        private ListView sportNews;
        private ListView kidNews;
        private ListView itNews;
        private StackLayout recentLayout;
        private StackLayout recentmenu;
        private ScrollView todayLayout;
        private StackLayout todayItemsLayout;
        private ScrollView ayehLayout;
        private Label sooreh;
        private HtmlLabel arabi;
        private HtmlLabel farsi;
        private HtmlLabel tafsir;
        private ScrollView hadisLayout;
        private Label hadisRavi;
        private Label hadis;
        private Label hadisSource;
        private StackLayout verboseLayout;
        private Label verbose;
        private Label verboseMeaning;
        private StackLayout quotationLayout;
        private Label quotationRavi;
        private Label quotation;
        private StackLayout successQuoteLayout;
        private Label successQuoteRavi;
        private Label successQuote;
        private StackLayout jokeLayout;
        private Label joke;
        private ListView albumsView;
        private ScrollView contactLayout;
        private StackLayout contacts;
        private Editor editor;
        private Button submitMessageButton;
        private Frame userInfoLayout;
        private Label unameLabel;
        private Label uclassLabel;
        private Button changePassBtn;
        private Button logoutBtn;
        private ActivityIndicator activityIndicator;
        private StackLayout footermenu;
        private Button fmenu;
        private Frame ftodayFrame;
        private Button ftoday;
        private Frame fnewsFrame;
        private Button fnews;
        private Frame falbumFrame;
        private Button falbum;
        private Button fcontact;

        /// <summary>
        /// Each FindResource call here runs during construction, so a missing style key throws and
        /// no page is built.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            FlowDirection = FlowDirection.RightToLeft;
            Resources.Add(Xamarin.Forms.StyleSheets.StyleSheet.FromAssemblyResource(typeof(MainPage).Assembly, "pridelia.Droid.Styles.MainPage.css"));

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = FindResource<GridLength>("GridHeaderSize") });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 70 });

            // Header
            var header = new StackLayout { Style = FindResource<Style>("Header") };
            Grid.SetRow(header, 0);
            HeaderLabel = new Label
            {
                StyleId = "HeaderLabel",
                Style = FindResource<Style>("HeaderLabel"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            header.Children.Add(HeaderLabel);
            var userIcon = new Button
            {
                Style = FindResource<Style>("UserIcon"),
                HorizontalOptions = LayoutOptions.End,
                Image = "username.png"
            };
            userIcon.Clicked += UserIcon_Clicked;
            header.Children.Add(userIcon);
            rootGrid.Children.Add(header);

            // Body
            var body = new StackLayout();
            Grid.SetRow(body, 1);

            menuLayout = new ScrollView { StyleId = "menuLayout", IsVisible = true, VerticalOptions = LayoutOptions.Fill };
            menu = new FlexLayout
            {
                StyleId = "menu",
                StyleClass = new List<string> { "MainMenu" },
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Center
            };
            menuLayout.Content = menu;
            body.Children.Add(menuLayout);

            // News
            newsLayout = new StackLayout { StyleId = "newsLayout", IsVisible = false, VerticalOptions = LayoutOptions.Fill };
            newsmenu = new StackLayout { StyleId = "newsmenu", Style = FindResource<Style>("ItemMenu") };
            newsLayout.Children.Add(newsmenu);

            schoolNews = new ListView
            {
                StyleId = "schoolNews",
                StyleClass = new List<string> { "SchoolNews" },
                IsVisible = false,
                HasUnevenRows = true,
                HeightRequest = 1000
            };
            schoolNews.ItemSelected += SchoolNews_ItemSelected;
            schoolNews.Header = CreateListHeader("خبرهای مجموعه");
            schoolNews.Footer = CreateListFooter();
            newsLayout.Children.Add(schoolNews);

            quranNews = new ListView { StyleId = "quranNews", IsVisible = false, HeightRequest = 1000 };
            quranNews.ItemSelected += ExternalNews_ItemSelected;
            quranNews.Header = CreateListHeader("خبرهای قرآنی");
            quranNews.Footer = CreateListFooter();
            newsLayout.Children.Add(quranNews);

            eduNews = new ListView { StyleId = "eduNews", IsVisible = false, HeightRequest = 1000 };
            eduNews.ItemSelected += ExternalNews_ItemSelected;
            eduNews.Header = CreateListHeader("خبرهای آموزش و پرورش");
            eduNews.Footer = CreateListFooter();
            newsLayout.Children.Add(eduNews);

            sportNews = new ListView { StyleId = "sportNews", IsVisible = false, HeightRequest = 1000 };
            sportNews.ItemSelected += ExternalNews_ItemSelected;
            sportNews.Header = CreateListHeader("خبرهای ورزشی");
            sportNews.Footer = CreateListFooter();
            newsLayout.Children.Add(sportNews);

            kidNews = new ListView { StyleId = "kidNews", IsVisible = false, HeightRequest = 1000 };
            kidNews.ItemSelected += ExternalNews_ItemSelected;
            kidNews.Header = CreateListHeader("خبرهای کودک و نوجوان");
            kidNews.Footer = CreateListFooter();
            newsLayout.Children.Add(kidNews);

            itNews = new ListView { StyleId = "itNews", IsVisible = false, HeightRequest = 1000 };
            itNews.ItemSelected += ExternalNews_ItemSelected;
            itNews.Header = CreateListHeader("خبرهای فناوری");
            itNews.Footer = CreateListFooter();
            newsLayout.Children.Add(itNews);

            body.Children.Add(newsLayout);

            // Recent items
            recentLayout = new StackLayout { StyleId = "recentLayout", IsVisible = false, VerticalOptions = LayoutOptions.Fill };
            recentmenu = new StackLayout { StyleId = "recentmenu", Style = FindResource<Style>("ItemMenu") };
            recentLayout.Children.Add(recentmenu);

            todayLayout = new ScrollView { StyleId = "todayLayout", StyleClass = new List<string> { "Today" }, IsVisible = false };
            todayItemsLayout = new StackLayout { StyleId = "todayItemsLayout", Padding = new Thickness(20) };
            todayLayout.Content = todayItemsLayout;
            recentLayout.Children.Add(todayLayout);

            ayehLayout = new ScrollView
            {
                StyleId = "ayehLayout",
                StyleClass = new List<string> { "Ayeh" },
                IsVisible = false,
                FlowDirection = FlowDirection.RightToLeft
            };
            var ayehItems = new StackLayout();
            ayehItems.Children.Add(new Image { Source = "quranlogo.png" });
            sooreh = new Label { StyleId = "sooreh", StyleClass = new List<string> { "Sooreh" } };
            ayehItems.Children.Add(sooreh);
            arabi = new HtmlLabel { StyleId = "arabi", StyleClass = new List<string> { "Arabi" } };
            ayehItems.Children.Add(arabi);
            farsi = new HtmlLabel { StyleId = "farsi", StyleClass = new List<string> { "Farsi" } };
            ayehItems.Children.Add(farsi);
            tafsir = new HtmlLabel { StyleId = "tafsir", StyleClass = new List<string> { "Tafsir" } };
            ayehItems.Children.Add(tafsir);
            ayehLayout.Content = ayehItems;
            recentLayout.Children.Add(ayehLayout);

            hadisLayout = new ScrollView { StyleId = "hadisLayout", IsVisible = false };
            var hadisItems = new StackLayout { StyleClass = new List<string> { "Hadis" } };
            var hadisHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            hadisHeader.Children.Add(new Image { Source = "hadithlogo.png" });
            hadisRavi = new Label { StyleId = "hadisRavi", StyleClass = new List<string> { "Ravi" }, VerticalOptions = LayoutOptions.Center };
            hadisHeader.Children.Add(hadisRavi);
            hadisItems.Children.Add(hadisHeader);
            hadis = new Label { StyleId = "hadis", StyleClass = new List<string> { "Content" } };
            hadisItems.Children.Add(hadis);
            hadisSource = new Label { StyleId = "hadisSource", StyleClass = new List<string> { "Source" } };
            hadisItems.Children.Add(hadisSource);
            hadisLayout.Content = hadisItems;
            recentLayout.Children.Add(hadisLayout);

            verboseLayout = new StackLayout { StyleId = "verboseLayout", StyleClass = new List<string> { "Verbose" }, IsVisible = false };
            verboseLayout.Children.Add(new Label { StyleClass = new List<string> { "Title" }, Text = "ضرب المثل روز" });
            verbose = new Label { StyleId = "verbose", StyleClass = new List<string> { "Content" } };
            verboseLayout.Children.Add(verbose);
            verboseMeaning = new Label { StyleId = "verboseMeaning", StyleClass = new List<string> { "Meaning" } };
            verboseLayout.Children.Add(verboseMeaning);
            recentLayout.Children.Add(verboseLayout);

            quotationLayout = new StackLayout { StyleId = "quotationLayout", StyleClass = new List<string> { "Quotation" }, IsVisible = false };
            quotationLayout.Children.Add(new Label { StyleClass = new List<string> { "Title" }, Text = "سخن روز" });
            quotationRavi = new Label { StyleId = "quotationRavi", StyleClass = new List<string> { "Ravi" } };
            quotationLayout.Children.Add(quotationRavi);
            quotation = new Label { StyleId = "quotation", StyleClass = new List<string> { "Content" } };
            quotationLayout.Children.Add(quotation);
            recentLayout.Children.Add(quotationLayout);

            successQuoteLayout = new StackLayout { StyleId = "successQuoteLayout", StyleClass = new List<string> { "SuccessQuote" }, IsVisible = false };
            successQuoteLayout.Children.Add(new Label { StyleClass = new List<string> { "Title" }, Text = "جمله موفقيت" });
            successQuoteRavi = new Label { StyleId = "successQuoteRavi", StyleClass = new List<string> { "Ravi" } };
            successQuoteLayout.Children.Add(successQuoteRavi);
            successQuote = new Label { StyleId = "successQuote", StyleClass = new List<string> { "Content" } };
            successQuoteLayout.Children.Add(successQuote);
            recentLayout.Children.Add(successQuoteLayout);

            jokeLayout = new StackLayout { StyleId = "jokeLayout", StyleClass = new List<string> { "Joke" }, IsVisible = false };
            var jokeItems = new StackLayout { Orientation = StackOrientation.Horizontal };
            jokeItems.Children.Add(new Image { StyleClass = new List<string> { "Icon" }, Source = "jokelogo.png" });
            joke = new Label { StyleId = "joke", StyleClass = new List<string> { "Content" }, VerticalOptions = LayoutOptions.Center };
            jokeItems.Children.Add(joke);
            jokeLayout.Children.Add(jokeItems);
            recentLayout.Children.Add(jokeLayout);

            body.Children.Add(recentLayout);

            // Albums
            albumsView = new ListView
            {
                StyleId = "albumsView",
                IsVisible = false,
                StyleClass = new List<string> { "Albums" },
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 1000
            };
            albumsView.Refreshing += AlbumsView_Refreshing;
            albumsView.ItemSelected += Albums_ItemSelected;
            albumsView.Header = CreateListHeader("آلبوم تصاوير");
            albumsView.Footer = CreateListFooter();
            body.Children.Add(albumsView);

            // Contact
            contactLayout = new ScrollView { StyleId = "contactLayout", IsVisible = false };
            var contactItems = new StackLayout { Padding = new Thickness(5) };
            contacts = new StackLayout
            {
                StyleId = "contacts",
                StyleClass = new List<string> { "Contacts" },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill
            };
            contactItems.Children.Add(contacts);
            var messageForm = new StackLayout { Padding = new Thickness(10) };
            messageForm.Children.Add(new BoxView { Color = Color.Silver, HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill });
            messageForm.Children.Add(new Label { Text = "ارسال پيام" });
            editor = new Editor { StyleId = "editor", Margin = new Thickness(10), MaxLength = 500, HeightRequest = 150 };
            messageForm.Children.Add(editor);
            submitMessageButton = new Button { StyleId = "submitMessageButton", Text = "ارسال", Margin = new Thickness(20) };
            submitMessageButton.Clicked += SubmitMessage_Clicked;
            messageForm.Children.Add(submitMessageButton);
            contactItems.Children.Add(messageForm);
            contactLayout.Content = contactItems;
            body.Children.Add(contactLayout);

            rootGrid.Children.Add(body);

            // User info
            userInfoLayout = new Frame
            {
                StyleId = "userInfoLayout",
                Style = FindResource<Style>("UserInfoLayout"),
                IsVisible = false,
                HeightRequest = 180,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(userInfoLayout, 1);
            var userInfoItems = new StackLayout();
            unameLabel = new Label { StyleId = "unameLabel", HorizontalOptions = LayoutOptions.Start, Style = FindResource<Style>("UserInfoLabel") };
            userInfoItems.Children.Add(unameLabel);
            uclassLabel = new Label { StyleId = "uclassLabel", HorizontalOptions = LayoutOptions.Start, Style = FindResource<Style>("UserInfoLabel") };
            userInfoItems.Children.Add(uclassLabel);
            changePassBtn = new Button
            {
                StyleId = "changePassBtn",
                HorizontalOptions = LayoutOptions.Fill,
                Text = "تغيير گذرواژه",
                FontSize = 13
            };
            changePassBtn.Clicked += ChangePassBtn_Clicked;
            userInfoItems.Children.Add(changePassBtn);
            logoutBtn = new Button
            {
                StyleId = "logoutBtn",
                BackgroundColor = Color.DarkRed,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "خروج",
                FontSize = 13
            };
            logoutBtn.Clicked += LogoutBtn_Clicked;
            userInfoItems.Children.Add(logoutBtn);
            userInfoLayout.Content = userInfoItems;
            rootGrid.Children.Add(userInfoLayout);

            activityIndicator = new ActivityIndicator
            {
                StyleId = "activityIndicator",
                IsRunning = false,
                Style = FindResource<Style>("Activity")
            };
            Grid.SetRow(activityIndicator, 1);
            rootGrid.Children.Add(activityIndicator);

            // Footer menu
            footermenu = new StackLayout { StyleId = "footermenu", Style = FindResource<Style>("FooterMenu") };
            Grid.SetRow(footermenu, 2);

            var menuCell = new Grid();
            fmenu = new Button { StyleId = "fmenu", Image = "menu.png", Style = FindResource<Style>("FooterMenuButton") };
            fmenu.Clicked += Menu_Clicked;
            menuCell.Children.Add(fmenu);
            footermenu.Children.Add(menuCell);

            var todayCell = new Grid();
            ftodayFrame = new Frame { StyleId = "ftodayFrame", IsVisible = false, Style = FindResource<Style>("NotificationFrame") };
            todayCell.Children.Add(ftodayFrame);
            ftoday = new Button { StyleId = "ftoday", Image = "recent_menu.png", Style = FindResource<Style>("FooterMenuButton") };
            ftoday.Clicked += Today_Clicked;
            todayCell.Children.Add(ftoday);
            footermenu.Children.Add(todayCell);

            var newsCell = new Grid();
            fnewsFrame = new Frame { StyleId = "fnewsFrame", IsVisible = false, Style = FindResource<Style>("NotificationFrame") };
            newsCell.Children.Add(fnewsFrame);
            fnews = new Button { StyleId = "fnews", Image = "news_menu.png", Style = FindResource<Style>("FooterMenuButton") };
            fnews.Clicked += News_Clicked;
            newsCell.Children.Add(fnews);
            footermenu.Children.Add(newsCell);

            var albumCell = new Grid();
            falbumFrame = new Frame { StyleId = "falbumFrame", IsVisible = false, Style = FindResource<Style>("NotificationFrame") };
            albumCell.Children.Add(falbumFrame);
            falbum = new Button { StyleId = "falbum", Image = "album_menu.png", Style = FindResource<Style>("FooterMenuButton") };
            falbum.Clicked += Album_Clicked;
            albumCell.Children.Add(falbum);
            footermenu.Children.Add(albumCell);

            var contactCell = new Grid();
            fcontact = new Button { StyleId = "fcontact", Image = "contact_menu.png", Style = FindResource<Style>("FooterMenuButton") };
            fcontact.Clicked += Contact_Clicked;
            contactCell.Children.Add(fcontact);
            footermenu.Children.Add(contactCell);

            rootGrid.Children.Add(footermenu);

            LoadItemTemplates();

            Content = rootGrid;
        }

        private Label CreateListHeader(string text)
        {
            return new Label { Style = FindResource<Style>("ListHeaderLabel"), Text = text };
        }

        private Label CreateListFooter()
        {
            return new Label { Style = FindResource<Style>("ListFooterLabel") };
        }

        /// <summary>
        /// Looks in the page's resources first, then in the application's. A key found in neither
        /// throws, and a value of another type fails the cast.
        /// </summary>
        private T FindResource<T>(string key)
        {
            object value;
            if (Resources.TryGetValue(key, out value))
                return (T)value;
            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
                return (T)value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
