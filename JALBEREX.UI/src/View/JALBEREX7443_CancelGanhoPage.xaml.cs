/*
 * Declares a Xamarin.Forms page, built on BaseContentPage, whose layout comes from its compiled
 * XAML.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class JALBEREX7443_CancelGanhoPage
    : BaseContentPage
  {
    /// <summary>
    /// InitializeComponent loads the XAML-defined content; without it the page stays empty.
    /// </summary>
    public JALBEREX7443_CancelGanhoPage()
      => InitializeComponent();
  }
}
