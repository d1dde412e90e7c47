/*
 * Shows a modal page where a signed-in school user changes their password. On appearing, it asks
 * for portrait orientation and checks connectivity. The hardware back button is ignored, so the
 * page closes only through its own back button or after a successful change. The change handler
 * checks the three entries against the stored password, checks that the new password is typed the
 * same twice and checks its strength. It then posts the old and new values as multipart form
 * fields with the user's token header. Any failure clears all entries and goes to the shared error
 * handling.
 */
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using pridelia.Security;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordPage : ContentPage
    {
        /// <summary>
        /// This is the user passed in by the caller; its User object holds the stored password and
        /// token, and it is changed in place after a successful change.
        /// </summary>
        private SchoolUser suser;
        public PasswordPage(SchoolUser user)
        {
            InitializeComponent();
            suser = user;
        }

        /// <summary>
        /// If there is no connection, the exception is handled with MODAL pop mode, while the
        /// change handler uses NONE and keeps the page open.
        /// </summary>
        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");
            try
            {
                ErrorHandling.CheckConnectivity();
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.MODAL);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the modal stays open.
            return true;
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void ChangePass_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button stays disabled across the awaits below, so a second tap cannot start
                // another request while one is running.
                changePassButton.IsEnabled = false;

                changePassButton.Style = Application.Current.Resources["DisabledButton"] as Style;

                if (string.IsNullOrWhiteSpace(oldpass.Text) || string.IsNullOrWhiteSpace(pass.Text)  || string.IsNullOrWhiteSpace(passrepeat.Text))
                {
                    throw new PelnerelCommonException(StaticData.ENTER_DATA);
                }

                // Trimming comes after the whitespace check and writes back to the entries, so "
                // abc " is compared and sent as "abc".
                oldpass.Text = oldpass.Text.Trim();
                pass.Text = pass.Text.Trim();
                passrepeat.Text = passrepeat.Text.Trim();

                // The old password is checked only against the locally stored copy, without a
                // server call.
                if (oldpass.Text != suser.User.Password)
                {
                    throw new PelnerelCommonException(StaticData.ERROR_USER_PASS);
                }

                if (oldpass.Text == pass.Text)
                {
                    throw new PelnerelCommonException(StaticData.DO_NOT_SELECT_CURRENT_PASSWORD);
                }

                if (pass.Text == passrepeat.Text)
                {
                    // Invalid is reported as non-Latin input, VeryWeak and Weak are rejected, and
                    // any other score continues to the request.
                    PasswordScore passwordScore = Password.CheckStrength(pass.Text);
                    if (passwordScore == PasswordScore.Invalid)
                    {
                        throw new PelnerelCommonException(StaticData.ONLY_LATIN_DATA);
                    }
                    else
                    {
                        if (passwordScore == PasswordScore.VeryWeak || passwordScore == PasswordScore.Weak)
                        {
                            throw new PelnerelCommonException(StaticData.WEEK_PASSWORD);
                        }
                        // Connectivity is checked again right before the network call, since it
                        // may have dropped after the page appeared.
                        ErrorHandling.CheckConnectivity();
                        string url = suser.ApiUrl(Models.Api.API.PASSWORD_CHANGE);
                        using HttpClient client = new HttpClient()
                        {
                            Timeout = new TimeSpan(0, 0, 10)
                        };
                        client.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, suser.User.Token);
                        using MultipartFormDataContent form = new MultipartFormDataContent();
                        // prm1 is built from the stored current password with the extra false
                        // argument, and prm2 from the new entry using the default.
                        var items = new[] {
                            new KeyValuePair<string, string>("prm1", EncDec.PreEncrypt(suser.User.Password, false)),
                            new KeyValuePair<string, string>("prm2", EncDec.PreEncrypt(pass.Text)),
                        };
                        foreach (var keyValuePair in items)
                        {
                            form.Add(new StringContent(keyValuePair.Value), string.Format("\"{0}\"", keyValuePair.Key));
                        }

                        // If the 10 second timeout is hit or the send fails, the exception reaches
                        // the catch block like a validation error.
                        using var response = await client.PostAsync(url, form);
                        // Only status 200 counts as success; any other status becomes
                        // GENERAL_ERROR.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // The local password is replaced and saved to the database only after
                            // the server has accepted the change.
                            suser.User.Password = pass.Text;
                            DatabaseHelper.UpdateUserAuth(suser);
                            await DisplayAlert("", StaticData.SUCCESSFUL_CHANGE_PASSWORD, "OK");
                            await Navigation.PopModalAsync(true);
                        }
                        else
                        {
                            throw new PelnerelCommonException(StaticData.GENERAL_ERROR);
                        }
                    }
                }
                else
                {
                    throw new PelnerelCommonException(StaticData.NO_MATCH_PASSWORDS);
                }
            }
            catch (System.Exception ex)
            {
                // All three entries are cleared on every failure, including local validation
                // errors, so the user must type everything again.
                oldpass.Text = "";
                pass.Text = "";
                passrepeat.Text = "";
                await ErrorHandling.HandleException(this, ex, PagePopMode.NONE);
            }
            finally
            {
                // Runs on every path; setting Style to null removes the DisabledButton style that
                // was applied at the start.
                changePassButton.IsEnabled = true;
                changePassButton.Style = null;
            }
        }
    }
}
