/*
 * Maps each service interface used by the app to the proxy class that makes the same calls over
 * HTTP, so code that resolves one of these services from DependencyContainer reaches the API. Each
 * proxy derives from ClientBase, builds its URLs from its own route and shares the access token
 * kept in ClientConfig. Register only adds the mappings; nothing is constructed or sent until a
 * service is resolved and called.
 */
using JALBEREX.Api.Client.Proxy;
using JALBEREX.Common;
using JALBEREX.Services;

namespace JALBEREX.Api.Client
{
    /// <summary>
    /// Registra os proxies da API como as services, para o modo web service (SwitchService).
    /// </summary>
    public static class DependencyServiceProxy
    {
        /// <summary>
        /// The proxies take no constructor arguments and read ClientConfig.BASEURL when they are
        /// constructed, so an instance built before BASEURL changes keeps the old route until
        /// Initialize or SetBaseUri is called on it.
        /// </summary>
        public static void Register()
        {
            // Each proxy keeps its own HttpClient and TokenResponse, but the token itself lives in
            // ClientConfig.AccessToken, so a login done by one proxy serves all the others.
            DependencyContainer.Register<ISystemService, SystemProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IVersaoService, VersaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IFilialService, FilialProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IUsuarioService, UsuarioProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IPlataformaService, PlataformaProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IPaleteService, PaleteProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IItemService, ItemProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IProducaoService, ProducaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IEstoqueService, EstoqueProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IMotivoMovimentoService, MotivoMovimentoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<ICodigoBarraService, CodigoBarraProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IImpressaoService, ImpressaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IOrdemProducaoService, OrdemProducaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IPaleteDinamicoService, PaleteDinamicoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IEnderecoService, EnderecoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IMovimentoEstocagemService, MovimentoEstocagemProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IRefCodesService, RefCodesProxy>(InstanceType.Singleton);
            DependencyContainer.Register<ICarregamentoService, CarregamentoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IEdiService, EdiProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IRecebimentoService, RecebimentoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IReservaService, ReservaProxy>(InstanceType.Singleton);
            DependencyContainer.Register<ICadastroService, CadastroProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IPainelOperacaoService, PainelOperacaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IPainelOperacaoRemotoService, PainelOperacaoRemotoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<ITransporteService, TransporteProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IInventarioService, InventarioProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IEmbarqueLiberadoService, EmbarqueLiberadoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IInspecaoRecebimentoService, InspecaoRecebimentoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IAcessoService, AcessoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IAutomacaoService, AutomacaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<ILogService, LogProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IContainerService, ContainerProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IContainerRemotoService, ContainerRemotoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IAvaliacaoPremioDesossaService, AvaliacaoPremioDesossaProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IAutenticacaoService, AutenticacaoProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IRemoteFileService, RemoteFileProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IMotivoSequestroService, MotivoSequestroProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IGeracaoOcService, GeracaoOcProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IBemEstarAnimalService, BemEstarAnimalProxy>(InstanceType.Singleton);
            DependencyContainer.Register<IModeloService, ModeloProxy>(InstanceType.Singleton);
        }
    }
}
