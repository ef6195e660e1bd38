using System.ComponentModel;
using Xamarin.Forms;

namespace PrivoLin.Models
{
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty IsUnderlinedProperty =
            BindableProperty.Create("IsUnderlined",
                typeof(bool),
                typeof(CustomEntry),
                true,
                BindingMode.OneWay);

        public bool IsUnderlined
        {
            get { return (bool)GetValue(IsUnderlinedProperty); }
            set { SetValue(IsUnderlinedProperty, value); }
        }


        public static readonly BindableProperty PaddingProperty =
           BindableProperty.Create("Padding",
               typeof(Thickness),
               typeof(CustomEntry),
               new Thickness(0,0,0,0),
               BindingMode.OneWay);

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Subscribing here means a Placeholder set after construction, including from XAML, still
        /// picks the font.
        /// </summary>
        public CustomEntry()
        {
           this.PropertyChanged += CustomEntry_PropertyChanged;
        }

        private void CustomEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           // Only a Placeholder change re-picks the font. Setting FontFamily raises a different
           // property name, so this handler does not loop.
           if(e.PropertyName == PlaceholderProperty.PropertyName)
            {
                var customEntry = (CustomEntry)sender;
                // A null or empty Placeholder leaves the current font unchanged.
                if (!string.IsNullOrEmpty(customEntry.Placeholder))
                    if(Settings.IsEnglish(customEntry.Placeholder))
                    {
                        customEntry.FontFamily = Settings.EnglishFontFamily;
                    }
                    else
                    {
                        customEntry.FontFamily = Settings.ArabicFontFamily;
                    }
            }
        }
    }
}
