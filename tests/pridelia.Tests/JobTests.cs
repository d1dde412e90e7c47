/*
 * Runs whole user scenarios through the app against the local server: login, the main page,
 * messages, news, albums, reports, exams, contact actions and password change. Many tests change
 * the server data before logging in. Some then stop the server, restart it with changed data, or
 * turn airplane mode on, to check that content still comes from the app's own store. Assertions
 * read the text that Screen renders, the type of the current page and the items of lists.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using pridelia.Data;
using pridelia.Models;
using pridelia.Models.Message;
using pridelia.Models.OnlineExam;
using Xamarin.Forms;
using Xunit;

namespace pridelia.Tests
{
    public class JobTests : AppTest
    {
        [Fact]
        public void LoginOpensMainPageAndNextStartOpensItFromTheStoredUser()
        {
            Screen.Start();
            Assert.IsType<LoginPage>(Screen.Page);
            Do("type sid 1001", "type code s1001", "type pass Pass1234", "tap submitBtn");
            Assert.IsType<MainPage>(Screen.Page);
            Assert.Contains("علی رضايی", Do("tap username.png"));

            // The stored user lets a new start open MainPage without another login.
            Restart();
            Assert.IsType<MainPage>(Screen.Page);
            Assert.Contains("دبستان نمونه پرديس", Do("tap username.png"));

            // Even with the cached front page deleted and no server running, a new start opens
            // MainPage from the stored user.
            Database.Delete<Setting>(Models.Api.API.FRONTPAGE.ToString());
            StopServer();
            Restart();
            Assert.IsType<MainPage>(Screen.Page);
        }

        [Fact]
        public void LoginRefusesEmptyNonLatinAndWrongCredentials()
        {
            Screen.Start();
            // Typed values stay in their fields, so later steps retype only what they change; this
            // first attempt has no password.
            Assert.Contains(StaticData.ENTER_DATA, Do("type sid 1001", "type code s1001", "tap submitBtn"));
            Assert.Contains(StaticData.ONLY_LATIN_DATA, Do("type code علی", "type pass Pass1234", "tap submitBtn"));
            Assert.Contains(StaticData.ERROR_USER_PASS, Do("type code s1001", "type pass Wrong123", "tap submitBtn"));
            Assert.IsType<LoginPage>(Screen.Page);
        }

        [Fact]
        public void MainPageShowsFrontPageTodayAndTheMenuTheConfigAllows()
        {
            string shown = Login();
            Assert.Contains(StaticData.UPDATE_RECOMMENDED, shown);
            var menu = (FlexLayout)Screen.Find("menu");
            // Menu items are compared by StyleId, in exact order.
            Assert.Equal(new[] { "Messages", "R", "M", "MT", "Principal0", "Principal1", "Principal2", "Principal3", "Principal4", "Karbargs", "NoExercise", "Exam" },
                menu.Children.Select(c => c.StyleId));

            shown = Do("tap ftoday");
            Assert.Contains("روز دانش آموز", shown);
            Assert.Contains("اذان ظهر: 11:52", shown);
            Assert.Contains("بخوان به نام پروردگارت که آفريد", Do("tap quranicon.png"));
            Assert.Contains("ارزش هر کس به اندازه دانش اوست.", Do("tap hadithicon.png"));
            Assert.Contains("کارهای کوچک با هم کار بزرگ می سازند", Do("tap verboseicon.png"));
            Assert.Contains("توانا بود هر که دانا بود", Do("tap quoteicon.png"));
            Assert.Contains("رابرت کولير", Do("tap targeticon.png"));
            Assert.Contains("زنگ زود خورد", Do("tap jokeicon.png"));

            // Only the version fields change; the asserts expect the app to meet the minimum of
            // 2.0.10 but fall below the recommended 2.10, so only the recommendation shows.
            StartServer(data => { data["appinfo"]["minimumVersion"] = "2.0.10"; data["appinfo"]["recommendedVersion"] = "2.10"; });
            shown = Restart();
            Assert.DoesNotContain(StaticData.UPDATE_REQUIRED, shown);
            Assert.Contains(StaticData.UPDATE_RECOMMENDED, shown);
        }

        [Fact]
        public void MessagesListOpenDeleteAndNextPage()
        {
            StartServer(data =>
            {
                // Adds 20 messages, ids 100 to 119, to the first user; with the 3 already in the
                // test data that makes 23.
                var messages = (JArray)data.SelectToken("schools[0].users[0].messages");
                for (int id = 100; id < 120; id++)
                    messages.Add(new JObject { ["ID"] = id, ["Content"] = "پيام " + id, ["Sender"] = "معلم", ["EDate"] = "1403/09/01", ["Type"] = 1, ["Operation"] = 0, ["Deletable"] = true });
            });
            Login();
            // The first load stops at 20 and offers a refresh, which brings the other 3 and drops
            // the hint.
            Assert.Contains("<messagesView: 20 items, pull to refresh>", Do("tap پيامها"));
            Assert.Contains("<messagesView: 23 items>", Do("refresh messagesView"));

            var list = (ListView)Screen.Find("messagesView");
            // The list runs by descending id: indices 0 to 19 are ids 119 to 100, then 3, 2, 1.
            // Index 21 is therefore message 2, which opening marks visited.
            Assert.Contains("نمره رياضی شما <i>عالی</i>", Do("select messagesView 21"));
            Assert.True(Database.GetMessageRecord(2).Visited);

            // Deleting index 0 removes message 119 from both the list and the database.
            Do("back", "action messagesView 0 حذف");
            Assert.DoesNotContain(list.ItemsSource.Cast<MessageBean>(), m => m.Id == 119);
            Assert.Null(Database.GetMessageRecord(119));
            // The deletion shifted the list, so index 21 is now message 1; deleting it gives
            // GENERAL_ERROR and the message stays.
            Assert.Contains(StaticData.GENERAL_ERROR, Do("action messagesView 21 حذف"));
            Assert.Contains(list.ItemsSource.Cast<MessageBean>(), m => m.Id == 1);
        }

        [Fact]
        public void SchoolNewsOpensWithItsContentThenFromTheCache()
        {
            Login();
            Assert.Contains("جشن علم در سالن مدرسه برگزار شد", Do("tap fnews", "select schoolNews 0"));
            Do("back");
            StopServer();
            // With the server stopped, the item comes from the app's store, and its page loads no
            // http resource.
            string shown = Do("select schoolNews 0");
            Assert.Contains("جشن علم در سالن مدرسه برگزار شد", shown);
            Assert.DoesNotContain("src='http://", shown);

            StartServer(data => data["schools"][0]["news"][0]["writeTime"] = 1700000300);
            Restart();
            // After the writeTime change and a new start, the list is fetched online, and then the
            // item opens with airplane mode on.
            Assert.Contains("جشن علم در سالن مدرسه برگزار شد", Do("tap fnews", "airplane on", "select schoolNews 0"));
        }

        [Fact]
        public void AlbumsPageByPagePicturesAndDownload()
        {
            StartServer(data =>
            {
                var albums = (JArray)data.SelectToken("schools[0].albums");
                // Ten more albums, ids 2 to 11, make 11 in all; the first load shows 10.
                for (int id = 2; id <= 11; id++)
                    albums.Add(new JObject { ["id"] = id, ["year"] = 1402, ["ftitle"] = "آلبوم " + id, ["setting"] = 0, ["writeTime"] = 1600000000 + id, ["pics"] = new JArray() });
            });
            Login();
            Assert.Contains("<albumsView: 10 items, pull to refresh>", Do("tap falbum"));
            Assert.Contains("<albumsView: 11 items>", Do("refresh albumsView"));

            string shown = Do("select albumsView 0");
            Assert.IsType<AlbumPage>(Screen.Page);
            Assert.Contains("- کوه | (download.png)", shown);
            shown = Do("tap download.png");
            Assert.Contains("download: ", shown);
            // The download lands in the Download folder under this test's folder.
            Assert.True(File.Exists(Path.Combine(Home, "Download", "p1.png")));
        }

        [Fact]
        public void ReportsOfATypeAndDailyReportsByMonth()
        {
            // Adds a month entry holding one report for day 6; its days show only after the month
            // is tapped.
            StartServer(data => ((JArray)data.SelectToken("schools[0].users[0].karbargs")).Add(JObject.Parse(
                "{'month':'آبان','monthNum':8,'reports':[{'date':'1404/08/06','day':'سه شنبه','dayNum':6,'writeTime':1700000900,'file':'k806b','all':'0','html':'سال بعد'}]}")));
            Login();
            Assert.Contains("کارنامه R مهر", Do("tap گزارشهای سالانه"));
            Assert.Contains("<h1>کارنامه R</h1>", Do("tap کارنامه R مهر"));
            Do("back", "back");

            string shown = Do("tap گزارشهای روزانه");
            Assert.Contains("مهر", shown);
            Assert.DoesNotContain("دوشنبه 5 آبان", shown);
            Assert.Contains("سه شنبه 6 آبان", Do("tap آبان"));
            Assert.Contains("گزارش روز 6 آبان", Do("tap سه شنبه 6 آبان"));
            // Back from a report returns to KarbargsPage, and the report opens a second time.
            Do("back");
            Assert.IsType<KarbargsPage>(Screen.Page);
            Assert.Contains("گزارش روز 6 آبان", Do("tap سه شنبه 6 آبان"));

            // Changes one report's writeTime; after a new start the report still opens with
            // airplane mode on.
            StartServer(data => data.SelectToken("schools[0].users[0].karbargs[1].reports[1]")["writeTime"] = 1700000700);
            Restart();
            Assert.Contains("گزارش روز 6 آبان", Do("tap گزارشهای روزانه", "airplane on", "tap آبان", "tap سه شنبه 6 آبان"));
        }

        [Fact]
        public void NoExerciseExamsVotesAndDiscipline()
        {
            Login();
            Assert.Contains("- رياضی | 1403/08/12 | تمرين صفحه 20 انجام نشده", Do("tap عدم انجام تکليف"));
            Do("back");

            Do("tap آزمونها");
            var exams = ((ListView)Screen.Find("exams")).ItemsSource.Cast<OnlineExamsBean>().ToList();
            // Four exams are checked in list order for both their command and its colour.
            Assert.Equal(new[] { "شروع", "غيرفعال", "مشاهده", "مشاهده" }, exams.Select(e => e.Command));
            Assert.Equal(new[] { "#bce467", "#f4b7c0", "#92c4e5", "#92c4e5" }, exams.Select(e => e.CommandColor));
            string shown = Do("tap شروع");
            // &#34; is the HTML entity for a double quote, so the exam data sits in the page as
            // escaped JSON, and the page loads no http resource.
            Assert.Contains("{&#34;title&#34;:&#34;آزمون رياضی فصل 3&#34;", shown);
            Assert.DoesNotContain("src='http://", shown);
            Do("back", "back");

            Assert.Contains("- غيبت غيرموجه | 1403/08/01", Do("tap غيبت"));
            Do("back");
            Assert.Contains(StaticData.NO_ITEM_FOUND, Do("tap تاخير"));
        }

        [Fact]
        public void ContactRequestsAndSendingAMessage()
        {
            Login();
            Do("tap fcontact");
            Assert.Contains("browser: http://schools.example/s1001", Do("tap schools.example/s1001"));
            // The tapped label holds two numbers separated by a comma; only the first goes to the
            // dialer.
            Assert.Contains("dialer: 02112345678", Do("tap 02112345678,02112345679"));
            Assert.Contains("sms: 300012345", Do("tap 300012345"));
            Assert.Contains("email: info@schools.example", Do("tap info@schools.example"));
            Assert.Contains("open: geo:35.6892,51.3890", Do("tap تهران، خيابان آزادی، پلاک 12"));
            Assert.Contains(StaticData.ENTER_DATA, Do("tap submitMessageButton"));
            Assert.Contains(StaticData.SUCSESSFUL_MESSAGE_SUBMIT, Do("type editor سلام", "tap submitMessageButton"));
        }

        [Fact]
        public void ChangePasswordRulesThenLogout()
        {
            Login();
            Do("tap username.png", "tap changePassBtn");
            string Change(string old, string pass, string repeat) => Do("type oldpass " + old, "type pass " + pass, "type passrepeat " + repeat, "tap changePassButton");
            // Each change attempt breaks one rule, checked in turn: wrong old password, new equal
            // to current, mismatched repeat, weak, non-Latin. Only the last call succeeds.
            Assert.Contains(StaticData.ERROR_USER_PASS, Change("Wrong123", "Newpass77", "Newpass77"));
            Assert.Contains(StaticData.DO_NOT_SELECT_CURRENT_PASSWORD, Change("Pass1234", "Pass1234", "Pass1234"));
            Assert.Contains(StaticData.NO_MATCH_PASSWORDS, Change("Pass1234", "Newpass77", "Newpass78"));
            Assert.Contains(StaticData.WEEK_PASSWORD, Change("Pass1234", "abc", "abc"));
            Assert.Contains(StaticData.ONLY_LATIN_DATA, Change("Pass1234", "رمز", "رمز"));
            Assert.Contains(StaticData.SUCCESSFUL_CHANGE_PASSWORD, Change("Pass1234", "Newpass77", "Newpass77"));
            Assert.IsType<MainPage>(Screen.Page);

            string shown = Do("tap username.png", "tap logoutBtn");
            Assert.IsType<LoginPage>(Screen.Page);
            Assert.DoesNotContain("[sid:", shown);
            // After logout the old password fails and only the new one logs in, so the change
            // reached the server.
            Assert.Contains(StaticData.ERROR_USER_PASS, Do("type code s1001", "type pass Pass1234", "tap submitBtn"));
            Do("type code s1001", "type pass Newpass77", "tap submitBtn");
            Assert.IsType<MainPage>(Screen.Page);
        }
    }
}
