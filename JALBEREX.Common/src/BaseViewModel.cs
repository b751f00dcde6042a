/*
 * Base class for view models that gives them property-change notification, command gating and
 * shared UI services. Setting IsProcessing clears the status message, starts a delayed busy
 * indicator and refreshes the CanExecute state of every command built through GetCommand, so all
 * of them turn off while work runs. The dialog, audio, navigation and settings services are static
 * fields resolved lazily on first use and then shared by every view model. ExecuteOnShowCommand
 * runs OnShow, records the current page and then clears IsFirstShow. OnShowTask stays pending
 * until the next base OnShow completes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;

namespace JALBEREX.Common
{
    public abstract class BaseViewModel : IViewModel, INotifyPropertyChanged
    {
        bool isProcessing;
        /// <summary>
        /// Created by OnShowTask, then completed and cleared by the base OnShow, so a caller
        /// awaiting OnShowTask resumes when this view is next shown.
        /// </summary>
        TaskCompletionSource<string> LockOpenView;
        bool isIndicatorVisible;
        string viewModelName;
        string cdProgramaAtual;

        /// <summary>
        /// These static fields are shared by every view model instance, and the public ones can be
        /// assigned directly without going through the lazy getters below.
        /// </summary>
        private static IDialogService _dialogService;
        public static IAudioService _audioService;
        public static INavigationService _navigationService;
        public static ISettingsService _settingsService;
        public bool IsFirstShow { get; private set; } = true;

        public static IFilial FilialLogada => JALBEREXContext.Perfil.FilialLogada;

        public bool IsProcessing
        {
            get => isProcessing;
            // The order matters: the status message is cleared first, then the indicator is
            // scheduled, then commands are re-queried so their !IsProcessing predicates take
            // effect. The setter has no equality check, so assigning the same value still runs
            // every step and raises the event.
            set
            {
                isProcessing = value;
                HideMessage();
                ShowHideProcessIndicator();
                CommandHelper.RefreshCanExecute();
                RaisePropertyChanged();
            }
        }

        public virtual ICommand ExecuteOnShowCommand => GetCommand(ExecuteOnShow);
        public virtual ICommand ExecuteOnHideCommand => GetCommand(ExecuteOnHide);

        /// <summary>
        /// IsFirstShow is still true while the first OnShow runs and becomes false only after it
        /// finishes, so an override can tell a first display from a later one.
        /// </summary>
        async Task ExecuteOnShow() {
            await OnShow();
            TrackCurrentPage();
            IsFirstShow = false;
        }
        static void TrackCurrentPage() {
            try {
                var environment = DependencyContainer.Get<JALBEREXEnvironment>();
                var pageInfo = JALBEREXContext.Navigation.GetCurrentPageInfo();
                // Keeps the text before the first comma, so a value of "A.B, C" stores "A.B".
                environment.ViewName = pageInfo.MainViewModelName.Split(',')[0];
            } catch {
            }
        }
        async Task ExecuteOnHide() {
            await OnHide();
        }

        public virtual async Task<bool> CanExitViewModel() => await Task.Run(() => true);

        /// <summary>
        /// An override that skips base.OnShow leaves any OnShowTask caller waiting.
        /// </summary>
        public virtual Task OnShow() {
            if (LockOpenView != null) {
                LockOpenView.TrySetResult(string.Empty);
                LockOpenView = null;
            }
            return Task.CompletedTask;
        }

        public virtual Task OnHide() => Task.CompletedTask;

        /// <summary>
        /// The 250 ms wait keeps work that ends quickly from flashing the indicator. If processing
        /// starts at 0 ms and ends at 100 ms, the second call hides the indicator at once, and the
        /// first call sees IsProcessing false at 250 ms and keeps it hidden.
        /// </summary>
        async void ShowHideProcessIndicator() {
            if (!IsProcessing) {
                IsIndicatorVisible = false;
                return;
            }
            await Task.Delay(250);
            if (IsProcessing) {
                IsIndicatorVisible = true;
            }
            else {
                IsIndicatorVisible = false;
            }
        }

        /// <summary>
        /// Clears the status message only when processing starts, so a message shown after the work
        /// ends stays visible.
        /// </summary>
        async void HideMessage() {
            if (IsProcessing) {
                DisplayMessage(null);
            }
            await Task.CompletedTask;
        }

        public bool IsIndicatorVisible {
            get { return isIndicatorVisible; }
            set {
                isIndicatorVisible = value;
                RaisePropertyChanged();
            }
        }

        public IUsuario UsuarioAtual => JALBEREXContext.Perfil.Usuario;
        public IPlataforma PlataformaAtual {
            get {
                if (JALBEREXContext.Perfil.Plataforma == null) {
                    throw new JALBEREXException("Nenhuma plataforma selecionada!");
                }
                return JALBEREXContext.Perfil.Plataforma;
            }
        }

        /// <summary>
        /// The cached full type name is also the default key TemDiretiva uses for directive
        /// lookups.
        /// </summary>
        public string ViewModelName => viewModelName ?? (viewModelName = GetType().FullName);

        /// <summary>
        /// The program's code that starts the concrete type name ("JALBEREX7409" for
        /// JALBEREX7409ViewModel); a name shorter than 12 characters makes Substring throw.
        /// </summary>
        public string CdProgramaAtual => cdProgramaAtual ?? (cdProgramaAtual = GetType().Name.Substring(0, 12));

        /// <summary>
        /// The first read pulls the service from DependencyContainer and caches it for all view
        /// models. The setter replaces the cached instance for every one of them.
        /// </summary>
        public static IDialogService DialogService {
            get {
                if (_dialogService == null) {
                    _dialogService = DependencyContainer.Get<IDialogService>();
                }
                return _dialogService;
            }
            set {
                _dialogService = value;
            }
        }

        public static IAudioService AudioService {
            get {
                if (_audioService == null) {
                    _audioService = DependencyContainer.Get<IAudioService>();
                }
                return _audioService;
            }
            set {
                _audioService = value;
            }
        }

#region ** Dialog Service **

        /// <summary>
        /// A JALBEREXException with ShowAlert false becomes a red status message with a sound. With
        /// ShowAlert true it becomes an error dialog. Any other exception gets a trimmed stack
        /// trace appended.
        /// </summary>
        public static void DisplayError(Exception ex) {
            // A JALBEREXException never reaches the stack-trace path; its ShowAlert flag picks
            // between the status bar and a dialog.
            var jalberexException = ex as JALBEREXException;
            if (jalberexException != null) {
                if (!jalberexException.ShowAlert) {
                    DisplayMessageAlert(ex.NormalizedMessage());
                    return;
                }
                else {
                    DisplayError(ex.NormalizedMessage());
                    return;
                }
            }

            DisplayError(ex.NormalizedMessage() + Environment.NewLine + StackTrace(ex.StackTrace));
        }

        public async Task<bool> DisplayErrorBlock(Exception ex) => await DisplayErrorBlock(ex.NormalizedMessage());

        /// <summary>
        /// Expects a non-null trace, so the exception must have been thrown. Cuts everything before
        /// the first JALBEREX frame, preferring Data, then Core, then any JALBEREX namespace. With
        /// no match the text is returned whole.
        /// </summary>
        static string StackTrace(string message) {
            // For a trace of "at System.X ... at JALBEREX.Core.Y", no Data frame exists, so the
            // Core match is used and the result starts at "JALBEREX.Core.Y". A match at index 0
            // leaves the text as it was.
            int index = message.IndexOf("JALBEREX.Data");
            if (index < 0) {
                index = message.IndexOf("JALBEREX.Core");
            }
            if (index < 0) {
                index = message.IndexOf("JALBEREX.");
            }
            if (index > 0) {
                message = message.Substring(index);
            }
            return message;
        }

        public static void DisplayAlert(string message) => DisplayAlert("Aviso", message, "OK");

        public static void DisplayError(string message) => DisplayAlert("ERRO", message, "OK");

        public async Task<bool> DisplayErrorBlock(string message) => await DisplayAlertBlock("ERRO", message, "OK");

        public static Task<bool> DisplayConfirm(string message) => DisplayAlert("Confirmação", message, "Sim", "Não");
        
        /// <summary>
        /// The method is async void, so callers cannot await the dialog or observe its completion.
        /// </summary>
        public static async void DisplayAlert(string title, string message, string cancel) {
            await DialogService?.DisplayAlert(title, message, cancel);
        }

        /// <summary>
        /// Plays the notification sound before the dialog opens, and returns true only after the
        /// dialog has been awaited.
        /// </summary>
        public async Task<bool> DisplayAlertBlock(string title, string message, string cancel) {
            AudioService?.PlayNotificationSound();
            await DialogService?.DisplayAlert(title, message, cancel);
            return true;
        }
        
        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => DialogService?.DisplayAlert(title, message, accept, cancel);

        public static async Task<string> DisplayInputBox(string message, string initialMessage = "") => await DialogService?.DisplayInputBox(message, initialMessage);
        
        public static async Task<string> DisplayNumericInputBox(string message) => await DialogService?.DisplayNumericInputBox(message);

        public static void DisplayMessage(string message) => DialogService?.DisplayMessage(message);
        
        public static void DisplayMessage(string message, DialogOptions options) => DialogService?.DisplayMessage(message, options);

        public static void DisplayMessageSuccess() => DisplayMessageSuccess("Operação realizada com sucesso.");

        public static void DisplayMessageSuccess(string message) => DisplayMessage(message, new DialogOptions { ForeColor = Color.White, BackgroundColor = Color.DarkGreen });

        public static void DisplayMessageAlert(string message) { 
            AudioService?.PlayNotificationSound();
            DisplayMessage(message, new DialogOptions { ForeColor = Color.White, BackgroundColor = Color.Red });
        }

        /// <summary>
        /// Only the most recent source is completed by OnShow, so a second call before a show
        /// replaces the first source and leaves its awaiter pending.
        /// </summary>
        public async Task OnShowTask() {
            LockOpenView = new TaskCompletionSource<string>();
            await LockOpenView.Task;
        }
#endregion

#region ** Navegation Service **

        public static INavigationService NavigationService {
            get {
                if (_navigationService == null) {
                    // Taken from JALBEREXContext rather than the dependency container.
                    _navigationService = JALBEREXContext.Navigation;
                }
                return _navigationService;
            }
            set {
                _navigationService = value;
            }
        }
#endregion

#region ** Settings Service **

        public static ISettingsService SettingsService {
            get {
                if (_settingsService == null) {
                    _settingsService = DependencyContainer.Get<ISettingsService>();
                }
                return _settingsService;
            }
            set {
                _settingsService = value;
            }
        }

        /// <summary>
        /// Reads go straight to the settings service, and a write is dropped when no service is
        /// available.
        /// </summary>
        public object this[string key] {
            get => SettingsService?[key];
            set {
                if (SettingsService != null) {
                    SettingsService[key] = value;
                }
            }
        }
#endregion


#region ** Helpers **

        /// <summary>
        /// Each GetCommand overload adds !IsProcessing to the predicate, and the IsProcessing
        /// setter calls RefreshCanExecute so these predicates are evaluated again.
        /// </summary>
        public ICommand GetCommand(Func<Task> executeMethod) {
            return CommandHelper.GetCommand(executeMethod, () => !IsProcessing);
        }

        public ICommand GetCommand(Action executeMethod) {
            return CommandHelper.GetCommand(executeMethod, () => !IsProcessing);
        }

        /// <summary>
        /// The caller's predicate runs only while not processing, because &amp;&amp; stops at the
        /// first false.
        /// </summary>
        public ICommand GetCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod) {
            return CommandHelper.GetCommand(executeMethod, () => !IsProcessing && canExecuteMethod());
        }

        public ICommand GetCommand(Func<object, Task> executeMethod) {
            return CommandHelper.GetCommand(executeMethod, param => !IsProcessing);
        }

        public ICommand GetCommand(Func<object, Task> executeMethod, Func<bool> canExecuteMethod) {
            return CommandHelper.GetCommand(executeMethod, param => !IsProcessing && canExecuteMethod());
        }

        /// <summary>
        /// The command parameter is cast to T when the command runs, so a parameter of another type
        /// throws InvalidCastException at that point.
        /// </summary>
        public ICommand GetCommand<T>(Func<T, Task> executeMethod) {
            return GetCommand(param => executeMethod((T)param));
        }

        public virtual ICommand DefaultCommand { get; }

        public MVVMCommandHelper CommandHelper { get; } = new MVVMCommandHelper();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName]string propertyName = "") {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The lambda must be a plain member access such as () =&gt; Nome; any other body shape
        /// fails the cast to MemberExpression.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property) {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
#endregion

        private bool? _PermiteDigitacao;
        public virtual bool PermiteDigitacao {
            get {
                if (_PermiteDigitacao == null) {
                    // The value is computed once per instance. A missing ValidaAmbiente counts as
                    // 1, so typing is allowed by default.
                    _PermiteDigitacao = (JALBEREXContext.Perfil.ValidaAmbiente?.PermiteDigitaCB ?? 1) == 1;
                }
                return _PermiteDigitacao.Value;
            }
        }

        public bool TemDiretiva(string diretiva) => TemDiretiva(ViewModelName, diretiva);

        public bool TemDiretiva(string viewModelName, string diretiva) =>
            JALBEREXContext.Perfil.TemDiretiva(viewModelName, diretiva);

        ISystemService _SystemService;
        ISystemService SystemService {
            get {
                if (_SystemService == null) {
                    _SystemService = DependencyContainer.Get<ISystemService>();
                }
                return _SystemService;
            }
        }

        public async Task<DateTime> GetDate() {
            // The local time is taken before the call so that a failed server request still
            // returns a date.
            var serverDate = DateTime.Now;
            try {
                // Turning processing on disables every gated command and may show the indicator
                // while the server is queried. The finally block turns it off again on success and
                // on failure.
                IsProcessing = true;
                serverDate = await SystemService.GetDate();
            }
            catch { 
            }
            finally {
                IsProcessing = false;
            }
            return serverDate;
        }

        public static string GetFileType(Byte[] fileBytes) {
            // Inputs shorter than four bytes return the unknown label before any bytes are read.
            if (fileBytes == null || fileBytes.Length < 4) 
                return "Desconhecido";

            // BitConverter.ToString joins the bytes as dash-separated hex pairs, and the dashes
            // become spaces to match the case labels.
            var fileSignature = BitConverter.ToString(fileBytes.Take(4).ToArray()).Replace("-", " ");
            switch(fileSignature) {
            case "25 50 44 46":
                return "PDF";
            case "FF D8 FF E0":
            case "FF D8 FF E1":
                return "JPEG";
            case "89 50 4E 47":
                return "PNG";
            case "47 49 46 38":
                return "GIF";
            default:
                // The two-byte check runs only when no four-byte signature matched.
                var bmpSignature = BitConverter.ToString(fileBytes.Take(2).ToArray()).Replace("-", " ");
                if (bmpSignature == "42 4D") {
                    return "BMP";
                }
                break;
            }

            return "Desconhecido"; // Unknown file type
        }

        public void ValidaConexao() {
            var conectivity = new Conectivity();
            var isConnected = conectivity.IsConnected();
            // Raises a JALBEREXException, which DisplayError(Exception) routes to the status bar
            // or a dialog depending on its ShowAlert flag.
            if (!isConnected) {
                throw new JALBEREXException("Não conectado a rede");
            }
        }
    }
}
