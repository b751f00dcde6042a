/*
 * A Xamarin.Forms base page that wraps the view given as PageContent with a floating default
 * button, a toast overlay and an entry popup, and exposes them through IMvvmView. The page's
 * Buttons list drives the floating button: ShowFloatButton shows the last item that has a Command,
 * and it runs on appearing, on a binding context change and on a caption change. Appearing and
 * disappearing run the view model's show and hide commands, and after appearing the page focuses
 * FirstControl. Size changes recompute orientation and content width, and each toast stamps
 * dtLastMessage so that only the newest one hides itself.
 */
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [ContentProperty("PageContent")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentPage : ContentPage, IMvvmView
    {
        /// <summary>
        /// Setting DefaultButtonCaption puts the caption on the first Buttons item, or adds a new
        /// item if the list is empty, and then refreshes the floating button. An item added here
        /// has no Command, so ShowFloatButton, which looks only at items with a Command, does not
        /// show it.
        /// </summary>
        public static readonly BindableProperty DefaultButtonCaptionProperty = BindableProperty.Create(propertyName: "DefaultButtonCaption",
                                                   returnType: typeof(string),
                                                   declaringType: typeof(BaseContentPage),
                                                   defaultValue: default(string),
                                                   defaultBindingMode: BindingMode.OneWay,
                                                   propertyChanged: DefaultButtonCaptionChanged);
        /// <summary>
        /// Because of the ContentProperty attribute, views written inside this page in XAML are
        /// assigned to PageContent. Each change replaces whatever PageContentLayout holds.
        /// </summary>
        public static readonly BindableProperty PageContentProperty = BindableProperty.Create(propertyName: "PageContent",
                                                    returnType: typeof(View),
                                                    declaringType: typeof(BaseContentPage),
                                                    defaultValue: default(View),
                                                    defaultBindingMode: BindingMode.OneWay,
                                                    propertyChanged: PageContentChanged);
        /// <summary>
        /// This field is per instance, so each page creates its own property and its own default
        /// list, which ShowButton and DefaultButtonCaptionChanged fill in place.
        /// </summary>
        public readonly BindableProperty ButtonsProperty = BindableProperty.Create(propertyName: "Buttons",
                                                    returnType: typeof(IList<FloatButtonItem>),
                                                    declaringType: typeof(BaseContentPage),
                                                    defaultValue: new List<FloatButtonItem>(),
                                                    defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// When false, ShowFloatButton hides FABDefault even if an item has a Command.
        /// </summary>
        public bool EnableDefaultCommand { get; set; } = true;
        private StackOrientation _deviceOrientation = StackOrientation.Vertical;
        private double _contentWidth = 0;
        /// <summary>
        /// Holds the ticks of the newest toast, so that an older toast's delayed hide can see it
        /// has been replaced.
        /// </summary>
        public long dtLastMessage;
        private bool _isIndicatorVisible;
        /// <summary>
        /// Holds the latest caption and command asked for, so that a call made during an animation
        /// has its values applied once the button is out of view.
        /// </summary>
        private string _defaultButtonText;
        private System.Windows.Input.ICommand _defaultButtonCommand;
        public BaseContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The 250 ms wait runs before the button is shown. The view model's show command runs
        /// after the button and before focus moves to FirstControl.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(250);
            await ShowFloatButton();

            ViewModel?.ExecuteOnShowCommand?.Execute(null);
            await SetFocusFirstControl();
        }

        protected override void OnDisappearing()
        {
            // The hide command runs while the button is still visible. The button is then hidden,
            // and the base class runs last.
            ViewModel?.ExecuteOnHideCommand?.Execute(null);
            CloseDefaultButton();

            base.OnDisappearing();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Each change to a BaseViewModel binding context adds a handler that forwards its
            // property changes to OnViewModelPropertyModified.
            if (BindingContext is BaseViewModel vm)
            {
                vm.PropertyChanged += OnViewModelPropertyModified;
            }
            // The page's binding context is copied to every button item, so bindings on an item
            // resolve against the same view model.
            foreach (BindableObject item in Buttons)
            {
                BindableObject.SetInheritedBindingContext(item, BindingContext);
            }

            await ShowFloatButton();
        }

        /// <summary>
        /// Subclasses override this to react to view model property changes. The base version does
        /// nothing.
        /// </summary>
        public virtual void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e) { }

        private static void PageContentChanged(BindableObject obj, object oldValue, object newValue)
        {
            var page = obj as BaseContentPage;
            // Clearing first keeps exactly one view in PageContentLayout. InvalidateMeasure then
            // makes the page lay itself out again for the new view.
            page.PageContentLayout.Children.Clear();
            page.PageContentLayout.Children.Add((View)newValue);
            page.InvalidateMeasure();
        }

        private static void DefaultButtonCaptionChanged(BindableObject obj, object oldValue, object newValue)
        {
            // The work is sent to the main thread because it changes Buttons and, through
            // ShowFloatButton, the FABDefault view.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var page = obj as BaseContentPage;
                if (page.Buttons.Count > 0)
                    page.Buttons[0].Caption = (string)newValue;
                else
                    page.Buttons.Add(new FloatButtonItem { Caption = (string)newValue });
                await page.ShowFloatButton();
            });
        }

        public async Task SetFocusFirstControl()
        {
            if (FirstControl != null)
                await SetFocus(FirstControl);
        }

        /// <summary>
        /// Null returns at once. After a 200 ms delay, an EntryControl or DatePickerControl gets
        /// focus on the main thread, and any other type is ignored.
        /// </summary>
        public async Task SetFocus(object control)
        {
            if (control is null)
                return;

            await Task.Delay(200);
            Device.BeginInvokeOnMainThread(() =>
            {
                if (control is EntryControl)
                    (control as EntryControl).SetFocus();
                else if (control is JALBEREX.Controls.DatePickerControl)
                    (control as JALBEREX.Controls.DatePickerControl).SetFocus();
            });
        }

        public View PageContent
        {
            get { return (View)GetValue(PageContentProperty); }
            set { SetValue(PageContentProperty, value); }
        }

        public IList<FloatButtonItem> Buttons
        {
            get { return (IList<FloatButtonItem>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        public string DefaultButtonCaption
        {
            get { return (string)GetValue(DefaultButtonCaptionProperty); }
            set { SetValue(DefaultButtonCaptionProperty, value); }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            SetScreenAspects();
        }

        /// <summary>
        /// For example, a wide-screen device at 1024 by 768 gets Horizontal and a ContentWidth of
        /// 1024 / 2 - 2 = 510. At 768 by 1024 it gets Vertical and 766. A square size counts as
        /// portrait, not landscape.
        /// </summary>
        private void SetScreenAspects()
        {
            const int margin = 2;

            IsDeviceInLandscape = Height < Width;
            IsDeviceInPortrait = Width <= Height;

            if (IsWideScreeenDevice && IsDeviceInLandscape)
            {
                DeviceOrientation = StackOrientation.Horizontal;
                ContentWidth = (Width / 2) - margin;
            }
            else
            {
                DeviceOrientation = StackOrientation.Vertical;
                ContentWidth = Width - margin;
            }
        }

        /// <summary>
        /// PropertyChanged is raised only when the value changes, so bindings on DeviceOrientation,
        /// ContentWidth and IsIndicatorVisible update just once for each real change.
        /// </summary>
        public StackOrientation DeviceOrientation
        {
            get { return _deviceOrientation; }
            set
            {
                if (_deviceOrientation != value)
                {
                    _deviceOrientation = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsWideScreeenDevice => DeviceExtensions.IsWideScreeenDevice();

        public double ContentWidth
        {
            get { return _contentWidth; }
            set
            {
                if (_contentWidth != value)
                {
                    _contentWidth = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsDeviceInPortrait { get; set; }

        public bool IsDeviceInLandscape { get; set; }

        public object FirstControl { get; set; }

        public bool IsIndicatorVisible
        {
            get { return _isIndicatorVisible; }
            set
            {
                if (_isIndicatorVisible != value)
                {
                    _isIndicatorVisible = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Setting ViewModel replaces BindingContext, which runs OnBindingContextChanged. Reading
        /// it gives null when the context is not an IViewModel.
        /// </summary>
        public IViewModel ViewModel
        {
            get { return BindingContext as IViewModel; }
            set { BindingContext = value; }
        }

        /// <summary>
        /// DisplayDefaultButton sets this while FABDefault is sliding, so that an overlapping call
        /// does not start a second animation.
        /// </summary>
        public bool IsAnimating { get; private set; }

        #region Métodos IMvvmView
        /// <summary>
        /// Uses the navigation of Shell's current page, not of this page instance.
        /// </summary>
        public static INavigation FormsNavigation => (Xamarin.Forms.Shell.Current.CurrentPage as Page).Navigation;

        /// <summary>
        /// Overwrites the last item's caption and command, or adds an item when the list is empty,
        /// so repeated calls reuse a single item.
        /// </summary>
        public async Task ShowButton(string text, System.Windows.Input.ICommand command)
        {
            var floatButtonItem = Buttons.LastOrDefault();
            if (floatButtonItem != null)
            {
                floatButtonItem.Caption = text;
                floatButtonItem.Command = command;
            }
            else
                Buttons.Add(new FloatButtonItem { Caption = text, Command = command });

            await ShowFloatButton();
        }

        /// <summary>
        /// Clearing the last item's command makes ShowFloatButton fall back to an earlier item that
        /// has a Command, or hide the button if none is left.
        /// </summary>
        public async Task HideButton()
        {
            var floatButtonItem = Buttons.LastOrDefault();
            if (floatButtonItem != null)
            {
                floatButtonItem.Caption = null;
                floatButtonItem.Command = null;
            }

            await ShowFloatButton();
        }

        public async Task ShowDefaultButton(string text, System.Windows.Input.ICommand command)
        {
            await DisplayDefaultButton(text, command);
        }

        public virtual void HideDefaultButton()
        {
            CloseDefaultButton();
        }

        private async Task DisplayDefaultButton(string text, System.Windows.Input.ICommand command)
        {
            // These are the button's resting bounds. It slides 100 units below them and then back
            // to them.
            Rectangle bounds = AbsoluteLayout.GetLayoutBounds(FABDefault);
            // Animation runs only when the caption or command differs, or the button is hidden,
            // and no animation is already running. An overlapping call stores its values and
            // applies them at once without animating.
            var animate = (text != FABDefault.Caption || command != FABDefault.Command || !FABDefault.IsVisible) && !IsAnimating;
            _defaultButtonText = text;
            _defaultButtonCommand = command;

            if (animate)
            {
                IsAnimating = true;
                // The button slides 100 units down while fading out. Its caption and command are
                // swapped while it is out of view, for those of the latest call (a call made
                // meanwhile has set them already), and then it slides back in.
                await Task.WhenAll(FABDefault.TranslateTo(bounds.X, bounds.Y + 100, 150, Easing.SinOut),
                                   FABDefault.FadeTo(0, 250));
            }
            FABDefault.Caption = _defaultButtonText;
            FABDefault.Command = _defaultButtonCommand;
            FABDefault.IsVisible = true;
            if (animate)
            {
                await Task.WhenAll(FABDefault.TranslateTo(bounds.X, bounds.Y, 150, Easing.SinOut),
                                   FABDefault.FadeTo(1, 250));
            }

            IsAnimating = false;
        }

        private void CloseDefaultButton()
        {
            FABDefault.IsVisible = false;
        }

        protected virtual async Task ShowFloatButton()
        {
            // The last item with a non-null Command wins. Items without a Command are skipped,
            // whatever their caption.
            var buttonInfo = Buttons.LastOrDefault(b => b.Command != null);
            if (EnableDefaultCommand && buttonInfo != null)
                await DisplayDefaultButton(buttonInfo.Caption, buttonInfo.Command);
            else
                CloseDefaultButton();
        }

        public virtual void ExecuteDefaultButton()
        {
            // The command is read from FABDefault at run time on the main thread, and it runs only
            // if CanExecute(null) returns true.
            Device.BeginInvokeOnMainThread(() =>
            {
                var cmd = FABDefault?.Command;
                if (cmd != null && cmd.CanExecute(null))
                    cmd.Execute(null);
            });
        }

        public async Task DisplayMessage(string message)
        {
            await DisplayMessage(message, new DialogOptions());
        }

        /// <summary>
        /// A non-empty message sets the text and the colors from options on the main thread. A null
        /// or empty message queues a hide instead. ShowAnimatedMessage is queued in both cases.
        /// </summary>
        public async Task DisplayMessage(string message, DialogOptions options)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!string.IsNullOrEmpty(message))
                {
                    ToastMessage.Text = message;
                    ToastMessage.TextColor = (Color)options.ForeColor;
                    ToastMessage.BackgroundColor = (Color)options.BackgroundColor;
                    ToastBack.BackgroundColor = (Color)options.BackgroundColor;
                    await Task.CompletedTask;
                }
                else
                    await HideAnimatedMessage();
            });

            await ShowAnimatedMessage();
        }

        private async Task ShowAnimatedMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // For example, toast A starts at 0 s and toast B at 3 s. At 5 s, A's stamp no
                // longer matches, so it leaves B alone, and B hides itself at 8 s.
                var dtMsg = dtLastMessage = DateTime.Now.Ticks;
                ToastBack.IsVisible = true;
                ToastMessage.IsVisible = true;
                await Task.WhenAll(ToastBack.FadeTo(0.92, 250),
                                   ToastMessage.FadeTo(0.92, 250));

                await Task.Delay(5000);
                if (dtMsg == dtLastMessage && ToastBack.IsVisible)
                    await HideAnimatedMessage();
            });

            await Task.CompletedTask;
        }

        /// <summary>
        /// Tapping the toast background hides it at once, without waiting for the five-second
        /// timer.
        /// </summary>
        private void ToastBack_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await HideAnimatedMessage();
            });
        }

        private async Task HideAnimatedMessage()
        {
            await Task.WhenAll(ToastBack.FadeTo(0, 250),
                                   ToastMessage.FadeTo(0, 250));
            // Visibility is turned off only after the fade ends, so that the hidden overlay no
            // longer takes taps and the five-second check in ShowAnimatedMessage sees it as gone.
            ToastBack.IsVisible = false;
            ToastMessage.IsVisible = false;
        }

        /// <summary>
        /// Switches the shared popup to text format before showing it, because
        /// DisplayNumericInputBox may have left it in numeric format.
        /// </summary>
        public async Task<string> DisplayInputBox(string message, string initialMessage = "")
        {
            EntryPopup.SetTextFormat();
            return await EntryPopup.ShowEntryPopup(message, initialMessage);
        }

        public async Task<string> DisplayNumericInputBox(string message)
        {
            EntryPopup.SetNumericFormat();
            return await EntryPopup.ShowEntryPopup(message, "");
        }

        public void DisplayError(Exception ex)
        {
            // JALBEREXException messages are shown as a warning. Any other exception is shown as
            // an error.
            if (ex is JALBEREXException )
                DisplayAlert(ex.Message);
            else
                DisplayError(ex.Message);
        }

        /// <summary>
        /// These call ContentPage.DisplayAlert with the titles "Aviso" and "ERRO" and do not await
        /// it, so they return before the alert is closed.
        /// </summary>
        public void DisplayAlert(string message)
        {
            DisplayAlert("Aviso", message, "OK");
        }

        public void DisplayError(string message)
        {
            DisplayAlert("ERRO", message, "OK");
        }
        #endregion
    }
}
