/*
 * Code-behind for a tabbed page that, on each tab change, tells its view model which of the first
 * two tabs is selected.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7456 : BaseTabbedPage
    {
        public JALBEREX7456()
        {
            InitializeComponent();
        }

        private void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // A view model of another type makes the cast null, so nothing is set.
            var vm = ViewModel as JALBEREX7456ViewModel;

            if (vm != null)
            {
                var index = Children.IndexOf(CurrentPage);

                // Index 0 sets only TabReserva, index 1 only TabConsulta; a third tab clears both.
                vm.TabReserva = index == 0;
                vm.TabConsulta = index == 1;
            }
        }
    }
}
