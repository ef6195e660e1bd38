/*
 * Builds a terms and conditions page: a top bar with a back arrow, a Back label and a title, a
 * scrollable black area holding one long formatted label, and a thin footer strip in the app
 * colour. The constructor creates the controls through InitializeComponents. It then stacks bar,
 * scroll area and footer in a three-row grid whose first and last rows are fixed to the bar and
 * footer heights. The terms text stays empty until ResetLanguage fills the title, back label and
 * terms in English or Arabic from Settings.cash.Language. Tapping the arrow or the Back label
 * sends a back-button press to the home page.
 */
using System;
using Xamarin.Forms;
using AsNum.XFControls;

namespace PrivoLin
{
    public class TermsScreen
    {
        int w, h;
        /// <summary>
        /// Scrolls the Container so the terms label can be taller than the screen; it fills the
        /// middle grid row.
        /// </summary>
        public Xamarin.Forms.ScrollView Scroll;
        /// <summary>
        /// Root grid of the screen, the view that is placed into the home page to show this screen,
        /// as SplashScreen does with other screens' MainLayout.
        /// </summary>
        public Grid MainLayout;
        /// <summary>
        /// Absolute layout inside Scroll with only a width set, so its height follows the terms
        /// label placed at (20, 20).
        /// </summary>
        AbsoluteLayout Container;
        HomePage home;
        /// <summary>
        /// CustomLabelColor is black and serves as the home page background set in the constructor.
        /// </summary>
        Color MainColor, CustomLabelColor, ButtonColor;
        AbsoluteLayout MenuBar;
        Image ImgBack;
        CustomLabel LBTop, LBCancel;
        Label LBTermsOfService;
        CustomLabel LBFooter;
        /// <summary>
        /// Takes the screen size and the shared home page; layout below uses only the width, the
        /// height is just stored.
        /// </summary>
        public TermsScreen(int w, int h, HomePage home)
        {
            Scroll = new ScrollView() { BackgroundColor = Settings.BlackColor };
            MainColor = Settings.MainColor;
            CustomLabelColor = Color.Black;
            ButtonColor = Settings.DarkColor;
            // Changes the shared home page's background to black at construction time, not when
            // this screen is shown.
            home.BackgroundColor = CustomLabelColor;
            this.home = home;
            this.w = w;
            this.h = h;
            Container = new AbsoluteLayout() { WidthRequest = w, BackgroundColor = Settings.BlackColor };
            // Must run before the grid is built, because the row heights read LBTop and LBFooter,
            // which it creates.
            InitializeComponents();
            Scroll.Content = Container;
            MainLayout = new Grid() { RowSpacing = 0, BackgroundColor = Color.Black };
            // Row heights are 43 for the bar (mH + 20 with mH = 23), the remaining space for the
            // scroll area, and 5 for the footer; a plain double converts to an absolute
            // GridLength.
            MainLayout.RowDefinitions.Add(new RowDefinition() { Height = LBTop.HeightRequest });
            MainLayout.RowDefinitions.Add(new RowDefinition());
            MainLayout.RowDefinitions.Add(new RowDefinition() { Height = LBFooter.HeightRequest });
            // Children are placed in column 0, rows 1, 0 and 2, matching the row definitions
            // above.
            MainLayout.Children.Add(Scroll, 0, 1);
            MainLayout.Children.Add(MenuBar, 0, 0);
            MainLayout.Children.Add(LBFooter, 0, 2);
            // Fonts are applied only after InitializeComponents has filled Container and MenuBar;
            // LBFooter sits in neither and is not passed here.
            Settings.SetFont(ref Container);
            Settings.SetFont(ref MenuBar);
        }
        void InitializeComponents()
        {
            // Base height of the top bar; bar, title and Back label are each mH + 20 = 43 high.
            int mH = 23;
            MenuBar = new AbsoluteLayout() { BackgroundColor = Settings.AppColor, WidthRequest = w, HeightRequest = mH + 20 };
            // The title spans the full width with centred text, so it runs under the arrow and
            // Back label added after it, which are drawn on top.
            LBTop = new CustomLabel() { WidthRequest = w, HeightRequest = mH + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Terms And Conditions", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            MenuBar.Children.Add(LBTop, new Point(0, 0));
            ImgBack = new Image() { Aspect = Aspect.AspectFit, Source = ImageSource.FromResource("PrivoLin.Images.Back.png") };
            // The arrow is square and 10 smaller than the bar, 33 by 33, and placed at (5, 5) so
            // it is centred vertically in the 43-high bar.
            ImgBack.WidthRequest = ImgBack.HeightRequest = LBTop.HeightRequest - 10;
            MenuBar.Children.Add(ImgBack, new Point(5, 5));
            LBCancel = new CustomLabel() { WidthRequest = 50, HeightRequest = mH + 20, TextColor = Color.White, FontSize = Settings.FontSize + 2, Text = "Back", BackgroundColor = Settings.AppColor, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
            // The Back label starts at the arrow width minus 5, x = 28, so it overlaps the arrow,
            // which spans x = 5 to 38, by 10 units.
            MenuBar.Children.Add(LBCancel, new Point(ImgBack.WidthRequest - 5, 0));
            // Width w - 40 with the label placed at x = 20 leaves a 20-unit margin on each side;
            // no height is set, so the label grows with its text, which stays empty until
            // ResetLanguage runs.
            LBTermsOfService = new Label() { WidthRequest = w - 40, TextColor = Color.White, FontSize = Settings.FontSize + 2,Text="", BackgroundColor = Settings.BlackColor, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Start };

            Container.Children.Add(LBTermsOfService, new Point(20, 20));

            // A 5-high strip in the app colour filling the bottom grid row; its text is empty, so
            // only the colour shows.
            LBFooter = new CustomLabel() { WidthRequest = w, HeightRequest = 5, FontSize = Settings.FontSize - 2, Text = "", BackgroundColor = Settings.AppColor, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start };

            // The Back label and the arrow go to the same back handler, so either one leaves the
            // screen.
            LBCancel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { LBCancelClick(); }) });
            ImgBack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ImgBackClick(); }) });

        }

        void LBCancelClick()
        {
            ImgBackClick();
        }
        /// <summary>
        /// Rebuilds the title, Back label and terms text for the stored language. The FormattedText
        /// is replaced as a whole on each call, so calling it again after a language change swaps
        /// every span and the text alignment.
        /// </summary>
        public void ResetLanguage()
        {
            // The comparison is exact, so any other stored value, including a differently cased
            // English, selects the Arabic branch.
            if (Settings.cash.Language == "" || Settings.cash.Language == "English")
            {
                // The English title and Back text match those set in InitializeComponents, so on
                // the first call only the terms text visibly changes.
                LBTop.Text = "Terms And Conditions";
                LBCancel.Text = "Back";
                LBTermsOfService.HorizontalTextAlignment = TextAlignment.Start;
                // Seven spans in a fixed pattern: s_1, s_3, s_5 and s_7 are body text at FontSize
                // + 2 in white, s_2, s_4 and s_6 are headings at FontSize + 4, bold, in the app
                // colour.
                Span s_1 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "This User Agreement Policy is applied to all Brightline Institute Network Mobile App’ users & members, including all other links, resources & contents available on the mobile app. " + "\n" + "\n"
                };
                // Headings end with two newlines, leaving one blank line before the body span that
                // follows.
                Span s_2 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "User Agreement Policy:" + "\n" + "\n"
                };
                // List items are a letter, a dot and a tab, each on its own line; the span closes
                // with two newlines before the next heading.
                Span s_3 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "All users & members agree on respecting others’ rights and privacy; and the intellectual rights and other rights, including but not limited to copyrights & licenses. As they agree also to preserve Brightline Institute Network mobile apps’ resources & contents and refrain from the non-authorized access. " + "\n" +"All users & members agree on refraining from using the network for: " + "\n" + "\n" + "a." + "\t" + "Upload, send or save any illegal or harmful content, or any contents & resources that urge for violence, inconvenience, harassment, torture, abuse, or threat. " + "\n" + "b." + "\t" + "Upload or send any contents that lead to the abuse or the harassment of the mobile app's users, members, & employees. " + "\n" + "c." + "\t" + "Upload, send or save any contents or subjects which they do not have the legal rights to upload or send it by law or by any other contractual agreements. " + "\n" + "d." + "\t" + "Concealing the resource, intellectual rights holder, or copyrights in any contents that been uploaded, sent or saved through the mobile app. " + "\n" + "e." + "\t" + "Upload, send or save any contents or subjects which could breach patents, trademarks, trade secrets, and copyrights. " + "\n" + "f." + "\t" + "Upload, send or save any advertisements, or promotions materials “SPAM” or any other image of advertisement or offers. " + "\n" + "g." + "\t" + "Upload, send or save any contents or subjects which contain viruses, or any files or applications designed to damage or sabotage any PC or computer program. " + "\n" + "h." + "\t" + "Disable or obstruction of the mobile app or its connected networks; or non-compliance with any requirements, procedures, policies, or systems for networks related to the site. " + "\n" + "i." + "\t" + "Deliberate, or unintentional breach of any local, loyalty, or international laws or agreements. " + "\n" + "\n"
                };
                Span s_4 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "The mobile app’s users & members acknowledge the following:" + "\n" + "\n"
                };
                // Letter items restart at a for each list within this span, and unnumbered
                // statements sit between the lists on their own lines.
                Span s_5 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "a." + "\t" + "Our employees have the right but not the obligation to pre-examine any contents or subjects which been uploaded or suggested for upload on Brightline Institute mobile app. " + "\n" + "b." + "\t" + "Brightline Institute’s employees have the right to reject uploading any subjects or contents to the mobile app or remove it from it. " + "\n" + "c." + "\t" + "Brightline Institute’s employees have the right to remove any contents, including the ones that produced by the Academy’s cadres. " + "\n" + "The users & members of Brightline Institute mobile app acknowledge & agree that Brightline Institute mobile app & its Directing Committee are eligible to access and reveal their accounts information & contents if needed; by the power of law, or if they decided out of goodwill that such procedures are necessary for: " + "\n" + "a." + "\t" + "Abiding by the legal procedures. " + "\n" + "b." + "\t" + "Implementation of members’ special terms or privacy policy. " + "\n" + "c." + "\t" + "Reply to the claims which state that the contents breach, or abuse others’ rights. " + "\n" + "d." + "\t" + "Respond to other members requests, or protect the rights, properties, and safety. " + "\n" + "\n" + "It is understandable by the mobile app users & members, that Brightline Institute mobile app holds the following statement: " + "\n" + "\n" + "The programs embedded in the mobile app, may contain security components for digital materials protection, and using those materials is subject to the legal rules mentioned in copyrights protection laws; any copy, print, distribution, or presentation procedure of the secured materials in the web, are totally forbidden, whether it was in whole or in part. " + "\n" + "Non liability toward the users & members: " + "\n" + "It is understandable by the Brightline Institute mobile app’s users & members, that Brightline Institute mobile app’s admins wont held liable under any form or any circumstances of any damage or loss of any kind, that may occur to their PC’s, computer programs & tools, or to any other resources they may loose due to the use of any content or material uploaded to the site, sent by email, or available on the web. Brightline Institute mobile app’s users & members agree as well to assess and take responsibilities of all the risks related to using any contents uploaded to the site or its connected networks, including their dependence on the accuracy & completeness of that content, and the benefits of it. " + "\n" + "\n"
                };
                Span s_6 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "Instructions and Regulations:" + "\n" + "\n"
                };
                // Rules are dash-and-tab items; the four trailing newlines leave empty space below
                // the last rule at the end of the scroll area.
                Span s_7 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "-" + "\t" + "The Trainee must commit to abide the instructions, exercises, and directions given by the Academy. " + "\n" + "-" + "\t" + "The Trainee must adhere to the dates and respect the lectures times, and whoever whose attendance percentage less than 80% of the course curriculum, will be banned from the graduation project. " + "\n" + "-" + "\t" + "The Trainee must pay the due fees before the course starts, or present payment guarantees if the first part is not applicable, and he should completely pay the whole due amount before the end of the course, guarantees included. " + "\n" + "-" + "\t" + "We assure that the Trainee holds the full liability of training & lectures times, based on the selected timetable at the beginning of the course; and that the Academy is not liable to repeat any lecture or practice to the absent people, or who comes late to the lectures. " + "\n" + "-" + "\t" +"We assure that the training management holds the right to use whatever related to the trainees & graduates of photos & videos during their training or career era for the Academy's marketing purposes, like uploading their photos to the mobile app, social media, press advertisements, etc. " + "\n" + "-" + "\t"+"In case the trainee has cancelled his registration in less than 30 days from the registration date, only 25% of the general fees will be deducted; if the Academy has not been notified of the cancellation, then no refund will be applied. " + "\n" + "-" + "\t" + "We assure that all the training details during the training period are a rightful property of Brightline Institute archive. " + "\n" + "\n" + "\n" + "\n"
                };
                // Spans are added in order s_1 to s_7, which is the order the label shows them.
                FormattedString formattedTextString = new FormattedString();
                formattedTextString.Spans.Add(s_1);
                formattedTextString.Spans.Add(s_2);
                formattedTextString.Spans.Add(s_3);
                formattedTextString.Spans.Add(s_4);
                formattedTextString.Spans.Add(s_5);
                formattedTextString.Spans.Add(s_6);
                formattedTextString.Spans.Add(s_7);
                LBTermsOfService.FormattedText = formattedTextString;
            }
            else
            {
                LBTop.Text = "الشروط والأحكام";
                LBCancel.Text = "رجوع";
                // End alignment puts the Arabic lines against the right edge for right-to-left
                // reading; the title stays centred and the Back label keeps its start alignment.
                LBTermsOfService.HorizontalTextAlignment = TextAlignment.End;
                 // Same seven spans with the same sizes, colours and bold headings as the English
                 // branch.
                 Span s_1 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "تنطبق سياسة الاستخدام هذه على جميع مستخدمي مواقع وتطبيقات شبكة معهد برايتلاين وأعضائها كما تشير إلى جميع الموارد والوصلات والمحتويات الأخرى المتوفرة في التطبيق على الانترنت." + "\n" + "\n"
                };
                // The heading ends with a newline, a run of spaces and another newline, which
                // leaves a blank line after it.
                Span s_2 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "سلوك الأعضاء والمستخدمين\n                    " + "\n"
                };
                // Items here are marked with an Arabic letter and a dash and separated by embedded
                // newlines instead of a tab.
                Span s_3 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "يوافق جميع الأعضاء والمستخدمين على احترام حقوق الآخرين وخصوصياتهم وحقوق الملكية الفكرية وغيرها من الحقوق، بما في ذلك على سبيل المثال لا الحصر حقوق الطبع والرخص. كما يوافق جميع الأعضاء والمستخدمين على احترام سلامة موارد مواقع شبكة معهد برايتلاين ومواضيعها والامتناع عن الدخول غير المصرح به.\nيوافق جميع الأعضاء والمستخدمين على الامتناع عن استخدام الشبكة من أجل: \nأ ـ وضع أو إرسال أو توفير أية محتويات أو موارد أو مواد غير مشروعة أو ضارة أو تدعو إلى العنف أو الإزعاج أو المضايقة أو التعذيب أو الاساءة أو التهديد. \nب ـ وضع أو ارسال مواد تؤدي الى مضايقة أو الإساءة لمستخدمي وأعضاء التطبيق وموظفيه \nج ـ وضع أو ارسال أو توفير أية محتويات أو مواد ليس لهم الحق في توفيرها أو وضعها بموجب القانون أو أية اتفاقيات تعاقدية أخرى. \nد ـ إخفاء أصل أو صاحب الملكية الفكرية أو حقوق الطبع في أية مواد يتم وضعها أو إرسالها أو توفيرها عبر التطبيق \nهـ ـ وضع أو إرسال أو توفير المواد أو المحتويات التي من شأنها خرق براءات الاختراع والعلامات التجارية والأسرار التجارية وحقوق الطبع \nو ـ وضع أو ارسال أو توفير أية مواد إعلانية أو ترويجية 'بريد غير مرغوب فيه SPAM أو أية صورة أخرى من صور الاستدراج أو العروض. \nز ـ وضع أو ارسال محتويات أو مواد تحتوي على فيروسات برامج أو أية ملفات أو برامج مصممة لإلحاق أضرار أو تقييد وظيفة أي برنامج كمبيوتر أو جهاز كمبيوتر \nح ـ تعطيل أو إعاقة التطبيق أو الشبكات المتصلة بالتطبيق أو عدم الانصياع لأية متطلبات أو إجراءات أو سياسات أو أنظمة خاصة بالشبكات المتصلة بالتطبيق. \nط ـ الإخلال عمداً أو بغير قصد بأية قوانين أو اتفاقيات محلية أو ولائية أو دولية. \n\n" 
                };
                Span s_4 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "يقر مستخدمو التطبيق وأعضاؤه بما يلي:\n\n" 
                };
                Span s_5 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "أ ـ أن موظفينا لهم الحق ولكنهم غير ملزمين بالفحص المسبق لأية محتويات أو مواد يتم وضعها أو يقترح وضعها أو إرسالها إلى موقع 'معهد برايتلاين”.\nب ـ إن موظفي موقع ' معهد برايتلاين” لهم الحق أن يرفضوا وضع أية مواد أو محتويات على التطبيق أو ازالتها منه. \nج ـ أن موظفي موقع معهد برايتلاين” لهم الحق في إزالة أية محتويات بما في ذلك المحتويات التي تنتجها كوادر الأكاديمية \nيقر مستخدمو موقع ' معهد برايتلاين” وأعضاؤه ويوافقون على أن موقـع ' معهد برايتلاين” ولجنة التوجيه التابعة له يجوز لهم الدخول والافصاح عن معلومات حساباتهم ومحتوياتها اذا تطلب الأمر ذلك بفعل القانون أو إذا تقرر بحسن نية أن مثل هذه الاجراءات والافصاح ضرورية من أجل: \nأ ـ التقيد باجراءات قانونية. \nب ـ تطبيق الشروط الخاصة بالاعضاء أو السياسات المتعلقة بالخصوصية. \nج ـ الرد على ادعاءات بأن المحتويات تخرق أو تتعدى على حقوق الآخرين. \nد ـ الاستجابة لطلبات الأعضاء الآخرين أو حماية الحقوق والممتلكات والسلامة " + "\n" + "د ـ من المفهوم لدى أعضاء التطبيق ومستخدميه أن موقع ' معهد برايتلاين” المقطع التالي : \nالبرامج المضمنة في التطبيق قد تحتوي على مكونات أمنية تتيح حماية المواد الرقمية وأن استخدام تلك المواد يخضع لقواعد الاستخدام الواردة في قوانين حماية حقوق الطبع. وأية عملية لإعادة استنساخ أو طبع أو عمليات توزيع لاحقة أو عرض عام للمواد المؤمنة في الشبكة سواء أكان ذلك بصورة كلية أو جزئية محظورة تماماً. \nعدم المسئولية تجاه الأعضاء والمستخدمين \nمن المفهوم لدى أعضاء موقع ' معهد برايتلاين” ومستخدميها أن مشروع التطبيق لن يكونوا مسئولين تحت أي ظرف من الظروف أو أية صورة من الصور عن أية خسارة أو أضرار من أي نوع قد تلحق ببرامج ومعدات الكمبيوتر الخاصة بهم أو بأية موارد أو مصادر أخرى قد يتكبدونها جراء استخدام أي من المحتويات أو المواد الموضوعة في التطبيق أو المرسلة الكترونياً أو التي تتوفر عن طريق الشبكة. كما يوافق مستخدمو موقع ' معهد برايتلاين” وأعضاؤها على القيام بتقييم وتحمل جميع المخاطر المتعلقة باستخدام أي من المحتويات والموارد الموضوعة على التطبيق أو الشبكات المتصلة به، بما في ذلك الاعتماد على دقة واكتمال تلك الموارد أو الاستفادة منها " + "\n" + "\n"
                };
                Span s_6 = new Span
                {
                    FontSize = Settings.FontSize + 4,
                    ForegroundColor = Settings.AppColor,
                    FontAttributes = FontAttributes.Bold,
                    Text = "التعليمات والأنظمة\n                    " + "\n"
                };
                // These rules carry no dash or tab marker; each starts on a new line, most with a
                // leading space, and the span ends with three newlines instead of four.
                Span s_7 = new Span
                {
                    FontSize = Settings.FontSize + 2,
                    ForegroundColor = Color.White,
                    Text = "الالتزام بتنفيذ التعليمات والتدريبات والارشادات المعطاة من قبل الأكاديمية." + "\n" + " على المتدرب أن يلتزم بالمواعيد واحترام أوقات المحاضرات، ويحرم من مشروع التخرج من تقل نسبة حضوره عن 80% من منهاج الدورة." + "\n" + " على المتدرب أن يدفع الرسوم المستحقة قبل بدء الدورة ووضع ضمانات الدفع إن لم يتوفر القسم الأول من الشرط، وعليه أن يتمم دفع قيمة الدورة كاملة قبل انتهائها مع وجود ضمانات." + "\n"  + " نؤكد على تحمل المتدرب المسؤلية الكاملة بأوقات التدريب والمحاضرات حسب الجداول المحددة في بداية الدورة." + "\n" + " والأكاديمية غير مسؤولة عن تكرار أي محاضرة أو تدريب للأشخاص المتغيبين أو المتأخرين عن أوقات المحاضرات." + "\n" + " ونؤكد أن من حق إدارة التدريب التصرف من ناحية التسويق للأكاديمية وأحقية استخدام كل ما يتعلق بالخريجين أو المتدربين من صور وفيديو خلال مستقبلهم المهني أو خلال التدريب." + "\n" + " كوضع صورهم في التطبيق الالكتروني ووسائل التواصل الاجتماعي أو الدعايات الصحفية أو ما شابه." + "\n" + " في حال إلغاء المتدرب تسجليه في فترة أقل من 30 يوم من التسجيل، يحسم فقط من الدورة 25% من الرسوم العامة، وفي حال لم يتم إعلامنا بالإلغاء لا تلتزم الأكاديمية بإعادة الرسوم." + "\n"+ " نؤكد أن كل تفاصيل التدريب خلال وجودك في الدورة هي من حق وملكية وأرشيف معهد برايتلاين." + "\n" + "\n" + "\n"
                };
                // Assigning a new FormattedString replaces any English text set by an earlier
                // call.
                FormattedString formattedTextString = new FormattedString();
                formattedTextString.Spans.Add(s_1);
                formattedTextString.Spans.Add(s_2);
                formattedTextString.Spans.Add(s_3);
                formattedTextString.Spans.Add(s_4);
                formattedTextString.Spans.Add(s_5);
                formattedTextString.Spans.Add(s_6);
                formattedTextString.Spans.Add(s_7);
                LBTermsOfService.FormattedText = formattedTextString;
            }
        }

        /// <summary>
        /// Calls the page's SendBackButtonPressed, so leaving this screen goes through the home
        /// page's back-button handling, the same path as a hardware back press.
        /// </summary>
        void ImgBackClick()
        {
            home.SendBackButtonPressed();
        }
    }
}
