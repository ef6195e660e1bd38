/*
 * Holds application-wide shared state as statics: references to each screen, the persisted cash
 * object, theme colors, fonts and sizes, and one HttpClient. The network helpers post a
 * form-encoded token to paths under WebsiteUrl, strip the XML wrapper with GetJson, and
 * deserialize the reply with Json.NET. GetProfileInfoAsync stores the profile in cash and persists
 * it through SaveCash, while GetAutoQDataAsync rebuilds the English and Arabic note lists. The
 * fetch methods read cash and mainPage, so both must be assigned first. The remaining helpers
 * classify text, check email shape, read the server error field and style Xamarin.Forms controls.
 */
using AsNum.XFControls;
using PrivoLin;
using PrivoLin.Screens;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrivoLin
{
    public class Settings
    {
        /// <summary>
        /// Persisted state object. SaveCash serializes it whole, and GetProfileInfoAsync writes
        /// into it.
        /// </summary>
        public static Cash cash;
        public static HomePage homePage;
        public static SplashScreen splashScreen;
        public static UpdateNotes updateNotes;
        public static MainPage mainPage;
        public static CameraScreen cameraScreen;
        public static SelectLanguageScreen selectLanguageScreen;
        public static LogInScreen logInScreen;
        public static ForgetPasswordScreen forgetPasswordScreen;
        public static SettingsScreen settingsScreen;
        public static ContactScreen contactScreen;
        public static ReceiveCodeScreen receiveCodeScreen;
        public static ResetPasswordScreen resetPasswordScreen;
        public static InstructionsScreen instructionsScreen;
        public static CreateAccountScreen createAccountScreen;
        public static UserProfileScreen userProfileScreen;
        public static TermsScreen termsScreen;
        public static WelcomeScreen welcomeScreen;
        /// <summary>
        /// Color takes doubles from 0 to 1, so each 0–255 channel is divided by 255; for example,
        /// 244d / 255 ≈ 0.957 gives a light grey.
        /// </summary>
        public static Color MainColor = new Color(244d / 255, 244d / 255, 244d / 255);
        public static Color AppColor = new Color(1, 0, 40d / 255);
        public static Color DarkColor = new Color(204d / 255, 204d / 255, 204d / 255);
        public static Color UnFocusColor = new Color(153d / 255, 153d / 255, 153d / 255);
        public static Color LightShadowColor = new Color(235d / 255, 235d / 255, 224d / 255);
        public static Color BlackColor = new Color(26d / 255, 26d / 255, 26d / 255);
        public static Color ShadowColor = new Color(225d / 255, 225d / 255, 208d / 255);
        /// <summary>
        /// Resolved once when the class is first used, so the platform's IMyToast implementation
        /// must be registered with DependencyService before any Settings member is touched.
        /// </summary>
        public static IMyToast myToast = DependencyService.Get<IMyToast>();
        private static string message = "";

        public static string Message
        {
            get { return message; }
            // Assigning null or "" only clears the stored text. Any other value is also shown as a
            // toast, even when it repeats the previous message.
            set
            {
                message = value;
                if (value != null && value != "")
                {
                    myToast.MakeText(value, false);
                }
            }
        }

        public static Size OptimalSize = new Size(0, 0);
        /// <summary>
        /// Endpoint paths are appended directly, so this value must end with a slash.
        /// </summary>
        public static string WebsiteUrl = Environment.GetEnvironmentVariable("PRIVOLIN_WEBSITE_URL") ?? "https://autocue-service.example/API/index.php/";
        public static string SmtpPassword = Environment.GetEnvironmentVariable("PRIVOLIN_SMTP_PASSWORD");
        public static List<RecordPart> RecordParts = new List<RecordPart>();
        public static string SharedFilePath = "";
        public static DateTime InstructionTime { get; set; }
        public static Stack<View> PageStack = new Stack<View>();
        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. All
        /// three are 13 here, and 16 for the Arabic size.
        /// </summary>
        public static double FontSize = Device.OnPlatform(10 + 3, 10 + 3, 10 + 3);
        public static double ArabiFontSize = Device.OnPlatform(13 + 3, 13 + 3, 13 + 3);
        public static string Text = "";
        public static double ButtonHeight = 45;
        public static double CustomLabelheight = 23;
        public static string LogPath { get; set; }

        /// <summary>
        /// iOS names a font by its internal name, while Android and Windows use the file path plus
        /// '#' and the family name.
        /// </summary>
        public static string ArabicFontFamily = Device.OnPlatform("Cairo-Regular", "Cairo-Regular.ttf#Cairo Regular", "Notess/Fonts/Cairo-Regular.ttf#Cairo Regular");
        public static string EnglishFontFamily = Device.OnPlatform("MyriadPro-Regular", "Myriad Pro Regular.ttf#MyriadPro Regular", "Notess/Fonts/MYRIADPRO-REGULAR.OTF#MyriadPro-Regular");
        public static string FontAwesomeSolid = Device.OnPlatform("FontAwesome5Pro-Solid", "FontAwesomeSolid.otf#Font Awesome 5 Pro Solid", "Notess/Fonts/FontAwesomeSolid.otf#Font Awesome 5 Pro Solid");
        public static View EmptyView = new AbsoluteLayout() { BackgroundColor = MainColor };
        public static string AppKey = "YOUR_APP_KEY";
        public static double width;
        public static double height;
        /// <summary>
        /// One client serves every request. A call that runs past 20 seconds throws, and both
        /// callers' catch blocks absorb that exception.
        /// </summary>
        public static HttpClient httpClient = new HttpClient { Timeout = new TimeSpan(0, 0, 20) };

        public static double NotesViewWidth;
        public static double NotesViewHeight;
        public static List<NotesView> NotesViewItems = new List<NotesView>();
        public static List<NotesDetails> ArabicNotes = new List<NotesDetails>();
        public static List<NotesDetails> EnglishNotes = new List<NotesDetails>();

        /// <summary>
        /// While a run is in progress, a second call returns at once instead of starting another
        /// set of requests.
        /// </summary>
        private static bool GetAutoQDataBusy = false;
        public static async void GetAutoQDataAsync()
        {
            if (!GetAutoQDataBusy)
            {
                GetAutoQDataBusy = true;
                try
                {
                    // The lists are replaced before the requests start, so readers see partly
                    // filled lists during a run.
                    EnglishNotes = new List<NotesDetails>();
                    ArabicNotes = new List<NotesDetails>();
                    // i picks the language (0 is English with "e", 1 is Arabic with "a") and j the
                    // item, giving 16 sequential requests; i = 1, j = 7 requests autocue_text/a8.
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            var values = new List<KeyValuePair<string, string>>
                           {
                    new KeyValuePair<string, string>("token", "test")
                           };
                            FormUrlEncodedContent content = new FormUrlEncodedContent(values);
                            var response = await httpClient.PostAsync(new Uri(WebsiteUrl + "site/account/autocue_text/" + (i == 0 ? "e" : "a") + (j + 1).ToString()), content);
                            // A non-success status throws into the outer catch, which abandons
                            // every remaining request.
                            response.EnsureSuccessStatusCode();
                            var info = await response.Content.ReadAsStringAsync();
                            AutoQTextResult res = JsonConvert.DeserializeObject<AutoQTextResult>(GetJson(info));
                            // A reply without data or text skips only that item, so a list can
                            // hold fewer than eight notes.
                            try
                            {
                                res.data.text = res.data.text.Trim();
                                // A 3500-character text is cut to 3000 characters and then back to
                                // before its last space, so no word is split.
                                if (res.data.text.Length > 3000)
                                {
                                    var tmp = res.data.text.Substring(0, 3000);
                                    if (tmp.Contains(" "))
                                        tmp = tmp.Remove(tmp.LastIndexOf(' ')).Trim();
                                    res.data.text = tmp;
                                }
                                // The subject previews the first three space-separated words for
                                // English and two for Arabic.
                                if (i == 0)
                                    EnglishNotes.Add(new NotesDetails { Date = DateTime.Now, Notes = res.data.text, Subject = string.Join(" ", res.data.text.Split(' ').Take(3)), Editable = false });
                                else
                                    ArabicNotes.Add(new NotesDetails { Date = DateTime.Now, Notes = res.data.text, Subject = string.Join(" ", res.data.text.Split(' ').Take(2)), Editable = false });
                            }
                            catch { }
                        }
                    }
                    mainPage.NotesList = cash.NotesDetailsList;
                }
                catch (Exception)
                {

                }
                // Reset after the catch, so a failed run does not block later calls.
                GetAutoQDataBusy = false;
            }
        }

        public static bool Recording = false;

        /// <summary>
        /// Checks only the first five characters left after removing spaces, and returns true if
        /// any is printable ASCII (' ' to '~'). "Hi there" becomes "Hithe" and gives true; five
        /// leading Arabic letters or an empty string give false.
        /// </summary>
        public static bool IsEnglish(string text)
        {
            text = text.Replace(" ", "");
            Boolean IsEnglish = false;
            for (int i = 0; i < Math.Min(5, text.Length); i++)
            {
                var c = text[i];
                if (c >= ' ' && c <= '~')
                {
                    IsEnglish = true;
                }
            }
            return IsEnglish;
        }

        public static bool ISInstructionFromSettings = false;
        /// <summary>
        /// Any error value other than "0", including a missing one, counts as failure and passes
        /// msg through.
        /// </summary>
        public static ErrorCheckerResult CheckError(string json)
        {
            var result = JsonConvert.DeserializeObject<ErrorChecker>(json);
            if (result.error == "0")
            {
                return new ErrorCheckerResult { IsSuccess = true, Message = "" };
            }
            else
            {
                return new ErrorCheckerResult { IsSuccess = false, Message = result.msg };
            }
        }
        public static bool IsValidEmail(string Email)
        {
            if (Email == "")
                return false;
            if (!Email.Contains("@") || !Email.Contains("."))
                return false;
            if (Email.IndexOf("@") < Email.LastIndexOf(".") && Email.LastIndexOf(".") + 1 != Email.Length)
                return true;
            return false;
        }
        /// <summary>
        /// The last '&gt;' is found in the text with "&lt;/string&gt;" removed, everything up to it
        /// is dropped, and closing tags are stripped. "&lt;string
        /// xmlns=\"x\"&gt;{..}&lt;/string&gt;" yields "{..}"; text without '&gt;' only loses
        /// "&lt;/string&gt;".
        /// </summary>
        public static string GetJson(string ServerResult)
        {
            ServerResult = ServerResult.Substring(ServerResult.Replace("</string>", "").LastIndexOf('>') + 1);
            return ServerResult.Replace("</string>", "");
        }
        /// <summary>
        /// Deep copy by a Json.NET round trip. The copy keeps only what Json.NET serializes and
        /// shares no references with source.
        /// </summary>
        public static T JsonClone<T>(T source)
        {
            var serialized = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(serialized);
        }
        /// <summary>
        /// Only direct children whose exact type is CustomLabel, Button or Entry get the English
        /// font. Subclasses fail the typeof test, and nested layouts are not visited.
        /// </summary>
        public static void SetFont(ref AbsoluteLayout Container)
        {
            for (int i = 0; i < Container.Children.Count; i++)
            {
                var type = Container.Children[i].GetType();
                if (type == typeof(CustomLabel))
                {
                    (Container.Children[i] as CustomLabel).FontFamily = EnglishFontFamily;
                }
                else if (type == typeof(Button))
                {
                    (Container.Children[i] as Button).FontFamily = EnglishFontFamily;
                }
                else if (type == typeof(Entry))
                {
                    (Container.Children[i] as Entry).FontFamily = EnglishFontFamily;
                }
            }
        }

        /// <summary>
        /// The head span is one point larger than FontSize, and both spans are bold with their own
        /// colors.
        /// </summary>
        public static FormattedString SetFormattedText(string Head, string Text, Color HeadColor, Color TextColor)
        {
            FormattedString fs = new FormattedString();

            Span sp1 = new Span { FontSize = FontSize + 1, FontFamily = Settings.EnglishFontFamily, FontAttributes = FontAttributes.Bold, ForegroundColor = HeadColor, Text = Head };
            Span sp2 = new Span { FontSize = FontSize, FontFamily = Settings.EnglishFontFamily, FontAttributes = FontAttributes.Bold, ForegroundColor = TextColor, Text = Text };

            fs.Spans.Add(sp1);
            fs.Spans.Add(sp2);
            return fs;
        }

        #region Functions

        public static void SaveCash()
        {
            var json = JsonConvert.SerializeObject(cash);
            // The whole cash object is written as JSON to Cash.txt through the platform ILogoAdder
            // service.
            DependencyService.Get<ILogoAdder>().SaveText("Cash.txt", json);
        }
        /// <summary>
        /// Posts the token to site/member/get_data, then caches and saves the reply's data. Any
        /// exception, such as a timeout or a null cash, makes it return false.
        /// </summary>
        public static async Task<bool> GetProfileInfoAsync(string token)
        {
            try
            {
                var values = new List<KeyValuePair<string, string>>
                {
                     new KeyValuePair<string, string>("token",token)
                };
                FormUrlEncodedContent content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(new Uri(WebsiteUrl + "site/member/get_data"), content);
                response.EnsureSuccessStatusCode();
                var info = await response.Content.ReadAsStringAsync();
                ProfileInfoResult res = JsonConvert.DeserializeObject<ProfileInfoResult>(GetJson(info));
                cash.ProfileInfo = res.data;
                SaveCash();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
