/*
 * Shows change counts on the menus. Each main menu tile's StyleId selects an ApiLoaded counter
 * through MenuCounters, and the tile's count label shows that counter's Changes. The three bottom
 * menu frames become visible when their counters report changes. Both methods treat a null
 * ApiLoaded as no changes, which hides every count.
 */
using System;
using System.Collections.Generic;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Users;
using Xamarin.Forms;

namespace pridelia.Helper
{
    public static class NotificationHelper
    {
        // the ApiLoaded counter of each main menu item (MenuHelper)
        private static readonly Dictionary<string, Func<ApiLoaded, OperationCounter>> MenuCounters = new Dictionary<string, Func<ApiLoaded, OperationCounter>>
        {
            { "Messages", a => a.LoadedMessages },
            { StaticData.YREPORTS_TYPE, a => a.LoadedYreports },
            { StaticData.MREPORTS_TYPE, a => a.LoadedMreports },
            { StaticData.MTREPORTS_TYPE, a => a.LoadedMtreports },
            { StaticData.PREPORTS_TYPE, a => a.LoadedPreports },
            { StaticData.PTREPORTS_TYPE, a => a.LoadedPtreports },
            { StaticData.DREPORTS_TYPE, a => a.LoadedDreports },
            { StaticData.PDREPORTS_TYPE, a => a.LoadedPdreports },
            { "Principal0", a => a.LoadedAbsences },
            { "Principal1", a => a.LoadedLateness },
            { "Principal2", a => a.LoadedDisorders },
            { "Principal3", a => a.LoadedClassOutests },
            { "Principal4", a => a.LoadedApplauses },
            { "Karbargs", a => a.LoadedKarbargs },
            { "NoExercise", a => a.LoadedNoExercises },
            { "Exam", a => a.LoadedExams },
            { "Vote", a => a.LoadedVotes }
        };

        public static void UpdateMainMenuNotificationLabels(FlexLayout menu, ApiLoaded apiLoaded)
        {
            foreach (View view in menu.Children)
            {
                // Every child must be a tile built by MenuHelper.MenuItem. The casts and
                // Children[2] rely on its layout, and a StyleId that is missing from MenuCounters
                // throws KeyNotFoundException.
                StackLayout item = (StackLayout)view;
                Label countLabel = (Label)item.Children[2];
                // For example, a tile with StyleId "Karbargs" and LoadedKarbargs.Changes of 3
                // shows "3"; a count of 0 hides the label.
                int changes = apiLoaded == null ? 0 : MenuCounters[item.StyleId](apiLoaded).Changes;
                countLabel.Text = changes.ToString();
                countLabel.IsVisible = changes > 0;
            }
        }

        public static void UpdateButtomMenuNotificationLabels(Frame ftodayFrame, Frame fnewsFrame, Frame falbumFrame, ApiLoaded apiLoaded)
        {
            // With no ApiLoaded, each frame is hidden; && stops before the null counters are read.
            ftodayFrame.IsVisible = apiLoaded != null && apiLoaded.LoadedToday.Changes > 0;
            fnewsFrame.IsVisible = apiLoaded != null && apiLoaded.LoadedTodayNews.Changes > 0;
            falbumFrame.IsVisible = apiLoaded != null && apiLoaded.LoadedTodayAlbums.Changes > 0;
        }
    }
}
