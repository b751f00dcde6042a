using JALBEREX.Api.Client;
using JALBEREX.Api.Client.Proxy;
using JALBEREX.Client;
using JALBEREX.Common;
using JALBEREX.Services;

namespace JALBEREX.Mobile
{
    public static class Dependency
    {
        /// <summary>
        /// Both LoadingPage startup paths call this first, before any DependencyContainer.Get of
        /// these interfaces. PerfilService, the timers and JALBEREXEnvironment use
        /// InstanceType.Default; the rest use Singleton. A platform's own dialog service, registered
        /// before (DependencyDroid), is kept.
        /// </summary>
        public static void RegisterDependencies()
        {
            if (DependencyContainer.Get<IDialogService>() == null)
                DependencyContainer.Register<IDialogService, DialogService>(InstanceType.Singleton);

            DependencyContainer.Register<INavigationService, NavigationShell>(InstanceType.Singleton);

            DependencyContainer.Register<ISettingsService, SettingsService>(InstanceType.Singleton);

            DependencyContainer.Register<IPerfilService, PerfilService>(InstanceType.Default);

            DependencyContainer.Register<ICrypto, Crypto>(InstanceType.Singleton);

            DependencyContainer.Register<ITimerAcessoService, TimerAcessoService>(InstanceType.Default);

            DependencyContainer.Register<ITimerVersaoService, Services.TimerVersaoService>(InstanceType.Default);

            DependencyContainer.Register<IRemoteFileService, RemoteFileProxy>(InstanceType.Singleton);

            DependencyContainer.Register<IClientBase, ClientBase>(InstanceType.Singleton);

            DependencyContainer.Register<JALBEREXEnvironment, JALBEREXEnvironment>(InstanceType.Default);

            DependencyContainer.Register<ISwitchService, SwitchService>(InstanceType.Singleton);

            DependencyServiceProxy.Register();
        }
    }
}
