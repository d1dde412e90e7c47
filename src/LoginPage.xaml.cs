/*
 * Handles the login screen. The constructor prefills and hides the school id when the passed user
 * already has a valid school. On appearing, the page checks connectivity. Submitting trims and
 * validates the three inputs, posts them, and on a valid school response saves the credentials,
 * restarts the session and replaces the app's main page. Any exception clears code and password
 * and goes to the shared error handler, and the button is always re-enabled.
 */
using IconEntry.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using pridelia.Exception;
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using pridelia.Security;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage(SchoolUser suser)
        {
            InitializeComponent();
            if (suser != null)
            {
                // A valid school locks the field, fills it with the school's Sid and hides it;
                // otherwise the field stays editable, empty and visible.
                sid.IsEnabled = !(suser.ValidSchool());
                sid.Text = suser.ValidSchool() ? suser.School.Sid.ToString() : "";
                sid.IsVisible = sid.Text == "";
            }
        }
        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "preventLandScape");
            try
            {
                ErrorHandling.CheckConnectivity(true);
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NONE);
                return;
            }
        }

        async void SubmitSettingAsync(object sender, EventArgs e)
        {
            try
            {
                // The button stays disabled while the request runs, and the finally block restores
                // it with the default style.
                submitBtn.IsEnabled = false;
                submitBtn.Style = Application.Current.Resources["DisabledButton"] as Style;
                ErrorHandling.CheckConnectivity(true);
                if (string.IsNullOrWhiteSpace(code.Text) || string.IsNullOrWhiteSpace(pass.Text)
                    || string.IsNullOrWhiteSpace(sid.Text))
                {
                    throw (new PelnerelCommonException(StaticData.ENTER_DATA));
                }
                //---credentials check
                code.Text = code.Text.Trim();
                pass.Text = pass.Text.Trim();
                sid.Text = sid.Text.Trim();
                if (Password.CheckStrength(code.Text) == PasswordScore.Invalid || Password.CheckStrength(pass.Text) == PasswordScore.Invalid)
                {
                    throw (new PelnerelCommonException(StaticData.ONLY_LATIN_DATA));
                }
                using HttpClient http = new HttpClient();
                // The authentication URL is split on '?': the first piece is the POST target and
                // the second is sent as the form-encoded body.
                string[] url = StaticData.AuthenticationUrl(code.Text, pass.Text, sid.Text).Split('?');
                using var response = await http.PostAsync(url[0], new StringContent(url[1], System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
                // A non-success status throws here and reaches the catch block like any other
                // failure.
                var result = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                // An empty body is treated as wrong credentials rather than as a deserialization
                // case.
                if(string.IsNullOrEmpty(result))
                {
                    throw (new PelnerelCommonException(StaticData.ERROR_USER_PASS)) ;
                }
                SchoolUser user = JsonConvert.DeserializeObject<SchoolUser>(result);
                if (user.ValidSchool())
                {
                    // The trimmed values the user typed are stored on the returned user before it
                    // is persisted and the session restarted.
                    user.User.Code = code.Text;
                    user.User.Password = pass.Text;
                    DatabaseHelper.UpdateUserAuth(user);
                    Session.Restart(user.User.Code);
                    Application.Current.MainPage = new NavigationPage(new MainPage(user));
                }
                else
                {
                    throw (new PelnerelCommonException(StaticData.ERROR_USER_PASS));
                }
            }
            catch (System.Exception ex)
            {
                // Only code and password are cleared, so the school id survives a failed attempt.
                code.Text = "";
                pass.Text = "";
                await ErrorHandling.HandleException(this, ex, PagePopMode.NONE);
                return;
            }
            finally
            {
                submitBtn.IsEnabled = true;
                submitBtn.Style = null;
            }
        }
    }
}
