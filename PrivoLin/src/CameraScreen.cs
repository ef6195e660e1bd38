using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// Teleprompter over the front camera: the script scrolls up in an area over the preview, and
    /// four sliders set its text size, speed, background opacity and area height. MainPage calls
    /// InitializeComponents before each visit, so every visit gets a fresh layout and preview.
    /// </summary>
    public class CameraScreen
    {
        int w, h;
        HomePage home;
        public Grid MainLayout;
        public CameraPreview Preview;
        AbsoluteLayout MenuBar;
        AbsoluteLayout Body;
        AbsoluteLayout ALNotes;
        Image ImgBack;
        CustomLabel LBTop, LBCancel, LBScripts, LBRecord;
        CustomLabel LBTextSize, LBSpeed, LBOpacity, LBAreaSize;
        public CustomLabel LBNotes;
        public Slider STextSize, SSpeed, SOpacity, SAreaSize;
        public bool StopTextSizeEvent = false;
        double NotesMaxHeight;

        public CameraScreen(int w, int h, HomePage home)
        {
            this.w = w;
            this.h = h;
            this.home = home;
            InitializeComponents();
        }

        public void InitializeComponents()
        {
            MenuBar = new AbsoluteLayout { BackgroundColor = Settings.AppColor, WidthRequest = w, HeightRequest = Settings.CustomLabelheight + 20 };
            LBTop = new CustomLabel { WidthRequest = w, HeightRequest = MenuBar.HeightRequest, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Record Video", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            ImgBack = new Image { Aspect = Aspect.AspectFit, Source = ImageSource.FromResource("PrivoLin.Images.Back.png") };
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            LBCancel = new CustomLabel { WidthRequest = 50, HeightRequest = MenuBar.HeightRequest, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Back", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));

            // The preview fills the body; the script area lies over its top and the controls over
            // its bottom, four slider rows and one row of buttons.
            var bodyHeight = h - MenuBar.HeightRequest;
            var rowHeight = Settings.CustomLabelheight + 10;
            // For example, with CustomLabelheight 30 each row is 40 and the menu bar is 50. On a
            // 640-high screen the body is 590, so the script area gets 590 - 200 = 390.
            NotesMaxHeight = bodyHeight - 5 * rowHeight;
            Body = new AbsoluteLayout { WidthRequest = w, HeightRequest = bodyHeight, BackgroundColor = Color.Black };
            // The front camera is opened by the renderer when this element is attached, and its
            // output is hinted at 270 degrees.
            Preview = new CameraPreview { Camera = CameraOptions.Front, WidthRequest = w, HeightRequest = bodyHeight };
            Body.Children.Add(Preview, new Point(0, 0));

            ALNotes = new AbsoluteLayout { WidthRequest = w, HeightRequest = NotesMaxHeight, IsClippedToBounds = true, BackgroundColor = Color.Transparent };
            LBNotes = new CustomLabel { WidthRequest = w - 20, TextColor = Color.White, FontSize = 16.5, HorizontalTextAlignment = TextAlignment.Center, Text = "" };
            ALNotes.Children.Add(LBNotes, new Point(10, 0));
            // The area clips its content, so script text scrolled above it is hidden.
            Body.Children.Add(ALNotes, new Rectangle(0, 0, w, NotesMaxHeight));

            var y = NotesMaxHeight;
            STextSize = AddSlider(ref LBTextSize, "Text Size", ref y, rowHeight);
            SSpeed = AddSlider(ref LBSpeed, "Speed", ref y, rowHeight);
            SOpacity = AddSlider(ref LBOpacity, "Opacity", ref y, rowHeight);
            SAreaSize = AddSlider(ref LBAreaSize, "Area", ref y, rowHeight);

            LBScripts = new CustomLabel { WidthRequest = w / 2 - 15, HeightRequest = rowHeight - 5, TextColor = Color.White, BackgroundColor = Settings.UnFocusColor, FontSize = Settings.FontSize, Text = "Scripts", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            Body.Children.Add(LBScripts, new Point(10, y));
            LBRecord = new CustomLabel { WidthRequest = w / 2 - 15, HeightRequest = rowHeight - 5, TextColor = Color.White, BackgroundColor = Settings.AppColor, FontSize = Settings.FontSize, Text = "Record", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            Body.Children.Add(LBRecord, new Point(w / 2 + 5, y));

            MainLayout = new Grid { RowSpacing = 0, BackgroundColor = Color.Black };
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = MenuBar.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(Body, 0, 1);
            Settings.SetFont(ref MenuBar);

            STextSize.ValueChanged += STextSize_ValueChanged;
            // The slider's 0 to 1 value becomes the alpha of the black background behind the
            // script.
            SOpacity.ValueChanged += (s, e) => ALNotes.BackgroundColor = new Color(0, 0, 0, e.NewValue);
            // The area height scales from 0 to NotesMaxHeight. At 0 the script disappears
            // entirely.
            SAreaSize.ValueChanged += (s, e) => AbsoluteLayout.SetLayoutBounds(ALNotes, new Rectangle(0, 0, w, NotesMaxHeight * e.NewValue));
            // Only the user's moves are stored: MainPage sets the saved values through Value too.
            STextSize.DragCompleted += (s, e) => SaveScriptSettings();
            SSpeed.DragCompleted += (s, e) => SaveScriptSettings();
            SOpacity.DragCompleted += (s, e) => SaveScriptSettings();
            SAreaSize.DragCompleted += (s, e) => SaveScriptSettings();
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => home.SendBackButtonPressed()) });
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => home.SendBackButtonPressed()) });
            LBScripts.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => LBScriptsClickAsync()) });
            LBRecord.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => LBRecordClickAsync()) });
        }

        /// <summary>
        /// Places a label and a 0 to 1 slider at row y, then moves y down one row. The label is
        /// handed back through ref.
        /// </summary>
        Slider AddSlider(ref CustomLabel label, string text, ref double y, double rowHeight)
        {
            label = new CustomLabel { WidthRequest = 80, HeightRequest = rowHeight, TextColor = Color.White, FontSize = Settings.FontSize, Text = text, VerticalTextAlignment = TextAlignment.Center };
            Body.Children.Add(label, new Point(10, y));
            var slider = new Slider { Minimum = 0, Maximum = 1, WidthRequest = w - 100, HeightRequest = rowHeight };
            Body.Children.Add(slider, new Point(90, y));
            y += rowHeight;
            return slider;
        }

        void STextSize_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // MainPage sets this flag while it applies the saved size itself.
            if (!StopTextSizeEvent)
                LBNotes.FontSize = 8 + (e.NewValue * 17);
        }

        void SaveScriptSettings()
        {
            Settings.cash.ScriptSettings.TextSize = STextSize.Value;
            Settings.cash.ScriptSettings.Speed = SSpeed.Value;
            Settings.cash.ScriptSettings.Opacity = SOpacity.Value;
            Settings.cash.ScriptSettings.AreaSize = SAreaSize.Value;
            Settings.SaveCash();
        }

        /// <summary>
        /// Scrolls the script up from the top, faster as SSpeed grows, until the screen is left.
        /// </summary>
        public void SetTimer()
        {
            var layout = MainLayout;
            LBNotes.TranslationY = 0;
            // Every 50 ms the script moves up 0.5 to 5.5 units, which is 10 to 110 units per
            // second.
            Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
            {
                // The layout is captured at start. Because each visit builds a new MainLayout, a
                // timer from an earlier visit stops once its layout is no longer shown.
                if (home.Content != layout)
                    return false;
                LBNotes.TranslationY -= 0.5 + SSpeed.Value * 5;
                return true;
            });
        }

        async void LBScriptsClickAsync()
        {
            var popup = new SelectionPopup(w, h, home) { SelectionList = Settings.mainPage.NotesList };
            popup.Disappearing += (s, e) =>
            {
                if (popup.SelectedItem != null)
                {
                    // The four leading blank lines start the script below the top edge of the
                    // area.
                    LBNotes.Text = "\n\n\n\n" + popup.SelectedItem.Subject + "\n\n" + popup.SelectedItem.Notes;
                    LBNotes.TranslationY = 0;
                }
            };
            await home.Navigation.PushPopupAsync(popup);
        }

        async void LBRecordClickAsync()
        {
            var logoAdder = DependencyService.Get<ILogoAdder>();
            // Settings.Recording only drives this screen's labels; the renderer keeps its own
            // IsRecording.
            if (!Settings.Recording)
            {
                Settings.Recording = true;
                logoAdder.Record(RecordOptions.Start);
                LBRecord.Text = Settings.cash.Language == "Arabic" ? "إيقاف" : "Stop";
                return;
            }
            logoAdder.Record(RecordOptions.Stop);
            Settings.Recording = false;
            LBRecord.Text = Settings.cash.Language == "Arabic" ? "تسجيل" : "Record";
            // The segments are joined off the UI thread while the saving popup shows.
            await home.Navigation.PushPopupAsync(new SavingPopup(w, h, home));
            await Task.Run(() =>
            {
                logoAdder.MergeAll();
                // Segments are deleted only after the join, and the merged file in Focus is kept.
                logoAdder.DeleteFile();
            });
            await home.Navigation.PopPopupAsync();
        }

        public void ResetLanguage()
        {
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "تسجيل فيديو";
                LBCancel.Text = "رجوع";
                LBTextSize.Text = "حجم النص";
                LBSpeed.Text = "السرعة";
                LBOpacity.Text = "الشفافية";
                LBAreaSize.Text = "المساحة";
                LBScripts.Text = "النصوص";
                // The record label shows the current state from Settings.Recording, so switching
                // language mid-recording still reads Stop.
                LBRecord.Text = Settings.Recording ? "إيقاف" : "تسجيل";
            }
            else
            {
                LBTop.Text = "Record Video";
                LBCancel.Text = "Back";
                LBTextSize.Text = "Text Size";
                LBSpeed.Text = "Speed";
                LBOpacity.Text = "Opacity";
                LBAreaSize.Text = "Area";
                LBScripts.Text = "Scripts";
                LBRecord.Text = Settings.Recording ? "Stop" : "Record";
            }
        }
    }
}
