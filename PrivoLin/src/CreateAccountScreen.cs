/*
 * Builds a sign-up form from plain Xamarin.Forms views and exposes it as MainLayout, which other
 * screens assign to the host page's Content. The constructor calls InitializeComponents to place
 * every field at absolute coordinates inside Container. It then stacks the menu bar, the scrolling
 * Container and the footer strip in a three-row Grid. Tap recognizers route to handler methods,
 * and the create-account handler validates the fields in a fixed order, posts the form, and then
 * moves to the login screen. ResetLanguage switches the texts and picker lists between Arabic and
 * English, and ResetScreen clears what the user typed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using AsNum.XFControls;
namespace PrivoLin
{
    public class CreateAccountScreen
    {
        /// <summary>
        /// Screen width and height from the constructor. Every position and size below is derived
        /// from them, so the layout is fixed at construction and does not follow later size
        /// changes.
        /// </summary>
        int w;
        int h;
        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
        /// <summary>
        /// Guard against a second registration request. BTCreateAccountClickAsync clears it before
        /// posting and sets it again once the request has finished, whatever the outcome.
        /// </summary>
        bool IsReady = true;
        /// <summary>
        /// Public so the host can reach it; it scrolls Container in the middle grid row while the
        /// menu bar and footer stay fixed.
        /// </summary>
        public ScrollView Scroll = new ScrollView();
        public Grid MainLayout;
        AbsoluteLayout Container;
        HomePage home;
        AbsoluteLayout MenuBar;
        Image ImgBack;
        CustomLabel LBTop;
        CustomLabel LBCancel;
        CustomLabel LBFooter;
        CustomLabel LBRightTop;
        CustomLabel LBRightBottom;
        CustomLabel LBLeftTop;
        CustomLabel LBLeftBottom;
        Entry EFullName;
        Entry EEmail;
        Entry EMobileNumber;
        Entry EPassword;
        Entry EConfirmPassword;
        CustomLabel BTCreateAccount;
        CustomPicker PNationality;
        CustomPicker PResidence;
        Radio RMale;
        Radio RFemale;
        Radio RAcceptTerms;
        CustomLabel LBAcceptTerms;
        ActivityIndicator AILoading;
        Point AILoadingLocation;
        /// <summary>
        /// Name lists copied from NationalityHolder in the same order, so a picker's SelectedIndex
        /// can be used directly as an index into the matching NationalityHolder list to fetch the
        /// id.
        /// </summary>
        List<string> ArabicNationalities = new List<string>();
        List<string> EnglishNationalities = new List<string>();
        public CreateAccountScreen(int w, int h, HomePage home)
        {
            // CustomLabelColor is Color.Black, so this paints the host page black behind the grid.
            home.BackgroundColor = CustomLabelColor;

            this.home = home;
            this.w = w;
            this.h = h;

            Container = new AbsoluteLayout
            {
                WidthRequest = w,
                BackgroundColor = Settings.MainColor
            };
            // Must run before the grid is built, because the row heights read LBTop.HeightRequest
            // and LBFooter.HeightRequest, and MenuBar and LBFooter are still null until
            // InitializeComponents creates them.
            InitializeComponents();
            Scroll.Content = Container;


            MainLayout = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.Black
            };

            // Row 0 is as tall as the title label (23 + 20 = 43). Row 1 has the default star
            // height and takes all remaining space. Row 2 matches the 5-unit footer.
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(LBTop.HeightRequest)
            });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(LBFooter.HeightRequest)
            });
            // Grid.Children.Add(view, column, row): the scroll view goes in the middle row, the
            // menu bar at the top and the footer at the bottom.
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);
            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);


        }
        /// <summary>
        /// Builds and positions every view, then wires the tap handlers. Views are placed top to
        /// bottom by advancing a running y offset t, with a fixed left margin l.
        /// </summary>
        void InitializeComponents()
        {
            // Fill the picker source lists from NationalityHolder, keeping its order for the
            // index-to-id lookup used at submit time.
            for (int i = 0; i < NationalityHolder.EnglishNationalities.Count; i++)
            {
                EnglishNationalities.Add(NationalityHolder.EnglishNationalities[i].Name);
            }
            for (int i = 0; i < NationalityHolder.ArabicNationalities.Count; i++)
            {
                ArabicNationalities.Add(NationalityHolder.ArabicNationalities[i].Name);
            }

            // The bar and the title label are both MenuHeight + 20 = 43 units tall.
            int MenuHeight = 23;
            double l, t;
            MenuBar = new AbsoluteLayout
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = w,
                HeightRequest = MenuHeight + 20
            };
            LBTop = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = MenuHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Create Account",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            ImgBack = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("PrivoLin.Images.Back.png")
            };
            // Back icon side = 43 - 10 = 33. Placing it at (5, 5) leaves a 5-unit gap above and
            // below it inside the 43-unit bar.
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            LBCancel = new CustomLabel
            {
                WidthRequest = 50,
                HeightRequest = MenuHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Back",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The Back label starts at x = 33 - 5 = 28 and is drawn over the bar after the icon.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));


            // Left and right edge strips, each 5 wide. The top third is in AppColor and the lower
            // two thirds in UnFocusColor. For example, with h = 640: (640 - 43 - 5) / 3 ≈ 197.3
            // for the top part and ≈ 394.7 for the bottom part.
            LBLeftTop = new CustomLabel
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = 5,
                HeightRequest = ((h - LBTop.HeightRequest - 5) / 3)
            };
            Container.Children.Add(LBLeftTop, new Point(0, 0));

            LBLeftBottom = new CustomLabel
            {
                BackgroundColor = Settings.UnFocusColor,
                WidthRequest = 5,
                HeightRequest = (2 * (h - LBTop.HeightRequest - 5) / 3)
            };
            Container.Children.Add(LBLeftBottom, new Point(0, LBLeftTop.HeightRequest));


            LBRightTop = new CustomLabel
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = 5,
                HeightRequest = ((h - LBTop.HeightRequest - 5) / 3)
            };
            // The right strips sit at x = w - 5, so they end exactly at the screen edge.
            Container.Children.Add(LBRightTop, new Point(w - 5, 0));

            LBRightBottom = new CustomLabel
            {
                BackgroundColor = Settings.UnFocusColor,
                WidthRequest = 5,
                HeightRequest = (2 * (h - LBTop.HeightRequest - 5) / 3)
            };
            Container.Children.Add(LBRightBottom, new Point(w - 5, LBRightTop.HeightRequest));


            // A 20-unit margin on the left, combined with a width of w - 40, leaves 20 units on
            // the right too. Each following row moves t down by exactly ButtonHeight, so the
            // entries stack with no gap.
            l = 20;
            t = 20;
            EFullName = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Full Name",
                Text = ""
            };
            Container.Children.Add(EFullName, new Point(l, t));

            EEmail = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Email",
                Text = "",
                Keyboard = Keyboard.Email
            };
            t += Settings.ButtonHeight;
            Container.Children.Add(EEmail, new Point(l, t));

            EMobileNumber = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Mobile Number",
                Text = "",
                Keyboard = Keyboard.Telephone
            };
            t += Settings.ButtonHeight;
            Container.Children.Add(EMobileNumber, new Point(l, t));

            EPassword = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Password",
                Text = "",
                IsPassword = true
            };
            t += Settings.ButtonHeight;
            Container.Children.Add(EPassword, new Point(l, t));

            EConfirmPassword = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Confirm Password",
                Text = "",
                IsPassword = true,
            };
            t += Settings.ButtonHeight;
            Container.Children.Add(EConfirmPassword, new Point(l, t));

            PNationality = new CustomPicker
            {
                Title = "Nationality",
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Color.Transparent
            };
            t += Settings.ButtonHeight;
            Container.Children.Add(PNationality, new Point(l, t));
            // The pickers start with the English names; ResetLanguage swaps in the Arabic list
            // when that language is active.
            PNationality.ItemsSource = EnglishNationalities;

            PResidence = new CustomPicker
            {
                Title = "Residence",
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                BackgroundColor = Color.Transparent,

            };
            t += Settings.ButtonHeight;
            Container.Children.Add(PResidence, new Point(l, t));
            PResidence.ItemsSource = EnglishNationalities;


            // Male starts selected on every platform except iOS. On iOS no gender is preselected,
            // and the gender check in BTCreateAccountClickAsync is skipped there.
            RMale = new Radio
            {
                Text = "Male",
                IsSelected = Device.OS != TargetPlatform.iOS,
                TextAlignment = TextAlignment.Start,
                WidthRequest = EPassword.WidthRequest / 2,
                HeightRequest = Settings.CustomLabelheight
            };
            // An extra 10 units of space separates the radio row from the last picker.
            t += 10 + Settings.ButtonHeight;
            Point MaleLocation = new Point(l, t);
            Container.Children.Add(RMale, MaleLocation);

            RFemale = new Radio
            {
                Text = "Female",
                IsSelected = false,
                TextAlignment = TextAlignment.Start,
                WidthRequest = EPassword.WidthRequest / 2,
                HeightRequest = Settings.CustomLabelheight
            };
            // Female sits beside Male: x = 20 + half the entry width + 5. Both share the same t.
            Point FemaleLocation = new Point(l + RFemale.WidthRequest + 5, t);
            Container.Children.Add(RFemale, FemaleLocation);

            RAcceptTerms = new Radio
            {
                Text = "",
                IsSelected = false,
                TextAlignment = TextAlignment.Start,
                WidthRequest = 30,
                HeightRequest = Settings.CustomLabelheight
            };
            t += 10 + Settings.ButtonHeight;
            Point AcceptTermsLocation = new Point(l, t);
            Container.Children.Add(RAcceptTerms, AcceptTermsLocation);

            // Width w - (30 + 40), placed at x = 20 + 30, so the label ends 20 units from the
            // right edge, level with the entries.
            LBAcceptTerms = new CustomLabel
            {
                HeightRequest = Settings.CustomLabelheight,
                WidthRequest = w - (RAcceptTerms.WidthRequest + 40),
                HorizontalTextAlignment = TextAlignment.Center

            };
            // Two spans are used so "Terms of Service" can appear in AppColor. The tap recognizer
            // added later covers the whole label, not just the coloured span.
            FormattedString termsformattedString = new FormattedString();
            Span spanTerms1 = new Span { Text = "I agree to the ", ForegroundColor = Color.Black, FontSize = Settings.FontSize + 2, BackgroundColor = Color.Transparent };
            Span spanTerms2 = new Span { Text = "Terms of Service", ForegroundColor = Settings.AppColor, FontSize = Settings.FontSize + 2 };
            termsformattedString.Spans.Add(spanTerms1);
            termsformattedString.Spans.Add(spanTerms2);
            LBAcceptTerms.FormattedText = termsformattedString;
            Container.Children.Add(LBAcceptTerms, new Point(l + RAcceptTerms.WidthRequest, t));

            // Gives the three radios their on/off images before the screen is first shown.
            SetImagesForRadio();


            // The button is 1.7/3 of the screen width and centred. For example, w = 360 gives bw =
            // 204 and bl = 78, so the width w - 2 * bl = 204.
            double bw = 1.7 * w / 3, bl = (w - bw) / 2;
            BTCreateAccount = new CustomLabel
            {
                WidthRequest = w - 2 * bl,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Color.White,
                BackgroundColor = Settings.AppColor,
                FontSize = Settings.FontSize,
                FontAttributes = FontAttributes.Bold,
                Text = "Create Account",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The Frame wraps the label to give the button rounded corners with a radius of 10.
            // IsClippedToBounds is set so the label's square corners are cut off.
            Frame f1 = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Color.Transparent,
                Content = BTCreateAccount,
                WidthRequest = w - 2 * bl,
                HeightRequest = Settings.ButtonHeight
            };
            t += Settings.ButtonHeight + 20;
            Point p = new Point(bl, t);
            Container.Children.Add(f1, p);


            // The loading indicator sits 10 units below the button and spans the full width. It
            // stays hidden until IsRunning is switched on during the request.
            t += Settings.ButtonHeight + 10;
            AILoading = new ActivityIndicator
            {
                Color = Settings.AppColor,
                IsRunning = false,
                WidthRequest = w,
            };
            AILoadingLocation = new Point(0, t);
            Container.Children.Add(AILoading, AILoadingLocation);


            // A 5-unit coloured strip whose HeightRequest also sets the height of the grid's
            // bottom row.
            LBFooter = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = 5,
                FontSize = Settings.FontSize - 2,
                Text = "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };

            // Both the Back label and the back icon lead to the same ImgBackClick path.
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => LBCancelClick())
            });
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ImgBackClick())
            });
            // The lambda throws away the returned Task, so the Command does not prevent repeat
            // taps; IsReady is what blocks a second request while one is running.
            BTCreateAccount.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => BTCreateAccountClickAsync())
            });
            RFemale.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => RFemaleClick())
            });
            RMale.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => RMaleClick())
            });
            RAcceptTerms.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => RAcceptTermsClick())
            });
            LBAcceptTerms.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => LBAcceptTermsClick())
            });
        }
        /// <summary>
        /// Refreshes the terms screen's language, then replaces the host page's content with that
        /// screen's layout.
        /// </summary>
        void LBAcceptTermsClick()
        {
            Settings.termsScreen.ResetLanguage();
            Settings.homePage.Content = Settings.termsScreen.MainLayout;
        }
        /// <summary>
        /// The terms radio works as a checkbox: each tap flips it, unlike the gender pair.
        /// </summary>
        void RAcceptTermsClick()
        {

            RAcceptTerms.IsSelected = !RAcceptTerms.IsSelected;
            SetImagesForRadio();
        }
        /// <summary>
        /// Reassigns the same embedded On/Off images to all three radios. It is called after every
        /// selection change.
        /// </summary>
        void SetImagesForRadio()
        {
            RMale.OnImg = ImageSource.FromResource("PrivoLin.Images.On.png");
            RMale.OffImg = ImageSource.FromResource("PrivoLin.Images.Off.png");
            RFemale.OnImg = ImageSource.FromResource("PrivoLin.Images.On.png");
            RFemale.OffImg = ImageSource.FromResource("PrivoLin.Images.Off.png");
            RAcceptTerms.OnImg = ImageSource.FromResource("PrivoLin.Images.On.png");
            RAcceptTerms.OffImg = ImageSource.FromResource("PrivoLin.Images.Off.png");

        }
        /// <summary>
        /// Tapping the already selected option does nothing. Otherwise the other option is cleared
        /// so exactly one gender stays selected.
        /// </summary>
        void RMaleClick()
        {
            if (!RMale.IsSelected)
            {
                RMale.IsSelected = true;
                RFemale.IsSelected = false;
                SetImagesForRadio();
            }
        }
        void RFemaleClick()
        {
            if (!RFemale.IsSelected)
            {
                RFemale.IsSelected = true;
                RMale.IsSelected = false;
                SetImagesForRadio();
            }
        }
        /// <summary>
        /// Runs the checks in order, and only the first failure writes its message, Arabic when
        /// Settings.cash.Language is "Arabic" and English otherwise. The mobile, nationality,
        /// residence and gender checks are skipped on iOS. A password of "abc" twice fails the
        /// length check. "abcdef" with "abcdeg" passes length but fails the match check.
        /// </summary>
        async Task BTCreateAccountClickAsync()
        {
            bool IsValid = false;
            // Text.Length assumes Text is not null; every entry starts as "" and ResetScreen puts
            // "" back.
            if (EFullName.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال الاسم الكامل" : "Please enter your full name";
            }
            else if (!Settings.IsValidEmail(EEmail.Text))
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال البريد الإلكترونى" : "Please enter valid email";
            }
            else if (EMobileNumber.Text.Length < 6 && Device.OS != TargetPlatform.iOS)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بادخال رقم هاتف صالح" : "Please enter valid mobile number";
            }
            else if (EPassword.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال كلمة المرور" : "Please enter your password";
            }
            else if (EConfirmPassword.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال تأكيد كلمة المرور" : "Please enter your password confirmation";
            }
            else if (EPassword.Text.Length < 6)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "كلمة المرور يجب ان تكون 6 احرف على الأقل" : "Password should be at least 6 characters";
            }
            else if (EPassword.Text != EConfirmPassword.Text)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "حقل كلمة المرور وحقل تأكيد كلمة المرور يجب ان يكونا متطابقين" : "Password field should match confirm password field";
            }
            else if (PNationality.SelectedItem == null && Device.OS != TargetPlatform.iOS)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإختيار جنسيتك" : "Please select your nationality";
            }
            else if (PResidence.SelectedItem == null && Device.OS != TargetPlatform.iOS)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإختيار بلد الإقامة" : "Please select residence";
            }
            else if (!RMale.IsSelected && !RFemale.IsSelected && Device.OS != TargetPlatform.iOS)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإختيار النوع" : "Please select gender";
            }
            else if (!RAcceptTerms.IsSelected)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "يجب الموافقة على الشروط والاحكام حتى تتمكن من انشاء حساب" : "you have to accept our terms of service to be able to create an account";
            }
            else
            {

                IsValid = true;
            }
            // A request is sent only when every check passed and no earlier request is still
            // running.
            if (IsValid && IsReady)
            {
                IsReady = false;
                AILoading.IsRunning = true;

                try
                {
                    IsReady = false;
                    AILoading.IsRunning = true;

                    try
                    {

                        // The form fields are posted URL-encoded. Gender is "2" when Female is
                        // selected and "1" otherwise, including when neither is selected. For
                        // nationality and residence, the picker's SelectedIndex picks the id from
                        // the Arabic or English NationalityHolder list to match the current
                        // language. When nothing is selected, an empty string is sent.
                        var RegisterContent = new FormUrlEncodedContent(new[]
                        {
                   new KeyValuePair<string, string>("data[email]", EEmail.Text),
                   new KeyValuePair<string, string>("data[pwd]", EPassword.Text),
                    new KeyValuePair<string, string>("data[origin]", "mobile"),
                   new KeyValuePair<string, string>("data[name]", EFullName.Text),
                   new KeyValuePair<string, string>("data[gender]", RFemale.IsSelected ? "2" : "1"),
                   new KeyValuePair<string, string>("data[nationality]", PNationality.SelectedItem!=null?Settings.cash.Language=="Arabic"?NationalityHolder.ArabicNationalities[PNationality.SelectedIndex].Id:NationalityHolder.EnglishNationalities[PNationality.SelectedIndex].Id:""),
                   new KeyValuePair<string, string>("data[family]", ""),
                   new KeyValuePair<string, string>("data[residence]", PResidence.SelectedItem!=null?Settings.cash.Language=="Arabic"?NationalityHolder.ArabicNationalities[PResidence.SelectedIndex].Id:NationalityHolder.EnglishNationalities[PResidence.SelectedIndex].Id:""),
                   new KeyValuePair<string, string>("data[dob]", ""),
                   new KeyValuePair<string, string>("data[lang]", Settings.cash.Language=="Arabic"?"ar":"en"),
                   new KeyValuePair<string, string>("data[phone]", EMobileNumber.Text),
                   new KeyValuePair<string, string>("data[address]", ""),
                   new KeyValuePair<string, string>("data[pobox]", ""),
                   new KeyValuePair<string, string>("data[facebook]", ""),
                   new KeyValuePair<string, string>("data[twitter]", ""),
                   new KeyValuePair<string, string>("data[instagram]", ""),
                   new KeyValuePair<string, string>("data[linkedin]", ""),
                   new KeyValuePair<string, string>("data[hear_about]", ""),
                });
                        // EnsureSuccessStatusCode throws on a non-2xx status. That lands in the
                        // surrounding catch, which shows the check-your-connection message.
                        var response = await Settings.httpClient.PostAsync(Settings.WebsiteUrl + "site/account/register", RegisterContent);

                        response.EnsureSuccessStatusCode();
                        var reply = await response.Content.ReadAsStringAsync();
                        // The reply text passes through Settings.GetJson before it is
                        // deserialized.
                        string json = Settings.GetJson(reply);
                        try
                        {
                            // The reply is read as a LoginResult first. An error value of "0"
                            // means success: the user sees an alert and is sent to the login
                            // screen. Any other value shows the server's msg.
                            LoginResult finalOutput =
                          Newtonsoft.Json.JsonConvert.DeserializeObject<LoginResult>(json);
                            if (finalOutput.error != "0")
                            {
                                Settings.Message = finalOutput.msg;
                            }
                            else
                            {
                                await Settings.homePage.DisplayAlert(Settings.cash.Language == "Arabic" ? "البوابة" : "Portal", Settings.cash.Language == "Arabic" ? "لقد تم إنشاء حسابك بنجاح" : "Your account has been created successfully", Settings.cash.Language == "Arabic" ? "موافق" : "Ok");
                                Settings.logInScreen.ResetLanguage();
                                Settings.homePage.Content = Settings.logInScreen.MainLayout;

                            }
                        }
                        catch
                        {
                            // Reached when anything in the block above throws, including the alert
                            // or the navigation. The reply is then re-read as CreateAccountResult
                            // and its msg is shown only when error is not "0". If this parse
                            // throws too, the outer catch shows the connection message.
                            CreateAccountResult finalOutput =
                                      Newtonsoft.Json.JsonConvert.DeserializeObject<CreateAccountResult>(json);
                            if (finalOutput.error != "0")
                            {
                                Settings.Message = finalOutput.msg;
                            }

                        }

                    }
                    catch
                    {
                        Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من الاتصال بالانترنت" : "Please check your internet connection";
                    }

                    // Re-enables the button and stops the spinner after a request. Lines below do
                    // the same after the outer catch, so IsReady is true again on every path out
                    // of the request.
                    IsReady = true;
                    AILoading.IsRunning = false;
                }
                catch
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من الاتصال بالانترنت" : "Please check your internet connection";
                }
                IsReady = true;
                AILoading.IsRunning = false;
            }


        }

        /// <summary>
        /// The Back label behaves exactly like the back icon.
        /// </summary>
        void LBCancelClick()
        {
            ImgBackClick();

        }
        void ImgBackClick()
        {
            // Hands navigation to the host page's back-button handling instead of setting the page
            // content here.
            home.SendBackButtonPressed();
        }
        /// <summary>
        /// Clears the typed text, both picker selections and the terms radio. The gender radios are
        /// left alone; ResetLanguage clears those.
        /// </summary>
        public void ResetScreen()
        {
            // Resetting to "" rather than null keeps the Text.Length checks in
            // BTCreateAccountClickAsync from reading a null.
            EEmail.Text = EFullName.Text = EMobileNumber.Text = EPassword.Text = EConfirmPassword.Text = "";
            PResidence.SelectedItem = null;
            PNationality.SelectedItem = null;
            RAcceptTerms.IsSelected = false;


        }
        /// <summary>
        /// Clears both gender radios, then sets every caption, placeholder and picker source for
        /// the current language. After a call, a gender must be tapped before validation passes on
        /// non-iOS platforms, even though Male was preselected at construction.
        /// </summary>
        public void ResetLanguage()
        {
            RMale.IsSelected = RFemale.IsSelected = false;
            if (Settings.cash.Language == "Arabic")
            {
                // On iOS the mobile, nationality and residence labels get an "optional" suffix,
                // matching the checks that are skipped there.
                string optional = Device.OS == TargetPlatform.iOS ? " (اختيارى)" : "";
                LBTop.Text = "انشاء حساب";
                LBCancel.Text = "رجوع";
                EFullName.Placeholder = "الاسم الكامل";
                EEmail.Placeholder = "البريد الالكترونى";
                EMobileNumber.Placeholder = "رقم الهاتف " + optional;
                EPassword.Placeholder = "كلمة المرور";
                EConfirmPassword.Placeholder = "تأكيد كلمة المرور";
                PResidence.Title = "بلد الاقامة الحالية " + optional;
                // Both pickers switch to the Arabic name list. It is in
                // NationalityHolder.ArabicNationalities order, which the submit code relies on
                // when it looks up the id by SelectedIndex.
                PResidence.ItemsSource = ArabicNationalities;
                PNationality.Title = "الجنسية " + optional;
                PNationality.ItemsSource = ArabicNationalities;
                RMale.Text = "ذكر";
                RFemale.Text = "أنثى";
                // The terms text is rebuilt from new spans because the two-span layout holds
                // language-specific text.
                FormattedString termsformattedString = new FormattedString();
                Span spanTerms1 = new Span { Text = "أوافق على ", ForegroundColor = Color.Black, FontSize = Settings.FontSize + 2, BackgroundColor = Color.Transparent };
                Span spanTerms2 = new Span { Text = "الشروط والأحكام", ForegroundColor = Settings.AppColor, FontSize = Settings.FontSize + 2 };
                termsformattedString.Spans.Add(spanTerms1);
                termsformattedString.Spans.Add(spanTerms2);
                LBAcceptTerms.FormattedText = termsformattedString;
                BTCreateAccount.Text = "أنشئ حساباً";
            }
            else
            {
                // The English branch mirrors the Arabic one, using the same iOS-only suffix rule
                // and the English name list for both pickers.
                string optional = Device.OS == TargetPlatform.iOS ? " (Optional)" : "";
                LBTop.Text = "Create Account";
                LBCancel.Text = "Back";
                EFullName.Placeholder = "Full Name";
                EEmail.Placeholder = "Email";
                EMobileNumber.Placeholder = "Mobile Number" + optional;
                EPassword.Placeholder = "Password";
                EConfirmPassword.Placeholder = "Confirm Password";
                PResidence.Title = "Residence" + optional;
                PResidence.ItemsSource = EnglishNationalities;
                PNationality.Title = "Nationality" + optional;
                PNationality.ItemsSource = EnglishNationalities;
                RMale.Text = "Male";
                RFemale.Text = "Female";

                FormattedString termsformattedString = new FormattedString();
                Span spanTerms1 = new Span { Text = "I agree to the ", ForegroundColor = Color.Black, FontSize = Settings.FontSize + 2, BackgroundColor = Color.Transparent };
                Span spanTerms2 = new Span { Text = "Terms of Service", ForegroundColor = Settings.AppColor, FontSize = Settings.FontSize + 2 };
                termsformattedString.Spans.Add(spanTerms1);
                termsformattedString.Spans.Add(spanTerms2);
                LBAcceptTerms.FormattedText = termsformattedString;
                BTCreateAccount.Text = "Create Account";
            }




        }
    }
}
