// Stand-in for the school's web server: the app server's AuthenticateUser.aspx and each school's Ajax.aspx
// and files. Every answer is built from the data file and the request; what a request changes (a deleted
// message, a new password, a posted comment, what a user has fetched) shows in the next one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using pridelia.Security;

public class SchoolServer
{
    private static readonly string[] DisciplineLists = { "absences", "latenesses", "diciplinaris", "outests", "applauses" };
    private static readonly Dictionary<string, string> ReportLists = new Dictionary<string, string>
    {
        { "R", "yreports" }, { "M", "mreports" }, { "MT", "mtreports" }, { "P", "preports" }, { "PT", "ptreports" }, { "D", "dreports" }, { "PD", "pdreports" }
    };
    private static readonly string[] TodayItems = { "hadis", "joke", "quotation", "successquote", "verbose" };

    private readonly JObject data;
    private readonly string filesFolder;
    private readonly Dictionary<JObject, HashSet<string>> fetched = new Dictionary<JObject, HashSet<string>>();

    public SchoolServer(string dataFile)
    {
        data = JObject.Parse(File.ReadAllText(dataFile));
        filesFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data", "school.json");
        Console.WriteLine($"school server on http://127.0.0.1:{port} with {dataFile}");
        Start(port, dataFile).WaitForShutdown();
    }

    public static WebApplication Start(int port, string dataFile)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add($"http://127.0.0.1:{port}");
        var server = new SchoolServer(dataFile);
        app.Run(server.Handle);
        app.Start();
        return app;
    }

    private async Task Handle(HttpContext context)
    {
        var request = context.Request;
        string path = request.Path.Value;
        var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
        Func<string, string> param = name => request.Query.ContainsKey(name) ? (string)request.Query[name] : form == null ? null : (string)form[name];
        string url = $"http://{request.Host.Host}{path}";
        var school = Schools.FirstOrDefault(s => url.StartsWith((string)s["url"] + "/"));
        string local = school == null ? null : url.Substring(((string)school["url"]).Length + 1);
        (int status, string body) answer;
        lock (data)
        {
            if (path.Equals("/wbutility/AuthenticateUser.aspx", StringComparison.OrdinalIgnoreCase))
                answer = (200, param("lprm") != null ? FrontPage(param("lprm")) : Authenticate(param("username"), param("pass"), param("ssid")));
            else if (local == "Ajax.aspx")
                answer = Ajax(school, param, request.Headers["wt"]);
            else
                answer = (404, "");
        }
        if (local != null && local != "Ajax.aspx" && File.Exists(Path.Combine(filesFolder, local)))
        {
            await context.Response.SendFileAsync(Path.Combine(filesFolder, local));
            return;
        }
        context.Response.StatusCode = answer.status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        await context.Response.WriteAsync(answer.body ?? "");
    }

    private IEnumerable<JObject> Schools => data["schools"].Children<JObject>();

    private static JObject PublicUser(JObject user)
    {
        var copy = (JObject)user.DeepClone();
        foreach (string name in new[] { "password", "messages", "exams", "votes", "discipline", "noexercises", "karbargs", "reports" })
            copy.Remove(name);
        return copy;
    }

    private static JObject PublicSchool(JObject school)
    {
        var copy = new JObject();
        foreach (string name in new[] { "id", "sid", "name", "gender", "tprefix", "type", "url", "state", "city", "area" })
            copy[name] = school[name];
        return copy;
    }

    private string Authenticate(string code, string pass, string sid)
    {
        var school = Schools.FirstOrDefault(s => (string)s["sid"] == sid);
        var user = school?["users"].Children<JObject>().FirstOrDefault(u => (string)u["code"] == code && (string)u["password"] == pass);
        if (user == null)
            return "";
        return new JObject { ["school"] = PublicSchool(school), ["user"] = PublicUser(user) }.ToString(Formatting.None);
    }

    // lprm = EncDec.PreEncrypt("id;tprefix;code;password")
    private string FrontPage(string lprm)
    {
        string[] parts = EncDec.PostDecrypt(lprm, false).Split(';');
        if (parts.Length != 4)
            return "";
        var school = Schools.FirstOrDefault(s => (string)s["id"] == parts[0] && (string)s["tprefix"] == parts[1]);
        var user = school?["users"].Children<JObject>().FirstOrDefault(u => (string)u["code"] == parts[2] && (string)u["password"] == parts[3]);
        if (user == null)
            return "";

        var pagedata = (JObject)school["pagedata"].DeepClone();
        var news = new JArray(school["news"].Select(n => { var copy = (JObject)n.DeepClone(); copy.Remove("content"); return copy; }));
        var albums = new JArray(school["albums"].Select(AlbumHeader));
        pagedata["fpnews"] = news;
        pagedata["fpalbums"] = new JArray(albums.Take(3));

        var counters = new JObject();
        int changes = 0, dailyChanges = 0;
        foreach (var list in UserLists(user))
        {
            int unseen = Unfetched(user, list.Key, list.Value);
            counters[list.Key] = Counter(unseen);
            changes += unseen;
            MarkFetched(user, list.Key, list.Value);
        }
        counters["news"] = Counter(Unfetched(user, "news", news));
        counters["album"] = Counter(Unfetched(user, "album", albums));
        changes += (int)counters["news"]["add"] + (int)counters["album"]["add"];
        var todayCounters = new Dictionary<string, string> { { "hadis", "hadis" }, { "joke", "joke" }, { "quotation", "quote" }, { "successquote", "quote" }, { "verbose", "verbose" } };
        foreach (string item in TodayItems)
        {
            int unseen = Unfetched(user, item, new[] { pagedata[item] });
            counters[todayCounters[item]] = Counter(unseen + ((int?)counters[todayCounters[item]]?["add"] ?? 0));
            dailyChanges += unseen;
        }
        int ayeh = Unfetched(user, "ayeh", new[] { school["externaldata"]["ayeh"] });
        counters["ayeh"] = Counter(ayeh);
        dailyChanges += ayeh;
        MarkFetched(user, "news", news);
        MarkFetched(user, "album", albums);
        MarkFetched(user, "ayeh", new[] { school["externaldata"]["ayeh"] });
        foreach (string item in TodayItems)
            MarkFetched(user, item, new[] { pagedata[item] });

        var now = DateTime.Now;
        var persian = new PersianCalendar();
        var front = new JObject
        {
            ["pinfo"] = new JObject { ["pagedata"] = pagedata, ["externaldata"] = school["externaldata"] },
            ["uinfo"] = new JObject { ["info"] = PublicUser(user), ["counters"] = counters, ["changes"] = changes, ["dailyChanges"] = dailyChanges },
            ["ainfo"] = data["appinfo"],
            ["todaydate"] = $"{persian.GetYear(now)}/{persian.GetMonth(now):00}/{persian.GetDayOfMonth(now):00}",
            ["utype"] = (bool)user["parent"] ? "PS" : "S"
        };
        return front.ToString(Formatting.None);
    }

    private static JObject Counter(int add) => new JObject { ["add"] = add, ["edit"] = 0, ["del"] = 0, ["refresh"] = 0 };

    private static JObject AlbumHeader(JToken album)
    {
        var copy = (JObject)album.DeepClone();
        copy.Remove("pics");
        return copy;
    }

    // the user's lists by their counter name
    private static Dictionary<string, IEnumerable<JToken>> UserLists(JObject user)
    {
        var lists = new Dictionary<string, IEnumerable<JToken>>
        {
            { "messages", user["messages"] },
            { "exams", user["exams"] },
            { "votes", user["votes"] },
            { "noexercises", user["noexercises"] },
            { "karbargs", user["karbargs"].SelectMany(m => m["reports"]) }
        };
        for (int i = 0; i < DisciplineLists.Length; i++)
            lists[DisciplineLists[i]] = user["discipline"][i];
        foreach (var report in ReportLists)
            lists[report.Value] = user["reports"][report.Key]?.SelectMany(y => y["reports"]) ?? Enumerable.Empty<JToken>();
        return lists;
    }

    private HashSet<string> Fetched(JObject user)
    {
        if (!fetched.TryGetValue(user, out var set))
            fetched[user] = set = new HashSet<string>();
        return set;
    }

    private int Unfetched(JObject user, string list, IEnumerable<JToken> items)
        => items.Count(item => !Fetched(user).Contains(list + ":" + item.ToString(Formatting.None)));

    private void MarkFetched(JObject user, string list, IEnumerable<JToken> items)
    {
        foreach (var item in items)
            Fetched(user).Add(list + ":" + item.ToString(Formatting.None));
    }

    // the user's own list, now fetched
    private string List(JObject user, string list, JToken entity, IEnumerable<JToken> items)
    {
        MarkFetched(user, list, items);
        return new JObject { ["entity"] = entity, ["message"] = "", ["time"] = DateTime.Now.ToString("s") }.ToString(Formatting.None);
    }

    private static JToken Without(JToken token, string field)
    {
        var copy = token.DeepClone();
        foreach (var obj in copy.SelectTokens("$.." + field).Select(t => t.Parent).ToList())
            obj.Remove();
        return copy;
    }

    // wt = EncDec.PreEncrypt("id;code;type;...")
    private static JObject UserOf(JObject school, string token)
    {
        if (school == null || string.IsNullOrEmpty(token))
            return null;
        string[] parts;
        try { parts = EncDec.PostDecrypt(token, false).Split(';'); }
        catch (FormatException) { return null; }
        return school["users"].Children<JObject>().FirstOrDefault(u => (string)u["id"] == parts[0] && (string)u["code"] == parts[1]);
    }

    private (int, string) Ajax(JObject school, Func<string, string> param, string token)
    {
        if (school == null)
            return (404, "");
        string function = param("Function");
        var user = UserOf(school, token);
        switch (function)
        {
            case "Album":
                if (param("loadCat") == "1")
                {
                    var years = school["albums"].GroupBy(a => (int)a["year"]).OrderByDescending(g => g.Key)
                        .Select(g => new JObject { ["num"] = g.Key, ["categories"] = new JArray(g.Select(a => new JObject { ["id"] = a["id"], ["title"] = a["ftitle"], ["setting"] = a["setting"], ["writeTime"] = a["writeTime"] })) });
                    return (200, new JObject { ["entity"] = new JObject { ["years"] = new JArray(years) } }.ToString(Formatting.None));
                }
                var album = school["albums"].FirstOrDefault(a => (string)a["id"] == param("Cat"));
                return album == null ? (404, "") : (200, new JObject { ["entity"] = new JObject { ["pics"] = album["pics"] } }.ToString(Formatting.None));
            case "Content":
                var news = school["news"].FirstOrDefault(n => (string)n["id"] == param("ID"));
                return news == null ? (404, "") : (200, (string)news["content"]);
            case "DeleteMsg":
                foreach (var owner in school["users"])
                {
                    var message = owner["messages"].FirstOrDefault(m => (string)m["ID"] == param("messageID"));
                    if (message != null && (bool)message["Deletable"])
                    {
                        message.Remove();
                        return (200, "1");
                    }
                    if (message != null)
                        return (403, "");
                }
                return (404, "");
            case "ContactComment":
                var comment = new JObject { ["name"] = param("name"), ["email"] = param("email"), ["receiver"] = param("receiver"), ["message"] = param("message"), ["sid"] = param("sid") };
                if (school["comments"] == null)
                    school["comments"] = new JArray();
                ((JArray)school["comments"]).Add(comment);
                Console.WriteLine($"comment to {school["name"]}: {comment.ToString(Formatting.None)}");
                return (200, "1");
        }
        if (user == null)
            return (401, "");
        switch (function)
        {
            case "SMessages":
                return (200, List(user, "messages", user["messages"], user["messages"]));
            case "Exams":
                string exams = param("EType") == "Vote" ? "votes" : "exams";
                return (200, List(user, exams, Without(user[exams], "content"), user[exams]));
            case "TestExam":
                string id = param("EID").Split('_')[0];
                var exam = user["exams"].Concat(user["votes"]).FirstOrDefault(e => (string)e["id"] == id);
                return exam == null ? (404, "") : (200, (string)exam["content"]);
            case "ListDiscipline":
                int ctype = int.Parse(param("CType"));
                return (200, List(user, DisciplineLists[ctype], user["discipline"][ctype], user["discipline"][ctype]));
            case "SNoExercise":
                return (200, List(user, "noexercises", user["noexercises"], user["noexercises"]));
            case "SKarbarg":
                return (200, List(user, "karbargs", Without(user["karbargs"], "html"), user["karbargs"].SelectMany(m => m["reports"])));
            case "GetReportFile":
                string[] rid = param("RID").Split(new[] { "___" }, StringSplitOptions.None);
                var reports = rid[0] == "Karbarg" ? user["karbargs"] : user["reports"][rid[0]];
                var report = reports?.SelectMany(r => r["reports"]).FirstOrDefault(r => (string)r["file"] == rid[1]);
                return report == null ? (404, "") : (200, (string)report["html"]);
            case "ChangePass":
                if (EncDec.PostDecrypt(param("prm1"), false) != (string)user["password"])
                    return (403, "");
                user["password"] = EncDec.PostDecrypt(param("prm2"), false);
                return (200, "1");
        }
        if (function.Length > 1 && ReportLists.TryGetValue(function.Substring(1), out string reportList))
        {
            var years = user["reports"][function.Substring(1)] ?? new JArray();
            return (200, List(user, reportList, Without(years, "html"), years.SelectMany(y => y["reports"])));
        }
        return (404, "");
    }
}
