// Stand-in for Rg.Plugins.Popup's PopupPage: a content page shown above the navigation stack.
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// How the popup would come in and go out; kept only, nothing is animated here.
        /// </summary>
        public IPopupAnimation Animation { get; set; }
    }
}
