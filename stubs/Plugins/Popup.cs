// Stand-in for Rg.Plugins.Popup (not served by any registry): a popup page is shown as a modal
// page of the application, so the device draws it on top of the current page.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        protected override bool OnBackButtonPressed() => false;

        /// <summary>True lets a tap outside the popup close it.</summary>
        protected virtual bool OnBackgroundClicked() => true;

        /// <summary>A tap outside the popup, as the device reports one.</summary>
        public void SendBackgroundClicked()
        {
            if (OnBackgroundClicked())
                PopupNavigation.PopAsync();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static Task PushAsync(PopupPage page, bool animate = true) =>
            Application.Current.MainPage.Navigation.PushModalAsync(page, animate);

        public static Task PopAsync(bool animate = true) =>
            Application.Current.MainPage.Navigation.ModalStack.Count > 0
                ? Application.Current.MainPage.Navigation.PopModalAsync(animate)
                : Task.CompletedTask;
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) =>
            PopupNavigation.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true) =>
            PopupNavigation.PopAsync(animate);
    }
}
