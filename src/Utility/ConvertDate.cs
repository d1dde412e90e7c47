/*
 * Date and time helpers built around the Persian calendar. They read the current Persian date
 * through PersianCalendar, format dates as year/MM/dd and times as HH:mm or HH:mm:ss, convert a
 * Persian date string to a Gregorian one with integer arithmetic, and return Persian day and month
 * names. Several helpers work on an EDU year that starts on the first day of month 7, written as
 * the two short years side by side, e.g. 0203. The time-window checks compare these fixed-width
 * strings directly, so their ordering relies on the padding done by dateFormat and timeFormat.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace pridelia.Utility
{
    public static class ConvertDate
    {
        //convert ints to date values
        public static string dateFormat(int Y, int M, int D)
        {
            // Month and day are zero-padded and the year is not, e.g. (1402, 7, 5) gives
            // 1402/07/05.
            return string.Format("{0}/{1}/{2}", Y, M.ToString().PadLeft(2, '0'), D.ToString().PadLeft(2, '0'));
        }
        /// <summary>
        /// Each part is padded to two digits; showSeconds false drops the seconds and their colon,
        /// so (9, 5, 7) gives 09:05:07 or 09:05.
        /// </summary>
        public static string timeFormat(int H, int M, int S, bool showSeconds = true)
        {
            return string.Format("{0}:{1}{2}", H.ToString().PadLeft(2, '0')
                , M.ToString().PadLeft(2, '0')
                , showSeconds ? ":" + S.ToString().PadLeft(2, '0') : "");
        }
        /// <summary>
        /// Converts a Persian date to a Gregorian one in two stages: it counts days up to the given
        /// date into l_days, then splits that count back into year, month and day. Months 1 to 6
        /// add 31 days each and later months add 30, so month 7 adds 186 and month 8 adds 216.
        /// </summary>
        private static string shamsiToMiladi(int iYear, int iMonth, int iDay)
        {
            long l_g_y;
            int l_g_m, l_g_d;
            long l_days;
            if (iYear >= 0)
                l_g_y = iYear - 474;
            else
                l_g_y = iYear - 473;
            long l1 = 474 + (l_g_y % 2820);
            int l2;
            if (iMonth <= 7)
                l2 = (iMonth - 1) * 31;
            else
                l2 = ((iMonth - 1) * 30) + 6;
            long l3 = (l1 * 682 - 110) / 2816;
            // Worked example: 1400/01/01 gives l_g_y 926, l1 1400, l2 0, l3 339 and l_days = 1 +
            // 339 + 1399 * 365 + 1948320 = 2459295.
            l_days = iDay + l2 + l3 + (l1 - 1) * 365 + (l_g_y / 2820 * 1029983) + 1948320;

            // Counts above 2299160 take this branch, and the example count 2459295 comes out as
            // day 21, month 3, year 2021. Smaller counts use the other formula below.
            if (l_days > 2299160)
            {
                long l4 = l_days + 68569;
                long l5 = 4 * l4 / 146097;
                l4 = l4 - ((146097 * l5 + 3) / 4);
                long l6 = 4000 * (l4 + 1) / 1461001;
                l4 = l4 - (1461 * l6 / 4) + 31;
                long l7 = 80 * l4 / 2447;
                iDay = (int)(l4 - (2447 * l7 / 80));
                l4 = l7 / 11;
                iMonth = (int)((l7 + 2) - (12 * l4));
                iYear = (int)((100 * (l5 - 49)) + l6 + l4);
            }
            else
            {
                l_g_y = l_days + 1402;
                long l12 = ((l_g_y - 1) / 1461);
                l_g_m = (int)(l_g_y - 1461 * l12);
                int l8 = (int)((l_g_m - 1) / 365 - l_g_m / 1461);
                l_g_d = (int)(l_g_m - (365 * l8) + 30);
                l_g_y = 80 * l_g_d / 2447;
                iDay = (int)(l_g_d - 2447 * l_g_y / 80);
                l_g_d = (int)(l_g_y / 11);
                iMonth = (int)(l_g_y + 2 - 12 * l_g_d);
                iYear = (int)(4 * l12 + l8 + l_g_d - 4716);
            }
            return dateFormat(iYear, iMonth, iDay);
        }
        public static string getMiladiDate()
        {
            DateTime DT = DateTime.Now;
            return dateFormat(DT.Year, DT.Month, DT.Day);
        }
        /// <summary>
        /// Expects the fixed yyyy/MM/dd layout, because the parts are cut at positions 0, 5 and 8
        /// rather than split on the separator.
        /// </summary>
        public static string getMiladi(string shamsiDate)
        {
            string tmpYear = shamsiDate.Substring(0, 4);
            string tmpMonth = shamsiDate.Substring(5, 2);
            string tmpDay = shamsiDate.Substring(8, 2);

            int iYear = Convert.ToInt32(tmpYear);
            int iMonth = Convert.ToInt32(tmpMonth);
            int iDay = Convert.ToInt32(tmpDay);

            return shamsiToMiladi(iYear, iMonth, iDay);
        }
        /// <summary>
        /// The output uses dateFormat's layout, which getMiladi, currentEduYear and the time checks
        /// parse.
        /// </summary>
        public static string getShamsi(DateTime DT)
        {
            PersianCalendar PC = new PersianCalendar();
            return dateFormat(PC.GetYear(DT), PC.GetMonth(DT), PC.GetDayOfMonth(DT));
        }
        /// <summary>
        /// Uses the last two digits of the year. From month 7 on, the cycle runs from this year to
        /// the next; otherwise it runs from last year to this one. E.g. 1402/08/10 gives 0203,
        /// 1402/03/10 gives 0102, and 1400/03/01 wraps to 9900.
        /// </summary>
        public static string currentEduYear(string shamsiDate)
        {
            string tmpYear = shamsiDate.Substring(0, 4);
            tmpYear = tmpYear.Remove(0, 2);
            shamsiDate = shamsiDate.Remove(0, 5);
            string tmpMonth = shamsiDate.Substring(0, 2);
            shamsiDate = shamsiDate.Remove(0, 3);
            string tmpDay = shamsiDate;

            string EDUYear = "";

            int day = Convert.ToInt32(tmpDay);
            int month = Convert.ToInt32(tmpMonth);
            int year = Convert.ToInt32(tmpYear);

            if (month > 6)
                EDUYear = year.ToString("00") + ((year + 1) % 100).ToString("00");
            else
                EDUYear = ((year + 99) % 100).ToString("00") + year.ToString("00");

            return EDUYear;
        }
        public static string currentEduYear()
        {
            return currentEduYear(getDate());
        }
        /// <summary>
        /// Adds one to both halves modulo 100, so 0203 becomes 0304 and 9900 becomes 0001.
        /// </summary>
        public static string nextEDUYear(string currentEduYear)
        {
            int year = Convert.ToInt32(currentEduYear.Substring(0, 2));
            int endYear = Convert.ToInt32(currentEduYear.Substring(2, 2));

            return ((year + 1) % 100).ToString("00") + ((endYear + 1) % 100).ToString("00");
        }
        /// <summary>
        /// Returns the first day of month 7 in the cycle's starting year, e.g. a current date of
        /// 1402/03/15 gives 1401/07/01.
        /// </summary>
        public static string EDUStartDate()
        {
            string dt = getDate();
            int year = Convert.ToInt32(dt.Split('/')[0]);
            int month = Convert.ToInt32(dt.Split('/')[1]);

            return (month > 6 ? year : (year - 1)) + "/07/01";
        }
        /// <summary>
        /// Splits a second count into hours, minutes and seconds and joins the non-zero parts with
        /// Persian unit words and a Persian conjunction. E.g. 3725 gives 1 hour, 2 minutes and 5
        /// seconds, and 0 gives an empty string. Hours are never folded into days.
        /// </summary>
        public static string adornTime(int TSeconds)
        {
            int hour = TSeconds / 3600;
            int Remain = TSeconds % 3600;
            int Minute = Remain / 60;
            int Second = TSeconds % 60;
            string Result = "";

            if (hour > 0)
                Result += hour.ToString() + " ساعت ";
            if (Minute > 0)
            {
                if (Result != "")
                    Result += " و ";
                Result += Minute.ToString() + " دقيقه ";
            }
            if (Second > 0)
            {
                if (Result != "")
                    Result += " و ";
                Result += Second.ToString() + " ثانيه ";
            }
            return Result;
        }
        public static string adornTime(TimeSpan TS)
        {
            // Milliseconds are dropped, and days are converted to seconds so they appear as extra
            // hours.
            return adornTime(TS.Seconds + TS.Minutes * 60 + TS.Hours * 3600 + TS.Days * 86400);
        }
        public static string dayOfWeek(string Lang)
        {
            DateTime DT = DateTime.Now;
            if (Lang == "E")
                return DT.DayOfWeek.ToString();
            else
                return getFarsiDayName((DT));
        }
        public static int getDayNum(DayOfWeek DW)
        {
            return (int)DW;
        }
        /// <summary>
        /// The index follows DayOfWeek numbering, 0 for Sunday to 6 for Saturday; any other number
        /// gives an empty string.
        /// </summary>
        public static string getFarsiDayName(int Day)
        {
            if (Day == 0)
                return "يکشنبه";
            if (Day == 1)
                return "دوشنبه";
            if (Day == 2)
                return "سه شنبه";
            if (Day == 3)
                return "چهارشنبه";
            if (Day == 4)
                return "پنجشنبه";
            if (Day == 5)
                return "جمعه";
            if (Day == 6)
                return "شنبه";
            return "";
        }
        public static string getFarsiDayName(DateTime DT)
        {
            return getFarsiDayName(getDayNum(DT.DayOfWeek));
        }
        public static string getDate()
        {
            return getShamsi(DateTime.Now);
        }
        /// <summary>
        /// Starts from DateTime.Today and adds Offset days, so negative values go back in time.
        /// </summary>
        public static string getDate(int Offset)
        {
            return getShamsi(DateTime.Today.AddDays(Offset));
        }
        public static string getTime(DateTime DT, bool showSeconds = true)
        {
            return timeFormat(DT.Hour, DT.Minute, DT.Second, showSeconds);
        }
        public static string getTime(bool showSeconds = true)
        {
            return getTime(DateTime.Now, showSeconds);
        }
        /// <summary>
        /// The twelve month names in cycle order, beginning with month 7, so index 0 is month 7 and
        /// index 6 is month 1.
        /// </summary>
        public static string[] getEDUMonthNames()
        {
            string[] MonthNames = { "مهر", "ابان", "آذر", "دی", "بهمن", "اسفند"
                                      , "فروردين", "ارديبهشت", "خرداد", "تير", "مرداد", "شهريور" };
            return MonthNames;
        }
        /// <summary>
        /// Maps month 1..12 to its Persian name; any other value returns an empty string.
        /// </summary>
        public static string getMonthName(int Month)
        {
            if (Month == 1)
                return "فروردين";
            if (Month == 2)
                return "ارديبهشت";
            if (Month == 3)
                return "خرداد";
            if (Month == 4)
                return "تير";
            if (Month == 5)
                return "مرداد";
            if (Month == 6)
                return "شهريور";
            if (Month == 7)
                return "مهر";
            if (Month == 8)
                return "آبان";
            if (Month == 9)
                return "آذر";
            if (Month == 10)
                return "دی";
            if (Month == 11)
                return "بهمن";
            if (Month == 12)
                return "اسفند";
            return "";
        }
        public static string getDetailedShamsiDate()
        {
            return getDetailedShamsiDate(DateTime.Now, getDate());
        }
        public static string getDetailedShamsiDate(string shamsiDate)
        {
            // getMiladi and Convert.ToDateTime, which parses the text with the current culture,
            // are used only to find the weekday. Day and month are read from the Persian string
            // itself.
            return getDetailedShamsiDate(Convert.ToDateTime(getMiladi(shamsiDate)), shamsiDate);
        }
        /// <summary>
        /// The result is weekday name, unpadded day and month name separated by spaces, so day 05
        /// prints as 5.
        /// </summary>
        public static string getDetailedShamsiDate(DateTime DT, string shamsiDate)
        {
            string DayName = getFarsiDayName(DT);
            int Day = Convert.ToInt32(shamsiDate.Split('/')[2]);
            int tmpMonth = Convert.ToInt32(shamsiDate.Split('/')[1]);
            string Month = getMonthName(tmpMonth);
            return DayName + " " + Day + " " + Month;
        }
        /// <summary>
        /// True when now is at or after the given Persian date and HH:mm time. An empty SDate means
        /// no lower bound, and STime is checked only when today equals SDate. The plain string
        /// comparison matches date order because both sides are zero-padded and fixed width.
        /// </summary>
        public static bool isAfterTime(string SDate, string STime)
        {
            string Date = ConvertDate.getDate();
            // getTime yields HH:mm:ss, so removing three characters from index 5 drops the seconds
            // to match the HH:mm form of STime.
            string Time = ConvertDate.getTime().Remove(5, 3);

            bool Result = true;
            if (SDate != string.Empty)
            {
                Result = Result && !(Date.CompareTo(SDate) < 0);
                if (STime != "" && Date.CompareTo(SDate) == 0)
                    Result = Result && !(Time.CompareTo(STime) < 0);
            }
            return Result;
        }
        /// <summary>
        /// Mirror of isAfterTime: true when now is at or before EDate and ETime, with the same
        /// empty-string and same-day rules.
        /// </summary>
        public static bool isBeforeTime(string EDate, string ETime)
        {
            string Date = ConvertDate.getDate();
            string Time = ConvertDate.getTime().Remove(5, 3);

            bool Result = true;
            if (EDate != string.Empty)
            {
                Result = Result && !(Date.CompareTo(EDate) > 0);
                if (ETime != "" && Date.CompareTo(EDate) == 0)
                    Result = Result && !(Time.CompareTo(ETime) > 0);
            }
            return Result;
        }
        /// <summary>
        /// Both ends are inclusive at minute level. A window ending 1402/07/01 10:00 is still open
        /// at 10:00:59, because the seconds are dropped.
        /// </summary>
        public static bool isRightTime(string SDate, string STime, string EDate, string ETime)
        {
            return isAfterTime(SDate, STime) && isBeforeTime(EDate, ETime);
        }
        /// <summary>
        /// Builds an HTML table of thirteen rows. The first has an empty label and the other twelve
        /// list the months in cycle order from month 7. Every row has 31 numbered day cells
        /// whatever the month's real length.
        /// </summary>
        public static string EDUYearCalendar()
        {
            string[] MonthNames = { "", "مهر", "آبان", "آذر", "دي", "بهمن", "اسفند"
                                      , "فروردين", "ارديبهشت", "خرداد", "تير", "مرداد", "شهريور"};
            string Table = "<table id='YCalenderTable'>";
            foreach (string mName in MonthNames)
            {
                Table += string.Format("<tr onmouseover='this.style.backgroundColor:#eee' onmouseout='this.style.backgroundColor:none'><td>{0}</td>", mName);
                for (int j = 1; j < 32; j++)
                {
                    Table += string.Format("<td>{0}</td>", j);
                }
                Table += "</tr>";
            }
            Table += "</table>";
            return Table;
        }
    }
}
