/*
 * Builds a user profile screen as a three-row Grid: a fixed top bar with a title, a back icon and
 * a back label; a scrolling absolute layout holding a round picture, the full name, a divider and
 * five icon rows; and a thin footer. The constructor runs InitializeComponents before it builds
 * the grid, because the row heights are read from controls that method creates. Assigning
 * ProfileInfo afterwards fills the picture, name and rows, choosing Arabic or English texts by
 * Settings.cash.Language. Both back controls route to the home page's back handling, and
 * ResetLanguage swaps the top bar texts.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrivoLin
{
    public class UserProfileScreen
    {
        /// <summary>
        /// Screen width, used throughout InitializeComponents to size and position controls.
        /// </summary>
        int w;
        int h;
        public Grid MainLayout;
        AbsoluteLayout Container;
        HomePage home;
        AbsoluteLayout MenuBar;
        Image ImgBack;
        CustomLabel LBTop;
        CustomLabel LBCancel;
        Image ImgUserPicture;
        CustomLabel LBFullName;
        CustomLabel LBLine;
        CustomLabel LBFooter;
        public  ScrollView Scroll = new ScrollView();

        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
       

        /// <summary>
        /// Filled in InitializeComponents. Slot order matches ProfileIcons and the ProfileInfo
        /// setter: 0 nationality, 1 residence, 2 gender, 3 email, 4 phone.
        /// </summary>
        UserProfileMenu[] Menus = new UserProfileMenu[5];

        ImageSource[] ProfileIcons = new ImageSource[]
        {
            ImageSource.FromResource("PrivoLin.Images.Nationality.png"),
            ImageSource.FromResource("PrivoLin.Images.Residence.png"),
            ImageSource.FromResource("PrivoLin.Images.Gender.png"),
            ImageSource.FromResource("PrivoLin.Images.Email.png"),
            ImageSource.FromResource("PrivoLin.Images.Phone.png")
        };

        ProfileInfo profileInfo;
        /// <summary>
        /// The setter writes straight into controls created by InitializeComponents, so it only
        /// works after the constructor has finished. The getter returns the last assigned value, or
        /// null if none was set.
        /// </summary>
        public ProfileInfo ProfileInfo
        {
            set
            {
                profileInfo = value;
                LBFullName.Text = value.name;
                // A null or empty image name shows the bundled default picture; otherwise the
                // picture is loaded from the remote media path with the file name appended.
                ImgUserPicture.Source = string.IsNullOrEmpty(value.image)?
                    ImageSource.FromResource("PrivoLin.Images.UserProfileDefault.png") : ImageSource.FromUri(new Uri("http://media.example/API/media_files/" + value.image));
                if(Settings.cash.Language=="Arabic")
                {
                    // An Id of "0" means no value and leaves the row blank; any other Id is looked
                    // up by Id in the Arabic name list.
                    Menus[0].LBItem.Text = value.nationality == "0" ? "" : NationalityHolder.ArabicNationalities.Find((N) => N.Id == value.nationality).Name;
                    Menus[1].LBItem.Text = value.residence == "0" ? "" : NationalityHolder.ArabicNationalities.Find((N) => N.Id == value.residence).Name;
                    // Only "1" displays male; every other value, including empty, displays female.
                    Menus[2].LBItem.Text = value.gender=="1"? "ذكر":"أنثى";
                }
                else
                {
                    Menus[0].LBItem.Text = value.nationality == "0" ? "" : NationalityHolder.EnglishNationalities.Find((N) => N.Id == value.nationality).Name;
                    Menus[1].LBItem.Text = value.residence == "0" ? "" : NationalityHolder.EnglishNationalities.Find((N) => N.Id == value.residence).Name;
                    Menus[2].LBItem.Text = value.gender=="1"? "Male":"Female";
                }
                // Email and phone are shown as received, whatever the language.
                Menus[3].LBItem.Text = value.email;
                Menus[4].LBItem.Text = value.phone;

            }
            get
            {
                return profileInfo;
            }
        }
        public UserProfileScreen(int w,int h,HomePage home )
        {
            // The home page background is set to black whenever this screen is constructed.
            home.BackgroundColor = CustomLabelColor;
            this.home = home;
            this.w = w;
            this.h = h;
            Container = new AbsoluteLayout()
            {
                WidthRequest = w,
                BackgroundColor = Settings.MainColor
            };
       
            // Must come before the grid rows are defined, since those read LBTop.HeightRequest
            // (43) and LBFooter.HeightRequest (5).
            InitializeComponents();
            Scroll.Content = Container;
            MainLayout = new Grid()
            {
                RowSpacing=0,
                BackgroundColor = Color.Black
            };
            MainLayout.RowDefinitions.Add(new RowDefinition() { Height = LBTop.HeightRequest });
            // This row has no height set, so it takes the remaining space; only the scroll view
            // scrolls while the bar and footer stay fixed.
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition() { Height = LBFooter.HeightRequest });

            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);

            // SetFont is applied after the layouts have been populated, so the children added
            // above are already in place.
            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);
        }
        void InitializeComponents()
        {
            // The top bar and the back label are MenuHeight + 20 = 43 high.
            int MenuHeight = 23;

            MenuBar = new AbsoluteLayout()
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = w,
                HeightRequest = MenuHeight + 20
            };

            LBTop = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = MenuHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
               
                Text = "Profile Information",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            ImgBack = new Image()
            {
               
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("PrivoLin.Images.Back.png")
            };
            // The icon is 43 - 10 = 33 square. Placed at (5,5), it leaves 5 above and below inside
            // the 43-high bar.
            ImgBack.WidthRequest=ImgBack.HeightRequest=LBTop.HeightRequest-10;
            MenuBar.Children.Add(ImgBack
                , new Point(5,5)
                );

            LBCancel = new CustomLabel()
            {
                WidthRequest = 50,
                HeightRequest = MenuHeight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Back",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                        };
            // The label starts at x = 33 - 5 = 28.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest-5 , 0));
            ImgUserPicture = new Image()
            {
                Aspect = Aspect.AspectFit,
                WidthRequest=120,
                HeightRequest=120,
                Source = ImageSource.FromResource("PrivoLin.Images.UserProfileDefault.png")
            };
            // CornerRadius 60 is half of the 120 picture size, so with clipping on, the picture
            // appears as a circle.
            Frame FUserPicture=new Frame()
            {
                CornerRadius=60,
                IsClippedToBounds=true,
                Padding = new Thickness(0),
                BackgroundColor=Color.Transparent,
                OutlineColor =Settings.AppColor,
                Content=ImgUserPicture,
                WidthRequest=ImgUserPicture.WidthRequest,
                HeightRequest=ImgUserPicture.HeightRequest
                                
            };
            Container.Children.Add(FUserPicture, new Point(20, 20));
            LBFullName = new CustomLabel()
            {
                WidthRequest =w-(20+20+ImgUserPicture.WidthRequest+20),
                HeightRequest = ImgUserPicture.HeightRequest,
                FontSize = Settings.FontSize + 2,
                Text = "",
                TextColor = Color.Black,
                FontAttributes=Xamarin.Forms.FontAttributes.Bold ,
                BackgroundColor =Color.Transparent,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=Xamarin.Forms.TextAlignment.Start 
            };

            Container.Children.Add(LBFullName, new Point(20+ImgUserPicture.WidthRequest+20 , 20));

            LBLine = new CustomLabel()
            {
                WidthRequest = w - 40,
                HeightRequest = 1,
                BackgroundColor = Settings.UnFocusColor,
                Text=""
            };
            // y = 20 + 120 + 20 = 160 puts the divider below the picture; after the 1-high
            // divider, y += 21 moves to 181, leaving a 20 gap before the rows.
            double y = 20 + ImgUserPicture.HeightRequest + 20;
            Container.Children.Add(LBLine, new Point(20, y));
            y += 21;

            for (int i = 0; i < Menus.Length; i++)
            {
                Menus[i] = new UserProfileMenu(w, Settings.ButtonHeight);
                Menus[i].ImgIcon.Source = ProfileIcons[i];
                // Rows are spaced ButtonHeight + 10 apart; with ButtonHeight 40 they start at 181,
                // 231, 281, 331 and 381.
                Container.Children.Add(Menus[i], new Point(0, y+(Settings.ButtonHeight+10)*i ));
            }

            LBFooter = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest =5,
                FontSize = Settings.FontSize-2,
                Text = "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
            };

            // Tapping the label or the icon leads to the same handler, which calls
            // home.SendBackButtonPressed.
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command
                (
                    () => {
                        LBCancelClick();
                    }
                )
            });

          
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command
                (
                    () => {
                        ImgBackClick();
                    }
                )
             });
        }
        void LBCancelClick()
        {
            ImgBackClick();
        }
        void ImgBackClick()
        {
            home.SendBackButtonPressed();
        }

        /// <summary>
        /// Only the top bar title and the back label change here. Row texts and gender words are
        /// chosen by language when ProfileInfo is assigned, so they refresh only when it is set
        /// again.
        /// </summary>
        public void ResetLanguage()
        {
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "معلومات الملف الشخصى";
                LBCancel.Text = "رجوع";
            }
            else
            {
                LBTop.Text = "Profile Information";
                LBCancel.Text = "Back"; 
            }

        }
    }
}
