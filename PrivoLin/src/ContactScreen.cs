/*
 * Builds a contact form for the host page and sends the entered name, email and message as an
 * email through a platform mail service. The constructor first creates the controls in
 * InitializeComponents. It then places a fixed menu bar, a scrolling form and a thin footer in a
 * three-row grid exposed as MainLayout. Taps on the back image or back label go to the host page's
 * back handling. A tap on the send label checks the fields and, if they pass, sends on a
 * background task guarded by the IsReady flag. ResetLanguage and ResetScreen let the host switch
 * the visible text between Arabic and English and clear the inputs.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace PrivoLin
{
    public class ContactScreen
    {
        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
        /*utiliities section */
        int w,
            h;
        /// <summary>
        /// Cleared while a send is in progress, so further taps on the send label are ignored until
        /// the attempt ends, whether it succeeds or fails.
        /// </summary>
        bool IsReady = true;
        /*End Utilities section */

        /*MainView Section */
        public Grid MainLayout;


        AbsoluteLayout Container = new AbsoluteLayout();
        HomePage home;

        AbsoluteLayout MenuBar;
        Image ImgBack;

        CustomLabel LBTop,
            LBCancel,
            LBFooter;

        Entry EName,
            EEmail;

        CustomLabel LBMessage;
        CustomEditor EMessage;

        CustomLabel BTSend;

        ActivityIndicator AILoading;
        Point AILoadingLocation;

        /*End MainView Section */
        public ScrollView Scroll = new ScrollView();

        /// <summary>
        /// w sizes the menu bar, the form container and every control whose width is derived from
        /// it.
        /// </summary>
        public ContactScreen(int w, int h, HomePage home)
        {
            home.BackgroundColor = CustomLabelColor;
            this.home = home;
            this.w = w;
            this.h = h;
            /*Initialize container and set his width and background color*/
            Container = new AbsoluteLayout
            {
                WidthRequest = w,
                BackgroundColor = Settings.MainColor
            };

            /*Initialize component of the page*/
            InitializeComponents();

            // Only the form container scrolls; the menu bar and footer go into fixed grid rows.
            Scroll.Content = Container;


            MainLayout = new Grid()
            {
                RowSpacing = 0,
                BackgroundColor = Color.Black
            };
            // These rows read heights that InitializeComponents sets, so that call must come
            // first. The top row matches the 43-unit menu bar. The middle row keeps the default
            // star height and so takes all remaining space. The bottom row is the 5-unit footer
            // strip.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBTop.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBFooter.HeightRequest });
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);

            // Called after InitializeComponents, so both layouts already hold their children when
            // they are passed to SetFont.
            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);

        }

        void InitializeComponents()
        {
            /*Tab bar section*/
            int MenuBarHeight = 23;

            // The bar is MenuBarHeight plus 20, so 43 units tall. The title label below fills it
            // completely, and the back image and back label are drawn over the title.
            MenuBar = new AbsoluteLayout()
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = w,
                HeightRequest = MenuBarHeight + 20
            };

            LBTop = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = MenuBarHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Contact Us",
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
            // The image is a square 10 units smaller than the bar, so 33 units. Placed at (5, 5),
            // it leaves a 5-unit margin above and below.
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            MenuBar.Children.Add(ImgBack, new Point(5, 5));

            LBCancel = new CustomLabel
            {
                WidthRequest = 50,
                HeightRequest = MenuBarHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Back",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The label starts at the image width minus 5, so x = 28. That is just inside the
            // image, which spans x = 5 to 38.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));


            /*End of menubarsection */



            /*Name and email entries */
            double y = 40;
            EName = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Start,
                Placeholder = "Your Name",
                Text = ""
            };
            Container.Children.Add(EName, new Point(20, y));
            EEmail = new Entry
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Start,
                Placeholder = "Your Email",
                Text = ""
            };
            // Each field is placed one button height plus a gap below the last. With a button
            // height of 45, the name field sits at y = 40 and the email field at y = 95.
            y += Settings.ButtonHeight + 10;
            Container.Children.Add(EEmail, new Point(20, y));


            /*Message label and editor */
            LBMessage = new CustomLabel
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.CustomLabelheight,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                TextColor = Settings.UnFocusColor,
                Text = " Your Message"
            };
            // The message label sits one button height plus 5 below the email field. With a button
            // height of 45 that is y = 145, and the editor follows at y = 145 plus the label
            // height.
            y += Settings.ButtonHeight + 5;
            Container.Children.Add(LBMessage, new Point(20, y));
            EMessage = new CustomEditor
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight * 3,
                FontSize = Settings.FontSize,
                BackgroundColor = Settings.MainColor,
                Text = ""
            };
            y += Settings.CustomLabelheight;
            Container.Children.Add(EMessage, new Point(20, y));

            /*Create SEnd Button*/

            double BTWidth = (1.7) * w / 3;
            // BTWidth is 1.7/3 of the screen width and BTLeft is the margin that centers it, so w
            // - 2 * BTLeft equals BTWidth. For w = 360, BTWidth is 204, BTLeft is 78 and the
            // button spans x = 78 to 282.
            var BTLeft = (w - BTWidth) / 2;

            BTSend = new CustomLabel
            {
                WidthRequest = w - 2 * BTLeft,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Color.White,
                BackgroundColor = Settings.AppColor,
                FontSize = Settings.FontSize,
                FontAttributes = FontAttributes.Bold,
                Text = "Send",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0),
            };

            // The clipping frame with zero padding gives the send label rounded corners of radius
            // 10, while the label still fills the whole frame.
            var BTFrame = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Color.Transparent,
                WidthRequest = w - 2 * BTLeft,
                HeightRequest = Settings.ButtonHeight,
                Content = BTSend
            };


            // The send button sits 20 units below the bottom of the editor, which is three button
            // heights tall.
            y += Settings.ButtonHeight * 3 + 20;
            var BTPoint = new Point(BTLeft, y);
            Container.Children.Add(BTFrame, BTPoint);


            // The loading indicator spans the full width 10 units below the send button and shows
            // nothing until IsRunning is set during a send.
            y += Settings.ButtonHeight + 10;
            AILoading = new ActivityIndicator
            {
                Color = Settings.AppColor,
                IsRunning = false,
                WidthRequest = w
            };
            AILoadingLocation = new Point(0, y);
            Container.Children.Add(AILoading, AILoadingLocation);

            /*End views*/
            /*Create Footer*/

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
            /*add gestures*/
            TapGestureRecognizer gestureCancel = new TapGestureRecognizer();
            // The back label and the back image both end in ImgBackClick, so either tap target
            // gives the same back action.
            gestureCancel.Command = new Command(() => {
                LBCancelClick();
            });
            LBCancel.GestureRecognizers.Add(gestureCancel);
            TapGestureRecognizer gestureBack = new TapGestureRecognizer();
            gestureBack.Command = new Command(() => {
                ImgBackClick();
            });
            ImgBack.GestureRecognizers.Add(gestureBack);
            TapGestureRecognizer gestureSend = new TapGestureRecognizer();
            // This tap command is the only route into BTSendClickAsync.
            gestureSend.Command = new Command(() => {
                BTSendClickAsync();
            });
            BTSend.GestureRecognizers.Add(gestureSend);
        }

        /// <summary>
        /// Checks the fields in a fixed order: name, then message, then email. Only the first
        /// failing check puts its text into Settings.Message, in Arabic or English depending on
        /// Settings.cash.Language. Each field needs at least two characters, so "A" fails while
        /// "Al" passes. The email must also pass Settings.IsValidEmail.
        /// </summary>
        async Task BTSendClickAsync()
        {
            bool IsValid = false;
            if (EName.Text.Length < 2)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال اسمك" : "Please enter your name";
            }
            else if (EMessage.Text.Length < 2)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال رسالتك" : "Please enter your message";
            }
            else if (EEmail.Text.Length < 2 || !Settings.IsValidEmail(EEmail.Text))
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال بريد الكتروني صالح" : "Please enter valid email";
            }
            else
                IsValid = true;
            // A valid form is sent only when no earlier send is still pending. IsReady is cleared
            // before the await, so a second tap during the send skips this block.
            if (IsValid && IsReady)
            {
                IsReady = false;
                AILoading.IsRunning = true;
                try
                {
                    string SendText = "Dear team,\n\n" +
                        "You have received new enquiry from 'PrivoLin' mobile app. \n" +
                        "Please follow up with the contacted person.\n" +
                        "Here are the following datails.\n\n" +
                        "Name: " + EName.Text + "\n" +
                        "Email: " + EEmail.Text + "\n" +
                        "Message: " + EMessage.Text + "\n\n" +
                        "Kind Regards\n";
                    // The send call runs off the UI thread and returns a success flag. A false result
                    // and a thrown exception each set their own connection message. The reply
                    // address passed is the one the user typed.
                    bool Res = await Task.Run(() => DependencyService.Get<IMailSender>().SendEmail("no-reply@lumen.example", "info@lumen.example", EEmail.Text, "Focus AutoQ Enquiry", SendText, 587, "no-reply@lumen.example", Settings.SmtpPassword, "smtp.gmail.com", true));
                    if (Res)
                    {

                        // On success the user dismisses the alert first. The main page's language
                        // is then refreshed and the host page's content is swapped to the main
                        // page layout, which leaves this screen.
                        await home.DisplayAlert(Settings.cash.Language == "Arabic" ? "لومن" : "Lumen", Settings.cash.Language == "Arabic" ? "لقد تم إرسال رسالتك بنجاح" : "Your message has been sent successfully", Settings.cash.Language == "Arabic" ? "موافق" : "Ok");
                        Settings.mainPage.ResetLanguage();
                        Settings.homePage.Content = Settings.mainPage.MainLayout;
                    }
                    else
                        Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت او اعد المحاولة لاحقاً" : "Please check your internet connection or try again later";

                }
                catch
                {
                    // Any exception from the send, the alert or the page switch lands here.
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالتحقق من اتصالك بالانترنت" : "Please check your internet connection";
                }
                // Reached after both success and failure, so the guard and the spinner are
                // restored whether the try block completes or throws.
                IsReady = true;
                AILoading.IsRunning = false;
            }

        }
        void LBCancelClick()
        {
            ImgBackClick();
        }

        /// <summary>
        /// Clears all three inputs; label texts and language settings are left as they are.
        /// </summary>
        public void ResetScreen()
        {
            EName.Text = EEmail.Text = EMessage.Text = "";
        }
        void ImgBackClick()
        {
            // Forwards to the host page's back-button handling, the same path a hardware back
            // press takes.
            home.SendBackButtonPressed();
        }


        /// <summary>
        /// Switches the visible texts between Arabic and English. The Arabic branch aligns the
        /// inputs and the message label to the end for right-to-left reading, and the English
        /// branch aligns them back to the start.
        /// </summary>
        public void ResetLanguage()
        {
            if (Settings.cash.Language == "Arabic")
            {
                LBCancel.Text = "رجوع";
                LBTop.Text = "تواصل معنا";
                EName.Placeholder = "الاسم";
                EName.HorizontalTextAlignment = TextAlignment.End;
                EEmail.Placeholder = "البريد الإلكترونى";
                EEmail.HorizontalTextAlignment = TextAlignment.End;
                LBMessage.Text = " رسالتك";
                LBMessage.HorizontalTextAlignment = TextAlignment.End;
                EMessage.TextAlignment = TextAlignment.End;
                BTSend.Text = "إرسال";

            }
            else
            {
                LBCancel.Text = "Back";
                LBTop.Text = "Contact Us";
                EName.Placeholder = "Name";
                EName.HorizontalTextAlignment = TextAlignment.Start;
                EEmail.Placeholder = "Email";
                EEmail.HorizontalTextAlignment = TextAlignment.Start;
                LBMessage.Text = " Your Message";
                LBMessage.HorizontalTextAlignment = TextAlignment.Start;
                EMessage.TextAlignment = TextAlignment.Start;
                BTSend.Text = "Send";
            }
        }
    }
}
