/*
 * View item for one picture: index, image, caption, source URI and tap command, none of them read
 * from JSON.
 */
using System;
using Xamarin.Forms;

namespace pridelia.Models.Pictures
{
    public class ImageSourceBean
    {
        public int Index { get; set; }

        public ImageSource Image { get; set; }

        public string Title { get; set; }

        public string Uri { get; set; }

        public Command CommandClick { get; set; }

        /// <summary>
        /// False for a null, empty or whitespace-only Title.
        /// </summary>
        public bool HasCaption
        {
            get { return !string.IsNullOrWhiteSpace(Title); }
        }
    }
}
