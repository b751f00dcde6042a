using JALBEREX.Core;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7427{
        public JALBEREX7427(){
            // Must run first; named elements like scroll stay null until then.
            InitializeComponent();
        }
    }
}
