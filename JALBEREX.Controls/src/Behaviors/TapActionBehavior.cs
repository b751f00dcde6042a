/*
 * Turns a tap on the attached view into a command call followed by optional modal navigation.
 * Attaching adds a tap gesture recognizer whose command awaits ExecuteCommandAndNavigate. That
 * method runs Command with CommandParameter. Then, if ViewModel is a BaseViewModel, it picks the
 * view alias set for the current device idiom and pushes it modally through the shared navigation
 * service. A flag ignores taps that arrive while an earlier tap is still being handled.
 */
using JALBEREX.Common;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls.Behaviors
{
    public class TapActionBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(
                nameof(ViewModel), typeof(object), typeof(TapActionBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command), typeof(ICommand), typeof(TapActionBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter), typeof(object), typeof(TapActionBehavior));

        public static readonly BindableProperty InputConverterProperty =
            BindableProperty.Create(
                nameof(Converter), typeof(IValueConverter), typeof(TapActionBehavior));

        public static readonly BindableProperty PhoneViewAliasProperty =
            BindableProperty.Create(
                nameof(PhoneViewAlias), typeof(string), typeof(TapActionBehavior));

        public static readonly BindableProperty TabletViewAliasProperty =
            BindableProperty.Create(
                nameof(TabletViewAlias), typeof(string), typeof(TapActionBehavior));

        public static readonly BindableProperty DesktopViewAliasProperty =
            BindableProperty.Create(
                nameof(DesktopViewAlias), typeof(string), typeof(TapActionBehavior));

        /// <summary>
        /// True from the start of a tap's handling until its navigation finishes; taps during that
        /// window are dropped.
        /// </summary>
        bool isExecuting = false;

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(InputConverterProperty);
            set => SetValue(InputConverterProperty, value);
        }

        public string PhoneViewAlias
        {
            get => (string)GetValue(PhoneViewAliasProperty);
            set => SetValue(PhoneViewAliasProperty, value);
        }

        public string TabletViewAlias
        {
            get => (string)GetValue(TabletViewAliasProperty);
            set => SetValue(TabletViewAliasProperty, value);
        }

        public string DesktopViewAlias
        {
            get => (string)GetValue(DesktopViewAliasProperty);
            set => SetValue(DesktopViewAliasProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            RegisterTap();
        }

        private void RegisterTap()
        {
            var tapGesture = new TapGestureRecognizer();

            tapGesture.Command = OnTap();

            // AssociatedObject was set by the base OnAttachedTo just before RegisterTap is called,
            // so it is non-null here.
            AssociatedObject.GestureRecognizers.Add(tapGesture);
        }

        bool ExecuteCommand()
        {
            // Runs only when a command is set and accepts the parameter; the result tells whether
            // it ran.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
                return true;
            }

            return false;
        }

        ICommand OnTap()
        {
            // The async lambda is not awaited by the recognizer, so repeated taps can start new
            // calls; overlap is prevented by isExecuting, not by waiting.
            return new Command(async () =>
            {
                await ExecuteCommandAndNavigate();
            });
        }

        async System.Threading.Tasks.Task ExecuteCommandAndNavigate()
        {
            if (isExecuting)
            {
                return;
            }

            isExecuting = true;

            // The command runs synchronously before navigation starts, and navigation is attempted
            // whether or not the command ran.
            ExecuteCommand();

            await Navigate();

            isExecuting = false;
        }

        async System.Threading.Tasks.Task Navigate()
        {
            // Without a BaseViewModel there is nothing to pass to the navigation service, so only
            // the command runs.
            if (!(ViewModel is BaseViewModel viewModel))
            {
                return;
            }

            string viewAlias = null;

            // Only the alias for the current idiom is considered, with no fallback. For example,
            // on a tablet with only PhoneViewAlias set, viewAlias stays null and no page is
            // pushed. Idioms other than phone, tablet and desktop never navigate.
            if (Device.Idiom == TargetIdiom.Phone && PhoneViewAlias != null)
            {
                viewAlias = PhoneViewAlias;
            }
            else if (Device.Idiom == TargetIdiom.Tablet && TabletViewAlias != null)
            {
                viewAlias = TabletViewAlias;
            }
            else if (Device.Idiom == TargetIdiom.Desktop && DesktopViewAlias != null)
            {
                viewAlias = DesktopViewAlias;
            }

            if (viewAlias != null)
            {
                // NavigationService is static on BaseViewModel, so every behavior instance uses
                // the same navigation service.
                await BaseViewModel.NavigationService.PushModalAsync(viewModel, viewAlias);
            }
        }
    }
}
