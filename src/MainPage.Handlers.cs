/*
 * Handles the main page's user input: footer buttons switch the visible content section, list
 * selections open detail pages or the browser, the user menu toggles, logs out or opens the
 * password page, and the contact form posts a message. Tab handlers share
 * SetFooterMenuLayoutVisible, so one section is shown at a time. List handlers clear the selection
 * after acting so the same row can be picked again. The message sender disables its button during
 * the request and restores it in a finally block.
 */
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Frontpage;
using pridelia.Models.Pictures;
using pridelia.Models.Resaneh;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pridelia
{   
    public partial class MainPage : ContentPage
    {
        private void Today_Clicked(object sender, EventArgs e)
        {
            this.SetFooterMenuLayoutVisible(recentLayout, ftoday);
            // Each news-related tab passes its own ApiLoadedList value here before hiding its
            // frame; Contact_Clicked does neither.
            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.TODAY);
            ftodayFrame.IsVisible = false;
        }

        private void News_Clicked(object sender, EventArgs e)
        {
            this.SetFooterMenuLayoutVisible(newsLayout, fnews);
            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.TODAYNEWS);
            fnewsFrame.IsVisible = false;
        }

        private void Album_Clicked(object sender, EventArgs e)
        {
            this.SetFooterMenuLayoutVisible(albumsView, falbum);
            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.TODAYALBUMS);
            falbumFrame.IsVisible = false;
        }

        private void Contact_Clicked(object sender, EventArgs e)
        {
            this.SetFooterMenuLayoutVisible(contactLayout, fcontact);
        }

        /// <summary>
        /// Hides the user info panel and all five sections and dims all five footer buttons to 0.6,
        /// then shows view and sets button to full opacity; the reset must come first because view
        /// and button are among the elements it resets.
        /// </summary>
        private void SetFooterMenuLayoutVisible(VisualElement view, VisualElement button)
        {
            userInfoLayout.IsVisible = false;

            menuLayout.IsVisible = false;
            newsLayout.IsVisible = false;
            recentLayout.IsVisible = false;
            albumsView.IsVisible = false;
            contactLayout.IsVisible = false;

            view.IsVisible = true;

            fmenu.Opacity = 0.6;
            ftoday.Opacity = 0.6;
            fnews.Opacity = 0.6;
            falbum.Opacity = 0.6;
            fcontact.Opacity = 0.6;
            button.Opacity = 1;
        }

        private async void SchoolNews_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, and this check
            // ignores that second call.
            if (e.SelectedItem != null)
            {
                Models.Resaneh.News news = e.SelectedItem as Models.Resaneh.News;

                await this.Navigation.PushAsync(new NewsPage(suser, news));

                //Deselect Item
                schoolNews.SelectedItem = null;
            }
        }

        private async void ExternalNews_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                try
                {
                    // A failure from the connectivity check or from opening the link goes to
                    // HandleException with PagePopMode.NORMAL.
                    ErrorHandling.CheckConnectivity(true);
                    await Browser.OpenAsync((e.SelectedItem as ExternalNews).Link);
                    // The five external news lists share this handler and the sender is not
                    // checked, so every list's selection is cleared.
                    quranNews.SelectedItem = null;
                    eduNews.SelectedItem = null;
                    sportNews.SelectedItem = null;
                    kidNews.SelectedItem = null;
                    itNews.SelectedItem = null;
                }
                catch (System.Exception ex)
                {
                    await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
                }
            }
        }

        private async void Albums_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                AlbumBean album = e.SelectedItem as AlbumBean;

                await this.Navigation.PushAsync(new AlbumPage(suser, album));

                //Deselect Item
                albumsView.SelectedItem = null;
            }
        }

        private void UserIcon_Clicked(object sender, EventArgs e)
        {
            // Any footer tab also hides this panel, so a toggle only lasts until the next tab
            // change.
            this.userInfoLayout.IsVisible = !this.userInfoLayout.IsVisible;
        }

        private void LogoutBtn_Clicked(object sender, EventArgs e)
        {
            App app = (App)App.Current;

            // Logs out, saves the changed auth state, then makes a LoginPage for the same suser
            // the app's root page, which replaces this page and its navigation stack.
            suser.User.Logout();            
            DatabaseHelper.UpdateUserAuth(suser);

            app.MainPage = new LoginPage(suser);
        }

        async private void ChangePassBtn_Clicked(object sender, EventArgs e)
        {
            // Shown modally, so it sits above this page's navigation stack.
            await this.Navigation.PushModalAsync(new PasswordPage(suser));
        }
              
        private async void SubmitMessage_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled before validation, so an empty editor also disables it
                // briefly; finally re-enables it and sets Style to null rather than to any earlier
                // style.
                submitMessageButton.IsEnabled = false;
                submitMessageButton.Style = Application.Current.Resources["DisabledButton"] as Style;

                string editorText = editor.Text;

                // Empty or whitespace-only text throws ENTER_DATA, which the catch below reports
                // with PagePopMode.NONE.
                if (string.IsNullOrWhiteSpace(editorText))
                {
                    throw new PelnerelCommonException(StaticData.ENTER_DATA);
                }

                ErrorHandling.CheckConnectivity(true);

                string url = suser.ApiUrl(API.POST_MESSAGE, "", "");

                using HttpClient httpClient = new HttpClient() { Timeout = new TimeSpan(0, 0, 10) };
                // The 10-second client, the form content and the response are disposed when the
                // method ends; a timeout surfaces as an exception in the catch.
                using var post = new MultipartFormDataContent();

                // email and sid are sent empty, receiver is fixed to Manager, and the message is
                // trimmed before sending.
                KeyValuePair<string, string>[] list = { 
                    new KeyValuePair<string, string>("name", suser.User.NameAndFamily ),
                    new KeyValuePair<string, string>("email", "" ),
                    new KeyValuePair<string, string>("receiver", "Manager" ),
                    new KeyValuePair<string, string>("message", editorText.Trim() ),
                    new KeyValuePair<string, string>("sid", "" )
                };

                foreach (KeyValuePair<string, string> kv in list)
                {
                    // Each field name is wrapped in double quotes, so the key name is sent as the
                    // form part name "name".
                    post.Add(new StringContent(kv.Value), string.Format("\"{0}\"", kv.Key));
                }
             
                using HttpResponseMessage response = await httpClient.PostAsync(url, post);

                // Only status 200 counts as success; any other code, even another 2xx, throws
                // GENERAL_ERROR.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    await this.DisplayAlert("", StaticData.SUCSESSFUL_MESSAGE_SUBMIT, "OK");
                    // The editor is cleared only after success, so failed text stays for a retry.
                    editor.Text = "";
                }
                else
                {
                    throw new PelnerelCommonException(StaticData.GENERAL_ERROR);
                }
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NONE);
            }
            finally
            {
                submitMessageButton.IsEnabled = true;
                submitMessageButton.Style = null;
            }
        }
    }
}
