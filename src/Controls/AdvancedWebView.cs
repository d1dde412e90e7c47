/*
 * A WebView subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace pridelia.Controls
{
    public class AdvancedWebView : WebView
    {
    }
}
