/*
 * Front-page content block: contact, hadis, joke, quotation, success quote, verbose, front-page
 * news and albums, config, calendar, prayer times and the page structure. HasItem reports whether
 * any page-structure group lists a given item name.
 */
using Newtonsoft.Json;
using pridelia.Models.Pictures;
using pridelia.Models.Resaneh;
using System;
using System.Collections.Generic;

namespace pridelia.Models.Frontpage
{
    public class PageData
    {
        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("hadis")]
        public Hadises Hadis { get; set; }

        [JsonProperty("joke")]
        public Jokes Joke { get; set; }

        [JsonProperty("quotation")]
        public Quotations Quotation { get; set; }

        [JsonProperty("successquote")]
        public Successquotes Successquote { get; set; }

        [JsonProperty("verbose")]
        public Verboses Verbose { get; set; }

        [JsonProperty("fpnews")]
        public List<News> Fpnews { get; set; }

        [JsonProperty("fpalbums")]
        public List<AlbumBean> Fpalbums { get; set; }

        [JsonProperty("config")]
        public Config Config { get; set; }

        [JsonProperty("calendar")]
        public List<CalendarItem> Calendar { get; set; }

        [JsonProperty("praydata")]
        public PrayTime Praydata { get; set; }

        [JsonProperty("pagestructure")]
        public List<PageStructureItem> PageStructureItems { get; set; }
        
        /// <summary>
        /// Linear scan over every group's Items using string Equals, which is ordinal and
        /// case-sensitive, returning at the first match. Example: groups [a, b] and [c] with item
        /// "c" return true on the third comparison. PageStructureItems and each group's Items must
        /// be non-null; Newtonsoft leaves them null when the JSON omits those keys.
        /// </summary>
        public bool HasItem(string item)
        {
            foreach (var parent in PageStructureItems)
            {
                foreach (var child in parent.Items)
                {
                    if (child.Equals(item))
                        return true;
                }
            }
            return false;
        }
    }
}
