/*
 * Shows a centered popup with a search box above a list of notes. The list is filtered by subject
 * or date as the user types, and the popup closes with the chosen entry recorded. Assigning
 * SelectionList rebuilds the list items at once, and each text change in the search box rebuilds
 * them again through GetSearchItems. A tap on a row stores the matching note and its position in
 * SelectedItem and SelectedIndex before the popup is popped; the cancel image stores null and -1
 * instead. The caller reads these fields once the popup closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace PrivoLin
{
    public class SelectionPopup : PopupPage
    {

        /*utilties  */
        int w;
        int h;


        /*End utilties section */
        /*mainView section*/
        AbsoluteLayout Container;


        /*menu bar tabs section */
        Image ImgCancel;

        /*end of menu bar tabs section*/

        /*Notes section*/
        Entry ESearch;
        ListView LVSearchResult;
        NotesViewItem[] temp;
        public List<NotesViewItem> NotesViewItemList = new List<NotesViewItem>();
        List<NotesDetails> selectionList;
        /// <summary>
        /// The setter filters immediately, so it relies on the search entry created in the
        /// constructor. With an empty search, every note is listed.
        /// </summary>
        public List<NotesDetails> SelectionList
        {
            get
            {
                return selectionList;
            }
            set
            {
                selectionList = value;
                GetSearchItems();
            }
        }
        /// <summary>
        /// These stay null and -1 unless a row is tapped; the cancel image also resets them to
        /// these values.
        /// </summary>
        public NotesDetails SelectedItem = null;
        public int SelectedIndex = -1;
        public string Tag = "";
        public string ESearchPlaceHolder
        {
            get { return eSearchPlaceHolder; }
            set
            {
                eSearchPlaceHolder = value;
                ESearch.Placeholder = value;
            }
        }
        string eSearchPlaceHolder = "Search";
        /*End Notes Section */

        /*End MainView Section */
        HomePage home;
        public SelectionPopup(int w, int h, HomePage home)
        {

            // The popup is 60 units narrower than the screen and centered, leaving 30 units at
            // each side.
            this.w = w - 60;
            this.h = h;
            this.home = home;
            /*initialize container and set fonts*/
            Container = new AbsoluteLayout
            {
                WidthRequest = this.w,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };

            InitializeComponents();
            Settings.SetFont(ref Container);


            /*Add To container */

            Content = new StackLayout
            {
                Children =
              {
                new CustomLabel
                {
                    // This transparent spacer, a quarter of the screen height, pushes the search
                    // box and list down from the top.
                    HeightRequest = h/4,
                    BackgroundColor = Color.Transparent
                },
                Container
              }
            };
        }
        /*This method to initialize main view everything */
        void InitializeComponents()
        {
            /*utilities */
            double FontSize = Settings.FontSize;
            /* For the notes page */
            int EntryHeight = 45;
            int EntryWidth = w;
            int ImgSize = 23;
            double notesHeight = 0;
            ESearch = new Entry
            {
                WidthRequest = EntryWidth,
                HeightRequest = EntryHeight,
                Placeholder = "Search",
                Text = "",
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = FontSize,
                FontFamily = Settings.EnglishFontFamily,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0, 0, 0)
            };
            notesHeight = 0;
            Container.Children.Add(ESearch, new Point(0, notesHeight));
            ImgCancel = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = ImageSource.FromResource("PrivoLin.Images.delete.png")
            };
            // The cancel image sits inside the right end of the search box, at x = width minus 30.
            Container.Children.Add(ImgCancel, new Point(ESearch.WidthRequest - ImgCancel.WidthRequest, notesHeight));


            LVSearchResult = new ListView
            {
                WidthRequest = EntryWidth,
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.White,
                RowHeight = 2 * ImgSize + 10
            };
            // RowHeight is two image sizes plus 10, so 56 units. These shared Settings values
            // record the row size and are set before the row template is assigned.
            Settings.width = EntryWidth;
            Settings.height = ImgSize;
            Settings.NotesViewWidth = EntryWidth;
            Settings.NotesViewHeight = LVSearchResult.RowHeight;
            LVSearchResult.ItemTemplate = new DataTemplate(typeof(NotesView));
            // The list starts at y = 43, two units above the bottom of the 45-unit search box, so
            // the two overlap slightly.
            notesHeight += EntryHeight - 2;
            Container.Children.Add(LVSearchResult, new Point(0, notesHeight));
            TapGestureRecognizer gestureImgCancel = new TapGestureRecognizer();
            gestureImgCancel.Command = new Command(() => {
                ImgCancelClickAsync();
            });
            ImgCancel.GestureRecognizers.Add(gestureImgCancel);
            LVSearchResult.ItemTapped += LVSearchResult_ItemTappedAsync;
            ESearch.TextChanged += ESearch_TextChanged;
        }
        private async Task ImgCancelClickAsync()
        {
            SelectedItem = null;
            SelectedIndex = -1;
            await home.Navigation.PopPopupAsync(true);
        }

        private async void LVSearchResult_ItemTappedAsync(object sender, ItemTappedEventArgs e)
        {
            NotesViewItem FocusItem = (NotesViewItem)e.Item;
            // Index is the row's position in the full SelectionList, not in the filtered list. A
            // tapped row therefore maps back to the right note however far the search has narrowed
            // the list.
            SelectedItem = SelectionList[FocusItem.Index];
            SelectedIndex = FocusItem.Index;
            await home.Navigation.PopPopupAsync(true);
        }

        /// <summary>
        /// Matching ignores case because both sides are upper-cased. A note matches when its
        /// subject contains the search text, or when its date does. The date is formatted as day,
        /// two-digit month and four-digit year, then hour and minute separated by a space. Empty
        /// search text matches every note.
        /// </summary>
        void GetSearchItems()
        {
            NotesViewItemList = new List<NotesViewItem>();
            for (int i = 0; i < SelectionList.Count; i++)
            {
                string SearchText = ESearch.Text.ToUpper();
                string SearchDate = SelectionList[i].Date.ToString("d-MM-yyyy HH mm").ToUpper();
                if (SelectionList[i].Subject.ToUpper().Contains(SearchText) || SearchDate.Contains(SearchText))
                {
                    // The word count splits on single spaces, so "hello world" gives "2 Words",
                    // while a double space between words adds an extra empty piece.
                    FormattedString word = Settings.SetFormattedText("", SelectionList[i].Notes.Split(' ').Length + " Words", Color.Blue, Color.White);
                    FormattedString title = Settings.SetFormattedText("", SelectionList[i].Subject, Color.Blue, Color.Black);
                    NotesViewItemList.Add(new NotesViewItem() { Words = word, Subject = title, Index = i });
                }
            }
            // Each call assigns a new list, so the ListView gets a fresh source rather than an
            // updated one.
            LVSearchResult.ItemsSource = NotesViewItemList;
        }

        void ESearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            StartSearch();
        }

        void StartSearch()
        {
            GetSearchItems();
        }



        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return base.OnBackButtonPressed();
        }

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked()
        {
            bool IsIOS = false;
            // Only on iOS is the base background-click handling used; on other platforms the
            // method returns false.
            Device.OnPlatform(iOS: () =>
            {
                IsIOS = true;
            },
            Android: () =>
            {

            },
            WinPhone: () =>
            {

            });
            if (IsIOS)
                return base.OnBackgroundClicked();
            return false;
        }
    }
}
