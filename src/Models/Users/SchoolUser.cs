/*
 * Pairs a School with a User and builds the strings sent to the school site. The constructor
 * creates both parts, so a new instance can be checked and used at once. ValidUser builds on
 * ValidSchool, and every address starts from School.Url with DeviceHelper's platform name as the
 * app parameter.
 */
using Newtonsoft.Json;
using pridelia.Models.Frontpage;
using pridelia.Models.Api;
using pridelia.Helper;
using pridelia.Security;
using Xamarin.Essentials;
using pridelia.Utility;

namespace pridelia.Models.Users
{
    public class SchoolUser
    {
        [JsonProperty("school")]
        public School School { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        public SchoolUser()
        {
            this.School = new School();
            this.User = new User();
        }

        public bool ValidSchool() {
            return !string.IsNullOrEmpty(this.School.Name);
        }

        public bool ValidUser()
        {
            // Valid only when the school has a name and the user has a non-empty Code; User.Logout
            // clears Code, which makes this false.
            return ValidSchool() && !string.IsNullOrEmpty(this.User.Code);
        }

        public string AuthData()
        {
            // Builds an "S;" prefix followed by a JSON-like object in single quotes. Text fields
            // pass through JsonConvert.ToString with a single-quote delimiter, so embedded quotes
            // are escaped; Id is written as a bare number, and image is always null.
            return $"S;{{'info':{{'id':{User.Id},'name':{JsonConvert.ToString(User.Name, '\'')},'family':{JsonConvert.ToString(User.Family, '\'')},'scourse':{JsonConvert.ToString(User.Scourse, '\'')},'ssemester':{JsonConvert.ToString(User.Ssemester, '\'')},'sclass':{JsonConvert.ToString(User.Sclass, '\'')},'image':null}}}}";
        }          

        public string WebsiteUrl(bool token = false)
        {
            string platform = DeviceHelper.GetPlatform();
            // With token true the query is ?wt=<Token>&app=<platform>, otherwise only
            // ?app=<platform>, appended directly to School.Url.
            string pre = $"?{((token) ? "wt=" + this.User.Token + "&" : "")}app={platform}";
            return $"{this.School.Url}{pre}";
        }

        public string ApiUrl(API api,string param1 ="",string param2 = "")
        {
            string platform = DeviceHelper.GetPlatform();
            string baseUrl = this.School.Url;
            // Each API value maps to one Ajax.aspx function, and param1 fills its argument. No
            // branch uses param2, and an unmatched value returns an empty string. For REPORTS,
            // param1 is appended after the letter S to form the function name.
            if (api == API.FRONTPAGE)
                return $"{baseUrl}/Ajax.aspx?Function=Frontpage&app={platform}";
            if (api == API.ALBUMS)
                return $"{baseUrl}/Ajax.aspx?Function=Album&Cat=0&loadCat=1&app={platform}";
            if (api == API.ALBUM)
                return $"{baseUrl}/Ajax.aspx?Function=Album&Cat={param1}&loadCat=0&app={platform}";
            if (api == API.MESSAGES)
                return $"{baseUrl}/Ajax.aspx?Function=SMessages&startId={param1}&app={platform}";
            if (api == API.DELETE_MESSAGES)
                return $"{baseUrl}/Ajax.aspx?Function=DeleteMsg&messageID={param1}&app={platform}";
            if (api == API.NEWS)
                return $"{baseUrl}/Ajax.aspx?Lang=F&Function=Content&ID={param1}&app={platform}";
            if (api == API.ONLINE_EXAMS)
                return $"{baseUrl}/Ajax.aspx?Function=Exams&EType={param1}&app={platform}";
            if (api == API.ONLINE_EXAM)
                return $"{baseUrl}/Ajax.aspx?Function=TestExam&EID={param1}&app={platform}";
            if (api == API.PRINCIPALS)
                return $"{baseUrl}/Ajax.aspx?Function=ListDiscipline&CType={param1}&app={platform}";
            if (api == API.NO_EXERCISE)
                return $"{baseUrl}/Ajax.aspx?Function=SNoExercise&app={platform}";
            if (api == API.KARBARGS)
                return $"{baseUrl}/Ajax.aspx?Function=SKarbarg&app={platform}";
            if (api == API.REPORTS)
                return $"{baseUrl}/Ajax.aspx?Function=S{param1}&app={platform}";
            if (api == API.PASSWORD_CHANGE)
                return $"{baseUrl}/Ajax.aspx?Function=ChangePass&app={platform}";
            if (api == API.POST_MESSAGE)
                return $"{baseUrl}/Ajax.aspx?Function=ContactComment&app={platform}";
            return "";
        }
    }
}
