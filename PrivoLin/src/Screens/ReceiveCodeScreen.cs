/*
 * Builds the screen where a user types the security code sent to them. The controls sit at fixed
 * positions in an absolute layout inside a scroll view, and the host page shows the one-row grid
 * that wraps it. ResetLanguage clears the entry and sets Arabic or English labels, and the screen
 * that navigates to this one calls it first. Continue posts the entered code with UserId to the
 * check_code endpoint. On success it passes UserId to the reset-password screen, relabels that
 * screen and makes it the home page's content. Back, Cancel and the "didn't get code" link only
 * navigate and never call the server.
 */
using PrivoLin.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrivoLin.Screens
{
    public class ReceiveCodeScreen
    {
        /// <summary>
        /// Width and height in layout units, fixed at construction; every position below is
        /// computed once from them, so the layout does not follow later size changes.
        /// </summary>
        int w, h;
        public Grid MainLayout;
        AbsoluteLayout Container;
        HomePage home;
        CustomLabel LBTop;
        public CustomEntry ECode;
        CustomLabel BTContinue, BTCancel, LBGetCode;
        public CustomScrollView Scroll = new CustomScrollView();
        public string RecordId;
        Color MainColor = Settings.MainColor;
        ActivityIndicator AILoading;
        Point AILoadingLocation;
        /// <summary>
        /// Set to false while a request is in flight, so further taps on Continue do nothing until
        /// the request finishes.
        /// </summary>
        bool IsReady = true;
        Image ImgBack;
        Image ImgPassword;
        /// <summary>
        /// Sent to the server as "user" and handed on to the reset screen. Whoever opens this
        /// screen has to set it before Continue is tapped; it is empty by default.
        /// </summary>
        public string UserId = "";
        public ReceiveCodeScreen(int w, int h, HomePage home)
        {
            this.home = home;
            this.w = w;
            this.h = h;
            Container = new AbsoluteLayout() { WidthRequest = w, BackgroundColor = MainColor };
            InitializeComponents();
            Scroll.Content = Container;
            MainLayout = new Grid { BackgroundColor = Settings.MainColor };
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.Children.Add(Scroll, 0, 0);
            // Set here rather than earlier because LBTop only exists once InitializeComponents has
            // run.
            LBTop.FontFamily = Settings.ArabicFontFamily;
        }

        void InitializeComponents()
        {
            // Button width is 1.7/3 of the screen width; for example, w = 360 gives 204.
            double BtWidth = 1.7 * w / 3;
            LBTop = new CustomLabel() { WidthRequest = w, HeightRequest = Settings.CustomLabelheight + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Forget Password", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            Container.Children.Add(LBTop, new Point(0, 0));

            ImgBack = new Image() { Aspect = Aspect.AspectFit, Source = ImageSource.FromResource("PrivoLin.Images.Back.png") };
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            Container.Children.Add(ImgBack, new Point(5, 5));

            // Centres a block of three button heights, one label height and 30 units of spacing.
            // For example, h = 640, ButtonHeight 50 and CustomLabelheight 30 give (640 − 210) / 2
            // = 215. On short screens it is clamped to at least 50, which keeps the entry below
            // the top bar.
            double YValue = (h - (3 * Settings.ButtonHeight + Settings.CustomLabelheight + 30)) / 2;
            YValue = YValue > 50 ? YValue : 50;

            Container.Children.Add(ECode = new CustomEntry() { Keyboard = Keyboard.Telephone, WidthRequest = w - 40, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Black, PlaceholderColor = Color.DarkGray, FontSize = Settings.FontSize, HeightRequest = Settings.ButtonHeight }, new Point(20, YValue));

            // Places the icon inside the entry's left edge, 10 units in, and centres it
            // vertically, because a half-height icon offset by a quarter height is centred.
            Container.Children.Add(ImgPassword = new Image() { HeightRequest = Settings.ButtonHeight / 2, WidthRequest = Settings.ButtonHeight / 2, Source = ImageSource.FromResource("PrivoLin.Images.VerifyCode.png"), Aspect = Aspect.AspectFit }, new Point(30, YValue + Settings.ButtonHeight / 4));

            Frame BTContinueFrame = new Frame() { CornerRadius = 10, IsClippedToBounds = true, Padding = new Thickness(0, 0, 0, 0), BackgroundColor = Settings.AppColor, Content = BTContinue = new CustomLabel() { WidthRequest = BtWidth, HeightRequest = Settings.ButtonHeight, TextColor = Color.White, BackgroundColor = Color.Transparent, FontSize = Settings.FontSize, Text = "Continue", FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, WidthRequest = BtWidth, HeightRequest = Settings.ButtonHeight };
            YValue += 10 + Settings.ButtonHeight;
            // Centres the button horizontally: with w = 360 and width 204, x = 78.
            Container.Children.Add(BTContinueFrame, new Point((w - BTContinue.WidthRequest) / 2, YValue));

            Frame BTCancelFrame = new Frame() { CornerRadius = 10, IsClippedToBounds = true, Padding = new Thickness(0, 0, 0, 0), Content = BTCancel = new CustomLabel() { WidthRequest = BtWidth, HeightRequest = Settings.ButtonHeight, TextColor = Color.White, BackgroundColor = Settings.AppColor, FontSize = Settings.FontSize, Text = "Cancel", FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, BackgroundColor = Settings.AppColor, WidthRequest = BtWidth, HeightRequest = Settings.ButtonHeight };
            YValue += 10 + Settings.ButtonHeight;
            // Uses BTContinue's width for centring; it equals BTCancel's because both are set to
            // BtWidth.
            Container.Children.Add(BTCancelFrame, new Point((w - BTContinue.WidthRequest) / 2, YValue));

            // The link sits 20 units below the bottom of the Cancel button.
            Container.Children.Add(LBGetCode = new CustomLabel() { WidthRequest = w, HeightRequest = Settings.CustomLabelheight, TextColor = Settings.AppColor, FontSize = Settings.FontSize, Text = "Didn't get code yet?", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, IsUnderlined = true, Margin = new Thickness(0, 0, 0, 0) }, new Point(0, YValue + Settings.ButtonHeight + 20));

            Scroll.Scrolled += Scroll_Scrolled;
            AILoading = new ActivityIndicator { Color = Settings.AppColor, IsRunning = false, WidthRequest = w };
            // The spinner is placed near mid-screen, raised by the top bar height plus 60.
            AILoadingLocation = new Point(0, h / 2 - (LBTop.HeightRequest + 60));

            Container.Children.Add(AILoading, AILoadingLocation);

            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ImgBackClick()) });
            // The lambda starts the async handler without awaiting it; IsReady is what stops
            // overlapping taps from sending a second request.
            BTContinue.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => BTContinueClickAsync()) });
            BTCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => BTCancelClick()) });
            LBGetCode.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => LBGetCodeClick()) });
        }

        void LBGetCodeClick()
        {
            // The link does the same as the back image: it asks the home page to handle a back
            // press.
            ImgBackClick();
        }

        void BTCancelClick()
        {
            // Relabels the login screen for the current language before showing its layout
            // directly.
            Settings.logInScreen.ResetLanguage();
            home.Content = Settings.logInScreen.MainLayout;
        }

        async Task BTContinueClickAsync()
        {
            bool Ok = false;
            // Only an empty entry is rejected; any other text is sent exactly as typed.
            if (ECode.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال رمز التأكيد" : "Please enter security code";
            }
            else
            {
                Ok = true;
            }
            // When the screen is busy, nothing is sent, even though a validation message may
            // already have been set.
            if (IsReady & Ok)
            {
                IsReady = false;
                AILoading.IsRunning = true;
                try
                {
                    IsReady = false;
                    AILoading.IsRunning = true;

                    var content = new FormUrlEncodedContent(new[]
                        {
                            new KeyValuePair<string, string>("code", ECode.Text),
                            new KeyValuePair<string, string>("user", UserId)
                        });
                    // Any non-success status throws from EnsureSuccessStatusCode and lands in the
                    // catch, so server errors are reported as a connection problem.
                    HttpResponseMessage response = await Settings.httpClient.PostAsync(new Uri(Settings.WebsiteUrl + "site/Account/check_code"), content);
                    response.EnsureSuccessStatusCode();
                    if (Settings.CheckError(Settings.GetJson(await response.Content.ReadAsStringAsync())).IsSuccess)
                    {
                        // UserId is copied before the switch so the reset request goes out for the
                        // same user.
                        Settings.resetPasswordScreen.UserId = UserId;
                        Settings.resetPasswordScreen.ResetLanguage();
                        Settings.homePage.Content = Settings.resetPasswordScreen.MainLayout;
                    }
                    else
                    {
                        Settings.Message = Settings.cash.Language == "Arabic" ? "رمز التأكيد غير متطابق مع الرمز الذى ارسلناه لك" : "Security code is not matching with the security code which we sent to you";
                    }
                }
                catch
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت" : "Please check your internet connection";
                }
                // Reached after success, after a mismatch and after an exception, so the screen
                // always becomes usable again.
                IsReady = true;
                AILoading.IsRunning = false;
            }
        }

        void ImgBackClick()
        {
            home.SendBackButtonPressed();
        }

        void Scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Moves the spinner by the scroll offset so it stays at the same spot on the screen
            // while the content scrolls.
            AILoading.TranslationY = e.ScrollY;
        }

        public void ResetLanguage()
        {
            // Clears the entry each time so a code from a previous visit does not remain.
            ECode.Text = "";
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "ادخل رمز التأكيد";
                BTContinue.Text = "استمرار";
                BTCancel.Text = "الغاء";
                LBGetCode.Text = "لم تحصل على رمز التأكيد؟";
            }
            else
            {
                LBTop.Text = "Verify Security Code";
                BTContinue.Text = "Continue";
                BTCancel.Text = "Cancel";
                LBGetCode.Text = "Didn't get code yet?";
            }
        }
    }
}
