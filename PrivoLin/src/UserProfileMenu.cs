/*
 * Builds a layout for one profile-menu row with an icon on the left and a label after it. Both are
 * public fields, so callers set the image source and the text.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class UserProfileMenu : AbsoluteLayout
    {
        public CustomLabel LBItem;
        public Image ImgIcon;

        public UserProfileMenu(double w, double h)
        {
            WidthRequest = w;
            HeightRequest = h;

            // The icon is 10 units shorter than the button height and placed at y 5, so it is
            // centred in a row of that height.
            ImgIcon = new Image()
            {
                WidthRequest = Settings.ButtonHeight - 10,
                HeightRequest = Settings.ButtonHeight - 10,
            };

            Children.Add(ImgIcon, new Point(20, 5));

            // The label's width leaves a 20-unit left margin, the icon, a 20-unit gap and a
            // 20-unit right margin. For example, w 300 and ButtonHeight 50 give 300 − (40 + 40 +
            // 20) = 200, with the label placed at x 80.
            LBItem = new CustomLabel()
            {
                WidthRequest = w - (40 + ImgIcon.WidthRequest + 20),
                HeightRequest = Settings.ButtonHeight,
                TextColor = Color.Black,
                FontSize = Settings.FontSize + 3,
                Text = "",
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };

            Children.Add(LBItem, new Point(20 + ImgIcon.WidthRequest + 20, 0));
        }
    }
}
