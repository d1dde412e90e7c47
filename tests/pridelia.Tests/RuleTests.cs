/*
 * Checks single rules of the app, mostly by calling static helpers against the fresh data folder
 * from AppTest without logging in. The rules covered are password scoring, EncDec round trips,
 * education year codes, session load flags, API load bookkeeping that decides server calls, stored
 * messages, list paging and menu counts. The last test drives the UI instead.
 */
using System.Collections.Generic;
using System.Linq;
using pridelia.Data;
using pridelia.Helper;
using pridelia.Models.Api;
using pridelia.Models.Users;
using pridelia.Security;
using pridelia.Utility;
using Xamarin.Forms;
using Xunit;

namespace pridelia.Tests
{
    public class RuleTests : AppTest
    {
        [Fact]
        public void PasswordStrengthScoresLengthAndCharacterKinds()
        {
            // Empty is Blank; a space or non-Latin letters make it Invalid; 3 letters score Weak,
            // 5 Medium and 7 Strong, while 7 that include a digit score VeryStrong.
            Assert.Equal(PasswordScore.Blank, Password.CheckStrength(""));
            Assert.Equal(PasswordScore.Invalid, Password.CheckStrength("pass word"));
            Assert.Equal(PasswordScore.Invalid, Password.CheckStrength("رمز"));
            Assert.Equal(PasswordScore.Weak, Password.CheckStrength("abc"));
            Assert.Equal(PasswordScore.Medium, Password.CheckStrength("abcde"));
            Assert.Equal(PasswordScore.Strong, Password.CheckStrength("abcdefg"));
            Assert.Equal(PasswordScore.VeryStrong, Password.CheckStrength("abcdef7"));
        }

        [Fact]
        public void EncodingsDecodeBackBothWays()
        {
            var user = new User { Id = 501, Code = "s1001", Scourse = "ششم", Ssemester = "1", Sclass = "601" };
            // The token decodes to text that starts with the user's Id and Code, separated by
            // semicolons.
            Assert.StartsWith("501;s1001;S;", EncDec.PostDecrypt(user.Token, false));
            // Pairs round-trip when both sides get the same flag; the one-argument PreEncrypt
            // pairs with false, and accented Latin letters survive.
            Assert.Equal("Pass1234", EncDec.PostDecrypt(EncDec.PreEncrypt("Pass1234", false), false));
            Assert.Equal("Pass1234", EncDec.PostDecrypt(EncDec.PreEncrypt("Pass1234", true), true));
            Assert.Equal("Café ÿ", EncDec.PostDecrypt(EncDec.PreEncrypt("Café ÿ"), false));
            Assert.Equal("Café ÿ", EncDec.PostDecrypt(EncDec.PreEncrypt("Café ÿ", true), true));
            Assert.Equal("Pass1234", EncDec.Decrypt(EncDec.Encrypt("Pass1234", "رمز1"), "رمز1"));
        }

        [Fact]
        public void EducationYearCodesKeepTwoDigits()
        {
            // Month 08 of 1403 falls in the year 1403 to 1404, giving 03 and 04. Month 02 of 1400
            // still belongs to 1399 to 1400, giving 99 and 00, with leading zeros kept.
            Assert.Equal("0304", ConvertDate.currentEduYear("1403/08/01"));
            Assert.Equal("9900", ConvertDate.currentEduYear("1400/02/01"));
            Assert.Equal("0405", ConvertDate.nextEDUYear("0304"));
        }

        [Fact]
        public void LoadFlagsResetTheirOwnCounters()
        {
            // Setting a load flag while no counters are set must not throw.
            Session.SetCounters(null);
            Session.MessagesLoaded = true;

            var counters = new UserCounters { Counters = new Counters(), User = new User() };
            counters.Counters.Dreports.Add = 1;
            counters.Counters.Pdreports.Add = 1;
            Session.SetCounters(counters);
            // Only index 6 is true; it resets Pdreports to 0 changes, while Dreports keeps its 1.
            Session.ReportLoaded = new[] { false, false, false, false, false, false, true };
            Assert.Equal(1, counters.Counters.Dreports.Changes);
            Assert.Equal(0, counters.Counters.Pdreports.Changes);
        }

        [Fact]
        public void ApiCountersDecideServerCalls()
        {
            Assert.False(DatabaseHelper.IsApiAlreadyLoaded(API.MESSAGES, ""));
            Database.InitializeDatabase();
            Assert.False(DatabaseHelper.IsApiAlreadyLoaded(API.MESSAGES, ""));
            Assert.True(ApiHelper.NeedsServerCall(false, API.MESSAGES));
            Assert.False(ApiHelper.NeedsServerCall(true, API.MESSAGES));

            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.MESSAGES);
            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.LATENESSES);
            DatabaseHelper.UpdateLoadedApiSettingCache(ApiLoadedList.MTREPORTS);
            Assert.False(ApiHelper.NeedsServerCall(false, API.MESSAGES));
            // Marking LATENESSES counts as PRINCIPALS "1" but not "0", and MTREPORTS as REPORTS
            // "MT" but not "M".
            Assert.True(DatabaseHelper.IsApiAlreadyLoaded(API.PRINCIPALS, "1"));
            Assert.False(DatabaseHelper.IsApiAlreadyLoaded(API.PRINCIPALS, "0"));
            Assert.True(DatabaseHelper.IsApiAlreadyLoaded(API.REPORTS, "MT"));
            Assert.False(DatabaseHelper.IsApiAlreadyLoaded(API.REPORTS, "M"));

            var counters = new Counters();
            foreach (var property in typeof(Counters).GetProperties().Where(p => p.PropertyType == typeof(OperationCounter) && p.Name != "TodayCounter"))
                property.SetValue(counters, new OperationCounter());
            counters.Messages.Add = 2;
            DatabaseHelper.UpdateLoadedApiSettingCacheBasedonCounter(counters);
            // Adds accumulate, so 2 applied twice gives 4 changes; pending changes make a server
            // call needed again.
            DatabaseHelper.UpdateLoadedApiSettingCacheBasedonCounter(counters);
            Assert.Equal(4, DatabaseHelper.GetApiLoaded().LoadedMessages.Changes);
            Assert.True(ApiHelper.NeedsServerCall(false, API.MESSAGES));
        }

        [Fact]
        public void StoredMessageKeepsVisitedWhenFetchedAgain()
        {
            Database.SetMessageRecord(new Message { Id = 7, Content = "a" });
            DatabaseHelper.MessageVisited(7);
            Database.SetMessageRecord(new Message { Id = 7, Content = "b" });
            Assert.True(Database.GetMessageRecord(7).Visited);
            Assert.Equal("b", Database.GetMessageRecord(7).Content);
        }

        [Fact]
        public void GetRangeSlicesPagesFromZero()
        {
            var list = Enumerable.Range(0, 25).ToList();
            Assert.Equal(Enumerable.Range(0, 10), ListHelper<int>.GetRange(list, 0, 10));
            // Page 2 of size 10 over 25 items is 20 to 24, and page 3 is empty; the result is a
            // separate list, so clearing it leaves the source unchanged.
            Assert.Equal(Enumerable.Range(20, 5), ListHelper<int>.GetRange(list, 2, 10));
            Assert.Empty(ListHelper<int>.GetRange(list, 3, 10));
            ListHelper<int>.GetRange(list, 0, 10).Clear();
            Assert.Equal(25, list.Count);
        }

        [Fact]
        public void MenuCountsShowUntilTheSectionIsOpened()
        {
            Login();
            // The count label is the third child of each menu item.
            Label Count(string item) => (Label)((StackLayout)Screen.Find(item)).Children[2];
            Assert.True(Count("Messages").IsVisible);
            Assert.Equal("3", Count("Messages").Text);
            Assert.Equal("2", Count("NoExercise").Text);
            Assert.False(Count("Principal1").IsVisible);
            Assert.NotNull(Screen.Find("ftodayFrame"));

            Do("tap پيامها", "back");
            Assert.False(Count("Messages").IsVisible);
            Assert.True(Count("NoExercise").IsVisible);

            // Hidden counts and the NoExercise count survive a new start.
            Restart();
            Assert.False(Count("Messages").IsVisible);
            Assert.Equal("2", Count("NoExercise").Text);
            Do("tap ftoday");
            // Opening today removes its frame; Find throws when no element has that name.
            Assert.Throws<KeyNotFoundException>(() => Screen.Find("ftodayFrame"));
        }
    }
}
