/*
 * Builds the RFID association page from Shell query parameters: the CRNecroscopia key creates the
 * view model and binding context, CdRFID adds one RFID to it, and Pendurada sets a count on it.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [QueryProperty("CRNecroscopia", "CdRFID")]
    [QueryProperty("Pendurada", "Pendurada")]
    [QueryProperty("CRNecroscopiaTodos", "CRNecroscopia")]
    public partial class JALBEREX7259_AssociacaoRFIDPage : BaseContentPage
    {
#pragma warning disable CA1416

        public string CRNecroscopiaTodos
        {
            set
            {
                try
                {
                    // Only the text before the first ';' is passed, so "123;456" gives "123"; a
                    // null value throws and is shown as a message.
                    viewModel = new AssociacaoRFIDViewModel(this, value.Split(';')[0]);
                    BindingContext = viewModel;
                }
                catch (System.Exception Ex)
                {
                    JALBEREX.UI.Command.MessageCommand.ShowInformation(Ex.Message);
                }
            }
        }

        /// <summary>
        /// With no view model bound yet, the RFID is ignored.
        /// </summary>
        public string CRNecroscopia
        {
            set
            {
                (BindingContext as AssociacaoRFIDViewModel)?.AddRfid(value);
            }
        }

        public string Pendurada
        {
            set
            {
                // Needs the view model to be bound already; any non-empty value must parse as a
                // long.
                if(!string.IsNullOrEmpty(value))
                    (BindingContext as AssociacaoRFIDViewModel).Pendurada = long.Parse(value);

            }
        }
    }
}
