/*
 * Builds one rounded card cell for a list of notes, sized from Settings.NotesViewWidth and
 * NotesViewHeight. The card holds a bold subject label on the left, a right-aligned label bound to
 * Words, and an arrow image at the right edge. Tapping the arrow parses the subject label's Tag as
 * an integer and passes it to Settings.mainPage.DisplayActionsAsync. Every time the constructor
 * runs it adds the new cell to the shared Settings.NotesViewItems list.
 */
using Xamarin.Forms;

namespace PrivoLin
{
    public class NotesView : ViewCell
    {
        public Image ImgActions = new Image();
        public CustomLabel LBSubject = new CustomLabel();
        public CustomLabel LBWords = new CustomLabel();

        private Color NotesViewColor = new Color(0x40 / 255.0, 0x40 / 255.0, 0x40 / 255.0);

        public NotesView()
        {
            AbsoluteLayout Container = new AbsoluteLayout()
            {
                WidthRequest = Settings.NotesViewWidth,
                HeightRequest = Settings.NotesViewHeight,
                BackgroundColor = NotesViewColor,
            };

            double x = 10;
            double y = 5;

            ImgActions = new Image()
            {
                HeightRequest = Container.HeightRequest - 15,
                Source = ImgArrow,
                Aspect = Aspect.Fill,
            };

            // The arrow's width is kept at 57% of its height. For example, a container height of
            // 75 gives an arrow 60 high and 34.2 wide.
            ImgActions.WidthRequest = ImgActions.HeightRequest * 57 / 100;

            // Puts the arrow 5 units from the right edge and 5 from the top. For example, a
            // container width of 400 and an arrow width of 34.2 place it at x 360.8.
            Container.Children.Add(ImgActions, new Point(Container.WidthRequest - (ImgActions.WidthRequest + 5), 5));

            LBSubject = new CustomLabel()
            {
                WidthRequest = Container.WidthRequest - (100 + x + ImgActions.WidthRequest + 10),
                HeightRequest = Settings.CustomLabelheight * 2,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Settings.FontSize + 1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            LBSubject.SetBinding(CustomLabel.FormattedTextProperty, new Binding("Subject", BindingMode.Default));
            // The Tag binding carries the note's index as text. The tap handler reads it with
            // int.Parse, so the bound Tag must be an integer string.
            LBSubject.SetBinding(CustomLabel.TagProperty, new Binding("Tag", BindingMode.Default));

            Container.Children.Add(LBSubject, new Point(x, y));

            LBWords = new CustomLabel()
            {
                WidthRequest = 100,
                HeightRequest = Settings.CustomLabelheight * 2,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Settings.FontSize + 1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
            };
            LBWords.SetBinding(CustomLabel.FormattedTextProperty, new Binding("Words", BindingMode.Default));
            // The Words label's right edge is at width − 10 − arrow width, so it ends 5 units left
            // of the arrow's left edge.
            Container.Children.Add(LBWords, new Point(Container.WidthRequest - (100 + 10 + ImgActions.WidthRequest), y));

            Settings.SetFont(ref Container);

            // The Frame supplies the rounded corners, and clipping keeps the container's content
            // inside them. The vertical margins of 2.5 put 5 units between neighbouring cards.
            var Card = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 2.5, 0, 2.5),

                BackgroundColor = NotesViewColor,
                OutlineColor = Color.Transparent,
                Content = Container,

                WidthRequest = Container.WidthRequest,
                HeightRequest = Container.HeightRequest,
            };

            ImgActions.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgActionsClick(int.Parse(LBSubject.Tag));
                })
            });

            View = Card;

            Settings.NotesViewItems.Add(this);
        }

        private void ImgActionsClick(int index)
        {
            Settings.mainPage.DisplayActionsAsync(index);
        }

        /// <summary>
        /// The static field loads the arrow image from the embedded resource, and all cells share
        /// that one ImageSource.
        /// </summary>
        public static ImageSource ImgArrow = ImageSource.FromResource("PrivoLin.Images.Arrow.png");
    }
}
