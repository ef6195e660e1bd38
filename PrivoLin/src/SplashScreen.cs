/*
 * Builds the launch view: a centred logo, a Loading label and a spinning activity indicator on an
 * absolute layout in the app colour, set as the home page content. Meanwhile a background task
 * reads the saved settings into Settings.cash and then, on the main thread, builds the app
 * screens, storing each in a Settings field. A timer first fires after two seconds and then every
 * second until it sees the flag LoadScreens sets at its end. It then picks the first screen from
 * the loaded settings: language choice, the notes main page or login.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PrivoLin
{
    public class SplashScreen
    {
        /// <summary>
        /// Polls for the end of screen loading; TimerTick disposes it once a screen has been shown.
        /// </summary>
        Timer t;
        Image img;
        /// <summary>
        /// Screen width and height as passed in, reused to size every screen built in LoadScreens.
        /// </summary>
        int w, h;
        public AbsoluteLayout MainLayout;
        HomePage home;
        Color MainColor = Settings.AppColor;
        Color CustomLabelColor = new Color(116d / 255d, 183d / 255d, 26d / 255d);
        /// <summary>
        /// Set true only at the end of LoadScreens; TimerTick reads and clears it on the main
        /// thread, so no screen is shown before all the Settings screen fields exist.
        /// </summary>
        bool loadScreensCompleted;
        public SplashScreen(int w, int h, HomePage home)
        {
            this.home = home;
            home.BackgroundColor = MainColor;
            this.w = w;
            this.h = h;
            // The layout covers the whole given size so the children below can be placed at
            // absolute points.
            MainLayout = new AbsoluteLayout() { WidthRequest = w, HeightRequest = h, BackgroundColor = MainColor };
            img = new Image() { Aspect = Aspect.AspectFit };
            img.WidthRequest = w - 20;
            img.Source = ImageSource.FromResource("PrivoLin.Images.1.jpg");
            // Keeps the logo's 316 by 159 proportions: with w = 336 the width is 316 and the
            // height 159, and the point below centres it horizontally at x = 10 and vertically at
            // (h - 159) / 2.
            img.HeightRequest = img.WidthRequest * 159 / 316;
            Point point = new Point((w - img.WidthRequest) / 2, (h - img.HeightRequest) / 2);
            MainLayout.Children.Add(img, point);
            CustomLabel lb = new CustomLabel() { WidthRequest = w, HeightRequest = Settings.CustomLabelheight, Text = "Loading", FontSize = Settings.FontSize, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
            // The label ends 100 units above the bottom edge, directly above the indicator at h -
            // 100; with h = 640 and a label height of 40 the label starts at y = 500 and the
            // indicator at y = 540.
            Point lbPoint = new Point(0, h - (100 + Settings.CustomLabelheight));
            MainLayout.Children.Add(lb, lbPoint);

            ActivityIndicator acind = new ActivityIndicator() { WidthRequest = w, Color = Color.White, IsRunning = true };
            Point acindPoint = new Point(0, h - 100);
            MainLayout.Children.Add(acind, acindPoint);

            // Reading settings runs off the UI thread; the screens are built afterwards on the
            // main thread because they create Xamarin.Forms views, and only after LoadCash has set
            // Settings.cash.
            Task.Run(() =>
            {
                LoadCash(); 
                Device.BeginInvokeOnMainThread(() =>
                { 
                    LoadScreens();
                });
               
            });
            // First tick after 2000 ms, then every 1000 ms, so the splash stays up at least two
            // seconds even when loading finishes sooner.
            t = new Timer(TimerTick, new object(), 2000, 1000);
            home.Content = MainLayout;
        }

        public void LoadScreens()
        {
            loadScreensCompleted = false;
            
            // Each screen gets the same size and home page and is kept in a static Settings field,
            // where TimerTick reaches it.
            Settings.mainPage = new MainPage(w, h, home);
            Settings.updateNotes = new UpdateNotes(w, h, home);
            Settings.cameraScreen = new CameraScreen(w, h, home);
            Settings.selectLanguageScreen = new SelectLanguageScreen(w, h, home);
            Settings.logInScreen = new LogInScreen(w, h, home);
            Settings.settingsScreen = new SettingsScreen(w, h, home);
            Settings.contactScreen = new ContactScreen(w, h, home);
            Settings.instructionsScreen = new InstructionsScreen(w, h, home);
            Settings.createAccountScreen = new CreateAccountScreen(w, h, home);
            Settings.termsScreen = new TermsScreen(w, h, home);
            Settings.userProfileScreen = new UserProfileScreen(w, h, home);
            Settings.welcomeScreen = new WelcomeScreen(w, h, home);
            Settings.forgetPasswordScreen = new Screens.ForgetPasswordScreen(w, h, home);
            Settings.receiveCodeScreen = new Screens.ReceiveCodeScreen(w,h,home);
            Settings.resetPasswordScreen = new Screens.ResetPasswordScreen(w,h,home);
            try
            {
                // The navigation stack starts with the splash layout as its bottom entry; an
                // exception here is caught so the ready flag below is still set.
                Settings.PageStack = new Stack<View>();
                Settings.PageStack.Push(Settings.splashScreen.MainLayout);
            }
            catch
            {

            }
            loadScreensCompleted = true;
        }
        /// <summary>
        /// Reads the saved settings file. If it is missing, empty, unreadable or not valid JSON,
        /// fresh defaults are used: no notes and an empty language, which sends the user to
        /// language choice.
        /// </summary>
        void LoadCash()
        {
            try
            {
                Settings.cash = JsonConvert.DeserializeObject<Cash>(DependencyService.Get<ILogoAdder>().LoadText("Cash.txt")) ?? throw new JsonSerializationException("Empty settings file");
            }
            catch
            {
                // NotesDetailsList is a fresh empty list, so the main page gets an empty list
                // rather than null on this path.
                Settings.cash = new Cash()
                {
                    NotesDetailsList = new List<NotesDetails>(),
                    ScriptSettings = new ScriptSettings()
                    {
                        AreaSize = 1,
                        Opacity = 0,
                        Speed = 0.1,
                        TextSize = 0.5
                    },
                    Language = ""
                };


            }
        }
        /// <summary>
        /// Runs on a thread-pool thread, so the flag check and all view changes are marshalled to
        /// the main thread.
        /// </summary>
        void TimerTick(object state)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (loadScreensCompleted)
                {
                    // Ticks queued while the screens were built find the flag cleared, so the
                    // switch happens once.
                    loadScreensCompleted = false;
                    // An empty language is what LoadCash stores for a missing or bad file, so a
                    // first run goes to language choice before login or notes.
                    if (Settings.cash.Language == "")
                    {
                        Settings.selectLanguageScreen.ResetLanguage();
                        Settings.homePage.Content = Settings.selectLanguageScreen.MainLayout;
                    }
                    else if (Settings.cash.LogedIn)
                    {
                        // The logged-in main page receives the saved notes list before its texts
                        // are reset to the stored language.
                        Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
                        Settings.mainPage.ResetLanguage();
                        Settings.homePage.Content = Settings.mainPage.MainLayout;
                    }
                    else
                    {
                        Settings.logInScreen.ResetLanguage();
                        Settings.homePage.Content = Settings.logInScreen.MainLayout;
                    }

                    // The timer is stopped once a screen has been shown.
                    t.Dispose();
                }
            });
        }
    }

    /// <summary>
    /// Holds a static Timer shared by all instances and a per-instance number; SplashScreen uses
    /// its own timer field, not this one.
    /// </summary>
    public class CurrentState
    {
        public static Timer t;
        public int CurrentInstance;

    }
}
