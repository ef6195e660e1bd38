/*
 * Builds a layout for one settings row: a label inset 20 units on each side, with a one-unit black
 * line under it. The label starts empty, and callers set its text through the public LBSetting
 * field.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class SettingsMenu : AbsoluteLayout
    {
        public CustomLabel LBSetting, LBLine;

        public SettingsMenu(double w, double h)
        {
            WidthRequest = w;
            HeightRequest = h;

            LBSetting = new CustomLabel()
            {
                WidthRequest = w - 40,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Color.Black,
                FontSize = Settings.FontSize + 2,
                Text = "",
                BackgroundColor = Settings.MainColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };

            Children.Add(LBSetting, new Point(20, 0));

            LBLine = new CustomLabel()
            {
                WidthRequest = w - 40,
                HeightRequest = 1,
                BackgroundColor = Color.Black,
                Text = "",
            };

            // Placing the line at ButtonHeight − 1 makes it cover the last unit of the label's
            // height. For example, ButtonHeight 50 puts it at y 49.
            Children.Add(LBLine, new Point(20, Settings.ButtonHeight - 1));
        }
    }
}
