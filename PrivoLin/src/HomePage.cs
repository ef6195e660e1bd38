using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// The one page of the app: every screen swaps its Content, and each new Content is pushed on
    /// Settings.PageStack so the back button can return to the layout shown before it.
    /// </summary>
    public class HomePage : ContentPage
    {
        bool goingBack;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ContentProperty.PropertyName && !goingBack && Content != null)
            {
                Settings.PageStack.Push(Content);
            }
        }

        /// <summary>
        /// On the first screen after the splash this returns false, so the system closes the app.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Settings.PageStack.Count <= 2)
            {
                return false;
            }
            Settings.PageStack.Pop();
            goingBack = true;
            Content = Settings.PageStack.Peek();
            goingBack = false;
            return true;
        }
    }
}
