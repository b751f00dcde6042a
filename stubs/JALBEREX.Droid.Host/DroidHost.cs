// The device, for JALBEREX Mobile: what Android does to run the app.
// - lays /sdcard/sysd/settings.xml from the settings file that ships with the main code (or from the
//   file named as its first argument, e.g. JALBEREX.Common/settings.webservice.xml);
// - creates JALBEREXActivity and runs OnCreate, OnStart and OnResume, then the main thread's queue;
// - delivers each input line as a scanner read: a broadcast with the action and extra that
//   BarCodeBroadcastReceiver listens for;
// - while a dialog is open, takes the next line as the button tapped (its text, or an item's number;
//   for a prompt, the text typed, then OK); a line that names no button is a scanner read;
// - a line "@N" taps the N-th target listed on the page: focuses a field (a picker or a date opens its
//   dialog), clicks a button, toggles a switch, taps a list's row, a tab or a toolbar item; "@N text"
//   taps it and then takes the text as the next line (a field's scan, a date or a list's item);
//   "@back" taps the navigation bar's back arrow, "@L2" presses the scanner's L2 key; "@menu" lists the
//   side menu's items and its footer's, "@menu N" taps the N-th;
// - is the device's camera and file picker: when the app opens either, it prints "(camera)" or "(file picker)"
//   and takes the next line as the path of the photo taken or of the file chosen (an empty line cancels);
// - lays the device's standard folders (Download, ...) beside the settings;
// - prints the current page and its texts (and any dialog, toast or intent started) whenever they change.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using JALBEREX.Mobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using View = Xamarin.Forms.View;
using Xamarin.Forms.Platform.Android;
using XPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace JALBEREX.Droid.Host
{
    public sealed class DroidHost
    {
        public const string SettingsPath = "/sdcard/sysd/settings.xml";
        public const string ScanAction = "com.sunmi.scanner.ACTION_DATA_CODE_RECEIVED";

        private readonly TextWriter output;
        private readonly TimeSpan quiet;
        private readonly List<Element> targets = new List<Element>();
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        private bool echo;
        private readonly ToolbarTracker toolbar = new ToolbarTracker();
        private string lastScreen;
        private DateTime lastActivity = DateTime.UtcNow;

        public DroidHost(TextWriter output, TimeSpan quiet)
        {
            this.output = output;
            this.quiet = quiet;
        }

        /// <summary>The settings file laid on the device at the start.</summary>
        public string SettingsFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "settings.xml");

        public JALBEREXActivity Activity { get; private set; }
        public bool Killed { get; private set; }

        public static int Main(string[] args)
        {
            var quietMs = int.TryParse(System.Environment.GetEnvironmentVariable("JALBEREX_HOST_QUIET_MS"), out var ms) ? ms : 1500;
            var host = new DroidHost(Console.Out, TimeSpan.FromMilliseconds(quietMs));
            if (args.Length > 0)
            {
                host.SettingsFile = Path.GetFullPath(args[0]);
            }
            try
            {
                host.Run(Console.In, Console.IsInputRedirected);
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine("FATAL EXCEPTION: main");
                Console.Out.WriteLine(ex);
                return 1;
            }
            return 0;
        }

        /// <summary>Starts the app and feeds it the input's lines until the input ends or the app kills its process.</summary>
        public void Run(TextReader input, bool echo)
        {
            this.echo = echo;
            Xamarin.Essentials.MediaPicker.Capture = () => ChosenPath("(camera)");
            Xamarin.Essentials.FilePicker.Choose = options => ChosenPath("(file picker) " + options?.PickerTitle);
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true };
            Start();
            reader.Start();
            while (!Killed)
            {
                if (Step())
                {
                    continue;
                }
                if (DateTime.UtcNow - lastActivity < quiet)
                {
                    continue;
                }
                if (lines.TryTake(out var line, 50))
                {
                    if (echo)
                    {
                        output.WriteLine("> " + line);
                    }
                    Handle(line);
                    lastActivity = DateTime.UtcNow;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
            if (!Killed)
            {
                Activity.PerformPause();
                Activity.PerformStop();
                Settle();
            }
        }

        /// <summary>The photo taken or the file chosen: the next input line, as a path; an empty line or the input's end cancels.</summary>
        private string ChosenPath(string request)
        {
            PrintScreen();
            output.WriteLine(request);
            if (!lines.TryTake(out var line, Timeout.Infinite))
            {
                return null;
            }
            if (echo)
            {
                output.WriteLine("> " + line);
            }
            return line.Length == 0 ? null : line;
        }

        /// <summary>Lays the device's files, creates the activity and brings it to the front.</summary>
        public void Start()
        {
            Looper.PrepareMainLooper();
            Process.Killing += pid =>
            {
                Killed = true;
                output.WriteLine("(process killed)");
            };
            Toast.Shown += toast => output.WriteLine("(toast) " + toast.Text);
            Context.ActivityStarting += intent => output.WriteLine($"(intent) {intent.Action} {intent.DataString} {intent.Type}");
            Xamarin.Essentials.Launcher.Opening += file => output.WriteLine($"(intent) android.intent.action.VIEW file://{file}");
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            foreach (var folder in new[] { "Alarms", "DCIM", "Documents", Android.OS.Environment.DirectoryDownloads, "Movies", "Music", "Notifications", "Pictures", "Podcasts", "Ringtones" })
            {
                Directory.CreateDirectory(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, folder));
            }
            File.Copy(SettingsFile, SettingsPath, true);

            Activity = new JALBEREXActivity();
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
            Settle();
        }

        /// <summary>Runs the main thread until it has been idle for the quiet time (a minute at most).</summary>
        public void Settle()
        {
            var until = DateTime.UtcNow.AddSeconds(60);
            lastActivity = DateTime.UtcNow;
            while (!Killed && DateTime.UtcNow < until && (Step() || DateTime.UtcNow - lastActivity < quiet))
            {
            }
        }

        /// <summary>Runs one message from the main thread's queue, if one comes; prints the screen if it changed.</summary>
        private bool Step()
        {
            var ran = Looper.MainLooper.RunNext(TimeSpan.FromMilliseconds(20));
            if (ran)
            {
                lastActivity = DateTime.UtcNow;
            }
            PrintScreen();
            return ran;
        }

        public void Handle(string line)
        {
            var dialog = AlertDialog.Current;
            if (line.Length == 0)
            {
                return;
            }
            if (line.Equals("@L2", StringComparison.OrdinalIgnoreCase))
            {
                Activity.OnKeyDown(Keycode.ButtonL2, new KeyEvent(KeyEventActions.Down, Keycode.ButtonL2));
            }
            else if (dialog == null && line.StartsWith("@menu", StringComparison.OrdinalIgnoreCase))
            {
                Menu(line.Substring(5).Trim());
            }
            else if (dialog == null && line.Equals("@back", StringComparison.OrdinalIgnoreCase))
            {
                if (CurrentPage?.Navigation.NavigationStack.Count > 1)
                {
                    CurrentPage.Navigation.PopAsync();
                }
            }
            else if (line.StartsWith("@") && int.TryParse(line.Split(' ')[0].Substring(1), out var number))
            {
                if (dialog != null)
                {
                    output.WriteLine("(a dialog is open: tap one of its buttons)");
                }
                else
                {
                    Tap(number);
                    if (line.Contains(' '))
                    {
                        Handle(line.Substring(line.IndexOf(' ') + 1));
                    }
                }
            }
            else if (dialog != null)
            {
                Answer(dialog, line);
            }
            else
            {
                Scan(line);
            }
        }

        /// <summary>A scanner read, as the scanner service broadcasts it.</summary>
        public void Scan(string data)
        {
            Activity.SendBroadcast(new Intent(ScanAction).PutExtra("data", data));
        }

        private void Answer(AlertDialog dialog, string line)
        {
            if (dialog.PositiveButton != null && line.Equals(dialog.PositiveButton, StringComparison.OrdinalIgnoreCase))
            {
                dialog.Click(AlertDialog.ButtonPositive);
            }
            else if (dialog.NegativeButton != null && line.Equals(dialog.NegativeButton, StringComparison.OrdinalIgnoreCase))
            {
                dialog.Click(AlertDialog.ButtonNegative);
            }
            else if (dialog.Items != null && int.TryParse(line, out var item) && item >= 1 && item <= dialog.Items.Length)
            {
                dialog.Click(item - 1);
            }
            else if (dialog.View is TextView input)
            {
                input.Text = line;
                dialog.Click(AlertDialog.ButtonPositive);
            }
            else
            {
                Scan(line);
            }
        }

        /// <summary>The Shell's side menu (the flyout): "@menu" lists its items, "@menu N" taps the N-th.</summary>
        private void Menu(string number)
        {
            var shell = Xamarin.Forms.Application.Current?.MainPage as Shell;
            var items = shell == null ? new List<Element>() : ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(group => group).ToList();
            // Then what can be tapped in its footer (the logout).
            var footer = shell == null ? null : ((IShellController)shell).FlyoutFooter;
            items.AddRange(footer == null ? new Element[0] : new[] { footer }.Concat(((IElementController)footer).Descendants()).Where(IsTappable));
            if (int.TryParse(number, out var item) && item >= 1 && item <= items.Count)
            {
                if (items[item - 1] is View view)
                {
                    Activate(view);
                }
                else
                {
                    ((IShellController)shell).OnFlyoutItemSelected(items[item - 1]);
                }
                return;
            }
            for (var i = 0; i < items.Count; i++)
            {
                var texts = ((IElementController)items[i]).Descendants().OfType<Label>().Select(label => label.Text).Where(IsText);
                output.WriteLine($"   @menu {i + 1} {(items[i] as BaseShellItem)?.Title ?? (items[i] as MenuItem)?.Text ?? string.Join(" ", texts)}");
            }
        }

        private void Tap(int number)
        {
            if (number < 1 || number > targets.Count)
            {
                output.WriteLine("(nothing numbered " + number + " on the page)");
                return;
            }
            Activate(targets[number - 1]);
        }

        /// <summary>A finger on the target: what Android's view raises for it, and Forms' renderer passes on.</summary>
        private static void Activate(Element target)
        {
            if (target is Button button)
            {
                ((IButtonController)button).SendClicked();
            }
            else if (target is Switch toggle)
            {
                if (toggle.IsEnabled)
                {
                    ((IElementController)toggle).SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                }
            }
            else if (target is ToolbarItem item)
            {
                if (item.IsEnabled)
                {
                    ((IMenuItemController)item).Activate();
                }
            }
            else if (target is Cell cell && cell.Parent is ListView list)
            {
                if (cell.IsEnabled && list.IsEnabled)
                {
                    list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.IndexOf(cell), cell);
                }
            }
            else if (target is Page tab && tab.Parent is TabbedPage tabs)
            {
                tabs.CurrentPage = tab;
            }
            else if (target is View view && XPlatform.GetRenderer(view)?.View is Android.Views.View native)
            {
                native.RequestFocus();
            }
            else if (target is View tapped)
            {
                foreach (var gesture in tapped.GestureRecognizers.OfType<TapGestureRecognizer>())
                {
                    gesture.SendTapped(tapped);
                }
            }
        }

        private static bool IsTappable(Element element)
        {
            return element is View view && !(element is Button) && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        /// <summary>Text, not an icon font's glyphs.</summary>
        private static bool IsText(string value)
        {
            return !string.IsNullOrWhiteSpace(value) && !value.All(c => c >= '\uE000' && c <= '\uF8FF');
        }

        public static Page CurrentPage
        {
            get
            {
                var main = Xamarin.Forms.Application.Current?.MainPage;
                return main is Shell shell ? shell.CurrentPage : main;
            }
        }

        /// <summary>The screen as text: the current page's name and texts, then the open dialog.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            targets.Clear();
            var page = CurrentPage;
            text.AppendLine("== " + (page == null ? "(no page)" : page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? string.Empty : " \"" + page.Title + "\"")
                + (page.Navigation.NavigationStack.Count > 1 ? " @back" : string.Empty)));
            if (page != null)
            {
                Write(page, text);
                // The bars, after the page's own targets: a TabbedPage's tabs, then the toolbar's items
                // (the bar's own and those under its overflow menu).
                foreach (var tab in (page as TabbedPage)?.Children ?? Enumerable.Empty<Page>())
                {
                    targets.Add(tab);
                    text.AppendLine($"   @{targets.Count} tab: {tab.Title}{(tab == ((TabbedPage)page).CurrentPage ? " <current>" : string.Empty)}");
                }
                toolbar.Target = page;
                foreach (var item in toolbar.ToolbarItems)
                {
                    targets.Add(item);
                    text.AppendLine($"   @{targets.Count} toolbar: {item.Text}{(item.IsEnabled ? string.Empty : " (disabled)")}");
                }
            }
            var dialog = AlertDialog.Current;
            if (dialog != null)
            {
                text.AppendLine("++ dialog: " + dialog.Title);
                if (!string.IsNullOrEmpty(dialog.Message))
                {
                    text.AppendLine("   " + dialog.Message);
                }
                if (dialog.View is TextView input)
                {
                    text.AppendLine("   [" + input.Text + "]");
                }
                for (var i = 0; dialog.Items != null && i < dialog.Items.Length; i++)
                {
                    text.AppendLine($"   {i + 1}) {dialog.Items[i]}");
                }
                var buttons = new[] { dialog.PositiveButton, dialog.NegativeButton }.Where(b => b != null).Select(b => "[" + b + "]");
                text.AppendLine("   " + string.Join(" ", buttons));
            }
            return text.ToString();
        }

        private void Write(Element element, StringBuilder text)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var tap = string.Empty;
            if (IsTappable(element))
            {
                targets.Add(element);
                tap = $"@{targets.Count} ";
            }
            var disabled = element is VisualElement enabled && !enabled.IsEnabled ? " (disabled)" : string.Empty;
            switch (element)
            {
                case Label label:
                    var value = label.FormattedText?.ToString() ?? label.Text;
                    if (IsText(value))
                    {
                        text.AppendLine("   " + tap + value);
                    }
                    else if (tap.Length > 0)
                    {
                        text.AppendLine("   " + tap + "(tap)");
                    }
                    break;
                case Entry entry:
                    targets.Add(entry);
                    var shown = entry.IsPassword ? new string('*', (entry.Text ?? string.Empty).Length) : entry.Text;
                    text.AppendLine($"   @{targets.Count} {entry.Placeholder}[{shown}]{(entry.IsFocused ? " <focus>" : string.Empty)}{disabled}");
                    break;
                case Picker picker:
                    targets.Add(picker);
                    text.AppendLine($"   @{targets.Count} {picker.Title}[{picker.SelectedItem}]{disabled}");
                    break;
                case DatePicker date:
                    targets.Add(date);
                    text.AppendLine($"   @{targets.Count} [{date.Date.ToString(date.Format)}]{disabled}");
                    break;
                case Switch toggle:
                    targets.Add(toggle);
                    text.AppendLine($"   @{targets.Count} switch [{(toggle.IsToggled ? "on" : "off")}]{disabled}");
                    break;
                case Button button:
                    targets.Add(button);
                    text.AppendLine($"   @{targets.Count} <{button.Text}>{disabled}");
                    break;
                case TabbedPage tabs:
                    // Only the current tab is on the screen; the tabs themselves are listed with the bars.
                    Write(tabs.CurrentPage, text);
                    return;
                case ListView list:
                    // Its rows are not logical children: Android's list shows its header, the rows its
                    // template makes (the module menu's programs, 7409 Consulta's boxes) and its footer.
                    // A row with no target of its own is one: a tap on it selects it.
                    Write(list.HeaderElement, text);
                    foreach (var cell in (XPlatform.GetRenderer(list) as ListViewRenderer)?.Cells ?? new List<Cell>())
                    {
                        var count = targets.Count;
                        var row = new StringBuilder();
                        Write(cell, row);
                        if (targets.Count == count)
                        {
                            targets.Add(cell);
                            var lines = row.Length == 0 ? "   (row)" + System.Environment.NewLine : row.ToString();
                            var selected = list.SelectedItem != null && list.SelectedItem.Equals(cell.BindingContext) ? " <selected>" : string.Empty;
                            row.Clear().Append($"   @{targets.Count} ").Append(lines.Substring(3).Insert(lines.IndexOf(System.Environment.NewLine) - 3, selected));
                        }
                        text.Append(row);
                    }
                    Write(list.FooterElement, text);
                    break;
                default:
                    if (tap.Length > 0)
                    {
                        text.AppendLine("   " + tap + "(tap)");
                    }
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Write(child, text);
            }
        }

        private void PrintScreen()
        {
            var screen = Screen();
            if (screen != lastScreen)
            {
                lastScreen = screen;
                output.Write(screen);
                output.Flush();
            }
        }
    }
}
