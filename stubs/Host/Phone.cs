// Stand-in for the phone that runs the app: starts the platform and the app as a phone does, runs
// the user's commands on the main thread, waits until the work they set going has finished, and
// shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using Acr.UserDialogs;
using ApplicantApp.Dependency;
using ApplicantApp.Dependency.File;
using ApplicantApp.Dependency.PicturePicker;
using Plugin.FirebasePushNotification;
using Plugin.Share;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Host
{
    public static class Phone
    {
        static readonly object subscriber = new object();
        static MainLoop main;
        static PlatformServices services;
        static List<Page> shown = new List<Page>();
        static readonly ConditionalWeakTable<Element, object> hooked = new ConditionalWeakTable<Element, object>();
        static long timerBaseline;
        static string file;
        static AppleAccount appleAccount;
        /// <summary>
        /// The element whose parts `show NAME` asked for, listed under the next screen.
        /// </summary>
        static string detail;

        public static bool IsIOS { get; private set; }

        public static ApplicantApp.App App { get; private set; }

        /// <summary>
        /// The element that has the focus (a focused picker has its dialog open).
        /// </summary>
        public static VisualElement Focused { get; private set; }

        /// <summary>
        /// The dialogs open now, the topmost last.
        /// </summary>
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>
        /// Every line printed as it happened ([alert], [toast], [open], [share], [error]).
        /// </summary>
        public static List<string> Printed { get; } = new List<string>();

        /// <summary>
        /// Where the printed lines go as they happen (standard output by default; null for none).
        /// </summary>
        public static TextWriter Out { get; set; } = Console.Out;

        public static CookieContainer Cookies { get; } = new CookieContainer();

        public static string Documents { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "phone-documents")).FullName;

        #region start

        /// <summary>
        /// Starts the platform (once) and a new App on it, as a phone does: the app is created on the
        /// main thread, then started (OnStart); returns when the start's work has finished.
        /// </summary>
        public static void Start(bool iOS = false)
        {
            if (main == null)
                StartPlatform();
            IsIOS = iOS;
            services.RuntimePlatform = iOS ? Device.iOS : Device.Android;
            lock (Dialogs) Dialogs.Clear();
            file = null;
            appleAccount = null;
            Focused = null;
            // A new app process: a push service without the handlers of the Apps started before.
            CrossFirebasePushNotification.Current = new FirebasePushNotificationManager();
            OnMain(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
                shown = new List<Page>();
                App = new ApplicantApp.App();
                // A new main page takes the whole window, as the platform does: the modal pages go.
                App.PropertyChanged += (s, e) =>
                {
                    var navigation = ((Application)s).NavigationProxy;
                    if (e.PropertyName == nameof(Application.MainPage))
                        while (navigation.ModalStack.Count > 0)
                            navigation.PopModalAsync(false);
                };
                Refresh();
                App.SendStart();
            });
            WaitIdle();
        }

        static void StartPlatform()
        {
            main = new MainLoop();
            services = new PlatformServices(main);
            Device.PlatformServices = services;
            Device.info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IProxyInfoProvider, NoProxy>();
            DependencyService.Register<IPicturePicker, PhonePicturePicker>();
            DependencyService.Register<IFilePicker, PhoneFilePicker>();
            DependencyService.Register<IVideoPicker, PhoneVideoPicker>();
            DependencyService.Register<IAppleSignInService, PhoneAppleSignIn>();
            DependencyService.Register<IClearCookies, PhoneCookies>();
            DependencyService.Register<IAppVersion, PhoneAppVersion>();
            DependencyService.Register<IHTTPClientHandlerCreationService, PhoneHttpClientHandlers>();
            UserDialogs.Instance = new PhoneDialogs();
            CrossShare.Shared = message => Print("[share] " + message.Text);

            // A page's DisplayAlert and DisplayActionSheet.
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => Open(new Dialog
            {
                Title = args.Title,
                Message = args.Message,
                Ok = args.Accept,
                Cancel = args.Cancel,
                Close = button => args.SetResult(args.Accept != null && button == args.Accept)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => Open(new Dialog
            {
                Title = args.Title,
                Cancel = args.Cancel,
                Destruction = args.Destruction,
                Choices = (args.Buttons ?? new string[0]).Where(b => b != null).ToArray(),
                Close = args.SetResult
            }));

            main.AfterItem = Refresh;
            HttpWatch.Start();
            timerBaseline = Timer.ActiveCount;
        }

        /// <summary>
        /// The platform's part after each piece of main-thread work: the pages that came on screen
        /// appear (and get a platform), those that left disappear.
        /// </summary>
        static void Refresh()
        {
            if (App == null)
                return;
            var chain = Host.Screen.Chain(Host.Screen.TopModalOrMain());
            Hook(Host.Screen.TopModalOrMain());
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                popup.IsPlatformEnabled = true;
                Hook(popup);
            }
            foreach (var page in chain)
            {
                page.IsPlatformEnabled = true;
                if (page is MultiPage<Page> multi)
                    foreach (var child in multi.Children)
                        child.IsPlatformEnabled = true;
            }
            var old = shown;
            shown = chain;
            foreach (var page in Enumerable.Reverse(old))
                if (!chain.Contains(page))
                    page.SendDisappearing();
            foreach (var page in chain)
                if (!old.Contains(page))
                    page.SendAppearing();
        }

        /// <summary>
        /// The platform's focus for the element and all below it, now and later: Focus() and
        /// Unfocus() work (a focused picker opens its dialog).
        /// </summary>
        static void Hook(Element root)
        {
            if (root == null || hooked.TryGetValue(root, out _))
                return;
            hooked.Add(root, null);
            if (root is VisualElement visual)
                visual.FocusChangeRequested += (s, e) =>
                {
                    SetFocus(visual, e.Focus);
                    e.Result = true;
                };
            // A scroll request ends at once (the screen is text, nothing moves).
            if (root is ScrollView scroll)
                scroll.ScrollToRequested += (s, e) => ((IScrollViewController)scroll).SendScrollFinished();
            root.DescendantAdded += (s, e) => Hook(e.Element);
            foreach (var child in ((IElementController)root).LogicalChildren)
                Hook(child);
        }

        static void SetFocus(VisualElement element, bool focus)
        {
            if (focus)
                Focused = element;
            else if (Focused == element)
                Focused = null;
            element.SetValue(VisualElement.IsFocusedPropertyKey, focus);
        }

        #endregion

        #region commands

        /// <summary>
        /// Runs one command (as the start program reads it) on the main thread, waits until the work
        /// it set going has finished, and returns the screen.
        /// </summary>
        public static string Run(string commandLine)
        {
            commandLine = commandLine.Trim();
            if (commandLine.Length == 0)
                return Screen();
            var space = commandLine.IndexOf(' ');
            var command = space < 0 ? commandLine : commandLine.Substring(0, space);
            var rest = space < 0 ? "" : commandLine.Substring(space + 1).Trim();
            if (command == "quit")
                return "";
            try
            {
                OnMain(() => Command(command, rest));
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                if (e is CommandError)
                    Print("[error] " + e.Message);
                else
                    Error(e);
            }
            WaitIdle();
            var screen = Screen();
            detail = null;
            return screen;
        }

        static void Command(string command, string rest)
        {
            var words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var target = words.Length > 0 ? words[0] : "";
            var argument = words.Length > 1 ? words[1] : "";
            switch (command)
            {
                case "show":
                    if (rest.Length > 0)
                        Find(rest);
                    detail = rest.Length > 0 ? rest : null;
                    break;
                case "tap":
                    Tap(Find(rest));
                    break;
                case "type":
                    var input = Find<InputView>(target);
                    SetFocus(input, true);
                    input.Text = argument;
                    SetFocus(input, false);
                    break;
                case "pick":
                    var picker = Find<Picker>(target);
                    SetFocus(picker, true);
                    var index = picker.Items.IndexOf(argument);
                    if (index < 0)
                        throw new CommandError(target + " has no item " + Host.Screen.Quote(argument) + ": " + string.Join(" | ", picker.Items));
                    picker.SelectedIndex = index;
                    SetFocus(picker, false);
                    break;
                case "date":
                    var datePicker = Find<DatePicker>(target);
                    if (!DateTime.TryParseExact(argument, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        throw new CommandError("date NAME yyyy-MM-dd");
                    if (!datePicker.IsEnabled)
                        throw new CommandError(target + " is not enabled");
                    SetFocus(datePicker, true);
                    datePicker.Date = date;
                    SetFocus(datePicker, false);
                    break;
                case "navigate":
                    var web = Find<WebView>(target);
                    var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = argument }, argument);
                    web.SendNavigating(navigating);
                    if (navigating.Cancel)
                        break;
                    web.Source = new UrlWebViewSource { Url = argument };
                    web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, argument, WebNavigationResult.Success));
                    break;
                case "ok":
                    Answer(d => d.Ok ?? d.Cancel);
                    break;
                case "cancel":
                    Answer(d => d.Cancel ?? d.Ok);
                    break;
                case "choose":
                    Answer(d => d.Buttons.Contains(rest) ? rest : throw new CommandError("The dialog has no button " + Host.Screen.Quote(rest)));
                    break;
                case "file":
                    var path = Path.GetFullPath(rest);
                    if (!File.Exists(path))
                        throw new CommandError("No file " + path);
                    file = path;
                    break;
                case "apple":
                    var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 4)
                        throw new CommandError("apple USERID EMAIL NAME SURNAME");
                    appleAccount = new AppleAccount { UserId = parts[0], Email = parts[1], Name = parts[2], SurName = parts[3] };
                    break;
                case "push-token":
                    ((FirebasePushNotificationManager)CrossFirebasePushNotification.Current).RefreshToken(rest);
                    break;
                case "push-open":
                    var data = new Dictionary<string, object>();
                    foreach (var pair in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var equals = pair.IndexOf('=');
                        data[equals < 0 ? pair : pair.Substring(0, equals)] = equals < 0 ? "" : pair.Substring(equals + 1);
                    }
                    ((FirebasePushNotificationManager)CrossFirebasePushNotification.Current).OpenNotification(data);
                    break;
                case "back":
                    Back();
                    break;
                case "resume":
                    App.SendResume();
                    break;
                default:
                    throw new CommandError("Unknown command " + command);
            }
        }

        /// <summary>
        /// The visible element of that name on the top page (else the tab of that title, else the
        /// page if NAME is its type); NAME#N is the Nth of that name (from 1), NAME/N the Nth of its
        /// parts (Screen.Parts).
        /// </summary>
        public static Element Find(string name)
        {
            var slash = name.LastIndexOf('/');
            if (slash > 0 && int.TryParse(name.Substring(slash + 1), out var part))
            {
                var parts = Host.Screen.Parts(Find(name.Substring(0, slash)));
                if (part < 1 || part > parts.Count)
                    throw new CommandError("Only " + parts.Count + " parts in " + name.Substring(0, slash));
                return parts[part - 1];
            }
            var number = 1;
            var hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out number))
                name = name.Substring(0, hash);
            var found = Host.Screen.Named().Where(n => n.Name == name).Select(n => n.Element).ToList();
            if (found.Count == 0)
                found.AddRange(Host.Screen.Tabs()?.Children.Where(tab => tab.Title == name) ?? new Page[0]);
            if (found.Count == 0 && Host.Screen.TopPage()?.GetType().Name == name)
                found.Add(Host.Screen.TopPage());
            if (number < 1 || number > found.Count)
                throw new CommandError(found.Count == 0 ? "No " + name + " on the screen" : "Only " + found.Count + " of " + name + " on the screen");
            return found[number - 1];
        }

        static T Find<T>(string name) where T : Element
        {
            return Find(name) as T ?? throw new CommandError(name + " is not a " + typeof(T).Name);
        }

        /// <summary>
        /// A finger on the element (on its first visible part that reacts, if any): a button's click,
        /// a switch or check box, a tab, else the tap gesture of the element or of the nearest
        /// ancestor that has one, or the list row it is in.
        /// </summary>
        static void Tap(Element element)
        {
            if (!(element is Page))
                element = Host.Screen.Visible(element).FirstOrDefault(Tappable) ?? element;
            switch (element)
            {
                case Button button:
                    if (button.IsEnabled)
                        ((IButtonController)button).SendClicked();
                    return;
                case ImageButton imageButton:
                    if (imageButton.IsEnabled)
                        ((IButtonController)imageButton).SendClicked();
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
                case Page tab when tab.Parent is MultiPage<Page> tabs:
                    tabs.CurrentPage = tab;
                    return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement visual && !visual.IsEnabled)
                    return;
                if (Tappable(e))
                {
                    var sender = e as View;
                    for (var p = e; sender == null && p != null; p = p.Parent)
                        sender = p as View;
                    foreach (var tap in ((e as GestureElement)?.GestureRecognizers ?? sender.GestureRecognizers).OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(sender);
                    return;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    var index = list.TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext);
                    list.NotifyRowTapped(index, cell);
                    return;
                }
            }
        }

        static bool Tappable(Element e)
        {
            return e is Button || e is ImageButton || e is Switch || e is CheckBox
                || ((e as GestureElement)?.GestureRecognizers ?? (e as View)?.GestureRecognizers)?.OfType<TapGestureRecognizer>().Any() == true;
        }

        /// <summary>
        /// The device's back button: cancels the open dialog, else closes the open picker, else the
        /// top popup, else asks the top page (which may pop itself), else pops the modal stack as
        /// the platform does.
        /// </summary>
        static void Back()
        {
            bool dialogOpen;
            lock (Dialogs)
                dialogOpen = Dialogs.Count > 0;
            if (dialogOpen)
            {
                Answer(d => d.Cancel ?? d.Ok);
                return;
            }
            if (Host.Screen.OpenPicker() is VisualElement picker)
            {
                SetFocus(picker, false);
                return;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return;
            }
            var top = Host.Screen.TopModalOrMain();
            if (top == null || top.SendBackButtonPressed())
                return;
            if (top != App.MainPage)
                App.MainPage.Navigation.PopModalAsync();
        }

        static void Answer(Func<Dialog, string> button)
        {
            Dialog dialog;
            lock (Dialogs)
                dialog = Dialogs.LastOrDefault();
            if (dialog == null)
                throw new CommandError("No dialog is open");
            var chosen = button(dialog);
            lock (Dialogs)
                Dialogs.Remove(dialog);
            dialog.Close?.Invoke(chosen);
        }

        #endregion

        #region the device's side

        /// <summary>
        /// Opens a dialog on the screen.
        /// </summary>
        public static void Open(Dialog dialog)
        {
            lock (Dialogs)
                Dialogs.Add(dialog);
            Print("[alert] " + dialog.Title + ": " + (dialog.Message ?? string.Join(" | ", dialog.Choices)));
        }

        /// <summary>
        /// The file given with the `file` command, once.
        /// </summary>
        public static string TakeFile()
        {
            return Interlocked.Exchange(ref file, null);
        }

        /// <summary>
        /// The account given with the `apple` command, once.
        /// </summary>
        public static AppleAccount TakeAppleAccount()
        {
            return Interlocked.Exchange(ref appleAccount, null);
        }

        public static void Print(string line)
        {
            lock (Printed)
            {
                Printed.Add(line);
                Out?.WriteLine(line);
            }
        }

        public static void Error(Exception e)
        {
            Print("[error] " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        #endregion

        #region waiting

        /// <summary>
        /// The screen as text (see Host.Screen.Text).
        /// </summary>
        public static string Screen()
        {
            string text = null;
            OnMain(() => text = Host.Screen.Text() + (detail == null ? "" : Host.Screen.PartsText(detail, Find(detail))));
            return text;
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it; its exception is thrown here.
        /// </summary>
        public static void OnMain(Action action)
        {
            main.Send(_ => action(), null);
        }

        /// <summary>
        /// Waits until the app's work has finished: the main thread's queue is empty, no HTTP
        /// request is in flight, no thread pool work is queued or running, all for 150 ms; while
        /// more timers are active than when the app was idle (Task.Delay), up to 3 s more.
        /// </summary>
        public static void WaitIdle(int timeoutMs = 60000)
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            Stopwatch timers = null;
            var resting = int.MaxValue;
            while (total.ElapsedMilliseconds < timeoutMs)
            {
                Thread.Sleep(10);
                ThreadPool.GetAvailableThreads(out var available, out _);
                ThreadPool.GetMaxThreads(out var max, out _);
                // Threads blocked outside the app (a test runner's) count as resting.
                resting = Math.Min(resting, max - available);
                var busy = !main.IsIdle || HttpWatch.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0 || max - available > resting;
                var active = Timer.ActiveCount;
                if (active <= timerBaseline)
                {
                    timerBaseline = active;
                    timers = null;
                }
                else if (!busy)
                {
                    timers ??= Stopwatch.StartNew();
                    if (timers.ElapsedMilliseconds > 3000)
                    {
                        timerBaseline = active;
                        timers = null;
                    }
                    else
                        busy = true;
                }
                if (busy)
                    quiet.Restart();
                else if (quiet.ElapsedMilliseconds >= 150)
                    return;
            }
            Print("[error] The app is still busy after " + timeoutMs / 1000 + " s");
        }

        #endregion
    }

    /// <summary>
    /// A command that cannot be run as typed.
    /// </summary>
    class CommandError : Exception
    {
        public CommandError(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Counts the HTTP requests in flight, from the events of .NET's HTTP handler.
    /// </summary>
    class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Start()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
