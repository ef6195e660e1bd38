/*
 * Builds the screen where a user sets a new password: two password entries with icons, Continue
 * and Cancel side by side, and a spinner, all placed absolutely inside a scroll view in a one-row
 * grid. Continue first checks locally that the password has at least six characters and that both
 * entries match. It then posts the password, UserId and Settings.AppKey to the reset_password
 * endpoint. On success it shows an alert, then goes back if the cached user is logged in, or
 * relabels and shows the login screen otherwise. ResetLanguage clears both entries and switches
 * labels, text alignment and the icons' side between Arabic and English.
 */
using PrivoLin.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrivoLin.Screens
{
    public class ResetPasswordScreen
    {
        int w, h;
        public Grid MainLayout;
        AbsoluteLayout Container;
        HomePage home;
        CustomLabel LBTop;
        public CustomEntry EPassword, ERepeatPassword;
        CustomLabel BTContinue, BTCancel;
        public CustomScrollView Scroll = new CustomScrollView();
        public string RecordId;
        Color MainColor = Settings.MainColor;
        ActivityIndicator AILoading;
        Point AILoadingLocation;
        bool IsReady = true;
        Image ImgBack;
        Image ImgPassword;
        Image ImgRepeatPassword;
        /// <summary>
        /// Sent as "user"; ReceiveCodeScreen sets it before showing this screen.
        /// </summary>
        public string UserId = "";
        public ResetPasswordScreen(int w, int h, HomePage home)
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
            LBTop.FontFamily = Settings.ArabicFontFamily;
        }

        void InitializeComponents()
        {
            // Entries span the width less a 20-unit margin on each side; w = 360 gives 320.
            int TextWidth = w - 40;
            LBTop = new CustomLabel() { WidthRequest = w, HeightRequest = Settings.CustomLabelheight + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, BackgroundColor = Settings.AppColor, Text = "Forget Password", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            Container.Children.Add(LBTop, new Point(0, 0));

            ImgBack = new Image() { Aspect = Aspect.AspectFit, Source = ImageSource.FromResource("PrivoLin.Images.Back.png") };
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            Container.Children.Add(ImgBack, new Point(5, 5));

            // Centres three button heights plus 20 units of spacing. For example, h = 640 and
            // ButtonHeight 50 give (640 − 170) / 2 = 235, with a floor of 50.
            double YValue = (h - (3 * Settings.ButtonHeight + 20)) / 2;
            YValue = YValue > 50 ? YValue : 50;

            // Horizontal padding inside both entries that keeps typed text clear of the icon;
            // ButtonHeight 50 gives 100. It is applied to both sides because the icon moves to the
            // right end when the alignment switches to End for Arabic.
            double PaddingValue = 10 + Settings.ButtonHeight + 40;
            Container.Children.Add(EPassword = new CustomEntry() { WidthRequest = TextWidth, HeightRequest = Settings.ButtonHeight, TextColor = Settings.AppColor, FontSize = Settings.FontSize, Text = "", IsPassword = true, Placeholder = "Type your new password", Padding = new Thickness(PaddingValue, 25, PaddingValue, 0), HorizontalTextAlignment = TextAlignment.Start }, new Point(20, YValue));
            Container.Children.Add(ImgPassword = new Image() { HeightRequest = Settings.ButtonHeight / 2, WidthRequest = Settings.ButtonHeight / 2, Source = ImageSource.FromResource("PrivoLin.Images.PasswordB.png"), Aspect = Aspect.AspectFit }, new Point(30, YValue + Settings.ButtonHeight / 4));

            YValue += 10 + Settings.ButtonHeight;
            Container.Children.Add(ERepeatPassword = new CustomEntry() { WidthRequest = TextWidth, HeightRequest = Settings.ButtonHeight, TextColor = Settings.AppColor, FontSize = Settings.FontSize, Text = "", IsPassword = true, Placeholder = "Re-type your password", Padding = new Thickness(PaddingValue, 25, PaddingValue, 0), HorizontalTextAlignment = TextAlignment.Start }, new Point(20, YValue));
            Container.Children.Add(ImgRepeatPassword = new Image() { HeightRequest = Settings.ButtonHeight / 2, WidthRequest = Settings.ButtonHeight / 2, Source = ImageSource.FromResource("PrivoLin.Images.PasswordB.png"), Aspect = Aspect.AspectFit }, new Point(30, YValue + Settings.ButtonHeight / 4));

            // Each button is half of TextWidth less 1, so two buttons and a 2-unit gap fill the
            // entry width: 320 gives 159 + 2 + 159. The frame reads BTContinue.WidthRequest in the
            // same initializer. This works because the Content assignment that creates BTContinue
            // comes earlier, and initializers run in order.
            Frame BTContinueFrame = new Frame() { CornerRadius = 10, IsClippedToBounds = true, Padding = new Thickness(0, 0, 0, 0), Content = BTContinue = new CustomLabel() { WidthRequest = TextWidth / 2.0 - 1, HeightRequest = Settings.ButtonHeight, TextColor = Color.White, BackgroundColor = Color.Transparent, FontSize = Settings.FontSize, Text = "Continue", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontAttributes= FontAttributes.Bold }, BackgroundColor = Settings.AppColor, WidthRequest = BTContinue.WidthRequest, HeightRequest = Settings.ButtonHeight };
            // Only one vertical step here, because Cancel goes on the same row as Continue.
            YValue += 10 + Settings.ButtonHeight;
            Container.Children.Add(BTContinueFrame, new Point(20, YValue));

            Frame BTCancelFrame = new Frame() { CornerRadius = 10, IsClippedToBounds = true, Padding = new Thickness(0, 0, 0, 0), Content = BTCancel = new CustomLabel() { WidthRequest = TextWidth / 2.0 - 1, HeightRequest = Settings.ButtonHeight, TextColor = Color.White, BackgroundColor = Color.Transparent, FontSize = Settings.FontSize, Text = "Cancel", FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, BackgroundColor = Settings.AppColor, WidthRequest = BTContinue.WidthRequest, HeightRequest = Settings.ButtonHeight };
            // Cancel starts just past Continue plus the gap: 20 + 159 + 2 = 181, so it ends at
            // 340, which is w − 20 for w = 360.
            Container.Children.Add(BTCancelFrame, new Point(20 + BTCancel.WidthRequest + 2, YValue));

            Scroll.Scrolled += Scroll_Scrolled;
            AILoading = new ActivityIndicator { Color = Settings.AppColor, IsRunning = false, WidthRequest = w };
            // The spinner is placed near mid-screen and moved with scrolling, as in the code
            // screen.
            AILoadingLocation = new Point(0, h / 2 - (LBTop.HeightRequest + 60));

            Container.Children.Add(AILoading, AILoadingLocation);

            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ImgBackClick()) });
            BTContinue.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => BTContinueClickAsync()) });
            BTCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => BTCancelClick()) });
        }

        void BTCancelClick()
        {
            // Reads the entry just below the top of PageStack (ToArray lists the top first), which is
            // the screen this one was opened from. The stack must hold at least two entries here.
            if(Settings.PageStack.ToArray()[1] == Settings.settingsScreen.MainLayout)
            {
                ImgBackClick();
            }
            else
            {
                // On any other path it shows the login layout directly.
                home.Content = Settings.logInScreen.MainLayout;
            }
        }

        async Task BTContinueClickAsync()
        {
            bool Ok = false;
            // Length is checked first, so a short pair that also differs reports the length
            // message. The repeat entry needs no length check, because it must equal the first.
            if(EPassword.Text.Length < 6)
            {
                Settings.Message= Settings.cash.Language == "Arabic" ? "كلمة المرور يجب ان تكون 6 احرف على الاقل" : "Password must be at least 6 characters.";
            }
            else if(EPassword.Text != ERepeatPassword.Text)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "كلمة المرور غير متطابقة" : "Password is not matching";
            }
            else
            {
                Ok = true;
            }
            // When the screen is busy, nothing is sent, though the validation message may already
            // have been set.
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
                            new KeyValuePair<string, string>("password", EPassword.Text ),
                            new KeyValuePair<string, string>("user", UserId ),
                            new KeyValuePair<string, string>("mobile_key", Settings.AppKey )
                        });

                    // The form carries the new password, the user id and the app key as
                    // mobile_key.
                    HttpResponseMessage response = await Settings.httpClient.PostAsync(new Uri(Settings.WebsiteUrl + "site/Account/reset_password"), content);
                    // Any non-success status throws into the catch and is reported as a connection
                    // problem.
                    response.EnsureSuccessStatusCode();
                    if (Settings.CheckError(Settings.GetJson(await response.Content.ReadAsStringAsync())).IsSuccess)
                    {
                        // The alert is awaited, so navigation only happens after the user
                        // dismisses it.
                        await home.DisplayAlert(Settings.cash.Language == "Arabic" ? "كن" : "Kun", Settings.cash.Language == "Arabic" ? "لقد تم تغيير كلمة المرور بنجاح" : "Your password has been changed successfully", Settings.cash.Language == "Arabic" ? "موافق" : "Ok");
                        // A logged-in user goes back to the previous screen; otherwise the login
                        // screen is relabelled and shown.
                        if (Settings.cash.LogedIn)
                        {
                            ImgBackClick();
                        }
                        else
                        {
                            Settings.logInScreen.ResetLanguage();
                            Settings.homePage.Content = Settings.logInScreen.MainLayout;
                        }
                    }
                    else
                    {
                        // Every unsuccessful result gets the same generic message; nothing from
                        // the response body is shown.
                        Settings.Message = Settings.cash.Language == "Arabic" ? "لقد حدث خطأ ما من فضلك اعد المحاولة لاحقاً" : "An error occurred please try again later";
                    }
                }
                catch
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت" : "Please check your internet connection";
                }
                // Runs after every outcome, including exceptions, so Continue works again
                // afterwards.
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
            AILoading.TranslationY = e.ScrollY;
        }

        public void ResetLanguage()
        {
            // Clears both entries each time so old passwords never remain on the screen.
            EPassword.Text = ERepeatPassword.Text = "";
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "تغيير كلمة المرور";
                EPassword.Placeholder = "كلمة المرور الجديدة";
                ERepeatPassword.Placeholder = "تأكيد كلمة المرور";
                EPassword.HorizontalTextAlignment = ERepeatPassword.HorizontalTextAlignment = TextAlignment.End;
                // Moves both icons to the right end of the entries. With TextWidth 320 the offset
                // is 280, so an icon placed at x = 30 lands at 310 and, at 25 wide, ends at 335,
                // inside the entry that ends at 340.
                ImgPassword.TranslationX = ImgRepeatPassword.TranslationX = EPassword.WidthRequest - 40;
                BTContinue.Text = "استمرار";
                BTCancel.Text = "الغاء";
            }
            else
            {
                LBTop.Text = "Reset your password";
                EPassword.Placeholder = "Type your new password";
                ERepeatPassword.Placeholder = "Re-type your password";
                EPassword.HorizontalTextAlignment = ERepeatPassword.HorizontalTextAlignment = TextAlignment.Start;
                // English puts the icons back at their original left position.
                ImgPassword.TranslationX = ImgRepeatPassword.TranslationX = 0;
                BTContinue.Text = "Continue";
                BTCancel.Text = "Cancel";
            }
        }
    }
}
