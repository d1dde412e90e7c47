/*
 * Picks the first screen at startup. It loads the saved sign-in data through DatabaseHelper. A
 * valid user opens MainPage inside a NavigationPage; otherwise LoginPage opens and receives that
 * data, which may be null.
 */
using pridelia.Helper;
using pridelia.Models.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            SchoolUser suser = DatabaseHelper.LoadUserAuthData();
            if (suser != null && suser.ValidUser())
            {
                MainPage = new NavigationPage(new MainPage(suser));
            }
            else
            {
                MainPage = new LoginPage(suser);
            }
        }
    }
}
