// Stand-in for AsNum.XFControls (not served by any registry): a radio shows its on or off image
// beside its text; the screen that holds it handles its taps.
using Xamarin.Forms;

namespace AsNum.XFControls
{
    public class Radio : StackLayout
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(Radio), false, propertyChanged: (b, o, n) => ((Radio)b).Refresh());
        public static readonly BindableProperty OnImgProperty =
            BindableProperty.Create(nameof(OnImg), typeof(ImageSource), typeof(Radio), null, propertyChanged: (b, o, n) => ((Radio)b).Refresh());
        public static readonly BindableProperty OffImgProperty =
            BindableProperty.Create(nameof(OffImg), typeof(ImageSource), typeof(Radio), null, propertyChanged: (b, o, n) => ((Radio)b).Refresh());

        readonly Image image = new Image { WidthRequest = 20, HeightRequest = 20 };
        readonly Label label = new Label();

        public Radio()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(image);
            Children.Add(label);
        }

        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public ImageSource OnImg { get => (ImageSource)GetValue(OnImgProperty); set => SetValue(OnImgProperty, value); }
        public ImageSource OffImg { get => (ImageSource)GetValue(OffImgProperty); set => SetValue(OffImgProperty, value); }
        public string Text { get => label.Text; set => label.Text = value; }
        public TextAlignment TextAlignment { get => label.HorizontalTextAlignment; set => label.HorizontalTextAlignment = value; }

        void Refresh() => image.Source = IsSelected ? OnImg : OffImg;
    }
}
