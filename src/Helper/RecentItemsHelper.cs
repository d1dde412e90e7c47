/*
 * Copies the front page's daily content into the given controls: a Quran verse, a hadis, a
 * verbose, a quotation, a success quote, a joke and the user header. These loaders overwrite label
 * text, so calling them again just refreshes it. LoadToday instead appends new labels to its
 * layout each time it runs.
 */
using LabelHtml.Forms.Plugin.Abstractions;
using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.Users;
using Xamarin.Forms;

namespace pridelia.Helper
{
    public static class RecentItemsHelper
    {
        public static void LoadAyeh(FrontPage frontpage, View layout, Label sooreh, HtmlLabel arabi, HtmlLabel farsi, HtmlLabel tafsir)
        {
            // A null Pinfo, Extarnaldata or Ayeh throws NullReferenceException before any label
            // changes.
            Ayeh ayeh = frontpage.Pinfo.Extarnaldata.Ayeh;
            // Builds a Persian heading that names the sura and then the verse number.
            sooreh.Text = $"سوره {ayeh.Sooreh} - آيه {ayeh.Ayehnum}";
            // These three are HtmlLabels, so markup in the verse, translation and commentary is
            // rendered rather than shown as text.
            arabi.Text = ayeh.Arabi;
            farsi.Text = ayeh.Farsi;
            tafsir.Text = ayeh.Tafsir;
        }

        public static void LoadHadis(FrontPage frontpage, View layout, Label hadis, Label ravi, Label source)
        {
            Hadises data = frontpage.Pinfo.Pagedata.Hadis;
            hadis.Text = data.Hadis;
            ravi.Text = data.Ravi;
            // The Manba field fills the source label.
            source.Text = data.Manba;
        }

        public static void LoadVerbose(FrontPage frontpage, View layout, Label verbose, Label meaning)
        {
            Verboses data = frontpage.Pinfo.Pagedata.Verbose;
            verbose.Text = data.Verbose;
            meaning.Text = data.Meaning;
        }

        public static void LoadQuotation(FrontPage frontpage, View layout, Label quotation, Label ravi)
        {
            Quotations data = frontpage.Pinfo.Pagedata.Quotation;
            quotation.Text = data.Sokhan;
            ravi.Text = data.Ravi;
        }

        public static void LoadSuccessQuote(FrontPage frontpage, View layout, Label quote, Label owner)
        {
            Successquotes data = frontpage.Pinfo.Pagedata.Successquote;
            quote.Text = data.Quote;
            owner.Text = data.Owner;
        }

        public static void LoadJoke(FrontPage frontpage, View layout, Label joke)
        {
            joke.Text = frontpage.Pinfo.Pagedata.Joke.Joke;
        }

        public static void LoadHeader(SchoolUser suser, Label header, Label uname, Label uclass)
        {
            header.Text = suser.School.Name;
            uname.Text = suser.User.NameAndFamily;
            // Course and class are joined by a space: Scourse "A" and Sclass "2" give "A 2".
            uclass.Text = $"{suser.User.Scourse} {suser.User.Sclass}";
        }

        public static void LoadToday(SchoolUser suser, FrontPage frontpage, StackLayout todayItemsLayout)
        {
            PageData pagedata = frontpage.Pinfo.Pagedata;
            // Each block appears only when HasItem reports its item. The date block shows
            // Todaydate in larger type, then one label per calendar event, and shows none when
            // Calendar is null.
            if (pagedata.HasItem(StaticData.DATE))
            {
                todayItemsLayout.Children.Add(new Label { Text = frontpage.Todaydate, FontSize = 17 });
                foreach (CalendarItem item in pagedata.Calendar ?? new System.Collections.Generic.List<CalendarItem>())
                {
                    todayItemsLayout.Children.Add(new Label { Text = item.Title });
                }
            }
            // Prayer times need both the OGHATESHARI item and non-null Praydata. The heading
            // reuses the OGHATESHARI string, followed by six captioned times from morning through
            // midnight.
            if (pagedata.HasItem(StaticData.OGHATESHARI) && pagedata.Praydata != null)
            {
                PrayTime pray = pagedata.Praydata;
                todayItemsLayout.Children.Add(new Label { Text = StaticData.OGHATESHARI, FontSize = 17 });
                todayItemsLayout.Children.Add(new Label { Text = $"اذان صبح: {pray.Azansobh}" });
                todayItemsLayout.Children.Add(new Label { Text = $"طلوع آفتاب: {pray.Tolou}" });
                todayItemsLayout.Children.Add(new Label { Text = $"اذان ظهر: {pray.Azanzohr}" });
                todayItemsLayout.Children.Add(new Label { Text = $"غروب آفتاب: {pray.Ghoroob}" });
                todayItemsLayout.Children.Add(new Label { Text = $"اذان مغرب: {pray.Azanmaghreb}" });
                todayItemsLayout.Children.Add(new Label { Text = $"نيمه شب شرعی: {pray.Nimeshab}" });
            }
        }
    }
}
