using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// The start of the shared code. w and h are the screen size in layout units.
    /// </summary>
    public class App : Application
    {
        public App(int w, int h)
        {
            var home = new HomePage();
            Settings.homePage = home;
            MainPage = home;
            Settings.splashScreen = new SplashScreen(w, h, home);
        }
    }
}
