/*
 * Builds one list cell for a control-panel row from the width and height passed to the
 * constructor. A square icon sits on the left, and a background image lies to its right with a
 * bold text label drawn over it. The cell reads its icon, background and text through bindings to
 * properties named Icon, Background and Text on whatever object the list sets as the cell's
 * binding context.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class ControlPanelViewItem
    {
        public ImageSource ImgSetting { get; set; }
        public string LBNameText { get; set; }
    }

    public class ControlPanelView : ViewCell
    {
        public Image ImgIcon = new Image();
        public Image ImgBackground = new Image();
        public CustomLabel LBText = new CustomLabel();
        public string Tag = "";

        /// <summary>
        /// Layout example: Width 300 and Height 50 give a 40×40 icon at (5,5). The background and
        /// the label are each 250×50 and both sit at (50,0). The label is drawn over the background
        /// because it is added to the layout after it.
        /// </summary>
        public ControlPanelView(double Width, double Height)
        {
            AbsoluteLayout Content = new AbsoluteLayout()
            {
                WidthRequest = Width,
                HeightRequest = Height,
                BackgroundColor = Color.Transparent,
            };
            ImgIcon = new Image()
            {
                WidthRequest = Height - 10,
                HeightRequest = Height - 10,
                Aspect = Aspect.Fill,
            };
            ImgIcon.SetBinding(Image.SourceProperty, new Binding("Icon", BindingMode.Default));
            Content.Children.Add(ImgIcon, new Point(5, 5));

            ImgBackground = new Image()
            {
                WidthRequest = Width - Height,
                HeightRequest = Height,
                Aspect = Aspect.Fill,
            };
            ImgBackground.SetBinding(Image.SourceProperty, new Binding("Background", BindingMode.Default));
            Content.Children.Add(ImgBackground, new Point(Height, 0));

            LBText = new CustomLabel()
            {
                WidthRequest = Width - Height,
                HeightRequest = Height,
                TextColor = new Color(0x2E / 255.0, 0x75 / 255.0, 0xB6 / 255.0),
                FontSize = Settings.FontSize + 4,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent,
            };

            LBText.SetBinding(CustomLabel.FormattedTextProperty, new Binding("Text", BindingMode.Default));

            Content.Children.Add(LBText, new Point(Height, 0));
            
            // The font pass runs only after all three children are in the layout, so it covers the
            // finished cell.
            Settings.SetFont(ref Content);

            View = Content;
        }
    }
}
