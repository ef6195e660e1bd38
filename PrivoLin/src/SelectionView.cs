/*
 * Builds a list cell made of a single bold grey label on white, sized to Settings.width and
 * Settings.height. The label reads the item's Text property. SelectionViewItem also has an Index,
 * but this cell binds only Text.
 */
using System;

using Xamarin.Forms;

namespace PrivoLin
{
    public class SelectionViewItem
    {
        public string Text { get; set; }
        public int Index { get; set; }
    }

    class SelectionView : ViewCell
    {
        public SelectionView()
        {
            CustomLabel LBText = new CustomLabel()
            {
                WidthRequest = Settings.width,
                HeightRequest = Settings.height,

                BackgroundColor = Color.White,
                TextColor = new Color(105.0 / 255, 105.0 / 255, 105.0 / 255),
                FontAttributes = FontAttributes.Bold,
                FontSize = Settings.FontSize,
            };

            LBText.SetBinding(Label.TextProperty, new Binding("Text", BindingMode.Default));
            LBText.HorizontalTextAlignment = TextAlignment.Start;
            LBText.VerticalTextAlignment = TextAlignment.Center;

            View = LBText;
        }
    }
}
