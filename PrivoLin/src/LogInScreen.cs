/*
 * Builds a login screen in code and handles its sign-in, navigation and password-visibility taps.
 * The constructor lays out an AbsoluteLayout, wraps it in a ScrollView and puts that in a one-row
 * Grid exposed as MainLayout. Controls are placed top to bottom by adding to a running y offset,
 * so each position depends on the ones above it. A login tap checks the input, posts the email and
 * password as a form, reads a LoginResult and, if the shared Settings profile fetch succeeds,
 * stores the user in Settings.cash and switches Settings.homePage to the main page. Every
 * user-facing string is chosen by comparing Settings.cash.Language with "Arabic".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;

namespace PrivoLin
{
    public class LogInScreen
    {
        /// <summary>
        /// Screen width and height passed to the constructor; every position and size in
        /// InitializeComponents is derived from them.
        /// </summary>
        int w = 0, h = 0;
        /// <summary>
        /// Root view of this screen: a one-row Grid whose only child is Scroll, which in turn holds
        /// Container.
        /// </summary>
        public Grid MainLayout;
        /// <summary>
        /// Every control is added to this layout at an explicit Point, so nothing reflows when
        /// sizes change.
        /// </summary>
        AbsoluteLayout Container;
        public HomePage home;

        //================================
        // Log In 
        CustomLabel LBLogin;
        AbsoluteLayout ALUserName;
        public Entry EUserName;
        Image ImgUserName;
        Frame FUserName;

        AbsoluteLayout ALPassword;
        public Entry EPassword;
        Image ImgPassword;
        CustomLabel LBShowPassword;

        CustomLabel LBForgotPassword;
        Frame FPassword;
        //=== 

        AbsoluteLayout ALBTLogin;
        CustomLabel BTLogin;
        Image ImgLogin;

        CustomLabel BTCreateAccount;
        Image ImgLogo;
        CustomLabel LBFooter;
        Image ImgCreateAccount;
        ActivityIndicator AILoading;
        Point AILoadingLocation;

        CustomLabel LBQuestion;
        public ScrollView Scroll = new ScrollView();

        Color ButtonColor = Settings.AppColor;
        /// <summary>
        /// Re-entry guard for the login request: cleared before the POST and set again after it
        /// finishes or fails, so taps made while a request is pending are ignored.
        /// </summary>
        Boolean IsReady = true;
        public LogInScreen(int w, int h, HomePage home)
        {
            this.home = home;
            this.w = w;
            this.h = h;

            // Container has to exist before InitializeComponents runs, because that method adds
            // every control to it.
            Container = new AbsoluteLayout()
            {
                WidthRequest = w,
                BackgroundColor = Settings.MainColor
            };

            InitializeComponents();
            // Placing the layout in a ScrollView keeps the lower controls reachable when h is
            // smaller than the stacked content.
            Scroll.Content = Container;

            MainLayout = new Grid()
            {
                RowSpacing = 0,
                BackgroundColor = Settings.MainColor
            };

            MainLayout.RowDefinitions.Add(new RowDefinition());

            MainLayout.Children.Add(Scroll,
                        0, 0);

            Settings.SetFont(ref Container);
        } 

        void InitializeComponents()
        {
            double FontSize = Settings.FontSize;
            // The Create Account image takes two thirds of the width. With w = 360, FieldWidth =
            // 240 and marginX = (360 - 240) / 2 = 60, so the fields are 240 wide and centred.
            double FieldWidth = 2 * w / 3d;
            //======================================= 
            ImgLogo = new Image
            {
                HeightRequest = 150,
                WidthRequest = 150,
                Source = ImageSource.FromResource("PrivoLin.Images.login.png"),
                Aspect = Aspect.Fill
            };

            // Centres the 150-wide logo horizontally, 20 units from the top. With w = 360 it lands
            // at x = 105.
            Point Logolocation = new Point((w - ImgLogo.WidthRequest) / 2, 20);
            Container.Children.Add(ImgLogo, Logolocation);

            //=======================
            double y = (h - (Settings.ButtonHeight * 2 + Settings.CustomLabelheight+30)) / 2;
            // Screens too short for the button block give a zero or negative y, so y falls back to
            // a fixed 20.
            y = y > 0 ? y : 20;

            // Any value above 20 is lifted 30 units toward the top. The fallback of exactly 20 is
            // kept as is, so y never goes below 20 here.
            if (y > 20) { y -= 30; }
            //=== 
            double marginX = (w - FieldWidth) / 2;
            //==========

            LBLogin = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Settings.AppColor,
                FontSize = FontSize + 5,
                Text = "Log In",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The title sits half a button height below the computed start. Every later control is
            // placed by adding to y, so any change here moves the whole stack.
            y += Settings.ButtonHeight / 2;

            // The title label spans the full width at x = 0 and centres its own text, so it needs
            // no margin.
            Point LBLoginlocation = new Point(0, y);
            Container.Children.Add(LBLogin, LBLoginlocation);
            
            //=========================

            ALUserName = new AbsoluteLayout
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.UnFocusColor,
            };
            // The entry starts with empty Text, which the length checks in BTLoginClickedAsync
            // rely on before any typing happens.
            EUserName = new Entry
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.UnFocusColor,
                Text = "",  
                    TextColor = Color.White,
                PlaceholderColor = Color.White,    
                Placeholder = "Email Address",
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Email,
            };

            // The entry fills the whole row. The icon is added afterwards so that it is drawn on
            // top of the entry's left edge.
            ALUserName.Children.Add(EUserName, new Point(0, 0));
             
               ImgUserName = new Image
            {
                HeightRequest = Settings.ButtonHeight/2,
                WidthRequest = Settings.ButtonHeight/2,
                Source = ImageSource.FromResource("PrivoLin.Images.UserName.png"),
         Aspect = Aspect.Fill
      };

            // The icon is half the button height and is offset by a quarter of it, which centres
            // it vertically. With ButtonHeight = 50 it is 25 tall and starts at 12.5.
            ALUserName.Children.Add(ImgUserName, new Point(10, Settings.ButtonHeight/4));


            // The Frame has zero padding and clips its bounds, so the inner layout is cut to the
            // rounded corners.
            FUserName = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.UnFocusColor,
                OutlineColor = Settings.UnFocusColor,
                Content = ALUserName,
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight
            };
            // Each field row moves down by one button height plus a 10-unit gap.
            y += Settings.ButtonHeight + 10;
            Point FUserNameLocation = new Point(marginX, y);
            Container.Children.Add(FUserName, FUserNameLocation);
            //=========================================

            ALPassword = new AbsoluteLayout
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.UnFocusColor,
            };
            // IsPassword starts true, which matches the initial "Show" label; LBShowPasswordClick
            // and ResetLanguage both read this flag to pick the label text.
            EPassword = new Entry
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.UnFocusColor,
                Text = "", 
                TextColor = Color.White,
                PlaceholderColor = Color.White,  
                Placeholder = "Password",
                HorizontalTextAlignment = TextAlignment.Center,
                IsPassword = true
            };

            ALPassword.Children.Add(EPassword, new Point(0, 0));

            ImgPassword = new Image
            {
                HeightRequest = Settings.ButtonHeight / 2,
                WidthRequest = Settings.ButtonHeight / 2,
                Source = ImageSource.FromResource("PrivoLin.Images.Password.png"),
                Aspect = Aspect.Fill
            };

            ALPassword.Children.Add(ImgPassword, new Point(10, Settings.ButtonHeight / 4));


            LBShowPassword = new CustomLabel
            {
                WidthRequest = 50,
                HeightRequest = Settings.ButtonHeight,
          TextColor = Color.White,
                FontSize = FontSize - 2,
                Text = "Show",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // The label is 50 wide and starts 50 before the row's width, so it sits flush against
            // the right edge over the entry.
            Point LBShowPasswordlocation = new Point(ALPassword.WidthRequest-50, 0);
            ALPassword.Children.Add(LBShowPassword, LBShowPasswordlocation);

            FPassword = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.UnFocusColor,
                OutlineColor = Settings.UnFocusColor,
                Content = ALPassword,
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight
            };
            y += Settings.ButtonHeight + 10;
            Point FPasswordLocation = new Point(marginX, y);
            Container.Children.Add(FPassword, FPasswordLocation);

            //==================================================
            ALBTLogin = new AbsoluteLayout
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Settings.AppColor
            };
            // The tap handler is attached to this label, not to the surrounding frame, so taps are
            // only caught on the label itself.
            BTLogin = new CustomLabel
            {
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight,
        TextColor = Color.White,
                BackgroundColor = Settings.AppColor,
                FontSize = Settings.ArabiFontSize,
                Text = "Log In",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0)
            };


            ALBTLogin.Children.Add(BTLogin, new Point(0, 0));

            ImgLogin = new Image
            {
                HeightRequest = Settings.ButtonHeight / 2,
                WidthRequest = Settings.ButtonHeight / 2,
                Source = ImageSource.FromResource("PrivoLin.Images.BTLogin.png"),
                Aspect = Aspect.Fill
            };

            ALBTLogin.Children.Add(ImgLogin, new Point(10, Settings.ButtonHeight / 4));

            // Its background is the page colour and the outline is transparent, so the rounded
            // corners blend into the page.
            Frame BTLoginFrame = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Color.Transparent,
                Content = ALBTLogin,
                WidthRequest = w - marginX * 2,
                HeightRequest = Settings.ButtonHeight
            };

            // The login button follows the password row with the same button-height-plus-10 step.
            y += Settings.ButtonHeight + 10;
            Point BTLoginFramelocation = new Point(marginX, y);

            Container.Children.Add(BTLoginFrame, BTLoginFramelocation);


            //--------------------------------------------------
            
            LBForgotPassword = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight,
                TextColor = Settings.UnFocusColor,
                FontSize = FontSize,
                Text = "Forgot your password?" ,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,  
                IsVisible = true
            };

            // The forgot-password link also advances by a full button height plus 10, not by its
            // own CustomLabelheight.
            y += Settings.ButtonHeight + 10;
            Point LBForgotPasswordlocation = new Point(0, y);
            Container.Children.Add(LBForgotPassword, LBForgotPasswordlocation);

            //==============================================
            LBQuestion = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight,
                TextColor = Settings.UnFocusColor,
                FontSize = FontSize,
                Text = "Don't have Account?"  ,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // The question label is only a button height below the forgot-password link, with no
            // extra gap.
            y += Settings.ButtonHeight;
            Point LBQuestionlocation = new Point(0, y);
            Container.Children.Add(LBQuestion, LBQuestionlocation);

            BTCreateAccount = new CustomLabel
            {
                WidthRequest = FieldWidth,
                HeightRequest = Settings.ButtonHeight,
        TextColor = Settings.AppColor,
                BackgroundColor = Settings.MainColor,
                FontSize = Settings.FontSize,
                Text = "Create Account",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The create-account row advances by the label height plus 10, measured from the
            // question label's top.
            y += Settings.CustomLabelheight + 10;

            ImgCreateAccount = new Image
            {
                WidthRequest = FieldWidth,
                HeightRequest = Settings.ButtonHeight,
                Source = ImageSource.FromResource("PrivoLin.Images.CreateAccount.png"),
                Aspect = Aspect.Fill
            };

            // Centred with the same formula as marginX, because the create-account controls are
            // FieldWidth wide.
            Point BTCreateAccountlocation = new Point((w - FieldWidth)/2,y);

            Container.Children.Add(BTCreateAccount, BTCreateAccountlocation);

            // The image is added after the label at the same point and the same size, so it is
            // drawn over the label, and the tap handler is attached to the image.
            Container.Children.Add(ImgCreateAccount, BTCreateAccountlocation);

            //=====================================================
            AILoading = new ActivityIndicator { Color = Settings.AppColor, IsRunning = false };
            AILoading.WidthRequest = w;
            y += Settings.ButtonHeight + 10;
            // The spinner is placed one row below the login button, using the same y as the
            // forgot-password link, so it overlaps that link while running.
            AILoadingLocation = new Point(0, BTLoginFramelocation.Y+Settings.ButtonHeight+10);

            Container.Children.Add(AILoading, AILoadingLocation); 
            //================================================= 


            LBFooter = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = 5,
                FontSize = FontSize - 2, 
                Text =  "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };


            // The footer strip is pinned 5 units above the bottom of the given height, whatever y
            // reached before.
            y = h-5;
            // Because y is reset to h - 5 here, the footer's position does not depend on the
            // content above it. If the content is taller than h, the footer can overlap it.
            Point Footerlocation = new Point(0, y);
            Container.Children.Add(LBFooter, Footerlocation);

            //==========================================
            //===================================================
            BTLogin.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
              // The command starts the async login without awaiting it; IsReady is what stops a
              // second tap from starting another request.
              BTLoginClickedAsync();
                })
            });
            //===============
            LBForgotPassword.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Tapping the forgot-password text switches to the shared forgot-password
                    // screen.
                    LBForgotPasswordClick();
                })
            });

            //===============
            ImgCreateAccount.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    BTCreateAccountClicked();
                })
            }); 
            //=================================

            LBShowPassword.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                   // Tapping Show/Hide toggles whether the password text is masked.
                   LBShowPasswordClick();
                })
            });
            //==================================

        }

        /// <summary>
        /// Clears the shared create-account screen and applies the current language before showing
        /// it. The reset happens first so that data left from an earlier visit never appears.
        /// </summary>
        void BTCreateAccountClicked()
        {
            Settings.createAccountScreen.ResetScreen();
            Settings.createAccountScreen.ResetLanguage();
            Settings.homePage.Content = Settings.createAccountScreen.MainLayout;
        } 

        /// <summary>
        /// Unlike the create-account path, this only refreshes the language, so anything already
        /// entered on the forgot-password screen is kept.
        /// </summary>
        void LBForgotPasswordClick()
        {
            Settings.forgetPasswordScreen.ResetLanguage();
            Settings.homePage.Content = Settings.forgetPasswordScreen.MainLayout;
        } 

        /// <summary>
        /// Flips the masking and sets the label to the opposite action: when the text is visible it
        /// offers Hide, when masked it offers Show. Each branch picks the Arabic or English word
        /// from Settings.cash.Language.
        /// </summary>
        void LBShowPasswordClick()
        {
            if(EPassword.IsPassword)
            {
                EPassword.IsPassword = false;
                LBShowPassword.Text = Settings.cash.Language == "Arabic" ? "إخفاء" : "Hide";
            }
            else
            {
                EPassword.IsPassword = true;
                LBShowPassword.Text = Settings.cash.Language == "Arabic" ? "إظهار" : "Show";
            }
        }

        async Task BTLoginClickedAsync()
        {
            Boolean IsValid = false;
            // An empty email is reported before anything about the password.
            if (EUserName.Text.Length < 1)
            {
                 Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال بريد الإلكترونى" : "Please Enter Your Email";
            }
            else if(EPassword.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال كلمة المرور" : "Please Enter Password";
            }
            else if (EPassword.Text.Length < 6)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "كلمة المرور قصيرة" : "Short Password Length..!";
            }
            else if (EUserName.Text.Length < 2 || !Settings.IsValidEmail(EUserName.Text))
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال بريد الكترونى صالح" : "Please Enter Valid Email";
            }
            else
            {
                IsValid = true;
            }

            // Both conditions must hold: the input is valid and no earlier request is still
            // running.
            if (IsValid && IsReady)
            {
                // The guard is cleared and the spinner started before the first await, so the UI
                // shows the busy state while the POST is in flight.
                IsReady = false;
                AILoading.IsRunning = true;
                try
                {
                    // the parameters to post with HttpClient
                    var formContent = new FormUrlEncodedContent(
                        new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string,string>("email",    EUserName.Text),
                            new KeyValuePair<string,string>("pwd",    EPassword.Text),
                        }
                        );

                    // send it
                    var result = await Settings.httpClient.PostAsync(new Uri(Settings.WebsiteUrl + "site/account/login"), formContent);
                    // Any non-success HTTP status throws here and ends in the catch block. So do
                    // network failures and deserialization errors, all of which show the same
                    // connection message.
                    result.EnsureSuccessStatusCode();

                    // get the response from the server
                    var response = Settings.GetJson(await result.Content.ReadAsStringAsync());
                    LoginResult FocusResult = JsonConvert.DeserializeObject<LoginResult>(response);

                    // The server reports success as the string "0" in error. Any other value is
                    // shown as invalid credentials.
                    if (FocusResult.error == "0")
                    {
                        // The token from the login response is used to fetch the profile. The user
                        // is only stored and marked logged in if that fetch returns true.
                        if(await Settings.GetProfileInfoAsync(FocusResult.data.token))
                        {
                            // The user and logged-in flag are set before SaveCash, so the saved
                            // cache already holds the signed-in state.
                            Settings.cash.User = FocusResult.data;
                            Settings.cash.LogedIn = true;
              Settings.SaveCash();
                            // The main page receives the cached notes list and is given the
                            // current language before it replaces the home page content.
                            Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
                            Settings.mainPage.ResetLanguage();
                            Settings.homePage.Content = Settings.mainPage.MainLayout;
                        }
                        else
                        {
                            Settings.Message = Settings.cash.Language == "Arabic" ? "لقد حدث خطأ ما من فضلك اعد المحاولة لاحقاً" : "An error occurred please try again later";
                        }
                    }
                    else
                    {
                        Settings.Message = Settings.cash.Language == "Arabic" ? "البريد الالكترونى او كلمة المرور غير صحيحة" : "Invalid Login Credentials";
                    }
                }
                catch (Exception)
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت" : "Please check your internet connection";
                }
                // Reached after both success and caught failures, so the guard and spinner are
                // always restored once the request ends.
                IsReady = true;
                AILoading.IsRunning = false;
            }
             
        } 
         
/// <summary>
/// Re-applies every visible string for the current Settings.cash.Language. The Show/Hide label
/// follows EPassword.IsPassword, so the masking state chosen by the user is kept.
/// </summary>
public void ResetLanguage()
{
if(Settings.cash.Language == "Arabic")
{
		LBLogin.Text = "تسجيل الدخول";
        EUserName.Placeholder = "البريد الالكتروني";
        EPassword.Placeholder = "كلمة المرور";
        BTLogin.Text = "تسجيل الدخول";
		LBForgotPassword.Text = "هل نسيت كلمة المرور؟";
        BTCreateAccount.Text = "أنشئ حساباً";
LBQuestion.Text = "ليس لديك حساب؟";
// When the text is masked the label offers the show action, otherwise the hide action, using the
// same wording as LBShowPasswordClick.
LBShowPassword.Text = EPassword.IsPassword ? "إظهار" : "إخفاء";
}else{
		LBLogin.Text = "Log In";
        EUserName.Placeholder = "Email Address";
        EPassword.Placeholder = "Password";
        BTLogin.Text = "Log In";
		LBForgotPassword.Text = "Forgot your password?";
        BTCreateAccount.Text = "Create Account";
LBQuestion.Text = "Don't have account";
// The same rule in English: Show while the text is masked, Hide while it is visible.
LBShowPassword.Text = EPassword.IsPassword ? "Show" : "Hide";
}
}

    }
}
