/*
 * Builds the first screen: a logo, a heading, a description and a rounded button, all placed by
 * absolute positions inside a scrolling layout, with a thin coloured strip at the bottom. The
 * constructor creates Container before InitializeComponents, because that method adds every child
 * to it. It then wraps Container in a ScrollView inside a one-row Grid, exposed as MainLayout. The
 * initial texts are English placeholders, and ResetLanguage swaps the heading, description and
 * button text for the current Settings.cash.Language. Tapping the button refreshes the login
 * screen's language and shows it as the home page content.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class WelcomeScreen
    {
        int w, h;
        public Grid MainLayout;
        AbsoluteLayout Container;
        public HomePage home;
        CustomLabel LBWelcome;
        CustomLabel LBWelcomeText;
        AbsoluteLayout ALBTWelcome;
        CustomLabel BTWelcome;
        Image ImgLogo;
        CustomLabel LBFooter;

        private Color ButtonColor = Settings.AppColor;
        public ScrollView Scroll = new ScrollView();

        public WelcomeScreen(int w,int h,HomePage home)
        {
            this.home = home;
            this.w = w; this.h = h;

            // No height is requested here, so the layout's height comes from where its children
            // end.
            Container = new AbsoluteLayout() { WidthRequest = w, BackgroundColor = Settings.MainColor };

            InitializeComponents();
            Scroll.Content = Container;

            MainLayout = new Grid() { RowSpacing = 0, BackgroundColor = Settings.MainColor };

            MainLayout.RowDefinitions.Add(new RowDefinition() { });

            MainLayout.Children.Add(Scroll, 0, 0);

            Settings.SetFont(ref Container);

        }
        private void InitializeComponents()
        {
            double fontSize = Settings.FontSize;

            // The button takes two thirds of the width, leaving marge on each side. For w 360 that
            // gives a width of 240 and a marge of 60.
            double ButtonWidth = 2 * w / 3.0;

            ImgLogo = new Image { HeightRequest = 150, WidthRequest = 150, Source = ImageSource.FromResource("PrivoLin.Images.Welcome.png"), Aspect = Aspect.AspectFit };

            Point imglogoPosition = new Point((w - ImgLogo.WidthRequest) / 2, 20);

            Container.Children.Add(ImgLogo, imglogoPosition);

            // The starting Y centres a block of two button heights, one label height and 30 units
            // of spacing. With h 600, ButtonHeight 50 and CustomLabelheight 40, this gives (600 -
            // 170) / 2 = 215.
            double Y = (h - (Settings.ButtonHeight * 2 + Settings.CustomLabelheight+30))/2;
            // A negative result on short screens falls back to 20. Any value above 20 is then
            // raised by 30, so 215 becomes 185, and a value between 20 and 50 ends below 20, for
            // example 35 becomes 5.
            Y = Y > 0 ? Y : 20;
            if (Y > 20)
            {
                Y -= 30;
            }
            double marge = (w - ButtonWidth) / 2;

            LBWelcome = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Settings.AppColor,
                FontSize = fontSize + 5,
                Text = "Log In",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The heading sits half a button height lower, 185 + 25 = 210 in the example.
            Y = Y + Settings.ButtonHeight/2;
            Point LBWelcomePosition = new Point(0, Y);
            Container.Children.Add(LBWelcome,LBWelcomePosition );

            LBWelcomeText = new CustomLabel
            {
                WidthRequest = w - 60 ,
                HeightRequest = Settings.ButtonHeight * 4+Settings.CustomLabelheight,
                TextColor = Settings.UnFocusColor,
                FontSize = fontSize + 2,
                Text = "Welocome to Northwind Institute TV Presenting Recording App, this Application will help you to Record your Presenting Experience",
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center
                
            };

            // The description starts one button height plus 10 below the heading, 270 in the
            // example. It is indented 30 to fit its width of w minus 60.
            Y = Y + Settings.ButtonHeight+10;

            Point LBWelcometextPosition = new Point(30, Y);
            Container.Children.Add(LBWelcomeText, LBWelcometextPosition);

            ALBTWelcome = new AbsoluteLayout { WidthRequest = w - (2 * marge), HeightRequest = Settings.ButtonHeight, BackgroundColor = Settings.AppColor };

            BTWelcome = new CustomLabel()
            {
                WidthRequest = w - (2 * marge),
                HeightRequest = Settings.ButtonHeight,
                TextColor = Color.White,
                BackgroundColor =Settings.AppColor,
                FontSize =Settings.ArabiFontSize,
                Text = "Welcome",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin=new Thickness(0,0,0,0)
            };

            ALBTWelcome.Children.Add(BTWelcome, new Point(0, 0));


            Frame frameBTWelcome = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Color.Transparent,
                Content = ALBTWelcome,
                WidthRequest = w - (2 * marge),
                HeightRequest = Settings.ButtonHeight

            };

            // The button goes below the description's full height (four button heights plus one
            // label height) plus 20: 270 + 200 + 20 + 40 = 530 in the example.
            Y = Y + Settings.ButtonHeight * 4+20 + Settings.CustomLabelheight;

            Point frameBTWelcomePosition = new Point(marge, Y);

            Container.Children.Add(frameBTWelcome, frameBTWelcomePosition);

            LBFooter = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = 5,
                FontSize = fontSize - 2,
                Text = "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Start
            };
            // The footer strip is placed from h rather than from the running Y.
            Y = h-5;
            Point LBFooterPosition = new Point(0,Y);
            Container.Children.Add(LBFooter, LBFooterPosition);




            // The tap is attached to the label inside the frame, not to the frame itself.
            var welcomeOnclick = new TapGestureRecognizer
            {
                Command = new Command(() => { BTWelcomeClicked(); })
            };

            BTWelcome.GestureRecognizers.Add(welcomeOnclick);
      

        }

        private void BTWelcomeClicked()
        {
            // The login screen's texts are refreshed before it is shown, so it appears in the
            // current language.
            Settings.logInScreen.ResetLanguage();
            Settings.homePage.Content = Settings.logInScreen.MainLayout;
        }


        public void ResetLanguage()
        {
            // Any language value other than "Arabic" selects the English texts.
            if (Settings.cash.Language == "Arabic")
            {
                LBWelcome.Text = "أهلا بك";
                LBWelcomeText.Text = "تطبيق نورثويند برومبتر, هدية من معهد نورثويند للإعلام للراغبين بتطوير أنفسهم في الإلقاء والخطابة والتقديم التلفزيوني. التطبيق هو ابتكار معهد نورثويند كبديل عن وجودك داخل الاستوديو.";
                BTWelcome.Text = "انضم إلى التجربة";
            }
            else
            {
                LBWelcome.Text = "Welcome";
                LBWelcomeText.Text = "Northwind Prompter created by Northwind Institute in Dubai, as a gift to the ones who desire to develop their skills in broadcasting, TV presenting & in speech. It represents a great alternative for being inside the studio physically.";
                BTWelcome.Text = "Join The Experience";
            }
        }
    }
}
