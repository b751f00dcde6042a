/*
 * Main Android activity of the app. OnCreate sets the tab and toolbar layouts, fixes the culture
 * to pt-BR, hooks global exception and certificate callbacks, initializes Xamarin.Forms and ZXing,
 * registers dependencies, loads App and records the device model. Scanned barcodes arriving
 * through OnBarCodeReceived go to the focused text field, otherwise close an open alert, otherwise
 * reach the IBarCodeReader found on the current Shell page. The L2 key runs the default button of
 * the current page.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Globalization = System.Globalization;
using Threading = System.Threading;
using Tasks = System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using Forms = Xamarin.Forms.Forms;
using ZXing.Net.Mobile.Forms.Android;
using Plugin.CurrentActivity;
using JALBEREX.Common;
using JALBEREX.Mobile.Droid;
using JALBEREX.Mobile.Droid.Library;
using Xamarin.Forms.Platform.Android;

namespace JALBEREX.Mobile.Droid
{
    /// <summary>
    /// SingleTask keeps one instance in its task, so starting this activity again brings the
    /// existing one forward; listed configuration changes do not recreate it.
    /// </summary>
    [Activity(Label = "JALBEREX Mobile"
        , Icon = "@drawable/icon"
        , Theme = "@style/MainTheme"
        , ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
        , LaunchMode = LaunchMode.SingleTask
        )]
    public class JALBEREXActivity : IntentBarCodeActivity
    {
        #region Overrides

        #region SystemActivity
        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate, because the Forms AppCompat activity uses these resources
            // when it builds its layout.
            FormatLayout();
            base.OnCreate(bundle);
            // Culture is pinned to pt-BR for new threads and the current one, so number and date
            // formatting do not follow the device locale.
            Globalization.CultureInfo.DefaultThreadCurrentCulture = new Globalization.CultureInfo("pt-BR");
            Globalization.CultureInfo.DefaultThreadCurrentUICulture = new Globalization.CultureInfo("pt-BR");
            Threading.Thread.CurrentThread.CurrentCulture = new Globalization.CultureInfo("pt-BR");
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            // Joins the process-wide callback: a server certificate passes only when it has no SSL
            // policy errors.
            ServicePointManager.ServerCertificateValidationCallback += ServerCertificateValidationCallback;
            // Flags must be set before Forms.Init reads them.
            Forms.SetFlags("FastRenderers_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            DependencyDroid.RegisterDependencies();
            LoadApplication(new App());
            GetDeviceModel();
            CrossCurrentActivity.Current.Activity = this;
        }

        private bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Stores Build.Model in DeviceExtensions first, then creates ConfiguracaoLeitor if absent
        /// and copies HasIntegratedBarcodeReader into LeitorCBIntegrado.
        /// </summary>
        protected static void GetDeviceModel()
        {
            var aux = Android.OS.Build.Model;
            JALBEREX.Controls.DeviceExtensions.ModelName = aux;

            if (JALBEREXContext.ConfiguracaoLeitor == null)
            {
                JALBEREXContext.ConfiguracaoLeitor = new ConfiguracaoLeitor();
            }

            JALBEREXContext.ConfiguracaoLeitor.LeitorCBIntegrado = JALBEREX.Controls.DeviceExtensions.HasIntegratedBarcodeReader;
        }

        private void TaskScheduler_UnobservedTaskException(object sender, Tasks.UnobservedTaskExceptionEventArgs e)
        {
        }

        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
        }

        private static void FormatLayout()
        {
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.tabs;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.toolbar;
        }
        #endregion

        #region Código Barras
        /// <summary>
        /// Base handling runs first, then the data is routed by SetBarCodeData.
        /// </summary>
        protected override void OnBarCodeReceived(string data)
        {
            base.OnBarCodeReceived(data);
            SetBarCodeData(data);
        }

        public void SetBarCodeData(string data)
        {
            var entryFocus = CurrentFocus as Android.Widget.TextView;

            // Picker fields are skipped so a scan never overwrites a picker's text; sending Done
            // fires the field's completion handling as if the user had confirmed input.
            if (entryFocus != null && !(entryFocus is PickerEditText))
            {
                entryFocus.Text = data;
                entryFocus.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
            }
            else if (DialogServiceDroid.HasOpenDialog)
            {
                // Here the scan only closes the alert; the data itself is dropped.
                DialogServiceDroid.Dismiss();
            }
            else
            {
                var page = GetCurrentPage();
                var barCodeRedear = GetBarCodeReader(page);

                // A BaseViewModel reader ignores scans while IsProcessing is true, so a scan
                // during work is lost; any other reader always gets the data.
                if (barCodeRedear is BaseViewModel viewModel)
                {
                    if (!viewModel.IsProcessing && barCodeRedear != null)
                    {
                        barCodeRedear.OnReadBarCode(data);
                    }
                }
                else
                {
                    if (barCodeRedear != null)
                    {
                        barCodeRedear.OnReadBarCode(data);
                    }
                }
            }
        }
        #endregion
        #region Utils
        /// <summary>
        /// Recupera o ViewModel da página atual
        /// </summary>
        private IBarCodeReader GetBarCodeReader(Xamarin.Forms.Page page)
        {
            var result = page.BindingContext as IBarCodeReader;
            if (result != null)
            {
                return result;
            }

            result = page as IBarCodeReader;
            if (result != null)
            {
                return result;
            }

            result = (page as Xamarin.Forms.ContentPage)?.Content as IBarCodeReader;
            if (result != null)
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Same lookup order as GetBarCodeReader, for IViewModel.
        /// </summary>
        private IViewModel GetViewModel(Xamarin.Forms.Page page)
        {
            var result = page.BindingContext as IViewModel;
            if (result != null)
            {
                return result;
            }

            result = page as IViewModel;
            if (result != null)
            {
                return result;
            }

            result = (page as Xamarin.Forms.ContentPage)?.Content as IViewModel;
            if (result != null)
            {
                return result;
            }

            return null;
        }

        [System.Obsolete]
        private static Xamarin.Forms.Page GetCurrentPage()
        {
            var currentPage = Xamarin.Forms.Shell.Current.CurrentPage;
            return currentPage;
        }
        #endregion
        #region Events
        [System.Obsolete]
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.ButtonL2)
            {
                if (GetCurrentPage() is JALBEREX.Controls.BaseContentPage basePage)
                {
                    basePage.ExecuteDefaultButton();
                }
            }
            return base.OnKeyDown(keyCode, e);
        }
        #endregion
        #endregion
    }
}
