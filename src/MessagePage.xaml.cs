/*
 * Renders a message's HTML content right-to-left in a web view, sends "preventLandScape" when
 * shown, and ignores the hardware back button.
 */
using pridelia.Models.Message;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage
    {
        public MessagePage(MessageBean message)
        {
            this.InitializeComponent();
	    // Doubled braces escape literal braces for string.Format; the styles cap tables, divs and
	    // images at the view width.
	    browser.Source = new HtmlWebViewSource() { Html = string.Format("<html dir='rtl'><head><meta charset='UTF-8'><style>table, div {{max-width:100%;height:auto}}img {{max-width:100%;height:auto}}</style></head><body>{0}</body></html>", message.Content) };
        }
        protected override void OnAppearing()
        {
            MessagingCenter.Send<MessagePage>(this, "preventLandScape");
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so BakBtn_Clicked is what pops the
            // page.
            return true;
        }

        private async void BakBtn_Clicked(object sender, EventArgs e) => await this.Navigation.PopAsync();
    }
}
