/*
 * Shows an inline text prompt that callers can await. ShowEntryPopup creates a new completion
 * source, shows the view and focuses the input. OK completes the task with the typed text and
 * Cancel completes it with null. Both hide the view and empty the input first.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPopupView : ContentView
    {
        /// <summary>
        /// Replaced on every ShowEntryPopup call, so the OK and Cancel handlers complete only the
        /// latest prompt's task.
        /// </summary>
        TaskCompletionSource<string> tcs;
        public EntryPopupView()
        {
            InitializeComponent();
        }


        public void SetNumericFormat()
        {
            txtInput.Keyboard = Keyboard.Numeric;
        }

        public void SetTextFormat()
        {
            txtInput.Keyboard = Keyboard.Default;
        }

        public Task<string> ShowEntryPopup(string message, string initialMessage = "")
        {
            tcs = new TaskCompletionSource<string>();

            lblMessage.Text = message;
            IsVisible = true;
            txtInput.Text = initialMessage;
            txtInput.Focus();
            return tcs.Task;

        }


        void OK_Clicked(object sender, EventArgs e)
        {
            // The text is read before Clear, because Clear empties the input.
            var result = txtInput.Text;
            Clear();
            tcs.SetResult(result);
        }

        void Cancelar_Clicked(object sender, EventArgs e)
        {
            Clear();
            tcs.SetResult(null);
        }

        void Clear()
        {
            IsVisible = false;
            txtInput.Text = string.Empty;
        }


    }
}
