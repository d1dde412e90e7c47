/*
 * Holds one message read from JSON and derives display values from it: a colour from Type, a
 * background and style name from Visited, a sender label and a short plain-text preview of
 * Content. Each derived value is recomputed on every read, so changing Visited or Content changes
 * it at once.
 */
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

namespace pridelia.Models.Message
{
    public class MessageBean
    {
        [JsonProperty("ID")]
        public long Id { get; set; }

        [JsonProperty("Content")]
        public String Content { get; set; }

        [JsonProperty("Sender")]
        public String Sender { get; set; }

        [JsonProperty("EDate")]
        public String Date { get; set; }

        [JsonProperty("Type")]
        public int Type { get; set; }

        [JsonProperty("Operation")]
        public int Operation { get; set; }

        [JsonProperty("Deletable")]
        public bool Deletable { get; set; }

        public string MessageColor
        {
            get {
                // The colour comes from the last decimal digit of Type: 10 gives 0 (danger), 12
                // gives 2 (success), and 13 falls through to the default.
                if (Type % 10 == 0)
                    return StaticData.TEXT_DANGER_COLOR;
                if (Type % 10 == 2)
                    return StaticData.TEXT_SUCCESS_COLOR;
                return StaticData.TEXT_DEFAULT_COLOR;
            }
        }

        public bool Visited { get; set; }

        public string SenderName
        {
            get
            {
                if (Sender == "مديريت")
                    return "مديريت سايت";
                return Sender;
            }
        }

        public string Background
        {
            get
            {
                if (!Visited)
                    return StaticData.BACKGROUND_HIGHLIGHTED_COLOR;
                return "transparent";
            }
        }

        public string Snippet
        {
            get
            {
                // Tags are replaced with a space rather than removed, so the words on either side
                // stay apart; Content must not be null here.
                var regex = new Regex("<[^>]+>", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
                string content = regex.Replace(this.Content, " ");
                content = content.Replace('\r', ' ');
                content = content.Replace('\n', ' ');
                content = content.Trim();
                // A 150-character text becomes its first 100 characters plus "...", so the result
                // is at most 103 characters long.
                if (content.Length > 100)
                {
                    content = content.Substring(0, 100) + "...";
                }
                return content;
            }
        }

        public string Style
        {
            get
            {
                if (!Visited)
                    return "MessageBox";
                return "VisitedMessageBox";
            }
        }
    }
}
