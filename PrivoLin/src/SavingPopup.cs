/*
 * Shows a modal saving popup: a white, rounded box with a spinning activity indicator above a bold
 * message, centred in a transparent layout of the given size. The constructor stores the width and
 * height first, because InitializeComponents uses them to place the box. It then applies the
 * shared font settings and makes the layout the page content. The back button and taps outside the
 * box are both intercepted, so the popup stays until code removes it.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class SavingPopup: Rg.Plugins.Popup.Pages.PopupPage
    {
        private int w;
        private int h;
        private AbsoluteLayout Container;
        private AbsoluteLayout ALSaving;
        private CustomLabel LBSaving;
        private ActivityIndicator AILoading;
        private HomePage home;
        public SavingPopup(int w,int h,HomePage home)
        {
            this.w = w;
            this.h = h;
            this.home = home;

            InitializeComponents();

            Settings.SetFont(ref Container);

            Content = Container;
    
        }

        private void InitializeComponents()
        {
            Container = new AbsoluteLayout() { WidthRequest = w, HeightRequest = h,BackgroundColor=Color.Transparent };


            // The box is one indicator row plus one label row high, which matches the label being
            // placed at Settings.ButtonHeight.
            ALSaving = new AbsoluteLayout() { WidthRequest = 200, HeightRequest = Settings.ButtonHeight + Settings.CustomLabelheight ,BackgroundColor=Color.White };

            AILoading = new ActivityIndicator() { WidthRequest = 200, HeightRequest = Settings.ButtonHeight, IsRunning = true, BackgroundColor = Color.Transparent ,Color=Settings.AppColor};

            ALSaving.Children.Add(AILoading, new Point(0, 0));
      
            // The message language is chosen once, from Settings.cash.Language. Any value other
            // than "Arabic" gives English, and a popup that already exists does not follow a later
            // language change.
            LBSaving = new CustomLabel()
            {
                WidthRequest = 200,
                HeightRequest = Settings.CustomLabelheight,
                TextColor = Color.Black,
                FontSize = Settings.FontSize+2,
                Text =Settings.cash.Language=="Arabic"? "جارى حفظ الفيديو":"Saving your video..",
                FontAttributes=FontAttributes.Bold,
                BackgroundColor = Color.Transparent,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            ALSaving.Children.Add(LBSaving, new Point(0, Settings.ButtonHeight));

            Frame frameSaving = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                OutlineColor = Settings.UnFocusColor,
                Content = ALSaving,
                WidthRequest = ALSaving.WidthRequest,
                HeightRequest = ALSaving.HeightRequest,

            };

            // This centres the box: with w 360, h 640 and a box 200 by 90, it lands at (80, 275).
            Point framePosition = new Point((w - ALSaving.WidthRequest) / 2, (h - ALSaving.HeightRequest) / 2);

            Container.Children.Add(frameSaving, framePosition);

            
        }


        /// <summary>
        /// Returning true marks the back button as handled, so it does not dismiss the popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Returning false keeps taps outside the box from closing the popup.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }

       
    }
}
