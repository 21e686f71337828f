// Stand-in for the phone platform: the phone's entry points, for the console program and for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Controls;
using LantaTix.Core.Extensions;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Runs a Xamarin.Forms application as a phone would, with a text screen and typed commands.
    /// </summary>
    public static class Phone
    {
        private static readonly object _lock = new object();
        private static readonly List<string> _notes = new List<string>();
        private static List<Page> _shown = new List<Page>();
        private static int _dialogs;
        private static bool _started;

        /// <summary>Installs the platform services and starts the UI thread; later calls do nothing.</summary>
        public static void Init()
        {
            lock (_lock)
            {
                if (_started)
                    return;
                _started = true;
                UiThread.Start();
                UiThread.Run(() =>
                {
                    Platform.Install();
                    return 0;
                });
            }
        }

        /// <summary>Platform handlers for tap effects, by the id a RoutingEffect resolves (group.name), as a platform project exports them.</summary>
        public static IDictionary<string, Action<VisualElement>> TapEffects => Screen.TapEffects;

        /// <summary>Creates the application on the UI thread, starts it and waits until the screen settles.</summary>
        public static Application Start(Func<Application> create)
        {
            Init();
            var application = Run(() =>
            {
                var created = create();
                Application.Current = created;
                created.SendStart();
                return created;
            });
            Settle();
            return application;
        }

        /// <summary>Runs the action on the UI thread and waits for it; its exception is rethrown.</summary>
        public static void Run(Action action) => Run(() =>
        {
            action();
            return 0;
        });

        /// <summary>Runs the function on the UI thread and returns its result; its exception is rethrown.</summary>
        public static T Run<T>(Func<T> func) => UiThread.Run(func);

        /// <summary>Runs the UI thread until nothing is queued or pending for a quiet while (at most 20 s), browsing web views that appeared.</summary>
        public static void Settle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (UiThread.WaitQuiet(300, deadline) && UiThread.Run(Update, false))
                UiThread.Touch();
        }

        /// <summary>The page the user sees now: the modal top, a navigation page's current page, a flyout's detail or presented menu.</summary>
        public static Page CurrentPage => UiThread.Run(() => Screen.Shown().LastOrDefault(), false);

        /// <summary>The screen as text, followed by the alerts, toasts and errors since the last call.</summary>
        public static string Render() => UiThread.Run(() =>
        {
            var lines = new List<string> { Screen.Read().ToString() };
            lock (_notes)
            {
                Note(null);
                lines.AddRange(_notes.Select(n => $">> {n}"));
                _notes.Clear();
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }, false);

        /// <summary>Runs one command line (tap, type, pick, drag, back, menu, scroll, screen), settles and returns what to print.</summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return "";
            var space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string error;
            try
            {
                error = Run(() => Command(command, rest));
            }
            catch (Exception e)
            {
                error = $"error: {e.GetType().Name}: {e.Message}";
            }
            if (error != null)
                return error + Environment.NewLine;
            Settle();
            return Render();
        }

        /// <summary>Prints the screen, then reads commands until quit or the end of input, printing the screen after each.</summary>
        public static void RunCommands(TextReader input, TextWriter output)
        {
            output.Write(Render());
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                output.WriteLine($"> {line.Trim()}");
                output.Write(Execute(line));
                output.Flush();
            }
        }

        /// <summary>
        /// Keeps a message for the next screen, after the dialogs shown before it.
        /// </summary>
        internal static void Note(string note)
        {
            lock (_notes)
            {
                var dialogs = UserDialogs.Instance.Messages;
                for (; _dialogs < dialogs.Count; _dialogs++)
                    _notes.Add(dialogs[_dialogs].ToString());
                if (note != null)
                    _notes.Add(note);
            }
        }

        /// <summary>
        /// Does what the platform does once the UI is idle: pages shown or hidden get their appearing
        /// calls, shown web views load. True when that may have started more work.
        /// </summary>
        private static bool Update()
        {
            var shown = Screen.Shown(false);
            var changed = false;
            foreach (var page in _shown.Except(shown).Reverse())
            {
                page.SendDisappearing();
                changed = true;
            }
            foreach (var page in shown.Except(_shown))
            {
                // A page gets a renderer before it appears; alerts it asked for wait until then.
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                changed = true;
            }
            _shown = shown;
            return Browser.Scan(Screen.Read().WebViews) || changed;
        }

        /// <summary>
        /// Runs one command on the UI thread; returns an error line, or null when it ran.
        /// </summary>
        private static string Command(string command, string rest)
        {
            var screen = Screen.Read();
            switch (command)
            {
                case "screen":
                    return null;
                case "tap":
                    var target = Screen.Best(screen.Taps, rest);
                    if (target == null)
                        return $"error: nothing to tap shows \"{rest}\"";
                    if (target.Element is VisualElement element && !element.IsEnabled)
                        return $"error: \"{target.Name}\" is disabled";
                    target.Tap(rest);
                    return null;
                case "type":
                case "pick":
                    var fields = screen.Fields.Where(f => command == "type" ? f.Element is InputView : !(f.Element is InputView)).ToList();
                    var (field, value) = Split(rest, fields);
                    if (field == null)
                        return $"error: no field to {command} in: {rest}";
                    return command == "type" ? Type((InputView)field.Element, value) : Pick(field.Element, value);
                case "drag":
                    return Drag(screen, rest);
                case "back":
                    return Back();
                case "menu":
                    var flyout = Screen.Shown().OfType<FlyoutPage>().FirstOrDefault();
                    if (flyout == null)
                        return "error: this page has no menu";
                    flyout.IsPresented = true;
                    return null;
                case "scroll":
                    // Scrolling to the end of each list asks it for more items.
                    foreach (var list in screen.Lists.Where(l => l.RemainingItemsThreshold >= 0))
                        list.SendRemainingItemsThresholdReached();
                    return null;
                default:
                    return $"error: unknown command: {command} (tap, type, pick, drag, back, menu, scroll, screen, quit)";
            }
        }

        /// <summary>
        /// Splits "FIELD VALUE": a quoted field name, else the longest field name the text starts with, else the first word.
        /// </summary>
        private static (Screen.Target, string) Split(string text, List<Screen.Target> fields)
        {
            string name;
            if (text.StartsWith("\"") && text.IndexOf('"', 1) > 0)
            {
                name = text.Substring(1, text.IndexOf('"', 1) - 1);
            }
            else
            {
                name = fields.Select(f => f.Name).Where(n => n.Length > 0 && (text.Equals(n, StringComparison.OrdinalIgnoreCase) || text.StartsWith(n + " ", StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(n => n.Length).FirstOrDefault() ?? text.Split(' ')[0];
            }
            var value = text.Substring(Math.Min(text.Length, name.Length + (text.StartsWith("\"") ? 2 : 0))).Trim();
            var field = fields.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? fields.FirstOrDefault(f => f.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            return (field, value);
        }

        private static string Type(InputView input, string value)
        {
            input.Text = value;
            switch (input)
            {
                case Entry entry:
                    entry.SendCompleted();
                    break;
                case Editor editor:
                    editor.SendCompleted();
                    break;
                case SearchBar searchBar:
                    searchBar.OnSearchButtonPressed();
                    break;
            }
            return null;
        }

        private static string Pick(Element element, string value)
        {
            switch (element)
            {
                case Picker picker:
                    var index = picker.Items.IndexOf(value);
                    if (index < 0)
                        index = picker.Items.ToList().FindIndex(i => i?.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (index < 0)
                        return $"error: no choice \"{value}\" in {string.Join(" | ", picker.Items)}";
                    picker.SelectedIndex = index;
                    return null;
                case DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    return null;
                case TimePicker timePicker:
                    timePicker.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                    return null;
                default:
                    return "error: that field is not a picker";
            }
        }

        /// <summary>
        /// The finger's drag of a card, "ITEM to COLUMN": the card's list ends it as a phone's renderer does, with
        /// RaiseItemDropped from the card's column list to the list of the column so named in the card's own carousel.
        /// </summary>
        private static string Drag(Screen screen, string text)
        {
            var to = text.LastIndexOf(" to ", StringComparison.Ordinal);
            var card = to < 0 ? null : Screen.Best(screen.Taps.Where(t => t.Element?.Parent is DraggableListView), text.Substring(0, to).Trim().Trim('"'));
            if (card == null)
                return $"error: no card to drag in: {text}";
            var list = (DraggableListView)card.Element.Parent;
            var name = text.Substring(to + 4).Trim().Trim('"');
            var column = list.GetFirstParentOfType<CarouselView>()?.ItemsSource.Cast<BoardColumnModel>()
                .FirstOrDefault(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
                return $"error: no column \"{name}\" on the card's board";
            list.RaiseItemDropped(card.Element.BindingContext, (IList)list.ItemsSource, column.FilteredWorkItems);
            return null;
        }

        /// <summary>
        /// The platform back button: an open menu closes, else the modal top or the main page handles it
        /// (Page.SendBackButtonPressed), and an unhandled modal page is popped.
        /// </summary>
        private static string Back()
        {
            var flyout = Screen.Shown().OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
            if (flyout != null)
            {
                flyout.IsPresented = false;
                return null;
            }
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return null;
            }
            if (main == null || !main.SendBackButtonPressed())
                Note("Back: nothing to go back to, the app would close");
            return null;
        }
    }
}
