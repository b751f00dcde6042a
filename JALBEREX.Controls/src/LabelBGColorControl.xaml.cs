/*
 * A label control whose bindable IsDetailed flag swaps colours across the whole application. Each
 * change copies either the detailed or the normal colour pair into the APP_BackColorSwitch and
 * APP_TextColorSwitch entries of Application.Current.Resources. Because those entries are shared,
 * whichever instance changed last decides what they hold.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelBGColorControl : BaseLabelControl
    {
        public static readonly BindableProperty IsDetailedProperty = BindableProperty.Create(propertyName: nameof(IsDetailed),
            returnType: typeof(Boolean), declaringType: typeof(LabelBGColorControl),
            defaultValue: false, defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnValueChanged);
        public LabelBGColorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This callback fires only when the value actually changes, so a control that keeps the
        /// default false never runs it. Until some instance changes IsDetailed, the switch entries
        /// keep whatever the resources already held.
        /// </summary>
        static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ResourceDictionary resources = Application.Current.Resources;

            if (System.Convert.ToBoolean(newValue))
            {
                resources["APP_BackColorSwitch"] = resources["APP_BackColorDetailed"];
                resources["APP_TextColorSwitch"] = resources["APP_TextColorDetailed"];
            }
            else
            {
                resources["APP_BackColorSwitch"] = resources["APP_BackColor"];
                resources["APP_TextColorSwitch"] = resources["APP_TextColor"];
            }
        }

        public bool IsDetailed
        {
            get { return (bool)GetValue(IsDetailedProperty); }
            set { SetValue(IsDetailedProperty, value); }
        }

    }
}
