using System.IO;
using Android.App;
using Android.OS;
using BraveLio.LogoAdder;
using PrivoLin;
using PrivoLin.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BraveLio.FocusDroid
{
    [Activity(Label = "PrivoLin", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Main;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            DependencyService.Register<IMyToast, MyToast>();
            DependencyService.Register<ILogoAdder, LogoAdder.LogoAdder>();
            DependencyService.Register<IMailSender, MailSender>();
            Main = this;
            // The shared screens are laid out in layout units, not pixels.
            var metrics = Resources.DisplayMetrics;
            LoadApplication(new App((int)(metrics.WidthPixels / metrics.Density), (int)(metrics.HeightPixels / metrics.Density)));
        }

        /// <summary>
        /// Makes the Focus folder on external storage and writes the logo there for the stamp.
        /// </summary>
        public static void CreateFiles()
        {
            var focus = Directory.CreateDirectory(LogoAdder.LogoAdder.FocusDir).FullName;
            using (var logo = typeof(App).Assembly.GetManifestResourceStream("PrivoLin.Images.Logo.png"))
            using (var file = File.Create(Path.Combine(focus, "Logo.png")))
            {
                logo.CopyTo(file);
            }
        }
    }
}
