using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// A control consisting of a caption label butting against a label that displays a value styled as a link.
    /// </summary>
    /// <remarks>
    /// Note that it is expected that a label wrap in a grid column of min width 0 and star width.
    /// If this control is to behave as expected when resized.
    /// (Actually this applies to all label controls).
    /// </remarks>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelCondensedControlLink : BaseLabelControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LabelCondensedControlLink()
        {
            // Builds the caption and value labels from the XAML, which bind Caption, Text and
            // LineBreakMode back to this control by its x:Name; without it nothing shows.
            this.InitializeComponent();
        }
    }
}
