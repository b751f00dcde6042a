/*
 * Hooks a named event of the attached view by reflection when the behavior attaches and unhooks it
 * when the behavior detaches, turning each raise into a call of Command. The handler delegate is
 * stored between the two calls, so detaching removes the very delegate that attaching added.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls.Behaviors
{
    /// <summary>
    /// Runs Command when the event named by EventName is raised on the view it is attached to.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        Delegate _eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // The event is chosen from EventName at this moment; setting EventName later does not
            // hook the new event.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            DeregisterEvent(EventName);
            base.OnDetachingFrom(bindable);
        }

        void RegisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return;

            // GetRuntimeEvent searches the view's actual runtime type, so events declared by
            // subclasses are found; an unknown name throws ArgumentException at attach time.
            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo == null)
                throw new ArgumentException(string.Format("EventToCommandBehavior: Can't register the '{0}' event.", name));

            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes object for both arguments, so it can be bound to the event's own
            // handler type whatever its event-args class.
            _eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, _eventHandler);
        }

        void DeregisterEvent(string name)
        {
            // Nothing was registered, so there is nothing to remove.
            if (string.IsNullOrWhiteSpace(name) || _eventHandler == null)
                return;

            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            eventInfo?.RemoveEventHandler(AssociatedObject, _eventHandler);
            _eventHandler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            // The event arguments are not passed on; Command always receives null, in both
            // CanExecute and Execute.
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }
}
