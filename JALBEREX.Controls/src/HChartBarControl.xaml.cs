/*
 * A horizontal bar gauge built from ten boxes declared in XAML. Whenever Value, Minimum or Maximum
 * changes, Populate works out where Value sits in the Minimum–Maximum range, shows one box per
 * tenth of that range, and writes the percentage into PercentualText. The constructor gathers the
 * boxes into an array after InitializeComponent, and Populate indexes that array.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HChartBarControl : Grid
    {
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.Create(nameof(ColumnSpan), typeof(int), typeof(HChartBarControl), 1, BindingMode.TwoWay);
        public int ColumnSpan { get { return (int)GetValue(ColumnSpanProperty); } set { SetValue(ColumnSpanProperty, value); } }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(HChartBarControl), 0.0, BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) => { Populate(bindable); });
        public double Minimum { get { return (double)GetValue(MinimumProperty); } set { SetValue(MinimumProperty, value); } }

        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(HChartBarControl), 0.0, BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) => { Populate(bindable); });
        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(HChartBarControl), 0.0, BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) => { Populate(bindable); });
        public double Maximum { get { return (double)GetValue(MaximumProperty); } set { SetValue(MaximumProperty, value); } }

        /// <summary>
        /// The default text stays until Value, Minimum or Maximum first changes, after which
        /// Populate overwrites it.
        /// </summary>
        public static readonly BindableProperty PercentualTextProperty = BindableProperty.Create(nameof(PercentualText), typeof(string), typeof(HChartBarControl), "0,0%", BindingMode.TwoWay);
        public string PercentualText { get { return (string)GetValue(PercentualTextProperty); } set { SetValue(PercentualTextProperty, value); } }

        /// <summary>
        /// Divides Value minus Minimum by one percent of the range. For example,
        /// Minimum 0, Maximum 200 and Value 50 give 25. A zero or negative range leaves the result
        /// at 0.
        /// </summary>
        private double Percentual { get { double result = 0; try {  if(Maximum - Minimum > 0) { result = (Value - Minimum) / ((Maximum - Minimum) / 100); } } catch { } return result; } }

        private BoxView[] boxBars;

        public HChartBarControl()
        {
            InitializeComponent();

            // Array order sets fill order: box i is shown when i is below the stop count, so
            // BoxBar0 lights first.
            boxBars = new BoxView[] { BoxBar0, BoxBar1, BoxBar2, BoxBar3, BoxBar4, BoxBar5, BoxBar6, BoxBar7, BoxBar8, BoxBar9 };
        }

        private static void Populate(BindableObject bindable)
        {
            var control = bindable as HChartBarControl;

            double percentual = 0;
            int stop = 0;
            try
            {
                percentual = control.Percentual;
                // Convert.ToInt32 rounds half to even, so 25% gives 2.5 and then 2 boxes, while
                // 35% gives 3.5 and then 4 boxes. Results above 100% give a count over 10, so
                // every box shows. Negative results show none.
                stop = Convert.ToInt32(percentual / 10);
            }
            catch { }

            // The bound of 10 matches the ten boxes in the array.
            for(int i = 0; i < 10; i++)
            {
                control.boxBars[i].SetVisibility(i < stop);
            }

            // N1 gives one decimal place using the current culture's separators, so 25 becomes
            // 25.0 followed by the percent sign.
            control.PercentualText = percentual.ToString("N1") + "%";
        }
    }
}
