/*
 * Builds a scrollable screen where the user picks Arabic or English, and then hands control to the
 * screen that fits the saved app state. The constructor lays out a logo, a prompt label, two
 * rounded language buttons and a thin footer on an absolute layout. That layout sits inside a
 * scroll view, which sits inside a one-row grid. Tapping a button stores the language in the
 * shared Settings.cash object and refreshes the next screen's texts. It then swaps that screen
 * into Settings.homePage and saves the cache.
 */
using Xamarin.Forms;
namespace PrivoLin
{
	public class SelectLanguageScreen
	{
		/// <summary>
		/// Screen width and height from the constructor, used for every position and size below.
		/// </summary>
		private int w, h;  
		public Grid MainLayout;
		private AbsoluteLayout Container;
		public HomePage home;
		private CustomLabel LBSelectLanguage;
		private CustomLabel BTArabic, BTEnglish;
		private Image ImgLogo;
		private CustomLabel LBFooter;
		public ScrollView Scroll = new ScrollView();
		private Xamarin.Forms.Color ButtonColor = Settings.AppColor;
		/// <summary>
		/// Container must exist and w and h must be set before InitializeComponents runs, because
		/// it adds children to Container and sizes them from w and h.
		/// </summary>
		public SelectLanguageScreen(int w,int h,HomePage home)
		{
			this.home = home;
			this.w = w;
			this.h = h;
			Container = new AbsoluteLayout {WidthRequest = w, BackgroundColor = Settings.MainColor };
	        InitializeComponents ();
			Scroll.Content = Container;
			MainLayout = new Grid() { RowSpacing = 0,BackgroundColor = Settings.MainColor };
			MainLayout.RowDefinitions.Add(new RowDefinition { });
			MainLayout.Children.Add(Scroll, 0, 0);
			Settings.SetFont(ref Container);
		}
		void InitializeComponents()
		{
			var FontSize = Settings.FontSize;
			// Buttons take 1.7/3 of the width and ButtonX centres them; for example w = 360 gives
			// ButtonWidth = 204 and ButtonX = 78.
			var ButtonWidth = 1.7 * w / 3;
			ImgLogo = new Image()
			{
				HeightRequest = 66.6,
				WidthRequest = 250,
				Source = ImageSource.FromResource("PrivoLin.Images.Logo.png"),
				Aspect = Aspect.AspectFit
			};
			// Centres the 250-wide logo horizontally 45 units from the top; for example w = 360
			// gives x = 55.
			Point Logoloc = new Point((w - ImgLogo.WidthRequest) / 2, 45);
			Container.Children.Add(ImgLogo,Logoloc);
			// Starting y centres the block of two buttons, the prompt label and a 30-unit gap. For
			// example, with h = 640, ButtonHeight = 50 and CustomLabelheight = 40, this gives (640
			// - 170) / 2 = 235.
			var y = (h- (Settings.ButtonHeight * 2 + Settings.CustomLabelheight + 30))/2;
			// On short screens the block does not fit, so the offset falls back to 20.
			y = y > 0 ? y : 20;
			// Only a value strictly above 20 is moved up by 10, so the 20 fallback stays as it is;
			// the earlier example ends at 225.
			if (y > 20)
			{
				y -= 10;
			}
			var ButtonX = (w - ButtonWidth) / 2;
			LBSelectLanguage = new CustomLabel()
			{
				WidthRequest = w,
				HeightRequest = Settings.CustomLabelheight,
				TextColor = Settings.UnFocusColor,
				FontSize = FontSize,
				Text = "Please select your language",
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center			};
			// y is a running offset from here on; each control is placed at its current
			// value and then it grows by that control's height plus spacing, so these steps must
			// stay in order.
			y += Settings.ButtonHeight/2;
			Point LBSelectLanguageLoc = new Point(0, y);
			Container.Children.Add(LBSelectLanguage, LBSelectLanguageLoc);

            // w - 2 * ButtonX equals ButtonWidth, so the button fills the centred slot.
            BTArabic = new CustomLabel()
			{
				WidthRequest = w - 2 * ButtonX,
				HeightRequest = Settings.ButtonHeight,
				TextColor = Xamarin.Forms.Color.White,
				BackgroundColor = Settings.AppColor,
				FontSize = Settings.ArabiFontSize,
				Text = "العربية",
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 0, 0, 0)			};

			// The frame clips the label to rounded corners. Its MainColor background keeps the cut
			// corners the same colour as the page.
			var FArabic = new Frame
			{
				CornerRadius = 10,
				IsClippedToBounds = true,
				Padding = new Thickness(0, 0, 0, 0),
				BackgroundColor = Settings.MainColor,
				OutlineColor = Xamarin.Forms.Color.Transparent,
				Content = BTArabic,
				WidthRequest = w - 2 * ButtonX,
				HeightRequest = Settings.ButtonHeight
			};
			// The Arabic button sits below the prompt label, separated by the label's height plus
			// a 30-unit gap.
			y += Settings.CustomLabelheight + 30;
			Point ArabicLoc = new Point(ButtonX, y);
			Container.Children.Add (FArabic, ArabicLoc);

            BTEnglish = new CustomLabel()
            {
                WidthRequest = w - 2 * ButtonX,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Xamarin.Forms.Color.White,
                BackgroundColor = Settings.AppColor,
                FontSize = Settings.FontSize,
                Text = "English",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var FEnglish = new Frame
			{
				CornerRadius = 10,
				IsClippedToBounds = true,
				Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Xamarin.Forms.Color.Transparent,
				Content = BTEnglish,
				WidthRequest = w - 2 * ButtonX,
				HeightRequest = Settings.ButtonHeight
			};

			// The English button goes one button height plus 14 units below the Arabic one.
			y += Settings.ButtonHeight+14;
			Point EnglishLoc = new Point(ButtonX, y);
			Container.Children.Add(FEnglish, EnglishLoc);
			LBFooter = new CustomLabel
			{
				WidthRequest = w,
				HeightRequest = 5 ,
				FontSize = FontSize -2,
				Text = "",
				BackgroundColor = Settings.AppColor,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start
			};
            // The footer is pinned to the bottom of the screen height rather than following
            // y, so it does not move with the buttons above it.
            y = h-5;
			Point FooterLoc = new Point(0, y);
			Container.Children.Add(LBFooter, FooterLoc);
            // The buttons are labels, so a tap gesture recognizer stands in for a click event.
            BTArabic.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { BTArabic_Clicked(); }) });
            BTEnglish.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { BTEnglish_Clicked(); }) });
        }       
        /// <summary>
        /// First run goes to the welcome screen and clears FirstTime. A logged-in user goes to the
        /// main page with its notes list taken from the cache. Anyone else goes to the login
        /// screen.
        /// </summary>
        void BTEnglish_Clicked()
        {
            Settings.cash.Language = "English";
            if (Settings.cash.FirstTime)
            {
                // The target screen's texts are refreshed before its layout is shown, so it
                // appears in the newly chosen language.
                Settings.welcomeScreen.ResetLanguage();
                Settings.homePage.Content = Settings.welcomeScreen.MainLayout;
                Settings.cash.FirstTime = false;
            }
            else if (Settings.cash.LogedIn)
            {
                Settings.mainPage.ResetLanguage();
                Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
                Settings.homePage.Content = Settings.mainPage.MainLayout;
            }
            else
            {
                Settings.logInScreen.ResetLanguage();
                Settings.homePage.Content = Settings.logInScreen.MainLayout;
            }

            // Saving last persists both the new language and a FirstTime flag cleared above.
            Settings.SaveCash();
		}
        /// <summary>
        /// Same flow as BTEnglish_Clicked, but it stores "Arabic".
        /// </summary>
        void BTArabic_Clicked()
        {
            Settings.cash.Language = "Arabic";
            if (Settings.cash.FirstTime)
            {
                Settings.welcomeScreen.ResetLanguage();
                Settings.homePage.Content = Settings.welcomeScreen.MainLayout;
                Settings.cash.FirstTime = false;
            }
            else if (Settings.cash.LogedIn)
            {
                Settings.mainPage.ResetLanguage();
                Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
                Settings.homePage.Content = Settings.mainPage.MainLayout;
            }
            else
            {
                Settings.logInScreen.ResetLanguage();
                Settings.homePage.Content = Settings.logInScreen.MainLayout;
            }

            Settings.SaveCash();
        }

        /// <summary>
        /// Any stored language other than "Arabic", including null, gets the English prompt.
        /// </summary>
        public void ResetLanguage()
        {
            var Language = Settings.cash.Language;
            if(Language == "Arabic"){
                LBSelectLanguage.Text = "اختر لغتك من فضلك";
            }
            else{
                LBSelectLanguage.Text = "Please select your language";
            }
        }      
	}
}
