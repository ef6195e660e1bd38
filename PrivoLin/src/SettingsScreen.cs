/*
 * Builds a settings page as a three-row grid: a top bar with a back image and label, a scrollable
 * column of five tappable menu rows, and a thin footer strip. The constructor creates the
 * container before InitializeComponents fills it, and the grid rows then read heights from
 * controls that method creates. Tapping a row resets another screen held in Settings and swaps the
 * shared home page content to it, while both back controls raise the page's back-button handling.
 * ResetLanguage rewrites the labels and their alignment for the cached language.
 */
using Xamarin.Forms;
namespace PrivoLin
{
    public class SettingsScreen
    {
        //System Features===========================================
        int w, h;
        /// <summary>
        /// Root grid that callers place as page content; it is built in the constructor.
        /// </summary>
        public Xamarin.Forms.Grid MainLayout;
        /// <summary>
        /// Absolute-positioned holder of the menu rows, wrapped by Scroll so the list can scroll if
        /// it outgrows the middle grid row.
        /// </summary>
        AbsoluteLayout Container;
        //Forms Elements============================================
        public Xamarin.Forms.ScrollView Scroll = new Xamarin.Forms.ScrollView();
        HomePage home;
        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
        //Top Bar========
        AbsoluteLayout MenuBar;
        Image ImgBack;
        CustomLabel LBTop;
        CustomLabel LBCancel;
        CustomLabel LBFooter;
        //=====
        SettingsMenu[] Menus = new SettingsMenu[5];
        //======================================================================================
        public SettingsScreen(int w, int h, HomePage home)
        {
            // The home page is recolored here and kept for the back-button call in ImgBackClick.
            home.BackgroundColor = CustomLabelColor;
            this.home = home;
            this.w = w;
            this.h = h;
            //****************
            Container = new AbsoluteLayout { WidthRequest = w, BackgroundColor = Settings.MainColor };
            // Must run after Container exists, because the menu rows are added to it, and before
            // the grid rows below, which read the LBTop and LBFooter heights set in that method.
            InitializeComponents();
            Scroll.Content = Container;
            //Grid
            MainLayout = new Grid { RowSpacing = 0, BackgroundColor = Color.Black };
            // Row 0 takes the top label's height (23 + 20 = 43), row 2 takes the footer's 5, and
            // the unsized row 1 takes the rest for Scroll.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBTop.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBFooter.HeightRequest });
            //*************************
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);
            //***
            Settings.SetFont(ref Container);//     **
            Settings.SetFont(ref MenuBar);//       **
                                          //***************
        }
        //===============================================
        private void InitializeComponents()
        {
            // The top bar and its labels are TopBarHeight + 20 = 43 high; the back image is 10
            // less (33), so it fits inside with a 5-unit margin.
            var TopBarHeight = 23;
            //******* Top Bar
            MenuBar = new AbsoluteLayout { BackgroundColor = Settings.AppColor, WidthRequest = w, HeightRequest = TopBarHeight + 20 };
            //label
            LBTop = new CustomLabel { WidthRequest = w, HeightRequest = TopBarHeight + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Settings", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            //Image
            ImgBack = new Image { Aspect = Aspect.Fill, Source = ImageSource.FromResource("PrivoLin.Images.Back.png"), WidthRequest = LBTop.HeightRequest - 10, HeightRequest = LBTop.HeightRequest - 10 };
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            //label
            LBCancel = new CustomLabel { WidthRequest = 50, HeightRequest = TopBarHeight + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Back", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
            // The Back label starts at x = 33 - 5 = 28, overlapping the right edge of the image,
            // which spans x = 5 to 38.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));
         
            //*******
            for (var x = 0; x < Menus.Length; x++)
            {
                // Each row is one ButtonHeight tall and stacked by index, so row x sits at y =
                // ButtonHeight * x; with a height of 50, row 3 starts at 150.
                Menus[x] = new SettingsMenu(w, Settings.ButtonHeight);
                // Copies the loop variable: the lambda would otherwise capture the single shared
                // x, which is 5 once the loop ends, and every tap would pass 5 to MenuClick.
                int index = x;
                Menus[x].GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { MenuClick(index); }), });
                Container.Children.Add(Menus[x], new Point(0, Settings.ButtonHeight * x));
                // This row order fixes what each index means to MenuClick and ResetLanguage: 0
                // logout, 1 instructions, 2 language, 3 contact, 4 change password.
                switch (x)
                {
                    case 0:
                        Menus[x].LBSetting.Text = "Logout";
                        break;
                    case 1:
                        Menus[x].LBSetting.Text = "Instructions";
                        break;
                    case 2:
                        Menus[x].LBSetting.Text = "Language";
                        break;
                    case 3:
                        Menus[x].LBSetting.Text = "Contact";
                        break;
                    case 4:
                        Menus[x].LBSetting.Text = "Change Password";
                        break;
                }
            }
    
            // The 5-high footer with empty text acts as a colored bottom strip, and its height
            // also sizes grid row 2.
            LBFooter = new CustomLabel { WidthRequest = w, HeightRequest = 5, FontSize = Settings.FontSize - 2, Text = "", BackgroundColor = Settings.AppColor, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start   };
            //Events
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { LBCancelClick(); }), });
            // Both top-bar controls lead to the same back handling in ImgBackClick.
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ImgBackClick(); }), });
        }
        /// <summary>
        /// Navigation replaces Settings.homePage.Content with the target screen's MainLayout after
        /// resetting that screen's state and language; an index outside 0 to 4 does nothing.
        /// </summary>
        private void MenuClick(int index)
        {
            if( index == 0)
            {
                // Logout clears the cached login flag and saves the cache before returning to the
                // login screen with blank credentials.
                Settings.cash.LogedIn = false;
                Settings.SaveCash();
                Settings.logInScreen.EUserName.Text = "";
                Settings.logInScreen.EPassword.Text = "";
                Settings.logInScreen.ResetLanguage();
                Settings.homePage.Content = Settings.logInScreen.MainLayout;
            }
            if (index == 1)
            {
                // Instructions restart at step 1 and are marked as opened from settings.
                Settings.instructionsScreen.CurrentStep = 1;
                Settings.instructionsScreen.FromSettings = true;
                Settings.instructionsScreen.ResetLanguage();
                Settings.homePage.Content = Settings.instructionsScreen.MainLayout;
            }
            if (index == 2)
            {
                Settings.selectLanguageScreen.ResetLanguage();
                Settings.homePage.Content = Settings.selectLanguageScreen.MainLayout;
            }
            if (index == 3)
            {
                Settings.contactScreen.ResetScreen();
                Settings.contactScreen.ResetLanguage();
                Settings.homePage.Content = Settings.contactScreen.MainLayout;
            }
            if( index == 4)
            {
                // The password screen is given the cached user's id before it is shown.
                Settings.resetPasswordScreen.UserId = Settings.cash.User.id;
                Settings.resetPasswordScreen.ResetLanguage();
                Settings.homePage.Content = Settings.resetPasswordScreen.MainLayout;
            }
        }
        void LBCancelClick()
        {
            ImgBackClick();
        }
        void ImgBackClick()
        {
            // Raises the page's back-button event instead of swapping content directly, so
            // HomePage's back handling decides where the user lands.
            home.SendBackButtonPressed();
        }
        //ResetLanguage
        public void ResetLanguage()
        {
            // Only the exact value "Arabic" selects the Arabic texts, aligned to End for
            // right-to-left reading; any other value, null included, gets English with Start
            // alignment.
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "الإعدادات";
                LBCancel.Text = "رجوع";
                Menus[0].LBSetting.Text = "تسجيل الخروج"; Menus[0].LBSetting.HorizontalTextAlignment = TextAlignment.End;
                Menus[1].LBSetting.Text = "التعليمات"; Menus[1].LBSetting.HorizontalTextAlignment = TextAlignment.End;
                Menus[2].LBSetting.Text = "اللغة"; Menus[2].LBSetting.HorizontalTextAlignment = TextAlignment.End;
                Menus[3].LBSetting.Text = "تواصل معنا"; Menus[3].LBSetting.HorizontalTextAlignment = TextAlignment.End;
                Menus[4].LBSetting.Text = "تغيير كلمة السر"; Menus[4].LBSetting.HorizontalTextAlignment = TextAlignment.End;
            }
            else
            {
                LBTop.Text = "Settings";
                LBCancel.Text = "Back";
                Menus[0].LBSetting.Text = "Logout"; Menus[0].LBSetting.HorizontalTextAlignment = TextAlignment.Start;
                Menus[1].LBSetting.Text = "Instructions"; Menus[1].LBSetting.HorizontalTextAlignment = TextAlignment.Start;
                Menus[2].LBSetting.Text = "Language"; Menus[2].LBSetting.HorizontalTextAlignment = TextAlignment.Start;
                Menus[3].LBSetting.Text = "Contact Us"; Menus[3].LBSetting.HorizontalTextAlignment = TextAlignment.Start;
                Menus[4].LBSetting.Text = "Change Password"; Menus[4].LBSetting.HorizontalTextAlignment = TextAlignment.Start;
            }
        }
    }
}
