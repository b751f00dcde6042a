/*
 * A XAML-compiled control derived from BaseLabelControl; its constructor loads the markup-defined
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LabelWrap : BaseLabelControl
	{
		public LabelWrap()
		{
			InitializeComponent();
		}
	}
}
