/*
 * Fills news lists from the front page data. School news comes from Pagedata, with each item's
 * Thumbnail set from its Img; outside news comes from Extarnaldata, with the list chosen by
 * ExternalNewsType.
 */
using System.Collections.Generic;
using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.Resaneh;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using Xamarin.Forms;

namespace pridelia.Helper
{
    public static class NewsHelper
    {
        public static void LoadInternalNews(Page page, SchoolUser suser, FrontPage frontpage, ListView schoolNews)
        {
            // A missing Fpnews list is shown as an empty list rather than leaving ItemsSource
            // null.
            List<News> news = frontpage.Pinfo.Pagedata.Fpnews ?? new List<News>();
            foreach (News item in news)
            {
                // An item with no image gets NO_THUMBNAIL_ICON; otherwise its relative Img is
                // joined to the school Url with a slash, so Url "U" and Img "a.jpg" give
                // "U/a.jpg".
                item.Thumbnail = string.IsNullOrEmpty(item.Img) ? StaticData.NO_THUMBNAIL_ICON : $"{suser.School.Url}/{item.Img}";
            }
            schoolNews.ItemsSource = news;
        }

        public static void LoadExternalNews(FrontPage frontpage, ListView newsList, ExternalNewsType newsType)
        {
            ExternalData data = frontpage.Pinfo.Extarnaldata;
            // A value with no case below leaves the list's ItemsSource unchanged.
            switch (newsType)
            {
                case ExternalNewsType.QURAN_NEWS:
                    newsList.ItemsSource = data.Qurannews;
                    break;
                case ExternalNewsType.SPORT_NEWS:
                    newsList.ItemsSource = data.Sportnews;
                    break;
                case ExternalNewsType.KID_NEWS:
                    newsList.ItemsSource = data.Tebyankidnews;
                    break;
                case ExternalNewsType.IT_NEWS:
                    newsList.ItemsSource = data.Itnews;
                    break;
                case ExternalNewsType.EDU_NEWS:
                    newsList.ItemsSource = data.Edunews;
                    break;
            }
        }
    }
}
