/*
 * Builds the main menu tiles once. Which tiles appear comes from the front page's Config flags,
 * and Messages is always first. Each tile is a StackLayout whose StyleId names its section;
 * NotificationHelper later finds a tile's counter by that StyleId and its count label by position.
 * Tapping a tile pushes a newly built page onto the given page's navigation stack.
 */
using System;
using System.Collections.Generic;
using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.Users;
using Xamarin.Forms;

namespace pridelia.Helper
{
    public static class MenuHelper
    {
        public static void UpdateMainMenu(Page page, SchoolUser suser, FrontPage frontpage, FlexLayout menu)
        {
            // A menu that already has tiles is left alone, so a second call adds no duplicates and
            // later Config changes do not change the menu.
            if (menu.Children.Count > 0)
                return;

            // A null front page, Pinfo or Pagedata throws here, before any tile is added.
            Config config = frontpage.Pinfo.Pagedata.Config;

            menu.Children.Add(MenuItem(page, "Messages", "messages.png", "پيامها", () => new MessagesPage(suser)));

            // Report types are added in this fixed order, which sets the tile order;
            // ShowMReportCard and ShowPReportCard each add two types.
            var reportTypes = new List<string>();
            if (config.ShowReportCard)
                reportTypes.Add(StaticData.YREPORTS_TYPE);
            if (config.ShowMReportCard)
                reportTypes.AddRange(new[] { StaticData.MREPORTS_TYPE, StaticData.MTREPORTS_TYPE });
            if (config.ShowPReportCard)
                reportTypes.AddRange(new[] { StaticData.PREPORTS_TYPE, StaticData.PTREPORTS_TYPE });
            if (config.ShowDReportCard)
                reportTypes.Add(StaticData.DREPORTS_TYPE);
            if (config.ShowPDReportCard)
                reportTypes.Add(StaticData.PDREPORTS_TYPE);
            // A report tile's StyleId is the type string itself, which matches
            // NotificationHelper's MenuCounters keys. Its title is REPORT_TITLES at
            // ReportTypeIndex. Since C# 5, each foreach pass gets its own rtype, so every lambda
            // opens its own report type.
            foreach (string rtype in reportTypes)
                menu.Children.Add(MenuItem(page, rtype, "reports.png", StaticData.REPORT_TITLES[StaticData.ReportTypeIndex(rtype)], () => new ReportsPage(suser, rtype)));

            if (config.ShowPrincipalMenu)
            {
                // Principal tiles get StyleIds Principal0, Principal1 and so on.
                // NotificationHelper holds counters for Principal0 to Principal4 only, so
                // PRINCIPAL_TITLES must stay within those five.
                for (byte ctype = 0; ctype < StaticData.PRINCIPAL_TITLES.Length; ctype++)
                {
                    // The copy is needed because a for loop shares one variable; without it, every
                    // tap would see the final value, which equals the array length.
                    byte principalType = ctype;
                    menu.Children.Add(MenuItem(page, "Principal" + ctype, "principal.png", StaticData.PRINCIPAL_TITLES[ctype], () => new PrincipalPage(suser, principalType)));
                }
            }
            if (config.ShowKarbargMenu)
                menu.Children.Add(MenuItem(page, "Karbargs", "karbarg.png", "گزارشهای روزانه", () => new KarbargsPage(suser)));
            if (config.ShowCourseReportsMenu)
                menu.Children.Add(MenuItem(page, "NoExercise", "noexercise.png", "عدم انجام تکليف", () => new NoExercisePage(suser)));
            if (config.ShowOnlineExamMenu)
                menu.Children.Add(MenuItem(page, "Exam", "exam.png", "آزمونها", () => new OnlineExamsPage(suser, "Exam")));
            if (config.ShowVotingMenu)
                menu.Children.Add(MenuItem(page, "Vote", "vote.png", StaticData.VOTE, () => new OnlineExamsPage(suser, "Vote")));
        }

        // icon, title and the notification count (NotificationHelper) of one section, opening its page when tapped
        private static StackLayout MenuItem(Page page, string id, string icon, string title, Func<Page> createPage)
        {
            var item = new StackLayout { StyleId = id, WidthRequest = 100, Padding = new Thickness(5) };
            item.Children.Add(new Image { Source = icon, HeightRequest = 50 });
            item.Children.Add(new Label { Text = title, HorizontalTextAlignment = TextAlignment.Center });
            // The count label is the third child, at index 2, and starts hidden.
            // NotificationHelper casts Children[2] to Label, so the order of the children must not
            // change.
            item.Children.Add(new Label { IsVisible = false, TextColor = Color.FromHex(StaticData.TEXT_DANGER_COLOR), HorizontalTextAlignment = TextAlignment.Center });
            // createPage runs on each tap, so every tap pushes a new page instance.
            item.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await page.Navigation.PushAsync(createPage())) });
            return item;
        }
    }
}
