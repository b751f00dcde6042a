// Stands in for Xamarin.Forms.Platform.Android: the platform that shows an activity's pages. Headless:
// it draws nothing, but does for the pages what the Android renderers do (makes them platform-enabled,
// creates the Shell's current page, gives text fields, pickers and date pickers, in a list's rows too,
// native views that take focus and text) and answers DisplayAlert, DisplayActionSheet and DisplayPromptAsync with Android dialogs.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;
using AndroidActivity = global::Android.App.Activity;
using AlertDialog = global::Android.App.AlertDialog;

namespace Xamarin.Forms.Platform.Android
{
    public class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers =
            new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private static Platform current;

        private readonly AndroidActivity activity;
        private Page root;
        private bool attached;

        internal Platform(AndroidActivity activity)
        {
            this.activity = activity;
            // Creating a Platform drops the previous one's popup subscriptions, so only the newest
            // activity shows dialogs; Xamarin.Forms instead keeps a popup handler per activity
            // that answers only pages belonging to that activity.
            if (current != null)
            {
                current.UnsubscribePopups();
            }
            current = this;
            SubscribePopups();
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return element != null && renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.AddOrUpdate(element, renderer);
        }

        internal void SetPage(Page page)
        {
            if (root is Shell oldShell)
            {
                oldShell.Navigated -= OnShellNavigated;
                oldShell.PropertyChanged -= OnShellPropertyChanged;
            }
            root = page;
            if (attached)
            {
                Show();
            }
        }

        /// <summary>The activity's window is up (after OnResume): the main page is drawn and appears.</summary>
        internal void Attach()
        {
            if (attached)
            {
                return;
            }
            attached = true;
            Show();
        }

        private void Show()
        {
            if (root == null)
            {
                return;
            }
            root.DescendantAdded += OnDescendantAdded;
            Render(root);
            if (root is Shell shell)
            {
                shell.Navigated += OnShellNavigated;
                shell.PropertyChanged += OnShellPropertyChanged;
                shell.SendAppearing();
                RealizeShellContent(shell);
            }
            else
            {
                root.SendAppearing();
            }
        }

        /// <summary>A Shell creates the page of its current content only when the platform asks for it.</summary>
        private void RealizeShellContent(Shell shell)
        {
            var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (content != null)
            {
                Render(((IShellContentController)content).GetOrCreateContent());
            }
        }

        private void OnShellNavigated(object sender, ShellNavigatedEventArgs e)
        {
            RealizeShellContent((Shell)sender);
        }

        private void OnShellPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Shell.CurrentState) || e.PropertyName == nameof(Shell.CurrentItem))
            {
                RealizeShellContent((Shell)sender);
            }
        }

        private void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            Render(e.Element);
        }

        private void Render(Element element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var item in new[] { element }.Concat(((IElementController)element).Descendants()))
            {
                if (item is VisualElement visual && GetRenderer(visual) == null)
                {
                    if (visual is Page page)
                    {
                        page.IsPlatformEnabled = true;
                    }
                    else if (visual is Entry entry)
                    {
                        new EntryRenderer(activity).SetElement(entry);
                    }
                    else if (visual is Picker picker)
                    {
                        new PickerRenderer(activity).SetElement(picker);
                    }
                    else if (visual is DatePicker date)
                    {
                        new DatePickerRenderer(activity).SetElement(date);
                    }
                    else if (visual is ListView list)
                    {
                        new ListViewRenderer(activity, Render).SetElement(list);
                    }
                }
            }
        }

        private void SubscribePopups()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (sender, args) =>
            {
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(args.Title);
                builder.SetMessage(args.Message);
                if (args.Accept != null)
                {
                    builder.SetPositiveButton(args.Accept, (o, e) => args.Result.TrySetResult(true));
                }
                builder.SetNegativeButton(args.Cancel, (o, e) => args.Result.TrySetResult(false));
                builder.SetOnDismissListener(new DismissListener(() => args.Result.TrySetResult(false)));
                builder.Create().Show();
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (sender, args) =>
            {
                var items = (args.Destruction != null ? new[] { args.Destruction } : new string[0]).Concat(args.Buttons ?? new string[0]).ToArray();
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(args.Title);
                builder.SetItems(items, (o, e) => args.Result.TrySetResult(items[e.Which]));
                if (args.Cancel != null)
                {
                    builder.SetNegativeButton(args.Cancel, (o, e) => args.Result.TrySetResult(args.Cancel));
                }
                builder.SetOnDismissListener(new DismissListener(() => args.Result.TrySetResult(null)));
                builder.Create().Show();
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (sender, args) =>
            {
                // Only the initial text is applied here; Xamarin.Forms also turns the prompt's
                // Placeholder into the hint, its MaxLength into a length filter and its Keyboard
                // into the input type.
                var input = new FormsEditText(activity) { Text = args.InitialValue ?? string.Empty };
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(args.Title);
                builder.SetMessage(args.Message);
                builder.SetView(input);
                builder.SetPositiveButton(args.Accept, (o, e) => args.SetResult(input.Text));
                builder.SetNegativeButton(args.Cancel, (o, e) => args.SetResult(null));
                builder.SetOnDismissListener(new DismissListener(() => args.Result.TrySetResult(null)));
                builder.Create().Show();
            });
        }

        private void UnsubscribePopups()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
        }

        internal sealed class DismissListener : Java.Lang.Object, global::Android.Content.IDialogInterfaceOnDismissListener
        {
            private readonly Action action;

            public DismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(global::Android.Content.IDialogInterface dialog)
            {
                action();
            }
        }
    }
}
