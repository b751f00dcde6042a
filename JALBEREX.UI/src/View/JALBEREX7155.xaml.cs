/*
 * A XAML-compiled BaseContentPage that adds nothing beyond loading its markup.
 */
using JALBEREX.Controls;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable CS0108
#pragma warning disable CS0162

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7155 : BaseContentPage
    {
        public JALBEREX7155()
        {
            // Builds the visual tree from XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
