/*
 * Base behavior that keeps a reference to the element it is attached to and copies that element's
 * binding context onto the behavior. Bindings declared on the behavior then resolve against the
 * same context as the element.
 */
using Xamarin.Forms;

namespace JALBEREX.Controls.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T: BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            
            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;

            // Subscribing here and unsubscribing on detach keeps later binding-context changes
            // reaching the behavior only while it is attached.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, System.EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
