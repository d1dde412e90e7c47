/*
 * Builds the string keys under which cached lists and items are stored. Each key is a fixed prefix
 * followed by the values joined with underscores. Two items that agree on those values share one
 * key, so their cached data overwrite each other.
 */
using pridelia.Models.OnlineExam;
using pridelia.Models.Report;

namespace pridelia.Data
{
    public static class DatabaseKeys
    {
        public static string GetKarbargKey(KarbargBean karbarg)
        {
            return $"KARBARG_{karbarg.File}_{karbarg.All}";
        }

        public static string GetOnlineExamsKey(string etype)
        {
            return $"ONLINE_EXAMS_{etype}";
        }

        public static string GetOnlineExamKey(OnlineExamsBean exam)
        {
            return $"ONLINE_EXAM_{exam.Id}";
        }

        public static string GetPrincipalKey(int ptype)
        {
            return $"PRINCIPALS_{ptype}";
        }

        public static string GetReportsKey(string rtype)
        {
            return $"REPORTS_{rtype}";
        }

        public static string GetReportKey(ReportBean report)
        {
            // A report's key holds its Type, File and All in that order after REPORT_.
            return $"REPORT_{report.Type}_{report.File}_{report.All}";
        }
    }
}
