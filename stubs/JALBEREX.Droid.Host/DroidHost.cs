// The device, for JALBEREX Mobile: what Android does to run the app (DESIGN.md, "The start").
// - lays /sdcard/sysd/settings.xml from the settings file that ships with the main code (or from the
//   file named as its first argument, e.g. 003_JALBEREXCommon/settings.webservice.xml);
// - creates JALBEREXActivity and runs OnCreate, OnStart and OnResume, then the main thread's queue;
// - delivers each input line as a scanner read: a broadcast with the action and extra that
//   BarCodeBroadcastReceiver listens for;
// - while a dialog is open, takes the next line as the button tapped (its text, or an item's number;
//   for a prompt, the text typed, then OK); a line that names no button is a scanner read;
// - a line "@N" taps the N-th field or button listed on the page (focuses a field, clicks a button),
//   "@L2" presses the scanner's L2 key; "@menu" lists the side menu's items, "@menu N" taps the N-th;
// - prints the current page and its texts (and any dialog or toast) whenever they change.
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
using View = Xamarin.Forms.View;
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
            var lines = new BlockingCollection<string>();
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
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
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
            else if (line.StartsWith("@") && int.TryParse(line.Substring(1), out var number))
            {
                if (dialog != null)
                {
                    output.WriteLine("(a dialog is open: tap one of its buttons)");
                }
                else
                {
                    Tap(number);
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
            if (int.TryParse(number, out var item) && item >= 1 && item <= items.Count)
            {
                ((IShellController)shell).OnFlyoutItemSelected(items[item - 1]);
                return;
            }
            for (var i = 0; i < items.Count; i++)
            {
                output.WriteLine($"   @menu {i + 1} {(items[i] as BaseShellItem)?.Title ?? (items[i] as MenuItem)?.Text}");
            }
        }

        private void Tap(int number)
        {
            if (number < 1 || number > targets.Count)
            {
                output.WriteLine("(nothing numbered " + number + " on the page)");
                return;
            }
            var target = targets[number - 1];
            if (target is Button button)
            {
                ((IButtonController)button).SendClicked();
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
            text.AppendLine("== " + (page == null ? "(no page)" : page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? string.Empty : " \"" + page.Title + "\"")));
            if (page != null)
            {
                Write(page, text);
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
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var tap = string.Empty;
            if (element is View tappable && !(element is Button) && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                targets.Add(tappable);
                tap = $"@{targets.Count} ";
            }
            switch (element)
            {
                case Label label:
                    var value = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(value) && !value.All(c => c >= '\uE000' && c <= '\uF8FF'))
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
                    text.AppendLine($"   @{targets.Count} {entry.Placeholder}[{shown}]{(entry.IsFocused ? " <focus>" : string.Empty)}");
                    break;
                case Picker picker:
                    targets.Add(picker);
                    text.AppendLine($"   @{targets.Count} {picker.Title}[{picker.SelectedItem}]");
                    break;
                case Button button:
                    targets.Add(button);
                    text.AppendLine($"   @{targets.Count} <{button.Text}>{(button.IsEnabled ? string.Empty : " (disabled)")}");
                    break;
                case ListView list:
                    // Its rows are not logical children: Android's list shows the rows its template
                    // makes (the module menu's programs, 7409 Consulta's boxes).
                    foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                    {
                        Write(cell, text);
                    }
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
