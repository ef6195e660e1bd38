/*
 * Builds and runs a password-reset screen. It has an e-mail entry, a Reset button, and two
 * tappable text lines that lead to account creation and to login. These sit in an absolute layout,
 * inside a scroll view, inside a one-row grid exposed as MainLayout. Tapping Reset validates the
 * entry and posts the address to the site's forget_pass endpoint. On success it passes the
 * returned member id to the receive-code screen and shows that screen. Validation and request
 * failures set Settings.Message in Arabic or English according to Settings.cash.Language.
 */
using PrivoLin.Models;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrivoLin.Screens
{
    public class ForgetPasswordScreen
    {
        /// <summary>
        /// w and h are the screen width and height, and all layout arithmetic is based on them.
        /// </summary>
        private int w, h;

        private Image ImgBack;
        private CustomLabel LBTop;

        public Grid MainLayout;
        public CustomScrollView Scroll = new CustomScrollView();
        private AbsoluteLayout Container;

        public HomePage home;

        private AbsoluteLayout ALUserName;
        public Entry EUserName;
        private Image ImgUserName;

        private CustomLabel BTForgetPassword;

        private ActivityIndicator AILoading;
        private Point AILoadingLocation;

        private CustomLabel LBQuestion;
        private CustomLabel LBLogin;

        private Color ButtonColor = Settings.AppColor;

        private Image ImgForgetPassword;

        /// <summary>
        /// IsReady stays false while a reset request is in flight, so a second tap during that time
        /// does nothing.
        /// </summary>
        private bool IsReady = true;

        /// <summary>
        /// w and h must be stored before InitializeComponents runs, because it builds every control
        /// from them. Container is only wrapped in the scroll view after it has been filled.
        /// </summary>
        public ForgetPasswordScreen(int w, int h, HomePage home)
        {
            this.home = home;

            this.w = w;
            this.h = h;

            Container = new AbsoluteLayout()
            {
                WidthRequest = w,
                BackgroundColor = Settings.MainColor,
            };

            InitializeComponents();

            Scroll.Content = Container;

            MainLayout = new Grid()
            {
                RowSpacing = 0,
                BackgroundColor = Settings.MainColor,
            };

            MainLayout.RowDefinitions.Add(new RowDefinition());

            MainLayout.Children.Add(Scroll, 0, 0);
        }

        private void InitializeComponents()
        {
            double fontsize = Settings.FontSize;

            // ButtonWidth is the button's width, 1.7/3 of the screen; marginX centres it
            // horizontally.
            double ButtonWidth = 1.7 * w / 3;
            LBTop = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Forget Password",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            Container.Children.Add(LBTop, new Point(0, 0));

            ImgBack = new Image()
            {
                Aspect = Aspect.Fill,

                Source = ImageSource.FromResource("PrivoLin.Images.Back.png"),
            };

            // The back image is square and 10 units smaller than the header bar. Placed at (5,5),
            // it leaves a 5-unit border inside the bar.
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;

            Container.Children.Add(ImgBack, new Point(5, 5));

            // Centres the block of controls vertically. For example, h 800, ButtonHeight 50 and
            // CustomLabelheight 30 give (800 − (100 + 60 + 40)) / 2 = 300. On a screen too short
            // for the block, the result is zero or negative and y falls back to 20.
            double y = (h - (Settings.ButtonHeight * 2 + Settings.CustomLabelheight * 2 + 40)) / 2;
            y = y > 0 ? y : 20;

            // For example, w 360 gives ButtonWidth 204 and marginX 78.
            double marginX = (w - ButtonWidth) / 2;

            ALUserName = new AbsoluteLayout()
            {
                WidthRequest = w - (2 * marginX),
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.UnFocusColor,
            };

            // This e-mail row keeps 20 units free on each side, which matches its placement at x
            // 20 below.
            ALUserName = new AbsoluteLayout()
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
            };

            // The same padding is used on both sides so the entry text clears the icon on the left
            // in English. It also clears the icon after ResetLanguage moves it to the right for
            // Arabic.
            double SidePadding = 10 + Settings.ButtonHeight + 40;
            CustomEntry userNameEntry = new CustomEntry()
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,

                Text = "",
                TextColor = Settings.AppColor,

                PlaceholderColor = Settings.UnFocusColor,

                FontSize = Settings.FontSize,
                Placeholder = "E-Mail",
            };
            userNameEntry.Keyboard = Keyboard.Email;
            // Thickness takes values in the order left, top, right, bottom.
            userNameEntry.Padding = new Thickness(SidePadding, 25, SidePadding, 0);
            userNameEntry.HorizontalTextAlignment = TextAlignment.Start;
            EUserName = userNameEntry;

            ALUserName.Children.Add(EUserName, new Point(0, 0));

            ImgUserName = new Image()
            {
                HeightRequest = Settings.ButtonHeight / 2,
                WidthRequest = Settings.ButtonHeight / 2,
                Source = ImageSource.FromResource("PrivoLin.Images.UserImageForgotPassword.png"),
                Aspect = Aspect.Fill,
            };

            // The icon is half the button height and is offset by a quarter of it, which centres
            // it vertically. For example, ButtonHeight 50 gives a 25×25 icon at y 12.5.
            ALUserName.Children.Add(ImgUserName, new Point(10, Settings.ButtonHeight / 4));

            Point ALUserNameLocation = new Point(20, y);
            Container.Children.Add(ALUserName, ALUserNameLocation);

            BTForgetPassword = new CustomLabel()
            {
                WidthRequest = w - 2 * marginX,
                HeightRequest = Settings.ButtonHeight,

                TextColor = Color.White,
                BackgroundColor = Color.Transparent,

                FontSize = Settings.FontSize,
                Text = "Reset",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,

                Margin = new Thickness(0, 0, 0, 0),
            };

            // The Frame paints the rounded, coloured button background. The transparent label
            // inside it is the element that receives taps.
            var FForgetPassword = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),

                BackgroundColor = Settings.AppColor,
                Content = BTForgetPassword,

                WidthRequest = w - 2 * marginX,
                HeightRequest = Settings.ButtonHeight,
            };

            // Places the button 10 units below the e-mail row.
            y += Settings.ButtonHeight + 10;
            Point FForgetPasswordLocation = new Point(marginX, y);
            Container.Children.Add(FForgetPassword, FForgetPasswordLocation);

            LBQuestion = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight,
                TextColor = Settings.DarkColor,

                FontSize = fontsize,

                Text = "",

                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            // LBQuestion starts ButtonHeight + 20 below the button's top, which is 20 units below
            // its bottom edge.
            y += Settings.ButtonHeight + 20;
            Point LBQuestionLocation = new Point(0, y);

            Container.Children.Add(LBQuestion, LBQuestionLocation);

            LBLogin = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight,
                TextColor = Settings.UnFocusColor,

                FontSize = fontsize,

                Text = "Or click here to log in",

                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            y += Settings.CustomLabelheight + 10;
            Point LBLoginLocation = new Point(0, y);

            Container.Children.Add(LBLogin, LBLoginLocation);

            AILoading = new ActivityIndicator()
            {
                Color = Settings.AppColor,
                IsRunning = false,
            };

            AILoading.WidthRequest = w;

            y += Settings.ButtonHeight + 10;

            // The spinner's position comes from the button's own location, not from the running y.
            // This puts it 10 units below the Reset button.
            AILoadingLocation = new Point(0, FForgetPasswordLocation.Y + Settings.ButtonHeight + 10);

            Container.Children.Add(AILoading, AILoadingLocation);

            BTForgetPassword.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // The command starts the async handler without awaiting it. Only the IsReady
                    // flag stops a repeated tap from starting another request.
                    BTForgetPasswordClickedAsync();
                })
            });

            LBLogin.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    LBLoginClick();
                })
            });

            LBQuestion.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    BTCreateAccountClicked();
                })
            });

            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgBackClick();
                })
            });
        }

        private void LBLoginClick()
        {
            // The login screen's texts are reset before it becomes the page content, so it appears
            // in the current language.
            Settings.logInScreen.ResetLanguage();
            Settings.homePage.Content = Settings.logInScreen.MainLayout;
        }

        private void ImgBackClick()
        {
            home.SendBackButtonPressed();
        }

        private void BTCreateAccountClicked()
        {
            // Account creation gets both its fields and its texts reset before it is shown.
            Settings.createAccountScreen.ResetScreen();
            Settings.createAccountScreen.ResetLanguage();
            Settings.homePage.Content = Settings.createAccountScreen.MainLayout;
        }

        /// <summary>
        /// Validation checks the empty case first. Next it checks length under 2 or a failure of
        /// Settings.IsValidEmail. OK is set only when neither check fails. For example, "" gets the
        /// enter-email message and "a" gets the valid-email message.
        /// </summary>
        private async Task BTForgetPasswordClickedAsync()
        {
            bool OK = false;
            if (EUserName.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال بريد الإلكترونى" : "Please Enter Your Email";
            }
            else if (EUserName.Text.Length < 2 || !Settings.IsValidEmail(EUserName.Text))
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال بريد الكترونى صالح" : "Please Enter Valid Email";
            }
            else
            {
                OK = true;
            }

            // When validation fails, the method only sets the message and sends no request.
            if (OK && IsReady)
            {
                IsReady = false;
                AILoading.IsRunning = true;
                try
                {
                    // The address is sent as a form-encoded body containing a single email field.
                    var content = new FormUrlEncodedContent(new[]
                    {
                            new KeyValuePair<string, string>("email", EUserName.Text),
                        });

                    var response = await Settings.httpClient.PostAsync(new Uri(Settings.WebsiteUrl + "site/Account/forget_pass"), content);
                    // A non-success status throws here. The catch then reports it with the same
                    // connection message used for network errors.
                    response.EnsureSuccessStatusCode();

                    string result = await response.Content.ReadAsStringAsync();
                    // The raw response body goes through Settings.GetJson before it is checked and
                    // deserialized.
                    result = Settings.GetJson(result);

                    if (Settings.CheckError(result).IsSuccess)
                    {
                        ForgetPassword forgetPassword = JsonConvert.DeserializeObject<ForgetPassword>(result);
                        Settings.receiveCodeScreen.ResetLanguage();
                        // The member id from data.member is stored as a string on the receive-code
                        // screen before that screen is shown.
                        Settings.receiveCodeScreen.UserId = forgetPassword.data.member.ToString();
                        Settings.homePage.Content = Settings.receiveCodeScreen.MainLayout;
                    }
                    else
                    {
                        // Every failure reported by CheckError is shown as the e-mail not being
                        // found.
                        Settings.Message = Settings.cash.Language == "Arabic" ? "لم يتم العثور على البريد الالكترونى" : "Email is not found";
                    }
                }
                catch (Exception)
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت" : "Please check your internet connection";
                }
                // Both the success path and the catch path reach these lines, so the flag and the
                // spinner are always reset once a request has started.
                IsReady = true;
                AILoading.IsRunning = false;
            }
        }

        /// <summary>
        /// Clears the entry first, so an earlier address is not left behind. The Arabic branch
        /// returns early; otherwise the English texts below are applied.
        /// </summary>
        public void ResetLanguage()
        {
            EUserName.Text = "";

            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "نسيت كلمة المرور";

                EUserName.Placeholder = "البريد الالكتروني";

                BTForgetPassword.Text = "اعادة تعيين";

                // Each tappable line is made of two spans: a grey lead-in and an emphasised second
                // part. The emphasis is white in Arabic and AppColor in English.
                FormattedString formattedString;
                Span spanT, spanS;
                formattedString = new FormattedString();
                spanT = new Span()
                {
                    Text = "ليس لديك حساب؟ ",
                    ForegroundColor = Settings.UnFocusColor,
                    FontSize = Settings.FontSize + 2,
                    BackgroundColor = Color.Transparent,

                    FontFamily = Settings.ArabicFontFamily,
                };

                spanS = new Span()
                {
                    Text = "أنشئ حساباً!",
                    ForegroundColor = Color.White,
                    FontSize = Settings.FontSize + 2,
                    FontFamily = Settings.ArabicFontFamily,
                };

                formattedString.Spans.Add(spanT);
                formattedString.Spans.Add(spanS);
                LBQuestion.FormattedText = formattedString;

                FormattedString formattedString2;
                Span spanT2, spanS2;
                formattedString2 = new FormattedString();
                spanT2 = new Span()
                {
                    Text = "او قم بالضغط هنا ",
                    ForegroundColor = Settings.UnFocusColor,
                    FontSize = Settings.FontSize + 2,
                    BackgroundColor = Color.Transparent,

                    FontFamily = Settings.ArabicFontFamily,
                };

                spanS2 = new Span()
                {
                    Text = "لتسجيل الدخول!",
                    ForegroundColor = Color.White,
                    FontSize = Settings.FontSize + 2,
                    FontFamily = Settings.ArabicFontFamily,
                };

                formattedString2.Spans.Add(spanT2);
                formattedString2.Spans.Add(spanS2);
                LBLogin.FormattedText = formattedString2;

                // Arabic text is end-aligned, and the icon is shifted to the far end of the row.
                // For example, w 360 gives a 320-wide row, so the icon moves by 280, from x 10 to
                // x 290.
                EUserName.HorizontalTextAlignment = TextAlignment.End;

                ImgUserName.TranslationX = ALUserName.WidthRequest - 40;
                return;
            }

            LBTop.Text = "Forget Password";

            EUserName.Placeholder = "Email Address";

            BTForgetPassword.Text = "Reset";

            EUserName.HorizontalTextAlignment = TextAlignment.Start;

            FormattedString formattedString3;
            Span spanT3, spanS3;
            formattedString3 = new FormattedString();
            spanT3 = new Span()
            {
                Text = "Don't have account yet? ",
                ForegroundColor = Settings.UnFocusColor,
                FontSize = Settings.FontSize + 2,
                BackgroundColor = Color.Transparent,

                FontFamily = Settings.EnglishFontFamily,
            };

            spanS3 = new Span()
            {
                Text = "Sign Up Now!",
                ForegroundColor = Settings.AppColor,
                FontSize = Settings.FontSize + 2,
                FontFamily = Settings.EnglishFontFamily,
            };

            formattedString3.Spans.Add(spanT3);
            formattedString3.Spans.Add(spanS3);
            LBQuestion.FormattedText = formattedString3;

            FormattedString formattedString4;
            Span spanT4, spanS4;
            formattedString4 = new FormattedString();
            spanT4 = new Span()
            {
                Text = "Or click here to ",
                ForegroundColor = Settings.UnFocusColor,
                FontSize = Settings.FontSize + 2,
                BackgroundColor = Color.Transparent,

                FontFamily = Settings.EnglishFontFamily,
            };

            spanS4 = new Span()
            {
                Text = "Sign In!",
                ForegroundColor = Settings.AppColor,
                FontSize = Settings.FontSize + 2,
                FontFamily = Settings.EnglishFontFamily,
            };

            formattedString4.Spans.Add(spanT4);
            formattedString4.Spans.Add(spanS4);
            LBLogin.FormattedText = formattedString4;

            // Resetting the shift to 0 returns the icon to the left when the language switches
            // back to English.
            ImgUserName.TranslationX = 0;
        }
    }
}
