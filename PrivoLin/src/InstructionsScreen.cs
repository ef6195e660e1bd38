/*
 * Builds a five-step instruction screen in Xamarin.Forms and steps the user through it. The
 * constructor calls InitializeComponents to make a menu bar and a scrollable, absolutely
 * positioned Container. The Container holds the step title, picture, instruction text,
 * Previous/Next arrows, five progress dots and a skip/start button. MainLayout then stacks the
 * menu bar, scroll view and footer in three rows. Taps on the arrows change CurrentStep, whose
 * setter rewrites every per-step control in Arabic or English according to Settings.cash.Language.
 * The skip/start button then branches on FromSettings to either show Settings.mainPage's layout or
 * pop Settings.PageStack and call into mainPage.
 */
using AsNum.XFControls;
using System;
using System.Linq;
using Xamarin.Forms;

namespace PrivoLin
{
    public class InstructionsScreen
    {
        /// <summary>
        /// Screen width and height given to the constructor; every absolute position in
        /// InitializeComponents is computed from them.
        /// </summary>
        int w;
        private int h;

        /// <summary>
        /// Root view for this screen: row 0 holds the menu bar, row 1 the scroll view and row 2 the
        /// footer strip.
        /// </summary>
        public Grid MainLayout;

        AbsoluteLayout Container;

        /// <summary>
        /// Created by the field initializer so it exists before the constructor sets its Content to
        /// Container.
        /// </summary>
        public ScrollView Scroll = new ScrollView();

        HomePage home;

        AbsoluteLayout MenuBar;
        Image ImgBack;

        CustomLabel LBTop;
        public CustomLabel LBCancel;

        CustomLabel LBStep;
        Image ImgStep;

        CustomLabel LBInstructionLabel;
        CustomLabel LBInstruction;

        Image ImgPrevious;
        CustomLabel LBPrevious;

        Image ImgNext;
        CustomLabel LBNext;

        CustomLabel LBFooter;

        /// <summary>
        /// Doubles as "Skip Instructions" on steps 1 to 4 and as "Start" on step 5; the CurrentStep
        /// setter swaps its text and colours.
        /// </summary>
        CustomLabel BTSkipInstructions;
        Image ImgSkipInstructions;

        Color MainColor = Settings.MainColor;
        Color CustomLabelColor = Color.Black;
        Color ButtonColor = Settings.DarkColor;
        /// <summary>
        /// Progress dots, one per step, filled by InitializeComponents and repainted by
        /// SetStepImages.
        /// </summary>
        Image[] ImgSteps = new Image[5];

        /// <summary>
        /// Chooses which branch BTSkipInstructionsClick takes when the skip/start button is tapped.
        /// </summary>
        public bool FromSettings = false;
        int currentStep = 1;
        /// <summary>
        /// Setting this redraws the whole step from the number given. It must only be set after
        /// InitializeComponents has run, because the setter writes to controls that are null until
        /// then.
        /// </summary>
        public int CurrentStep
        {
            get
            {
                return currentStep;
            }

            set
            {
                currentStep = value;
                // The button is handled before the per-step blocks, so any value, even one outside
                // 1 to 5, still updates its text and colours.
                if (value == 5)
                {
                    BTSkipInstructions.Text = Settings.cash.Language == "Arabic" ? "ابدأ" : "Start";
                    BTSkipInstructions.TextColor = Color.White;
                    BTSkipInstructions.BackgroundColor = Settings.AppColor;
                }
                else
                {
                    BTSkipInstructions.Text = Settings.cash.Language == "Arabic" ? "تخطى التعليمات" : "Skip Instructions";
                    BTSkipInstructions.TextColor = Settings.AppColor;
                    BTSkipInstructions.BackgroundColor = Color.White;
                }
                // Zero-based index into ImgStepSources and ImgSteps, e.g. step 3 gives k = 2. It
                // is only used inside the blocks for 1 to 5, so another value leaves the title,
                // picture and dots unchanged.
                int k = value - 1;

                // Each block re-reads Settings.cash.Language, so a language change shows up in the
                // step texts the next time this property is set.
                if (value == 1)
                {
                    LBStep.Text = Settings.cash.Language == "Arabic" ? "الخطوة الأولى" : "Step One";

                    ImgStep.Source = ImgStepSources[k];

                    LBInstructionLabel.Text = Settings.cash.Language == "Arabic" ? "وضعية الهاتف" : "Device Position";
                    LBInstruction.Text = Settings.cash.Language == "Arabic" ? "ثبت هاتفك امامك على منضدة بشكل مستقيم وشغل الكاميرا الأمامية" : "Install your phone in front of you on a table in a straight position and turn in the front camera";

                    // Hiding Previous on step 1 and Next on step 5 is what keeps arrow taps from
                    // stepping below 1 or above 5 once the setter has run.
                    LBPrevious.IsVisible = ImgPrevious.IsVisible = false;
                    LBNext.IsVisible = ImgNext.IsVisible = true;
                    SetStepImages(k);
                }
                if (value == 2)
                {
                    LBStep.Text = Settings.cash.Language == "Arabic" ? "الخطوة الثانية" : "Step Two";

                    ImgStep.Source = ImgStepSources[k];

                    LBInstructionLabel.Text = Settings.cash.Language == "Arabic" ? "وضعية الجلوس" : "Sitting Position";
                    LBInstruction.Text = Settings.cash.Language == "Arabic" ? "اجلس بشكل مستقيم أمام الكاميرا  على بعد 50 سم عن الكاميرا" : "Sit straight in front of the front camera 50 cm away from the camera";

                    LBPrevious.IsVisible = ImgPrevious.IsVisible = true;
                    LBNext.IsVisible = ImgNext.IsVisible = true;
                    SetStepImages(k);
                }
                if (value == 3)
                {
                    LBStep.Text = Settings.cash.Language == "Arabic" ? "الخطوة الثالثة" : "Step Three";

                    ImgStep.Source = ImgStepSources[k];
                    LBInstructionLabel.Text = Settings.cash.Language == "Arabic" ? "الخلفية" : "Background";
                    LBInstruction.Text = Settings.cash.Language == "Arabic" ? "يجب أن تكون الخلفية من خلفك خالية وذات لون واحد" : "Background should be in one color and blain";

                    LBPrevious.IsVisible = ImgPrevious.IsVisible = true;
                    LBNext.IsVisible = ImgNext.IsVisible = true;
                    SetStepImages(k);
                }
                if (value == 4)
                {
                    LBStep.Text = Settings.cash.Language == "Arabic" ? "الخطوة الرابعة" : "Step Four";

                    ImgStep.Source = ImgStepSources[k];
                    LBInstructionLabel.Text = Settings.cash.Language == "Arabic" ? "وضعية التصوير" : "Shooting Mode";
                    LBInstruction.Text = Settings.cash.Language == "Arabic" ? "احرص على ان تكون وضعية التصوير مستقيمة" : "Make sure the shooting mode is straight";

                    LBPrevious.IsVisible = ImgPrevious.IsVisible = true;
                    LBNext.IsVisible = ImgNext.IsVisible = true;
                    SetStepImages(k);
                }
                if (value == 5)
                {
                    LBStep.Text = Settings.cash.Language == "Arabic" ? "الخطوة الخامسة" : "Step Five";

                    ImgStep.Source = ImgStepSources[k];
                    LBInstructionLabel.Text = Settings.cash.Language == "Arabic" ? "الإضاءة" : "Lighting";
                    LBInstruction.Text = Settings.cash.Language == "Arabic" ? "احرص على أن تكون الإضاءة واضحة وقوية من أمامك وليست من خلفك" : "Be sure that the lighting is clear and strong in front of you and not behind you";

                    LBPrevious.IsVisible = ImgPrevious.IsVisible = true;
                    LBNext.IsVisible = ImgNext.IsVisible = false;
                    SetStepImages(k);
                }
            }
        }

        /// <summary>
        /// Marks the dot at index step as current and all other dots as not current. For step = 2
        /// the dots read false, false, true, false, false.
        /// </summary>
        void SetStepImages(int step)
        {
            for (int i = 0; i < 5; i++)
                ImgSteps[i].Source = i == step ? ImgStepTrue : ImgStepFalse;
        }
        /// <summary>
        /// Field initializers run before the constructor body, so these sources are ready when
        /// InitializeComponents uses ImgStepSources[0].
        /// </summary>
        ImageSource[] ImgStepSources = new ImageSource[] { Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.step1.png"),
                                                            Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.step2.png"),
                                                            Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.step3.png"),
                                                            Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.step4.png"),
                                                            Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.step5.png")};
        /// <summary>
        /// Shared sources for the progress dots: StepTrue marks the current step and StepFalse
        /// marks the others.
        /// </summary>
        ImageSource ImgStepFalse = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.StepFalse.png");
        ImageSource ImgStepTrue = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.StepTrue.png");

        /// <summary>
        /// Order matters here: Container must exist before InitializeComponents adds to it.
        /// InitializeComponents must run before LBTop and LBFooter heights size the grid rows.
        /// </summary>
        public InstructionsScreen(int w, int h, HomePage home)
        {
            // Paints the host page black to match MainLayout's background.
            home.BackgroundColor = CustomLabelColor;
            this.home = home;

            this.w = w;
            this.h = h;
            Container = new AbsoluteLayout()
            {
                WidthRequest = w,
                BackgroundColor = Settings.BlackColor
            };
            // Creates every control and wires all tap handlers; nothing below works until this has
            // run.
            InitializeComponents();
            Scroll.Content = Container;


            MainLayout = new Grid()
            {
                RowSpacing = 0
            };
            MainLayout.BackgroundColor = Color.Black;
            // Row heights copy the menu-bar height and the 5-unit footer height. The middle row
            // takes what is left, so the scroll view fills the space between them.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBTop.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = LBFooter.HeightRequest });
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);

            // Runs after both layouts hold all their children.
            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);
        }

        private void InitializeComponents()
        {

            // The bar has the same height as LBTop, so the title label fills it and the back arrow
            // and label sit on top of it.
            MenuBar = new AbsoluteLayout()
            {
                BackgroundColor = Settings.AppColor,
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight + 20
            };
            LBTop = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.CustomLabelheight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Instructions",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            MenuBar.Children.Add(LBTop, new Point(0, 0));

            // The arrow is 10 less than the bar height and placed at (5, 5), leaving a 5-unit
            // margin above and below. ImgPrevious and ImgNext reuse this size.
            ImgBack = new Image
            {
                Aspect = Aspect.Fill,
                Source = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.Back.png"),
                WidthRequest = LBTop.HeightRequest - 10,
                HeightRequest = LBTop.HeightRequest - 10
            };
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            LBCancel = new CustomLabel()
            {
                WidthRequest = 50,
                HeightRequest = Settings.CustomLabelheight + 20,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Back",
                BackgroundColor = Settings.AppColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Starts 5 units before the back arrow's right edge, which is at 5 + arrow width, so
            // the label overlaps the arrow by 10 units. A tap on either goes to ImgBackClick.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));

            // Running vertical cursor inside Container; each block below adds a control at y and
            // then moves y past it.
            double y = 20;
            LBStep = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.ButtonHeight,
                Text = "Step One",
                FontSize = Settings.FontSize + 9,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            Container.Children.Add(LBStep, new Point(0, y));

            ImgStep = new Image()
            {
                WidthRequest = 130,
                HeightRequest = 130,
                Aspect = Aspect.Fill,
                Source = ImgStepSources[0]
            };
            y += Settings.ButtonHeight + 20;
            // Centred horizontally: with w = 360 the 130-wide picture sits at x = 115.
            Container.Children.Add(ImgStep, new Point((w - ImgStep.WidthRequest) / 2, y));

            ImgPrevious = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.Back.png"),
                WidthRequest = ImgBack.WidthRequest,
                HeightRequest = ImgBack.HeightRequest
            };
            // Centers the previous arrow vertically against the 130-high step image: offset = (130
            // - arrow height) / 2.
            Point PreviousLocation = new Point(5, y + ((ImgStep.HeightRequest - ImgPrevious.HeightRequest) / 2));
            Container.Children.Add(ImgPrevious, PreviousLocation);
            LBPrevious = new CustomLabel()
            {
                WidthRequest = 100,
                HeightRequest = ImgPrevious.HeightRequest,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Previous",
                BackgroundColor = Color.Transparent,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // As with the back label, the text starts 10 units inside the arrow, which spans 5 to
            // 5 + arrow width.
            Container.Children.Add(LBPrevious, new Point(ImgPrevious.WidthRequest - 5, PreviousLocation.Y));

            ImgNext = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.Next.png"),
                WidthRequest = ImgBack.WidthRequest,
                HeightRequest = ImgBack.HeightRequest
            };
            // Mirrors ImgPrevious: 5 units from the right edge and centred vertically on the step
            // picture.
            Point NextLocation = new Point(w - (5 + ImgNext.WidthRequest), y + (ImgStep.HeightRequest - ImgNext.HeightRequest) / 2);
            Container.Children.Add(ImgNext, NextLocation);
            LBNext = new CustomLabel()
            {
                WidthRequest = 100,
                HeightRequest = ImgNext.HeightRequest,
                TextColor = Color.White,
                FontSize = Settings.FontSize + 2,
                Text = "Next",
                BackgroundColor = Color.Transparent,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The label's right edge is w - arrow width + 5, i.e. 10 units past the arrow's left
            // edge. Its end-aligned text sits next to the arrow.
            Container.Children.Add(LBNext, new Point(w - (ImgNext.WidthRequest + LBNext.WidthRequest - 5), NextLocation.Y));

            LBInstructionLabel = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = Settings.ButtonHeight,
                Text = "Device Position",
                FontSize = Settings.FontSize + 5,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            // y advances by the 130-high step image plus a 10-unit gap under it.
            y += ImgStep.HeightRequest + 10;
            Container.Children.Add(LBInstructionLabel, new Point(0, y));

            // Two thirds of the screen wide, in integer arithmetic because w is an int: w = 360
            // gives 240, w = 100 gives 66. The text is three button heights tall and centred
            // horizontally below.
            LBInstruction = new CustomLabel()
            {
                WidthRequest = 2 * w / 3,
                HeightRequest = Settings.ButtonHeight * 3,
                Text = "Install your phone in front of you on a table in a straight position and turn in the front camera",
                FontSize = Settings.FontSize + 3,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            // As with ImgStep above, y advances by the label's height plus a 10-unit gap. With
            // ButtonHeight 45, the instruction text starts 55 below the label's top.
            y += LBInstructionLabel.HeightRequest + 10;
            Container.Children.Add(LBInstruction, new Point((w - LBInstruction.WidthRequest) / 2, y));

            // Five 10-wide dots spaced 15 apart span 4 × 15 + 10 = 70, so this centres the row.
            // With w = 360, x = 145 and the dots end at 215, leaving 145 on the right.
            double x = (w - 70) / 2;
            // The dots are placed from the bottom of the screen height rather than from the
            // running y, so they stay 30 plus the bar height above h whatever the content above
            // them measures.
            y = h - (LBTop.HeightRequest + 30);
            for (int i = 0; i < 5; i++)
            {
                ImgSteps[i] = new Image()
                {
                    WidthRequest = 10,
                    HeightRequest = 10,
                    Aspect = Aspect.Fill,
                    Source = i == 0 ? ImgStepTrue : ImgStepFalse
                };
                Container.Children.Add(ImgSteps[i], new Point(x, y));
                x += 15;
            }

            // Puts the button's bottom edge 20 units above the dots.
            y -= 20 + Settings.ButtonHeight;
            // The button is 1.7/3 of the width and centred, so w - 2 * x below equals width. With
            // w = 360, width = 204 and x = 78.
            double width = 1.7 * w / 3;
            x = (w - width) / 2;

            BTSkipInstructions = new CustomLabel()
            {
                WidthRequest = w - 2 * x,
                HeightRequest = Settings.ButtonHeight,
                TextColor = Settings.AppColor,
                BackgroundColor = Settings.MainColor,
                FontSize = Settings.FontSize + 3,
                Text = "Skip Instructions",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0)
            };

            // The frame rounds the button's corners; the label is its content, so the frame and
            // label have the same size.
            Frame frame = new Frame()
            {
                CornerRadius = 10,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Settings.MainColor,
                OutlineColor = Settings.AppColor,
                Content = BTSkipInstructions,
                WidthRequest = w - 2 * x,
                HeightRequest = Settings.ButtonHeight
            };

            Container.Children.Add(frame, new Point(x, y));


            // Added after the frame at the same position and size, so it is drawn on top of the
            // button. Its tap runs the same handler as the button's.
            ImgSkipInstructions = new Image()
            {
                WidthRequest = w - 2 * x,
                HeightRequest = Settings.ButtonHeight,
                Source = Xamarin.Forms.ImageSource.FromResource("PrivoLin.Images.CreateAccount.png"),
                Aspect = Aspect.Fill
            };
            Container.Children.Add(ImgSkipInstructions, new Point(x, y));

            // A 5-high coloured strip with no text, used only as the grid's bottom row.
            LBFooter = new CustomLabel()
            {
                WidthRequest = w,
                HeightRequest = 5,
                FontSize = Settings.FontSize - 2,
                Text = "",
                BackgroundColor = Settings.AppColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // Label and arrow pairs share handlers, so a tap on either the text or the picture has
            // the same effect.
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    LBCancelClick();
                })
            });
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgBackClick();
                })
            });
            ImgSkipInstructions.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    BTSkipInstructionsClick();
                })
            });
            BTSkipInstructions.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    BTSkipInstructionsClick();
                })
            });
            ImgPrevious.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgPreviousClick();
                })
            });
            LBPrevious.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgPreviousClick();
                })
            });
            ImgNext.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgNextClick();
                })
            });
            LBNext.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ImgNextClick();
                })
            });

        }

        /// <summary>
        /// Relies on ImgNext and LBNext being hidden on step 5 to stop the step going past 5
        /// through this handler.
        /// </summary>
        private void ImgNextClick()
        {
            CurrentStep++;
        }
        /// <summary>
        /// Relies on the Previous controls being hidden on step 1 to stop the step dropping below
        /// 1.
        /// </summary>
        private void ImgPreviousClick()
        {
            CurrentStep--;
        }
        /// <summary>
        /// Used for both "Skip Instructions" and "Start". The path depends only on FromSettings,
        /// not on the current step.
        /// </summary>
        private void BTSkipInstructionsClick()
        {
            // Resets the main page's language and shows its layout in Settings.homePage, then
            // stores the current time in Settings.InstructionTime and raises
            // Settings.ISInstructionFromSettings.
            if (FromSettings)
            {
                Settings.mainPage.ResetLanguage();
                Settings.homePage.Content = Settings.mainPage.MainLayout;

                Settings.InstructionTime = DateTime.Now;
                Settings.ISInstructionFromSettings = true;

            }
            else
            {
                // Removes the top entry of Settings.PageStack before handing off to
                // mainPage.ImgRecordVideoFromInstructions.
                Settings.PageStack.Pop();
                Settings.mainPage.ImgRecordVideoFromInstructions();
            }
        }

        /// <summary>
        /// Same effect as tapping the back arrow.
        /// </summary>
        private void LBCancelClick()
        {
            ImgBackClick();
        }

        /// <summary>
        /// Hands the tap to home.SendBackButtonPressed, so the on-screen back controls follow the
        /// host's back-button path.
        /// </summary>
        private void ImgBackClick()
        {
            home.SendBackButtonPressed();
        }

        /// <summary>
        /// Updates only the menu title, back label and arrow labels. The step texts and the
        /// skip/start button pick up the language when CurrentStep is next set.
        /// </summary>
        public void ResetLanguage()
        {
            if (Settings.cash.Language == "Arabic")
            {
                LBTop.Text = "التعليمات";
                LBCancel.Text = "رجوع";
                LBPrevious.Text = "السابق";
                LBNext.Text = "التالى";
            }
            else
            {
                LBTop.Text = "Instructions";
                LBCancel.Text = "Back";
                LBPrevious.Text = "Previous";
                LBNext.Text = "Next";
            }
        }

    }
}
