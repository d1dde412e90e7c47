/*
 * Shared constants for the app: Persian user messages, resource URLs, colors, page sizes, report
 * type codes with their titles, setting keys and section labels. Two AuthenticationUrl overloads
 * build login URLs on the private SETTING_BASE_URL. One puts the credentials into plain query
 * parameters, and the other packs them into a single EncDec.PreEncrypt value. ReportTypeIndex
 * turns a report type code into its position in the same order that REPORT_TITLES uses.
 */
using pridelia.Helper;
using pridelia.Models.Report;
using pridelia.Models.Users;
using pridelia.Security;

namespace pridelia.Models
{
    public static class StaticData
    {
        public static readonly string DATABASE_NAME = "pridelia.db";        
        public static readonly string UPDATE_REQUIRED = "برای ادامه، بايد نسخه جديدتر برنامه را نصب کنيد.";
        public static readonly string UPDATE_RECOMMENDED = "توصيه می شود نسخه جديدتر برنامه را نصب کنيد.";
        
        public static readonly string SUCSESSFUL_MESSAGE_SUBMIT = "پيام شما با موفقيت ارسال شد.";
        public static readonly string ERROR_USER_PASS = "اطلاعات وارد شده صحیح نمی باشند";
        public static readonly string SUCCESSFUL_CHANGE_PASSWORD = "تغيير رمز با موفقيت انجام شد.";
        public static readonly string NO_MATCH_PASSWORDS = "گذرواژه و تکرار آن يکسان نيستند.";        
        public static readonly string WEEK_PASSWORD = "گذرواژه ضعيفی را انتخاب کرده ايد.";
        public static readonly string ONLY_LATIN_DATA = "تنها از حروف لاتين و اعداد استفاده نماييد";
        public static readonly string ENTER_DATA = "ابتدا اطلاعات را وارد نماييد";
        public static readonly string DELETE_NOT_ALLOWED = "داده مورد نظر را نمی توانيد حذف کنيد";
        public static readonly string GENERAL_ERROR = "متاسفانه مشکلی رخ داد.";
        public static readonly string INTERNET_CONNECTION_ERROR = "اتصال به اينترنت برقرار نيست.";
        public static readonly string DO_NOT_SELECT_CURRENT_PASSWORD = "گذرواژه جديد متفاوتی از گذرواژه فعلی را انتخاب نماييد";
        public static readonly string NO_ITEM_FOUND = "موضوعی يافت نشد";        
        public static readonly string NOT_SUPPORTED_DEVICE = "اين وسيله برای اجرای برنامه، پشتيبانی نشده است";

        public static readonly string GENERAL_IMAGE_REPO = "http://resource.appserver.example/SchoolApp/Images/";
        public static readonly string GENERAL_ICON_REPO = "http://resource.appserver.example/SchoolApp/Icon/";
        /// <summary>
        /// Composed from GENERAL_ICON_REPO, so this is ".../SchoolApp/Icon/NewsLogo/".
        /// GENERAL_ICON_REPO must stay declared above it, because static initializers run in
        /// textual order.
        /// </summary>
        public static readonly string NEWS_LOGO_REPO = GENERAL_ICON_REPO + "NewsLogo/";
        public static readonly string APP_ICON_REPO = GENERAL_ICON_REPO + "AppIcons/";
        public static readonly string NO_THUMBNAIL_ICON = APP_ICON_REPO + "/imagegallery.png";
        /// <summary>
        /// These are bare file names with no repository prefix, unlike the URL constants above.
        /// </summary>
        public static readonly string ALBUM_ICON = "gallery.png";
        public static readonly string ADDRESS_ICON = "address.png";
        public static readonly string PHONE_ICON = "phone.png";
        public static readonly string WEB_ICON = "web.png";
        public static readonly string SMS_ICON = "sms.png";
        public static readonly string EMAIL_ICON = "email.png";

        public static readonly int IMAGE_CACHE_DAYS = 30;

        /// <summary>
        /// Colors are "#RRGGBB" hex strings.
        /// </summary>
        public static readonly string TEXT_DEFAULT_COLOR = "#000000";
        public static readonly string TEXT_SUCCESS_COLOR = "#5ca551";
        public static readonly string TEXT_DANGER_COLOR = "#ed3434";
        public static readonly string LISTVIEW_GROUP_BG_COLOR = "#ff7e00";
        public static readonly string LISTVIEW_CHILD_BG_COLOR = "#ffffff";
        public static readonly string BACKGROUND_HIGHLIGHTED_COLOR = "#E6E6E6";

        /// <summary>
        /// Counts of items per page. Messages page by 20 and the other lists page by 10.
        /// </summary>
        public static readonly int MESSAGE_PAGE_SIZE = 20;
        public static readonly int NEWS_PAGE_SIZE = 10;
        public static readonly int ALBUM_PAGE_SIZE = 10;
        public static readonly int EXAM_PAGE_SIZE = 10;
        public static readonly int NO_EXERCISE_PAGE_SIZE = 10;
        public static readonly int PRINCIPAL_PAGE_SIZE = 10;

        /// <summary>
        /// Report type codes. ReportTypeIndex maps them to 0 through 6 in exactly this order.
        /// </summary>
        public static readonly string YREPORTS_TYPE = "R";
        public static readonly string MREPORTS_TYPE = "M";
        public static readonly string MTREPORTS_TYPE = "MT";
        public static readonly string PREPORTS_TYPE = "P";
        public static readonly string PTREPORTS_TYPE = "PT";
        public static readonly string DREPORTS_TYPE = "D";
        public static readonly string PDREPORTS_TYPE = "PD";

        /// <summary>
        /// The seven titles line up by index with ReportTypeIndex, so position 0 pairs with
        /// YREPORTS_TYPE and position 6 pairs with PDREPORTS_TYPE. Reordering either list without
        /// the other breaks that pairing.
        /// </summary>
        public static readonly string[] REPORT_TITLES = { "گزارشهای سالانه", "گزارشهای ماهانه", "گزارشهای تجمعی ماهانه"
                                                            , "گزارشهای دوره ای", "گزارشهای تجمعی دوره ای",
                                                            "گزارشهای توصيفی ماهانه", "گزارشهای توصيفی دوره ای" };
        /// <summary>
        /// Five fixed titles, and each one's position in this array is its index.
        /// </summary>
        public static readonly string[] PRINCIPAL_TITLES = { "غيبت", "تاخير", "بی نظمی در کلاس", "اخراج از کلاس"
                                                             ,"تشويق انضباطی" };


        /// <summary>
        /// These are key names for stored settings, not setting values.
        /// </summary>
        public static readonly string SAMPLE_SETTING_KEY = "SAMPLE_KEY";
        public static readonly string USER_AUTH_KEY = "USER_AUTH_KEY";
        public static readonly string APIS_LOADED_KEY = "LOADED_APIS";      
        

        public static readonly string BESMELLAH = "عبارت بسم الله الرحمن الرحيم";
        public static readonly string AYEHROOZ = "آيه روز";
        public static readonly string BENAMEKHODA = "عبارت به نام خدا";
        public static readonly string SALAVAT = "عبارت صلوات";
        public static readonly string DOAFARAJ = "دعاي فرج";
        public static readonly string DATE = "ساعت و تاريخ";
        public static readonly string OGHATESHARI = "نمايش اوقات شرعي";
        public static readonly string HADIS = "حديث روز";
        public static readonly string SOKHANEBOZORGAN = "سخني از بزرگان";
        public static readonly string SUCCESSQUOTE = "جمله موفقيت";
        public static readonly string MOLANA = "سخني از مولانا";
        public static readonly string SADI = "سخني از سعدی";
        public static readonly string HAFEZ = "سخني از حافظ";
        public static readonly string VERBOSE = "ضرب المثل روز";
        public static readonly string JOKE = "لطيفه روز";
        public static readonly string FALHAFEZ = "فال حافظ";
        public static readonly string FPAGENEWS = "اخبار صفحه نخست";
        public static readonly string FPAGEALBUMSLIDE = "اسلايد جديدترين عکسها";
        public static readonly string FPAGEALBUM = "آلبوم جديدترين عکسها";
        public static readonly string SOKHANEMODIR = "سخن مدير";
        public static readonly string SOKHANEROOZ= "سخن روز";
        public static readonly string MATNESAFHEYENOKHOST = "متن صفحه نخست";
        public static readonly string GROUPNEWS = "جديدترين مطالب گروهها";
        public static readonly string CONTACT = "اطلاعات تماس";
        public static readonly string SITEMAP = "نقشه سايت";
        public static readonly string BDATE = "تبريک تولد";
        public static readonly string GROUPS = "ليست گروهها";
        public static readonly string NEWS= "جديدترين خبرها";
        public static readonly string VOTE= "نظرسنجی";
        public static readonly string ABOHAVA = "وضعيت آب و هوا";
        public static readonly string SEARCH = "جستجو در اينترنت";
        public static readonly string QURANNEWS = "اخبار قرآنی";
        public static readonly string EDUNEWS = "اخبار آموزش پرورش";
        public static readonly string STUDENTRESEARCHNEWS = "پژوهشهای دانش آموزی";
        public static readonly string TEBYANKIDNEWS = "اخبار کودک و نوجوان";
        public static readonly string HEALTHNEWS = "اخبار پزشکي و سلامت";
        public static readonly string FOODNEWS = "اخبار تغذيه و آشپزی";
        public static readonly string ARTNEWS = "اخبار هنري";
        public static readonly string ITNEWS = "اخبار دنياي فن آوري";
        public static readonly string SPORTNEWS = "اخبار ورزشي";
        public static readonly string OCCASION = "تصاوير مناسبت روز";
                

        public static string AuthenticationUrl(string code, string pass, string sid)
        {
            // SETTING_BASE_URL ends with "/", so the path follows it directly. The values go in as
            // given: code "12", pass "ab" and sid "9" yield
            // ".../wbutility/AuthenticateUser.aspx?username=12&pass=ab&ssid=9".
            return string.Format("{0}wbutility/AuthenticateUser.aspx?username={1}&pass={2}&ssid={3}", SETTING_BASE_URL, code, pass, sid);
        }
        public static string AuthenticationUrl(SchoolUser suser)
        {
            // School.Id, School.Tprefix, User.Code and User.Password are joined with semicolons
            // (for example "7;t;12;ab") and then passed through EncDec.PreEncrypt. suser.School
            // and suser.User must both be non-null.
            string LoginParam = EncDec.PreEncrypt(string.Format("{0};{1};{2};{3}",
                        suser.School.Id, suser.School.Tprefix, suser.User.Code, suser.User.Password));
            // All login fields travel as the single lprm parameter, and app carries
            // DeviceHelper.GetPlatform().
            return string.Format("{0}wbutility/AuthenticateUser.aspx?lprm={1}&app={2}", SETTING_BASE_URL, LoginParam, DeviceHelper.GetPlatform());
        }
        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so "MT" matches only MTREPORTS_TYPE and
        /// never the "M" test before it, while "m" matches nothing.
        /// </summary>
        public static int ReportTypeIndex(string rtype)
        {
            if (rtype == StaticData.YREPORTS_TYPE)
                return 0;
            if (rtype == StaticData.MREPORTS_TYPE)
                return 1;
            if (rtype == StaticData.MTREPORTS_TYPE)
                return 2;
            if (rtype == StaticData.PREPORTS_TYPE)
                return 3;
            if (rtype == StaticData.PTREPORTS_TYPE)
                return 4;
            if (rtype == StaticData.DREPORTS_TYPE)
                return 5;
            if (rtype == StaticData.PDREPORTS_TYPE)
                return 6;
            // Null, empty or unknown codes fall through to -1, which is not a valid REPORT_TITLES
            // index.
            return -1;
        }
        
        /// <summary>
        /// This field is declared last but is read only inside methods. Static initialization
        /// completes before any method reads it, so it is never null there.
        /// </summary>
        private static readonly string SETTING_BASE_URL = "http://www.appserver.example/";
    }
}
