/*
 * Drives one Android host, shared by all tests in the class, as a user would: scans go in through
 * Scan, button presses through Handle, and Settle runs the queued main-thread work before each
 * check. The DroidStart fixture starts the host once and keeps what it printed while starting.
 * Each test then works on whatever page and dialogs the previous test left, so most tests begin by
 * closing open dialogs. Tests that put their own reader view model on the page restore the page's
 * original BindingContext in finally.
 */
using System;
using System.IO;
using System.Linq;
using Android.OS;
using JALBEREX.Common;
using JALBEREX.Droid.Host;
using JALBEREX.Mobile.Droid;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.Droid
{
    /// <summary>The program, started as the README's start command starts it.</summary>
    public sealed class DroidStart
    {
        /// <summary>
        /// xUnit builds this once for the whole test class, so the folder, host and start output
        /// are shared by every test. The environment variable is set before the host is created, so
        /// the start already uses the fresh folder.
        /// </summary>
        public DroidStart()
        {
            // The app's private files (Application.Properties) go to a fresh folder, not the user's.
            var appData = Path.Combine(Path.GetTempPath(), "jalberex-droid-" + Guid.NewGuid().ToString("N"));
            System.Environment.SetEnvironmentVariable("JALBEREX_APPDATA", appData);
            Output = new StringWriter();
            Host = new DroidHost(Output, TimeSpan.FromMilliseconds(1500));
            Host.Start();
            // Read right after Start, so it holds only what the start printed; later tests keep
            // writing to the same Output.
            StartOutput = Output.ToString();
        }

        public StringWriter Output { get; }
        public DroidHost Host { get; }
        public string StartOutput { get; }
    }

    /// <summary>
    /// The same DroidStart instance is handed to every test here, so pages, focus and dialogs carry
    /// over from one test to the next.
    /// </summary>
    public class DroidTests : IClassFixture<DroidStart>
    {
        private readonly DroidStart start;

        /// <summary>
        /// Runs before every test, because xUnit makes a new instance of this class for each one.
        /// </summary>
        public DroidTests(DroidStart start)
        {
            this.start = start;
            // The test's thread runs the main thread's queue from here on.
            Looper.PrepareMainLooper();
        }

        /// <summary>
        /// Read anew on each use, so it shows the page reached after the last Settle.
        /// </summary>
        private Page Page => DroidHost.CurrentPage;

        /// <summary>
        /// Presses the negative button on the top alert until none is left, settling after each
        /// press so a dialog opened by that press is closed too.
        /// </summary>
        private void CloseDialogs()
        {
            while (Android.App.AlertDialog.Current is Android.App.AlertDialog dialog)
            {
                dialog.Click(Android.App.AlertDialog.ButtonNegative);
                start.Host.Settle();
            }
        }

        [Fact]
        public void StartShowsLoadingStepsThenSignIn()
        {
            // Both the "Carregando" text and the sign-in heading must come after "== LoadingPage";
            // the output is passed as the message so a failure shows it.
            var output = start.StartOutput;
            var loading = output.IndexOf("== LoadingPage");
            Assert.True(loading >= 0, output);
            Assert.True(output.IndexOf("Carregando", loading) > loading, output);
            Assert.True(output.IndexOf("== AutenticacaoPage", loading) > loading, output);
            Assert.IsType<JALBEREX.UI.View.AutenticacaoPage>(Page);
        }

        [Fact]
        public void ScanFillsTheFocusedFieldAndCompletesIt()
        {
            CloseDialogs();
            // The first Entry on the sign-in page; it must take focus, because the scan is
            // expected to land in the focused field.
            var field = ((IElementController)Page).Descendants().OfType<Entry>().First();
            var completed = 0;
            field.Completed += (sender, e) => completed++;
            Assert.True(field.Focus());

            // After settling, the field holds the code, Completed fired exactly once and focus has
            // left the field.
            start.Host.Scan("OPERADOR1");
            start.Host.Settle();

            Assert.Equal("OPERADOR1", field.Text);
            Assert.Equal(1, completed);
            Assert.False(field.IsFocused);
            CloseDialogs();
        }

        /// <summary>
        /// Not processing: the reader receives "7891234". Processing: the scan is dropped and Lido
        /// stays null.
        /// </summary>
        [Theory]
        [InlineData(false, "7891234")]
        [InlineData(true, null)]
        public void ScanReachesThePageReaderUnlessItIsProcessing(bool processing, string expected)
        {
            CloseDialogs();
            var page = Page;
            var context = page.BindingContext;
            var reader = new Leitor { IsProcessing = processing };
            // The page's reader is now this Leitor; the old context is put back in finally so
            // later tests see the sign-in page's own.
            page.BindingContext = reader;
            try
            {
                start.Host.Scan("7891234");
                start.Host.Settle();
                Assert.Equal(expected, reader.Lido);
            }
            finally
            {
                page.BindingContext = context;
            }
        }

        [Fact]
        public void ScanClosesAnOpenAlertAndGoesNoFurther()
        {
            CloseDialogs();
            var page = Page;
            var context = page.BindingContext;
            var reader = new Leitor();
            page.BindingContext = reader;
            try
            {
                // The program's dialog service, as a page's call reaches it.
                var alert = DependencyContainer.Get<IDialogService>().DisplayAlert("Aviso", "Leia o palete", "OK");
                // The alert task stays pending while its dialog is open.
                Assert.True(DialogServiceDroid.HasOpenDialog);

                // The scan only dismisses the alert: its task completes, no dialog remains, and
                // the reader never sees the code.
                start.Host.Scan("7891234");
                start.Host.Settle();

                Assert.True(alert.IsCompleted);
                Assert.False(DialogServiceDroid.HasOpenDialog);
                Assert.Null(Android.App.AlertDialog.Current);
                Assert.Null(reader.Lido);
            }
            finally
            {
                page.BindingContext = context;
            }
        }

        [Fact]
        public void AlertAskedOffTheMainThreadWaitsForItsButton()
        {
            CloseDialogs();
            // Asked from a pool thread; after a Settle it must still be pending, since it waits
            // for a button and not for the queue.
            var alert = System.Threading.Tasks.Task.Run(() => DependencyContainer.Get<IDialogService>().DisplayAlert("Aviso", "Leia o palete", "OK"));
            start.Host.Settle();
            Assert.False(alert.IsCompleted);

            CloseDialogs();
            // CloseDialogs pressed the button, so the pool-thread task must finish within 5000 ms.
            Assert.True(alert.Wait(5000));
        }

        [Fact]
        public void ConfirmationPageOpensOverThePageAndL2ConfirmsIt()
        {
            CloseDialogs();
            // The static pages, as sign-in loads them (with the modules of the user's profile).
            BaseViewModel.NavigationService = null;
            var navigation = (JALBEREX.Mobile.NavigationShell)JALBEREXContext.Navigation;
            var itens = navigation.GetStaticPagesItems();
            // The test thread runs the main queue, so the task's main-thread steps only go ahead
            // while the test settles between short waits.
            while (!itens.Wait(100))
                start.Host.Settle();
            // The loaded items are stored straight into the shell's field.
            navigation._allPagesItems = itens.Result;
            var page = Page;

            // The returned task resolves with the user's answer; the dialog page is pushed over
            // the current page.
            var confirmado = JALBEREX.UI.ViewModel.frmDialogViewModel.Open("Os paletes estão pendente de conferência.");
            start.Host.Settle();
            Assert.IsType<JALBEREX.UI.View.frmDialog>(Page);
            Assert.Contains("Os paletes estão pendente de conferência.", start.Host.Screen());

            // "@L2" is pressed, then up to ten settles let the answer arrive; a true answer must
            // also return to the page underneath.
            start.Host.Handle("@L2");
            for (var i = 0; i < 10 && !confirmado.IsCompleted; i++)
                start.Host.Settle();
            Assert.True(confirmado.IsCompleted && confirmado.Result);
            Assert.Same(page, Page);
        }

        /// <summary>
        /// Keeps the last code that reached it; Lido is null until a scan does.
        /// </summary>
        private sealed class Leitor : BaseViewModel, IBarCodeReader
        {
            public string Lido { get; private set; }

            public void OnReadBarCode(string data)
            {
                Lido = data;
            }
        }
    }
}
