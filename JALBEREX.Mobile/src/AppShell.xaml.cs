/*
 * Turns the navigation page items into this Shell's flyout entries, tab bars and registered
 * routes, and guards navigation between them. Navigation state lives in JALBEREXContext. Before a
 * pop, the current view model may veto it. A module route's trailing code becomes the current
 * module, and the user must first have a platform selected. Logout clears the profile, the API
 * client's token and service URL, and stops the access timer before opening the authentication
 * page. FlyoutBuilderModules must run before any module route can be reached, because Rota builds
 * the route names that OnNavigating later parses.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.UI.View;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    public partial class AppShell : Shell
    {
        public Command LogoutCommand { get; private set; }
        /// <summary>
        /// Marker placed between a module's view type name and its code. It is already lowercase,
        /// so it still matches after OnNavigating lowercases the target location.
        /// </summary>
        private const string _modulo_ = "_modulo_";
        private const string _grupoModulo_ = "modulo";
        private static IDialogService _dialogService;

        /// <summary>
        /// Resolved from the dependency container on first read and cached in the static field;
        /// assigning a value replaces the cache, and the getter then returns it without resolving.
        /// </summary>
        public static IDialogService DialogService
        {
            get
            {
                _dialogService ??= DependencyContainer.Get<IDialogService>();
                return _dialogService;
            }
            set => _dialogService = value;
        }

        public AppShell()
        {
            InitializeComponent();
            JALBEREX.Api.Client.ClientConfig.ExibeErroInterno = true;
            LogoutCommand = new Command(async () => await Logout());
            // The logout control is a tappable view, so it is wired through a single-tap gesture
            // recognizer instead of a button command.
            btnLogout.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1, Command = LogoutCommand });
            LoadVersao();
        }

        /// <summary>
        /// Handles two concerns in turn: the view-model veto for pops, then the module and platform
        /// check, which runs for every navigation, pops included.
        /// </summary>
        protected override async void OnNavigating(ShellNavigatingEventArgs args)
        {
            base.OnNavigating(args);

            if (args.Source == ShellNavigationSource.Pop ||
                args.Source == ShellNavigationSource.PopToRoot)
            {
                // The deferral holds the navigation open while CanExitViewModel is awaited, since
                // this handler is async void and would otherwise return before the answer arrives.
                var deferral = args.GetDeferral();
                if ((JALBEREXContext.Navigation.CurrentViewModel != null) && !(await JALBEREXContext.Navigation.CurrentViewModel.CanExitViewModel()))
                {
                    args.Cancel();
                }
                else
                {
                    // Only a pop that is allowed hands the page's return value to the navigation
                    // context.
                    JALBEREXContext.Navigation.SetReturnValue();
                }
                deferral.Complete();
            }

            var location = args.Target.Location.OriginalString.ToLower();
            if (location.Contains(_modulo_))
            {
                if (!ValidarPlataformaSelecionada())
                {
                    args.Cancel();
                    return;
                }

                // Takes everything after the marker as the module code, so that text must be
                // digits only. For example, a target location of "ModuloView_modulo_7" is
                // lowercased to "moduloview_modulo_7", and the text after "_modulo_" parses to 7.
                JALBEREXContext.Navigation.CurrentModule = int.Parse(location.Substring(location.IndexOf(_modulo_) + _modulo_.Length));
            }
        }

        private bool ValidarPlataformaSelecionada()
        {
            // Passes when a platform is set; without one, it passes only when the logged-in
            // FilialLogada has Codigo 555.
            if (JALBEREXContext.Perfil?.Plataforma == null && JALBEREXContext.Perfil.FilialLogada.Codigo != 555)
            {
                DialogService.DisplayMessage("Informe a plataforma.", new DialogOptions { BackgroundColor = (System.Drawing.Color)Color.Red });
                return false;
            }
            return true;
        }

        private void OnMenuItemClicked(object sender, EventArgs e)
        {
        }

        public string cPlataforma
        {
            get
            {
                // Null when there is no profile or no platform selected.
                return JALBEREXContext.Perfil?.Plataforma?.Descricao;
            }
        }

        void LoadVersao()
        {
            Task.Run(async () =>
            {
                var updateService = DependencyContainer.Get<IUpdateService>();
                // Runs off the UI thread; the version label is set on the main thread once the
                // installed version has been read.
                var versao = await updateService.ObterVersaoInstalada();
                Device.BeginInvokeOnMainThread(() => lblVersao.Text = $"JALBEREX Mobile {versao}");
            });

        }

        void LoadAppPages()
        {

            // Groups keep the sorted order within them; each group key is uppercased.
            var pages = JALBEREXContext.Navigation.VisiblePageItems
                .OrderBy(x => x.Order) // Primeiro ordena por Order (para manter a sequência original)
                .ThenBy(page => page.IconSource == IconFA.Search ? "1" : "0")
                .ThenBy(page => page.Title) // Depois ordena alfabeticamente pelo Title
                .ThenBy(x => x.GroupName)
                .GroupBy(x => x.GroupName)
                .Select(pageGroup => new Grouping<string, IMasterPageItem>(pageGroup.Key.ToUpper(), pageGroup.ToList())) .ToList();
        }

        async Task Logout()
        {
            try
            {
                // DisplayAlert returns true only for "Sair", so choosing "Cancelar" leaves the
                // session untouched.
                if (!await DisplayAlert("Logout", "Deseja sair da aplicação?", "Sair", "Cancelar")) return;
                // The user, token and service URL are cleared before the page change, so the
                // authentication page starts without the previous session.
                JALBEREXContext.Perfil.LimpaUsuario();
                JALBEREX.Api.Client.ClientConfig.AccessToken = null;
                JALBEREX.Api.Client.ClientConfig.SetServiceUrl(null);
                await PararTimerAcesso();
                await JALBEREXContext.Navigation.OpenPage("AutenticacaoPage");
            }
            catch (Exception ex)
            {
                // An exception whose message is exactly "access_denied" is swallowed without a
                // message; every other failure is shown to the user.
                if (ex.Message != "access_denied")
                    await DisplayAlert("Atenção", "Erro ao carregar a aplicação: " + ex.Message, "Fechar");
            }
        }

        /// <summary>
        /// The route a page item is registered under: a module's is its view type name followed by "_modulo_" and its
        /// code, as every module shares one view type.
        /// </summary>
        internal static string Rota(IMasterPageItem item) => item.GroupName == _grupoModulo_ ? item.ViewTypeName + _modulo_ + item.Parameter : item.ViewTypeName;

        public async Task FlyoutBuilderModules()
        {
            // Rebuilds from scratch, so calling this again replaces every flyout and tab item
            // instead of appending.
            Items.Clear();

            const string _rota_ = "rota";
            const string _shellitem_ = "shellitem";

            var fontFamily = Application.Current.Resources["FontAwesome"] as OnPlatform<string>;
            var style = "MenuItemStyle";

            foreach (var item in JALBEREXContext.Navigation.AllPagesItems.OrderBy(x => x.Order).ThenBy(x => x.GroupName).ThenBy(x => x.Title))
            {
                // Items whose view type name cannot be resolved to a type are skipped entirely.
                var type = Type.GetType(item.ViewTypeName);
                if (type == null) continue;
                if (item.IsMenuVisible)
                {
                    Items.Add(new FlyoutItem
                    {
                        Title = item.Title,
                        Icon = new FontImageSource { FontFamily = fontFamily, Glyph = item.IconSource, Color = Color.Black },
                        StyleId = style,
                        Items = {
                            new ShellContent
                            {
                                Title = item.Title,
                                StyleId = style,
                                Route = Rota(item),
                                ContentTemplate = new DataTemplate(type)
                            }
                        }
                    });
                }
                else if (item.GroupName == _rota_)
                {
                    Routing.RegisterRoute(item.ViewTypeName, type);
                }
                else if (item.GroupName == _shellitem_)
                {
                    Items.Add(new TabBar
                    {
                        Title = item.Title,
                        Items = {
                            new ShellContent
                            {
                                Title = item.Title,
                                Route = item.ViewTypeName,
                                ContentTemplate = new DataTemplate(type)
                            }
                        }
                    });
                }
            }

            await Task.CompletedTask;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it never navigates back
            // on its own.
            return true;
        }

        private async Task PararTimerAcesso()
        {
            var timerService = DependencyContainer.Get<ITimerAcessoService>();
            timerService.Parar();
            await Task.CompletedTask;
        }
    }
}
