/*
 * One labelled group of the page structure; Items holds the names that PageData.HasItem searches.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Frontpage
{
    public class PageStructureItem
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        
        [JsonProperty("items")]
        public List<string> Items { get; set; }
    }
}
