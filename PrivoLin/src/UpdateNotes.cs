/*
 * Builds a screen for adding, editing or viewing one note: a top bar with back, cancel and save
 * controls, a title entry, an editor, and a read-only label that takes the editor's place. Callers
 * pick the mode through Operation, whose setter loads a blank note, so a note to edit must be
 * assigned to Notes after it. Notes then chooses editable or read-only display. Saving validates
 * both fields, writes the cached list with the newest entry first, persists it, hands the list to
 * the main page and goes back.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
namespace PrivoLin
{
    public class UpdateNotes
    {
        //System Features===========================================
        int w, h;
        /// <summary>
        /// Usable content width: the screen width less a 10-unit margin on each side.
        /// </summary>
        int width;
        public Xamarin.Forms.Grid MainLayout;
        AbsoluteLayout Container;
        /// <summary>
        /// Loading spinner placed inside the scrolled container; Scroll_Scrolled offsets it so it
        /// stays put on screen.
        /// </summary>
        ActivityIndicator AILoading;
        /// <summary>
        /// Base spinner position, reused by RedrawAILoading.
        /// </summary>
        Point AILoadingLocation;
        //Forms Elements============================================
        public Xamarin.Forms.ScrollView Scroll = new Xamarin.Forms.ScrollView();
        HomePage home;
        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
        //Top Bar========
        AbsoluteLayout MenuBar;
        Image ImgBack;
        CustomLabel LBTop;
        CustomLabel LBCancel;
        CustomLabel LBSave;
        //=============
        Entry ESubject;
        CustomLabel LBNotes;
        CustomEditor ENotes;
        CustomLabel LBReadOnlyNotes;
        CustomLabel LBFooter;
        //=========
        NotesDetails notes;
        /// <summary>
        /// Assigning a note fills the fields and switches between editable and read-only display;
        /// reading just returns the stored note.
        /// </summary>
        public NotesDetails Notes
        {
            get { return notes; }
            set { 
            notes = value;
                // ResetScreen blanks only the entry and editor, so the read-only label gets its
                // text from the lines below.
                ResetScreen();
                ESubject.Text = value.Subject;
                ENotes.Text = value.Notes;
                LBReadOnlyNotes.Text = value.Notes;
                // An editable note shows the editor and Save; the title changes to Edit only when
                // Operation is not "Add", so a blank note loaded by the Operation setter keeps the
                // Add title.
                if (value.Editable)
                {
                    LBSave.IsVisible = true;
                    ENotes.IsVisible = true;
                    LBReadOnlyNotes.IsVisible = false;
                    if (Operation != "Add")
                    {
                        LBTop.Text =  Settings.cash.Language == "Arabic" ? "تعديل النص" : "Edit Script";
                    }
                }
                else {
                    // A read-only note hides the editor and Save and shows the label in the same
                    // spot, titled View in either mode.
                    LBSave.IsVisible = false;
                    ENotes.IsVisible = false;
                    LBReadOnlyNotes.IsVisible = true;
                    LBTop.Text = Settings.cash.Language == "Arabic" ? "معاينة النص" : "View Script";
                }
            }
        }
       /// <summary>
       /// Position of the edited note in Settings.cash.NotesDetailsList. LBSaveClick removes this
       /// index in edit mode, so it must hold a valid position before an edit is saved; the default
       /// -1 is out of range.
       /// </summary>
       public int noteIndex = -1;
        /// <summary>
        /// Checked by LBSaveClick after validation passes, before anything is written.
        /// </summary>
        bool IsReady = true;
        string operation = "Add";
        public string Operation { get { return operation; } set {

                // Any value other than exactly "Add" is treated as edit mode.
                if ( value == "Add")
                {
                    LBTop.Text = Settings.cash.Language == "Arabic" ? "إضافة نص" : "Add Script";
                    LBSave.IsVisible = true;
                    LBReadOnlyNotes.IsVisible = false;
                }
                else
                {
                    LBTop.Text = Settings.cash.Language == "Arabic" ? "تعديل النص" : "Edit Script";
                }
                // The backing field changes before Notes runs, so that call sees the new mode.
                operation = value;
                // Loading a blank note runs the Notes setter, which clears the fields, stamps the
                // current time and applies the display for the new mode.
                Notes = new NotesDetails { Notes = "", Subject = "",Date =DateTime.Now};
            } }
        //======================================================================================
        public UpdateNotes(int w, int h, HomePage home)
        {
            // Same order as the settings screen: the container first, then the controls, then grid
            // rows sized from LBTop and LBFooter.
            home.BackgroundColor = CustomLabelColor;
            this.home = home;
            this.w = w;
            this.h = h;
            //****************
            Container = new AbsoluteLayout { WidthRequest = w, BackgroundColor = Color.Black };
            // Creates every control, so it must come before the grid setup and before any use of
            // the Notes or Operation setters, which write to these controls.
            InitializeComponents();
            Scroll.Content = Container;
            //Grid
            MainLayout = new Grid { RowSpacing = 0, BackgroundColor = Color.Black };
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBTop.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBFooter.HeightRequest });
            //*************************
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);
            //***
            Settings.SetFont(ref Container);//     **
            Settings.SetFont(ref MenuBar);//       **
            //***************
        }
        //===============================================
        private void InitializeComponents()
        {
            //Variables
            double FontSize = Settings.FontSize;
            // Entry row height; the script label is placed one EntryHeight below the entry's top,
            // at y = 10 + 45 = 55.
            int EntryHeight = 45;
            width = w - (10 + 10);
            var TopBarHeight = 23;
            //******* Top Bar
            MenuBar = new AbsoluteLayout { BackgroundColor = Settings.AppColor, WidthRequest = w, HeightRequest = TopBarHeight + 20 };
            //label
            LBTop = new CustomLabel { WidthRequest = w, HeightRequest = TopBarHeight + 20, TextColor = Color.White, FontSize = FontSize + 2, Text = "Add Script", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            //Image
            ImgBack = new Image { Aspect = Aspect.Fill, Source = ImageSource.FromResource("PrivoLin.Images.Back.png"), WidthRequest = LBTop.HeightRequest - 10, HeightRequest = LBTop.HeightRequest - 10 };
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            //label
            LBCancel = new CustomLabel { WidthRequest = 50, HeightRequest = TopBarHeight + 20, TextColor = Color.White, FontSize = FontSize + 2, Text = "Cancel", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));
            //label
            LBSave = new CustomLabel { WidthRequest = 100, HeightRequest = TopBarHeight + 20, TextColor = Color.White, FontSize = FontSize + 2, Text = "Save", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center };
            // Save is right-aligned so its box ends 10 units from the screen's right edge; with w
            // = 360 it starts at x = 250.
            MenuBar.Children.Add(LBSave, new Point(w - (LBSave.WidthRequest + 10), 0));
            //*******
            double y = 10;
            ESubject = new Entry { WidthRequest = width, HeightRequest = EntryHeight - 2, Text = "", Placeholder = "Title",PlaceholderColor=Color.Silver,FontSize=FontSize+3,TextColor=Color.White,BackgroundColor=Color.Transparent};
            var ESubjectLocation = new Point(10, y);
            Container.Children.Add(ESubject, ESubjectLocation);
            //label
            LBNotes = new CustomLabel { WidthRequest = width, HeightRequest = Settings.CustomLabelheight, Text = " Script", FontSize = FontSize + 3, VerticalTextAlignment = TextAlignment.End, TextColor = Color.Silver };
            y += EntryHeight;
            //******
            var LBNotesLocation = new Point(10, y);
            Container.Children.Add(LBNotes, LBNotesLocation);
           
            // The editor fills what remains: h less the top bar, one button height, the label
            // height and 30 units of padding. With h = 600, ButtonHeight 50 and a 30-unit label,
            // that is 600 - (43 + 50 + 30 + 30) = 447.
            ENotes = new CustomEditor { WidthRequest = width, HeightRequest = h - (LBTop.HeightRequest + Settings.ButtonHeight + LBNotes.HeightRequest + 10 + 20), Text = "", FontSize = FontSize+3, TextColor=Color.White, BackgroundColor=Color.Transparent };
            // The editor starts 5 units below the label's top plus the label height: 55 + 30 + 5 =
            // 90 with a 30-unit label.
            y += (Settings.CustomLabelheight+5);
            var ENotesLocation = new Point(10, y);
            Container.Children.Add(ENotes, ENotesLocation);
           
            //****| LBNotes |****
            LBReadOnlyNotes = new CustomLabel { WidthRequest = width, Text = "", FontSize = FontSize + 1, TextColor = Color.White,IsVisible=false };
            // Shares the editor's position; the Notes setter keeps only one of the two visible.
            Container.Children.Add(LBReadOnlyNotes, ENotesLocation);
            

            LBFooter = new CustomLabel { WidthRequest = w, HeightRequest = 5, FontSize = FontSize - 2, Text = "", BackgroundColor = Settings.AppColor, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start   };
            //Events
            LBSave.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { LBSaveClick(); }), });
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { LBCancelClick(); }), });
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ImgBackClick(); }), });
            Scroll.Scrolled += Scroll_Scrolled;
            AILoading = new ActivityIndicator { WidthRequest = w, Color = Color.Blue, IsRunning = false };
            // h / 2 is integer division; with h = 600 the spinner sits at 300 - (43 + 60) = 197
            // inside the container.
            AILoadingLocation = new Point(0, (h / 2) - (LBTop.HeightRequest + 60));
            Container.Children.Add(AILoading, AILoadingLocation);
        }
        //=======================================================
        void LBCancelClick()
        {
            ImgBackClick();
        }
        void LBSaveClick()
        {
            // The subject is checked before the script, so only the first missing field's message
            // is set, and nothing is saved unless both fields have at least one character.
            bool PassValidation = false;
            if (ESubject.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال العنوان" : "Please enter the title";
            }
            else if (ENotes.Text.Length < 1)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإدخال النص" : "Please enter your script";
            }
            else
                PassValidation = true;
            if (PassValidation)
            {
                if (IsReady)
                {
                    if (Operation == "Add")
                    {
                        // A new note goes to the front of the cached list with the current time.
                        Settings.cash.NotesDetailsList.Insert(0, new NotesDetails {Date = DateTime.Now, Notes = ENotes.Text,Subject=ESubject.Text });
                    }
                    else
                    {
                        // An edit updates the loaded note object, then replaces its list entry
                        // with a fresh copy at the front that carries a new date. For example, [A,
                        // B, C] with noteIndex 1 becomes [B', A, C].
                        Notes.Notes = ENotes.Text;
                        Notes.Subject = ESubject.Text;
                        Settings.cash.NotesDetailsList.RemoveAt(noteIndex);
                        Settings.cash.NotesDetailsList.Insert(0, new NotesDetails { Date = DateTime.Now, Notes = ENotes.Text, Subject = ESubject.Text });
                    }
                    // The cache is saved first, then the main page receives the updated list, then
                    // the screen goes back.
                    Settings.SaveCash();
                    Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
                    ImgBackClick();
                }
            }
        }
        private void Scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Shifts the spinner by the scroll offset so it stays at the same visible height while
            // the content scrolls.
            AILoading.TranslationY = e.ScrollY;
        }
        /// <summary>
        /// Removes the spinner and re-adds it at its stored location, but only when it is currently
        /// in the container.
        /// </summary>
        private void RedrawAILoading()
        {
            if (Container.Children.Contains(AILoading))
            {
                Container.Children.Remove(AILoading);
                Container.Children.Add(AILoading, AILoadingLocation);
            }
        }
        void ImgBackClick()
        {
            // Cancel and the back image both end here without saving the current input.
            home.SendBackButtonPressed();
        }
        /// <summary>
        /// Blanks the title entry and the editor; the read-only label and the loaded note stay as
        /// they are.
        /// </summary>
        public void ResetScreen()
        {
            ESubject.Text = "";
            ENotes.Text = "";
        }
        //ResetLanguage
        public void ResetLanguage()
        {
            // The title in LBTop is not set here; the Operation and Notes setters pick it for the
            // cached language.
            if (Settings.cash.Language == "Arabic")
            {
                LBCancel.Text = "إلغاء";
                LBSave.Text = "حفظ";
                ESubject.Placeholder = "العنوان"; ESubject.HorizontalTextAlignment = TextAlignment.End;
                ENotes.TextAlignment = TextAlignment.End;
                LBNotes.HorizontalTextAlignment = TextAlignment.End;LBNotes.Text = " النص";
                LBReadOnlyNotes.HorizontalTextAlignment = TextAlignment.End;
            }
            else
            {
                LBCancel.Text = "Cancel";
                LBSave.Text = "Save";
                ESubject.Placeholder ="Title"; ESubject.HorizontalTextAlignment = TextAlignment.Start;
                ENotes.TextAlignment = TextAlignment.Start;
                LBNotes.HorizontalTextAlignment = TextAlignment.Start; LBNotes.Text = " Script";
                LBReadOnlyNotes.HorizontalTextAlignment = TextAlignment.Start;
            }
        }
    }
}
