// Stand-in for an Android device: one UI thread, the shown page as numbered text, and touches
// as typed commands (also public methods, so tests drive the app the same way).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public class Phone : IDisposable
    {
        public static Phone Current;

        class Item
        {
            public Element Element;
            public string Text;
            public ListView List;
            public Cell Cell;
            public int Row;
        }

        class UiContext : SynchronizationContext
        {
            readonly Phone phone;
            public UiContext(Phone phone) => this.phone = phone;
            public override void Post(SendOrPostCallback d, object state) => phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => phone.Invoke(() => d(state));
        }

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread ui;
        readonly TextWriter output;
        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        List<Item> items = new List<Item>();
        AlertArguments alert;
        ActionSheetArguments sheet;
        bool dirty;

        public string FilesDir { get; }
        public string ExternalDir { get; }
        public Application App { get; private set; }
        public Android.App.Activity Activity { get; private set; }
        public bool Closed { get; private set; }
        public List<string> Toasts { get; } = new List<string>();
        public bool IsUiThread => Thread.CurrentThread == ui;
        /// <summary>The page shown over the app's page, if any: the top popup.</summary>
        Page Popup => App.MainPage.Navigation.ModalStack.LastOrDefault();

        /// <summary>storage holds the app's files directory and the external storage.</summary>
        public Phone(string storage, TextWriter output)
        {
            Current = this;
            this.output = output;
            FilesDir = Directory.CreateDirectory(Path.Combine(storage, "files")).FullName;
            ExternalDir = Directory.CreateDirectory(Path.Combine(storage, "sdcard")).FullName;
            ui = new Thread(Loop) { IsBackground = true, Name = "ui" };
            ui.Start();
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                // An exception is printed and the loop goes on, whereas on Android an unhandled
                // one ends the app.
                try { action(); }
                catch (Exception e) { Print("(crash) " + e); }
                if (dirty && queue.Count == 0 && App != null && !Closed)
                    Print(Render());
            }
        }

        void Print(string text)
        {
            lock (output) { output.WriteLine(text); output.Flush(); }
        }

        public void Post(Action action)
        {
            try { queue.Add(action); } catch (InvalidOperationException) { }
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsUiThread)
                return func();
            var done = new TaskCompletionSource<T>();
            Post(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>Starts the activity of the assembly that Android would start: its main launcher.</summary>
        public void Launch(Assembly app)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            Invoke(() =>
            {
                Activity = (Android.App.Activity)Activator.CreateInstance(type);
                Activity.Create(null);
            });
        }

        internal void Load(Application app, Android.App.Activity activity)
        {
            App = app;
            Activity = activity;
            Application.SetCurrentApplication(app);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => { alert = a; dirty = true; });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => { sheet = a; dirty = true; });
            app.ModalPushed += (s, e) => { e.Modal.IsPlatformEnabled = true; e.Modal.SendAppearing(); dirty = true; };
            app.ModalPopped += (s, e) => { e.Modal.SendDisappearing(); dirty = true; };
            app.MainPage.IsPlatformEnabled = true;
            app.MainPage.PropertyChanged += (s, e) => { if (e.PropertyName == "Content") dirty = true; };
            app.MainPage.SendAppearing();
            dirty = true;
        }

        public void ShowToast(string text)
        {
            lock (Toasts) Toasts.Add(text);
            Print("(toast) " + text);
        }

        public void Close()
        {
            Closed = true;
            Print("(app closed)");
            queue.CompleteAdding();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            if (!Closed)
                queue.CompleteAdding();
        }

        // ---- the screen ----

        /// <summary>The visible elements, numbered, with the open alert or action sheet.</summary>
        public string Look() => Invoke(Render);

        string Render()
        {
            dirty = false;
            items = new List<Item>();
            var text = new StringBuilder("----\n");
            Walk(Popup ?? App.MainPage, text, null, null, -1);
            if (alert != null)
                text.Append($"(alert) {alert.Title}: {alert.Message} {string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]"))}\n");
            if (sheet != null)
                text.Append($"(sheet) {sheet.Title}: {string.Join(" ", sheet.Buttons.Select(b => $"[{b}]"))} [{sheet.Cancel}]\n");
            return text.ToString();
        }

        void Add(StringBuilder text, Element e, string line, string label, ListView list, Cell cell, int row)
        {
            items.Add(new Item { Element = e, Text = label, List = list, Cell = cell, Row = row });
            text.Append($"[{items.Count}] {line}\n");
        }

        void Walk(Element e, StringBuilder text, ListView list, Cell cell, int row)
        {
            if (e is VisualElement ve)
            {
                if (!ve.IsVisible)
                    return;
                CreateRenderer(ve);
            }
            switch (e)
            {
                case Label l:
                    var s = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(p => p.Text)) : l.Text;
                    if (!string.IsNullOrWhiteSpace(s))
                        Add(text, e, s.Trim().Replace("\n", " / ") + (l.TranslationY < 0 ? $" (scrolled {-l.TranslationY:0})" : ""), s.Trim(), list, cell, row);
                    return;
                case Entry en:
                    Add(text, e, $"[{en.Placeholder}: {(en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text)}]", en.Placeholder, list, cell, row);
                    return;
                case Editor ed:
                    Add(text, e, $"[{ed.Placeholder}: {ed.Text}]", ed.Placeholder, list, cell, row);
                    return;
                case SearchBar sb:
                    Add(text, e, $"[{sb.Placeholder}: {sb.Text}]", sb.Placeholder, list, cell, row);
                    return;
                case Image img:
                    var name = ImageName(img.Source);
                    if (name != null)
                        Add(text, e, $"<{name}>", name, list, cell, row);
                    return;
                case Picker p:
                    var options = p.ItemsSource?.Cast<object>().Select((o, i) => $"{i}:{o}") ?? Enumerable.Empty<string>();
                    Add(text, e, $"{{{p.Title}: {p.SelectedItem}}} ({string.Join(", ", options)})", p.Title, list, cell, row);
                    return;
                case Slider sl:
                    Add(text, e, $"slider {sl.Value:0.00}", null, list, cell, row);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning)
                        text.Append("(busy)\n");
                    return;
                case ListView lv:
                    var r = 0;
                    foreach (var data in lv.ItemsSource ?? Array.Empty<object>())
                    {
                        var c = (Cell)lv.ItemTemplate.CreateContent();
                        c.BindingContext = data;
                        c.Parent = lv;
                        Add(text, c, $"row {r}:", null, lv, c, r);
                        if (c is ViewCell vc)
                            Walk(vc.View, text, lv, c, r);
                        r++;
                    }
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, text, list, cell, row);
        }

        void CreateRenderer(VisualElement element)
        {
            if (renderers.TryGetValue(element, out _))
                return;
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
                return;
            var ctor = type.GetConstructor(new[] { typeof(Android.Content.Context) });
            var renderer = (IVisualElementRenderer)(ctor != null ? ctor.Invoke(new object[] { Activity }) : Activator.CreateInstance(type));
            renderers.Add(element, renderer);
            renderer.SetElement(element);
        }

        /// <summary>A resource image is named by its file; the name sits in the loader's closure.</summary>
        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case null: return null;
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case StreamImageSource s: return FindName(s.Stream?.Target, 3) ?? "image";
                default: return "image";
            }
        }

        static string FindName(object target, int depth)
        {
            if (target == null || depth == 0)
                return null;
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = field.GetValue(target);
                if (value is string name)
                    return name.Contains("Images.") ? name.Substring(name.IndexOf("Images.") + 7) : name;
                if (value is Delegate d && FindName(d.Target, depth - 1) is string found)
                    return found;
            }
            return null;
        }

        // ---- touches ----

        Item Find(string target)
        {
            if (int.TryParse(target, out var n))
                return n >= 1 && n <= items.Count ? items[n - 1] : throw new ArgumentException($"no element {n}");
            var matches = items.Where(i => string.Equals(i.Text, target, StringComparison.OrdinalIgnoreCase)).ToList();
            if (matches.Count == 0)
                matches = items.Where(i => i.Text != null && i.Text.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            return matches.FirstOrDefault(CanTap) ?? matches.FirstOrDefault() ?? throw new ArgumentException($"nothing named {target}");
        }

        bool CanTap(Item item) => TapTarget(item.Element) != null || item.List != null;

        static (View, TapGestureRecognizer)? TapTarget(Element element)
        {
            for (var e = element; e != null && !(e is Cell); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                    return (v, tap);
            return null;
        }

        void Command(Action<Func<string, Item>> act) => Invoke(() =>
        {
            if (items.Count == 0)
                Render();
            act(Find);
            dirty = true;
        });

        /// <summary>Taps the element with that number or text: its nearest tap gesture up the tree, else its list row.</summary>
        public void Tap(string target) => Command(find =>
        {
            var item = find(target);
            if (TapTarget(item.Element) is (View view, TapGestureRecognizer tap))
                tap.SendTapped(view);
            else if (item.List != null)
                item.List.NotifyRowTapped(item.Row, item.Cell);
        });

        public void Type(string target, string text) => Command(find =>
        {
            switch (find(target).Element)
            {
                case InputView input: input.Text = text; break;
                default: throw new ArgumentException($"{target} takes no text");
            }
        });

        public void Pick(string target, int index) => Command(find => ((Picker)find(target).Element).SelectedIndex = index);

        /// <summary>A drag of the slider's thumb to the value, as the platform reports one.</summary>
        public void Slide(string target, double value) => Command(find =>
        {
            var slider = (Slider)find(target).Element;
            ((ISliderController)slider).SendDragStarted();
            slider.Value = value;
            ((ISliderController)slider).SendDragCompleted();
        });

        /// <summary>Answers the open alert (its accept text, else cancel) or action sheet.</summary>
        public void Answer(string text) => Invoke(() =>
        {
            if (alert != null)
            {
                var a = alert;
                alert = null;
                a.SetResult(string.Equals(text, a.Accept, StringComparison.OrdinalIgnoreCase));
            }
            else if (sheet != null)
            {
                var a = sheet;
                sheet = null;
                a.SetResult(text);
            }
            dirty = true;
        });

        /// <summary>The hardware back button: the popup first, then the page; unhandled, it closes the app.</summary>
        public void Back() => Invoke(() =>
        {
            dirty = true;
            if (Popup is Page popup)
            {
                if (!popup.SendBackButtonPressed())
                    App.MainPage.Navigation.PopModalAsync();
            }
            else if (!App.MainPage.SendBackButtonPressed())
                Activity.Finish();
        });

        /// <summary>A tap outside the open popup.</summary>
        public void Outside() => Invoke(() =>
        {
            dirty = true;
            (Popup as Rg.Plugins.Popup.Pages.PopupPage)?.SendBackgroundClicked();
        });

        /// <summary>Polls the screen until it holds the text.</summary>
        public string WaitFor(string text, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            string screen;
            while (!(screen = Look()).Contains(text))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException($"'{text}' not shown; screen:\n{screen}");
                Thread.Sleep(100);
            }
            return screen;
        }

        /// <summary>Reads commands such as tap 7, type 3 text, pick 9 2, slide 12 0.4, back, outside, answer Yes, look, quit.</summary>
        public void Run(TextReader input)
        {
            string line;
            while (!Closed && (line = input.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2);
                var rest = parts.Length > 1 ? parts[1] : "";
                var last = rest.LastIndexOf(' ');
                try
                {
                    switch (parts[0])
                    {
                        case "tap": Tap(rest); break;
                        case "type": var sp = rest.IndexOf(' '); Type(sp < 0 ? rest : rest[..sp], sp < 0 ? "" : rest[(sp + 1)..]); break;
                        case "pick": Pick(rest[..last], int.Parse(rest[(last + 1)..])); break;
                        case "slide": Slide(rest[..last], double.Parse(rest[(last + 1)..], System.Globalization.CultureInfo.InvariantCulture)); break;
                        case "back": Back(); break;
                        case "outside": Outside(); break;
                        case "answer": Answer(rest); break;
                        case "look": Print(Look()); break;
                        case "quit": return;
                        case "": break;
                        default: Print("commands: tap N|TEXT, type N TEXT, pick N INDEX, slide N VALUE, back, outside, answer TEXT, look, quit"); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is ArgumentOutOfRangeException)
                {
                    Print("(?) " + e.Message);
                }
            }
        }
    }
}
