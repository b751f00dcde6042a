/*
 * Runs a command when a named property changes on the object supplied through OnContext. On each
 * binding-context change, the PropertyChanged handler is moved by reflection from the previously
 * registered object to the current OnContext value. Notifications are filtered by PropertyName,
 * and the property is read by reflection. The command runs only if the value differs from the last
 * one seen and CanExecute allows it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls.Behaviors
{
    public class PropertyChangedToCommandBehavior : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty PropertyNameProperty =
            BindableProperty.Create(
                nameof(PropertyName), typeof(string), typeof(PropertyChangedToCommandBehavior));

        public static readonly BindableProperty OnContextProperty =
            BindableProperty.Create(
                nameof(OnContext), typeof(object), typeof(PropertyChangedToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command), typeof(ICommand), typeof(PropertyChangedToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        /// <summary>
        /// Holds the delegate added to the registered object's event, so this exact instance can be
        /// removed later; null means nothing is registered.
        /// </summary>
        PropertyChangedEventHandler _eventHandler;
        /// <summary>
        /// Last property value that triggered the command, compared by reference in OnEvent.
        /// </summary>
        private object _oldValue;
        private object _registeredContext;

        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        public object OnContext
        {
            get => GetValue(OnContextProperty);
            set => SetValue(OnContextProperty, value);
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

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            DeregisterEvent(_registeredContext, "PropertyChanged");

            base.OnDetachingFrom(bindable);
        }

        protected override void OnBindingContextChanged()
        {
            // The base call first copies the element's binding context to the behavior. OnContext,
            // usually bound against that context, is therefore current before it is read below.
            base.OnBindingContextChanged();

            // Deregistering first keeps at most one object subscribed at a time.
            DeregisterEvent(_registeredContext, "PropertyChanged");
            RegisterEvent(OnContext, "PropertyChanged");
        }

        void RegisterEvent(object context, string eventName)
        {
            if (string.IsNullOrWhiteSpace(eventName))
            {
                return;
            }

            // A null OnContext leaves nothing registered, so notifications stop until a later
            // context change supplies an object.
            if (context == null)
            {
                return;
            }

            // The event is looked up by name at runtime, so any object type with a public
            // PropertyChanged event works; a type without it raises the exception below.
            EventInfo eventInfo = context.GetType().GetRuntimeEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(string.Format("NavigateWhenChangeBehavior: Can't register the '{0}' event.", eventName));
            }

            _eventHandler = OnEvent;
            eventInfo.AddEventHandler(context, _eventHandler);
            _registeredContext = context;
        }

        void DeregisterEvent(object context, string eventName)
        {
            if (string.IsNullOrWhiteSpace(eventName))
            {
                return;
            }

            // A null handler means no prior registration; since both fields are set together,
            // _registeredContext is non-null whenever the lookup below runs.
            if (_eventHandler == null)
            {
                return;
            }

            EventInfo eventInfo = context.GetType().GetRuntimeEvent(eventName);
            if (eventInfo != null)
            {
                eventInfo.RemoveEventHandler(context, _eventHandler);
            }

            _eventHandler = null;
            _registeredContext = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            PropertyChangedEventArgs args = eventArgs as PropertyChangedEventArgs;

            if(args.PropertyName != PropertyName)
                return;

            // Reads the current value by reflection from the object that raised the event, using
            // the same PropertyName.
            object arg = sender.GetType().GetRuntimeProperty(PropertyName).GetValue(sender);

            // If the property returns the same instance as last time, the command is skipped.
            if(arg == _oldValue)
                return;

            _oldValue = arg;

            ExecuteCommand();
        }

        void ExecuteCommand()
        {
            if (Command == null)
            {
                return;
            }

            object commandParameter = null;

            if(CommandParameter != null)
            {
                commandParameter = CommandParameter;
            }

            // The same parameter goes to CanExecute and Execute; a command that refuses it is not
            // run and nothing is reported.
            if (Command.CanExecute(commandParameter))
            {
                Command.Execute(commandParameter);
            }
        }
    }
}
