/*
 * Builds the scripts screen. A grid stacks a title bar holding a search icon and a hidden search
 * box, an instruction area with a "create script" frame, a scrolling list of scripts, and a
 * four-icon navigation bar. Assigning NotesList copies the notes, appends the built-in notes for
 * the current language and reruns the search, which rebuilds the ListView from the notes whose
 * subject matches. Tapping a row selects it and starts the recording path: permission checks, then
 * either the instructions screen or the camera screen, which is set up from the cached script
 * settings. A timer started during construction polls every ten seconds until both built-in note
 * lists have entries.
 */
using AsNum.XFControls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrivoLin
{
    public class MainPage
    {
        #region shared Variables
        /// <summary>
        /// Page width passed to the constructor; most widths and x positions on this screen are
        /// derived from it.
        /// </summary>
        private int w = 0;
        private int h = 0;
        public ScrollView Scroll;
        public Grid MainLayout;

        private AbsoluteLayout Container;
        private AbsoluteLayout MenuBar;
        private HomePage home;

        private Color MainColor;
        private Color CustomLabelColor;
        private Color ButtonColor;

        private CustomLabel LBTop;
        private Image ImgSearch;

        private AbsoluteLayout ALAddNotes;
        private ListView LVNotes;
        private CustomLabel LBAddNotes;
        private Frame FAddNotes;
        private SearchBar SBSearch;
        private Frame FSBSearch;
        private AbsoluteLayout ALInstructions;
        private Image BTAddNotes;
        private CustomLabel LBInstructions;

        private Point LBInstructionsLocation;

        /// <summary>
        /// Local row unit, fixed at 23, used only for the list row height: 2 * 23 + 10 = 56. It is
        /// separate from Settings.CustomLabelheight, which sizes the labels.
        /// </summary>
        private int CustomLabelheight;
        /// <summary>
        /// Content width, which leaves a 10-unit margin on each side. For example, w = 400 gives
        /// width = 380.
        /// </summary>
        private int width;
        /// <summary>
        /// Polling timer that is disposed from TimerTick once the built-in notes have loaded.
        /// </summary>
        private Timer t;
        private CustomLabel LBNoNotes;
        private AbsoluteLayout ALNavigation;
        private CustomLabel LBFooter;
        private Image ImgAccount;
        private Image ImgScripts;
        private Image ImgRecordVideo;
        private Image ImgSettings;

        private Point BTAddNotesLocation;
        private List<NotesDetails> notesList;
        private Point LVNotesLocation;
        private Point LBNoNotesLocation;

        /// <summary>
        /// Rows currently shown in the list, rebuilt on every search. Each row's Index points back
        /// into NotesList, not into this list.
        /// </summary>
        public List<NotesViewItem> NotesViewItemList { get; set; }
        /// <summary>
        /// The setter copies the caller's notes first and then appends the built-in notes. This
        /// means indexes 0..value.Count-1 match positions in the caller's list, and ImgDeleteClick
        /// depends on that. Example: 3 user notes plus 2 English built-ins give user notes at 0-2
        /// and built-ins at 3-4.
        /// </summary>
        public List<NotesDetails> NotesList
        {
            get => notesList;
            set
            {
                // Building a fresh list means the built-in notes are appended to this copy, not to
                // the list passed in.
                notesList = new List<NotesDetails>();
                for (int i = 0; i < value.Count; i++)
                {
                    notesList.Add(value[i]);
                }
                // An empty language is treated as English. Any language other than "", English or
                // Arabic gets no built-in notes.
                if (Settings.cash.Language == "" || Settings.cash.Language == "English")
                {
                    for (int i = 0; i < Settings.EnglishNotes.Count; i++)
                    {
                        notesList.Add(Settings.EnglishNotes[i]);
                    }
                }
                if (Settings.cash.Language == "Arabic")
                {
                    for (int i = 0; i < Settings.ArabicNotes.Count; i++)
                    {
                        notesList.Add(Settings.ArabicNotes[i]);
                    }
                }

                // Refreshes the visible list. This reads SBSearch, so the setter can only be used
                // after InitializeComponents has run.
                GetSearchItems();
            }
        }

        public Point FAddNotesLocation { get; private set; }

        /// <summary>
        /// Guards ImgRecordVideoFromInstructions against a second run while its permission awaits
        /// are still pending.
        /// </summary>
        public bool IsBusy = false;
        #endregion
        /// <summary>
        /// InitializeComponents must run before the grid is built, because the row heights read the
        /// HeightRequest of LBTop, ALInstructions and ALNavigation.
        /// </summary>
        public MainPage(int w, int h, HomePage home)
        {
            Scroll = new ScrollView
            {
                Padding = new Thickness(0, 2.5, 0, 5)
            };
            MainColor = Settings.MainColor;
            CustomLabelColor = Color.Black;
            ButtonColor = Settings.DarkColor;

            home.BackgroundColor = CustomLabelColor;

            this.home = home;
            this.w = w;
            this.h = h;
            Container = new AbsoluteLayout
            {
                WidthRequest = w,
                BackgroundColor = Color.Black
            };

            // Initialize Components
            InitializeComponents();
            Scroll.Content = Container;
            // The rows are, in order: 0 the title bar, 1 the instructions, 2 the scrolling list
            // (star height, taking whatever space is left) and 3 the navigation. The double
            // heights convert to absolute GridLengths.
            MainLayout = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.Black,
            };
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = LBTop.HeightRequest
            });
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = ALInstructions.HeightRequest
            });
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            MainLayout.RowDefinitions.Add(new RowDefinition
            {
                Height = ALNavigation.HeightRequest
            });

            Scroll.Content = Container;
            MainLayout.Margin = new Thickness(0, 0, 0, 0);
            MainLayout.Children.Add(Scroll, 0, 2);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(ALInstructions, 0, 1);
            MainLayout.Children.Add(ALNavigation, 0, 3);

            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);

            // The search box font is set again after the font pass over the layouts.
            SBSearch.FontFamily = Settings.EnglishFontFamily;
        }

        /// <summary>
        /// Creates every control at an absolute position, hooks the tap and search events, and
        /// starts the polling timer.
        /// </summary>
        private void InitializeComponents()
        {
            var FontSize = Settings.FontSize;
            width = w - 20;
            CustomLabelheight = 23;

            MenuBar = new AbsoluteLayout
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = w
            };

            LBTop = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight + 20,
                TextColor = Color.White,
                FontSize = FontSize + 2,
                Text = "Scripts",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            ImgSearch = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("PrivoLin.Images.Search.png")
            };
            // The search icon is a square 10 units shorter than the title bar, placed 5 from the
            // top and 10 from the right edge. With a label height S the bar is S + 20 and the icon
            // is S + 10, so it sits vertically centred.
            ImgSearch.WidthRequest = ImgSearch.HeightRequest = LBTop.HeightRequest - 10;
            MenuBar.Children.Add(ImgSearch, new Point(w - (ImgSearch.WidthRequest + 10), 5));

            double y = 0;

            // Starts hidden and overlays the title at x = 10 once the search icon is tapped.
            // Losing focus hides it again.
            SBSearch = new SearchBar
            {
                WidthRequest = width,
                HeightRequest = Settings.CustomLabelheight + 10,
                Text = "",
                Placeholder = "Search",
                 HorizontalTextAlignment=TextAlignment.Start,
                 FontSize=FontSize-1,
                 FontFamily=Settings.EnglishFontFamily,
                BackgroundColor = Color.White,
                IsVisible = false
            };
            FSBSearch = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor=Settings.MainColor,
                OutlineColor = Color.Transparent,
                Content = SBSearch,
                WidthRequest = SBSearch.WidthRequest,
                HeightRequest = SBSearch.HeightRequest,
                IsVisible =false
            };
            MenuBar.Children.Add(FSBSearch, new Point(10, 0));

            // Holds the instruction label at y = 25 and the "create script" frame below it. The
            // height scales with the label unit so both fit in grid row 1.
            ALInstructions = new AbsoluteLayout
            {
                WidthRequest = w,
                HeightRequest = 50 + (Settings.CustomLabelheight * 3)
            };
            y = 25;
            LBInstructions = new CustomLabel
            {
                WidthRequest = width+10,
                FontSize = FontSize,
                Text = "Please select one of the following scripts",
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = Settings.CustomLabelheight
            };
            LBInstructionsLocation = new Point(5, y);
            ALInstructions.Children.Add(LBInstructions, LBInstructionsLocation);

            ALAddNotes = new AbsoluteLayout
            {
                HeightRequest = 2 * Settings.CustomLabelheight + 10,
                WidthRequest = width
            };
           
            
            BTAddNotes = new Image
            {
                WidthRequest = (Settings.CustomLabelheight * 2) - 10,
                HeightRequest = (Settings.CustomLabelheight * 2) - 10,
                Source = ImageSource.FromResource("PrivoLin.Images.Add.png"),
                Margin=new Thickness(0,0,0,0)
            };
            // The add button is square, with sides of 2S - 10, and right-aligned 10 units inside
            // the frame. With S = 23 it is 36 wide, at x = width - 46 and y = 10.
            BTAddNotesLocation = new Point(ALAddNotes.WidthRequest - (BTAddNotes.WidthRequest + 10), 10);
            ALAddNotes.Children.Add(BTAddNotes, BTAddNotesLocation);

            // The label takes all the frame width left of the button, so its centred text does not
            // run under the icon.
            LBAddNotes = new CustomLabel
            {
                WidthRequest = ALAddNotes.WidthRequest - (BTAddNotes.WidthRequest+10),
                HeightRequest = 2 * Settings.CustomLabelheight,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Settings.FontSize + 1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Create your own script"
            };
            Point LBAddNotesLocation = new Point(10, 5);
            ALAddNotes.Children.Add(LBAddNotes, LBAddNotesLocation);

            FAddNotes = new Frame
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                Margin=new Thickness(0, 5, 0, 5),
                BackgroundColor = new Color(.4, .4, .4),
                OutlineColor = Color.Transparent,
                Content = ALAddNotes,
                WidthRequest = ALAddNotes.WidthRequest,
                HeightRequest = ALAddNotes.HeightRequest
            };
            // Places the frame 20 units below the instruction label. With S = 23, the label spans
            // 25 to 48 and the frame starts at 68.
            y = y + 20 + Settings.CustomLabelheight;
            FAddNotesLocation = new Point(10, y);
            ALInstructions.Children.Add(FAddNotes, FAddNotesLocation);


            // The y position restarts from 0 because the following controls go into Container, the
            // scroll content, not into the instruction area.
            y = 0;
            LBNoNotes = new CustomLabel
            {
                WidthRequest = width+10,
                FontSize = FontSize,
                Text = "There is no Notes yet.",
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            y = y + 10;
            LBNoNotesLocation = new Point(5, y);
            Container.Children.Add(LBNoNotes, LBNoNotesLocation);

            // This first list is hidden and has no tap handler. StartSearch replaces it with a
            // visible list once notes are assigned.
            LVNotes = new ListView
            {
                 IsVisible=false,
                WidthRequest = width,
                RowHeight = (2 * CustomLabelheight) + 10,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 10)
            };
            // The row size is stored in Settings next to the row template type. StartSearch
            // repeats both writes each time it rebuilds the list.
            Settings.NotesViewWidth = width;
            Settings.NotesViewHeight = LVNotes.RowHeight;

            LVNotes.Margin = new Thickness(0, 0, 0, 0);
            LVNotes.ItemTemplate = new DataTemplate(typeof(NotesView));
            
            LVNotesLocation = new Point(10, y);
            Container.Children.Add(LVNotes, LVNotesLocation);

            // The navigation bar is ButtonHeight + 5 tall. The extra 5 is taken by the coloured
            // strip along its top edge.
            ALNavigation = new AbsoluteLayout
            {
                BackgroundColor = Settings.MainColor,
                WidthRequest = w,
                HeightRequest = Settings.ButtonHeight+5
            };
            LBFooter = new CustomLabel
            {
                WidthRequest = w,
                HeightRequest = 5,
                FontSize = FontSize-2,
                Text = "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            Point LBFooterLocation = new Point(0, 0);            
            ALNavigation.Children.Add(LBFooter, LBFooterLocation);

            y = 10;
            // Splits the bar into four equal slots and centres an hh-sized icon in each slot at i
            // * x + (x - hh) / 2. w / 4 is integer division. Example: w = 400 and ButtonHeight =
            // 50 give x = 100, hh = 40, and icons at 30, 130, 230 and 330.
            var x = w / 4;
            double xx = 0;


            var hh = Settings.ButtonHeight - 10;
            ImgAccount = new Image
            {
                HeightRequest = hh,
                WidthRequest = hh,
                Source = ImageSource.FromResource("PrivoLin.Images.01 user profile-grey.png")
            };
            xx = 0 * x + ((x -hh)/2);
            ALNavigation.Children.Add(ImgAccount, new Point(xx, y));

            // The scripts icon uses the red image and gets no tap handler below.
            ImgScripts = new Image
            {
                HeightRequest = hh,
                WidthRequest = hh,
                Source = ImageSource.FromResource("PrivoLin.Images.02 myscripts-red.png")
            };
            xx = 1 * x + ((x - hh) / 2);
            ALNavigation.Children.Add(ImgScripts, new Point(xx, y));
            ImgRecordVideo = new Image
            {
                HeightRequest = hh,
                WidthRequest = hh,
                Source = ImageSource.FromResource("PrivoLin.Images.03 record video -grey.png")
            };
            xx = 2 * x + ((x - hh) / 2);
            ALNavigation.Children.Add(ImgRecordVideo, new Point(xx, y));
            ImgSettings = new Image
            {
                HeightRequest = hh,
                WidthRequest = hh,
                Source = ImageSource.FromResource("PrivoLin.Images.04 settings-grey.png")
            };
            xx = 3 * x + ((x - hh) / 2);
            ALNavigation.Children.Add(ImgSettings, new Point(xx, y));



            // Typing, pressing search, tapping the icon and clearing the text all end in
            // StartSearch. Losing focus only hides the box.
            SBSearch.TextChanged += SBSearch_TextChanged;
            SBSearch.SearchButtonPressed += SBSearch_SearchButtonPressed;
            SBSearch.Unfocused += SBSearch_Unfocused;
            ImgSearch.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ImgSearchClick())
            });
            FAddNotes.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => BTAddNotesClick())
            });
            ImgRecordVideo.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ImgRecordVideoClickAsync())
            });
            ImgSettings.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ImgSettingsClick())
            });
            ImgAccount.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ImgAccountClick())
            });
            // Due time is 0 and the period is 10000 ms, so the first tick comes at once. Ticks run
            // off the UI thread, which is why TimerTick hands its work to the main thread.
            t = new Timer(new TimerCallback(TimerTick), new Object(), 0, 10000);
        }

        /// <summary>
        /// Loads the cached profile into the profile screen, refreshes its language and swaps it in
        /// as the home page content.
        /// </summary>
        private void ImgAccountClick()
        {
            Settings.userProfileScreen.ProfileInfo = Settings.cash.ProfileInfo;
            Settings.userProfileScreen.ResetLanguage();
            Settings.homePage.Content = Settings.userProfileScreen.MainLayout;
        }

        private void ImgSettingsClick()
        {
            Settings.settingsScreen.ResetLanguage();
            Settings.homePage.Content = Settings.settingsScreen.MainLayout;
        }

        /// <summary>
        /// Runs only with a row selected. It checks Camera, Microphone, Storage and Photos in that
        /// order, and the first refusal skips the rest. If the instructions were opened from
        /// settings less than three minutes ago, it goes straight to the camera and clears the
        /// flag, so the next attempt shows the instructions again from step 1. Example:
        /// InstructionTime two minutes ago with the flag set leads to the camera.
        /// </summary>
        public async void ImgRecordVideoClickAsync()
        {
            if (LVNotes.SelectedItem== null)
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإختيار نصاً" : "Please select a script";
                return;

            }
            bool IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            if (IsPermissionsGranted)
            {
                IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
            }
            if (IsPermissionsGranted)
            {
                IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            }
            if (IsPermissionsGranted)
            {
                IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Photos);
            }
            if (IsPermissionsGranted)
            {
                if (Settings.InstructionTime > DateTime.Now.AddMinutes(-3) && Settings.ISInstructionFromSettings)
                {
                    Settings.ISInstructionFromSettings = false;
                    ImgRecordVideoFromInstructions();
                }
                else {
                    Settings.instructionsScreen.CurrentStep = 1;
                    Settings.instructionsScreen.FromSettings = false;
                    Settings.instructionsScreen.ResetLanguage();
                    Settings.homePage.Content = Settings.instructionsScreen.MainLayout;
                }
            }
            else
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالسماح لكل الصلاحيات المطلوبة حتى تتمكن من استخدام تسجيل الفيديو" : "Please grant all required permissions to use camera recorder";
            }
        }
        /// <summary>
        /// Checks Camera, Microphone and Storage only, then configures the camera screen from the
        /// cached script settings and shows it. IsBusy is cleared on each normal exit, including
        /// the no-selection return.
        /// </summary>
        public async void ImgRecordVideoFromInstructions()
        {
            if (!IsBusy)
            {

                IsBusy = true;
                if (LVNotes.SelectedItem == null)
                {
                    Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بإختيار نصاً" : "Please select a script";
                    IsBusy = false;
                    return;
                }
            bool IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            if (IsPermissionsGranted)
            {
                IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
            }
            if (IsPermissionsGranted)
            {
                IsPermissionsGranted = await PermissionChecker.CheckPermissionAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            }

            if (IsPermissionsGranted)
            {
                    Settings.cameraScreen.InitializeComponents();
                    Settings.cameraScreen.ResetLanguage();
                    // Defaults used the first time: full area, zero opacity, slow speed and a mid
                    // text size.
                    if (Settings.cash.ScriptSettings == null)
                    {
                        Settings.cash.ScriptSettings = new ScriptSettings
                        {
                            AreaSize = 1,
                            Opacity = 0,
                            Speed = .1,
                            TextSize = .5
                        };
                    }
                    // The text-size event is suppressed while the slider is set, and the font size
                    // is applied directly: 8 + TextSize * 17. With TextSize = .5 that gives 16.5,
                    // and a TextSize from 0 to 1 gives 8 to 25.
                    Settings.cameraScreen.StopTextSizeEvent = true;
                    Settings.cameraScreen.STextSize.Value = Settings.cash.ScriptSettings.TextSize;
                    Settings.cameraScreen.LBNotes.FontSize = 8 + (Settings.cash.ScriptSettings.TextSize * 17);
                    Settings.cameraScreen.StopTextSizeEvent = false;
                    Settings.cameraScreen.SSpeed.Value = Settings.cash.ScriptSettings.Speed;
                    // Xamarin.Forms raises a slider's ValueChanged only when the value actually
                    // changes. Setting .5 first makes the stored opacity count as a change unless
                    // it is .5 itself, so any ValueChanged handler runs.
                    Settings.cameraScreen.SOpacity.Value = .5;
                    Settings.cameraScreen.SOpacity.Value = Settings.cash.ScriptSettings.Opacity;
                    if (Settings.cash.ScriptSettings.AreaSize != 0)
                    {
                        Settings.cameraScreen.SAreaSize.Value = Settings.cash.ScriptSettings.AreaSize;
                    }
                    else
                    {
                        // An area size of 0 is applied the same way: set 1, then 0, so the 0
                        // counts as a change.
                        Settings.cameraScreen.SAreaSize.Value = 1;
                        Settings.cameraScreen.SAreaSize.Value = 0;
                    }
                    if (LVNotes.SelectedItem != null)
                    {
                        // The row's Index addresses NotesList. Four leading blank lines come
                        // before the subject, then a blank line, then the body.
                        var item = (NotesViewItem)LVNotes.SelectedItem;
                        Settings.cameraScreen.LBNotes.Text = "\n\n\n\n" +
                            NotesList[item.Index].Subject + "\n\n" +
                            NotesList[item.Index].Notes;
                    }
                    // The camera screen timer is started before the screen is made visible.
                    Settings.cameraScreen.SetTimer();
                    Settings.homePage.Content = Settings.cameraScreen.MainLayout;
                }
            else
            {
                Settings.Message = Settings.cash.Language == "Arabic" ? "من فضلك قم بالسماح لكل الصلاحيات المطلوبة حتى تتمكن من استخدام تسجيل الفيديو" : "Please grant all required permissions to use camera recorder";
            }
            IsBusy = false;
        }
        }

        /// <summary>
        /// Hides both the search box and its frame, so the title shows again. The search text and
        /// the filtered list remain.
        /// </summary>
        private void SBSearch_Unfocused(object sender, FocusEventArgs e)
        {
            SBSearch.IsVisible = false;
            FSBSearch.IsVisible = false;
        }

        private void ImgSearchClick()
        {
            SBSearch.IsVisible = true;
            FSBSearch.IsVisible = true;
            SBSearch.Focus();
        }

        /// <summary>
        /// The editor opens in "Add" mode. This uses the HomePage passed to the constructor, not
        /// Settings.homePage.
        /// </summary>
        private void BTAddNotesClick()
        {
            
            Settings.updateNotes.ResetLanguage();
            Settings.updateNotes.Operation = "Add";
            home.Content = Settings.updateNotes.MainLayout;
        }
       
        #region Notes

        /// <summary>
        /// With empty text the search runs directly. Otherwise, clearing the text raises
        /// TextChanged, which runs StartSearch. Either way the list ends up showing every note, for
        /// example after a new NotesList is assigned while "abc" was being searched.
        /// </summary>
        private void GetSearchItems()
        {
            if (SBSearch.Text == "" || SBSearch.Text == null)
            {
                StartSearch();
            }
            else {
                SBSearch.Text = "";
            }
        }
        private void SBSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            StartSearch();
        }

        private void SBSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            StartSearch();
        }

        /// <summary>
        /// Remembers the selected note's NotesList index and keeps the notes whose upper-cased
        /// subject contains the upper-cased search text. Empty text matches everything, since every
        /// string contains "". It then replaces the ListView with a new one, restores the selection
        /// if that note is still shown, scrolls to the top and leaves Container holding only the
        /// empty-list label and the new list.
        /// </summary>
        private void StartSearch()
        {
            var selected = LVNotes.SelectedItem;
            int SelIndex = -1;
            if (selected != null)
            {
                SelIndex = ((NotesViewItem)selected).Index;
            }
            NotesViewItemList = new List<NotesViewItem>();
            for (int i = 0; i < NotesList.Count; i++)
            {
                var sb = (SBSearch.Text ?? "").ToUpper();
                if (NotesList[i].Subject.ToUpper().Contains(sb))
                {
                    // The word count splits on single spaces, so "a  b" counts as 3 words and an
                    // empty body counts as 1. The suffix follows the current language.
                    var words = Settings.SetFormattedText("", NotesList[i].Notes.Split(' ').Length.ToString() + (Settings.cash.Language == "Arabic"?" كلمة":" Words"), Color.Blue, Color.White);
                    var subject = Settings.SetFormattedText("", NotesList[i].Subject, Color.Blue, Color.White);
                    // Index keeps the position in the full NotesList. The row number in this
                    // filtered list can differ.
                    NotesViewItemList.Add(new NotesViewItem
                    {
                        Tag = i.ToString(),
                        Words = words,
                        Subject = subject,
                        Index = i
                    });
                }
            }
            Settings.NotesViewItems = new List<NotesView>();
            // The old ListView is discarded. The new one gets its own tap handler, so repeated
            // searches do not stack handlers on one list.
            Container.Children.Remove(LVNotes);
            LVNotes = new ListView
            {
                WidthRequest = width,
                RowHeight = (2 * CustomLabelheight) + 10,
                SeparatorColor = Color.Black,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 10)
            };
            Settings.NotesViewWidth = width;
            Settings.NotesViewHeight = LVNotes.RowHeight;

            LVNotes.Margin = new Thickness(0, 0, 0, 0);
            LVNotes.ItemTemplate = new DataTemplate(typeof(NotesView));
            Container.Children.Add(LVNotes, LVNotesLocation);

            LVNotes.ItemsSource = NotesViewItemList;
            LVNotes.ItemTapped += LVNotes_ItemTapped;
            try
            {
                // Find returns null when the earlier selection was filtered out, which leaves
                // nothing selected.
                if (SelIndex != -1)
                {
                    LVNotes.SelectedItem = NotesViewItemList.Find(item => item.Index == SelIndex);
                }
            }
            catch
            {

            }
            Scroll.ScrollToAsync(0, 0, false);

            // Container ends with exactly two children: the empty-list label and the new list,
            // both at y = 10.
            Container.Children.Clear();
            Container.Children.Add(LBNoNotes, LBNoNotesLocation);
            Container.Children.Add(LVNotes, LVNotesLocation);
        }
        /// <summary>
        /// Clearing the selection first makes a second tap on the same row still count as a new
        /// selection. Each tap then starts the recording path.
        /// </summary>
        private void LVNotes_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            LVNotes.SelectedItem = null;
            LVNotes.SelectedItem = e.Item;
            ImgRecordVideoClickAsync();
        }
        /// <summary>
        /// Index addresses NotesList. Editable notes get a View/Edit/Delete sheet in the current
        /// language, and a choice is matched against both languages. Cancel or dismissal matches
        /// nothing and does nothing. Notes that are not editable open straight in view mode.
        /// </summary>
        public async Task DisplayActionsAsync(int Index)
        {
            if (NotesList[Index].Editable)
            {
                var stActions = new[] { "View", "Edit", "Delete" };
                if (Settings.cash.Language == "Arabic")
                {
                    stActions = new[] { "معاينة", "تعديل", "حذف" };
                }
                var action = await home.DisplayActionSheet(Settings.cash.Language == "Arabic" ? "فوكس" : "Focus", Settings.cash.Language == "Arabic" ? "الغاء" : "Cancel", null, stActions);
                if (action == "View" || action == "معاينة")
                {
                    ImgEditClick(Index, false);
                }
                if (action == "Edit" || action == "تعديل")
                {
                    ImgEditClick(Index);
                }
                if (action == "Delete" || action == "حذف")
                {
                    ImgDeleteClick(Index);
                }
            }
            else
            {
                ImgEditClick(Index, false);
            }
        }

        /// <summary>
        /// After confirmation, this removes the cached note at the same index. That is valid
        /// because NotesList was built with the cached notes first. The cache is then saved, and
        /// NotesList is reassigned so the list is rebuilt without the note.
        /// </summary>
        private async void ImgDeleteClick(int index)
        {
            var answer = await home.DisplayAlert(Settings.cash.Language == "Arabic" ? "فوكس" : "Focus", Settings.cash.Language == "Arabic" ? "هل انت متأكد من رغبتك فى حذف النص؟" : "Are you sure you want to delete this Script?", Settings.cash.Language == "Arabic" ? "نعم" : "Yes", Settings.cash.Language == "Arabic" ? "لا" : "No");
            if (answer)
            {
                Settings.cash.NotesDetailsList.RemoveAt(index);
                Settings.SaveCash();
                Settings.mainPage.NotesList = Settings.cash.NotesDetailsList;
            }
        }

        /// <summary>
        /// The editor gets a copy of the note. Its Editable flag comes from Edit, so View (Edit =
        /// false) opens it read-only. The index tells the editor which entry "Update" refers to.
        /// </summary>
        private void ImgEditClick(int index,bool Edit=true)
        {
            var Notes = new NotesDetails
            {
                Notes = NotesList[index].Notes,
                Date = NotesList[index].Date,
                Subject = NotesList[index].Subject,
                Editable = Edit
            };

            Settings.updateNotes.Operation = "Update";
            Settings.updateNotes.noteIndex = index;
            Settings.updateNotes.Notes = Notes;
            Settings.updateNotes.ResetLanguage();
            home.Content = Settings.updateNotes.MainLayout;
        }
        #endregion
        #region Update Notes
        /// <summary>
        /// While either built-in list is empty, each tick asks Settings to load them and keeps the
        /// timer running. The first tick that finds both filled disposes the timer, ending the
        /// polling.
        /// </summary>
        private void TimerTick(object state)
        {
            Device.BeginInvokeOnMainThread(() => {
                if (Settings.ArabicNotes.Count == 0 || Settings.EnglishNotes.Count == 0)
                {
                    Settings.GetAutoQDataAsync();
                    return;
                }
                t.Dispose();
            });
        }
        #endregion

        /// <summary>
        /// Arabic text right-aligns the search box. Any other language uses the English texts. Rows
        /// already shown keep their word-count suffix until the next search rebuilds them.
        /// </summary>
        public void ResetLanguage()
        {
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "النصوص";
                LBInstructions.Text = "اختر واحداً من النصوص التالية";
                SBSearch.Placeholder = "بحث";
                SBSearch.HorizontalTextAlignment= TextAlignment.End;

                LBAddNotes.Text = "أنشئ نصاً";
            }
            else
            {
                LBTop.Text = "Scripts";
                LBInstructions.Text = "Please select one of the following scripts";
                SBSearch.Placeholder = "Search";
                SBSearch.HorizontalTextAlignment = TextAlignment.Start;

                LBAddNotes.Text = "Create your own script";
            }
        }
    }
}
