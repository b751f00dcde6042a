/*
 * Maps several dozen contracts to their classes in JALBEREX.Common.DependencyContainer with one
 * straight run of Register calls and no branching. Each interface is paired with the class whose
 * name is the interface name without its leading I, and every call passes InstanceType.Transient,
 * unlike DependencyDroid.RegisterDependencies, which gives the dialog service and the ORM
 * Singleton lifetime. The calls fall into three blocks: names ending in Repository, then Business,
 * then Service, mostly with the stems in the same order in each block. Nothing here scans
 * assemblies, so a type left off this list gets no mapping from this method.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Services;
using JALBEREX.Data;

/// <summary>
/// Registers the repositories, business rules and services for this client build with
/// JALBEREX.Common.DependencyContainer, mapping each contract to the class that implements it.
/// </summary>
public static class DependencyRepositories
{
    /// <summary>
    /// Has no guard against being called twice, so a second call issues every registration again,
    /// and what the container does then is decided inside DependencyContainer. It never assigns
    /// DependencyContainer.DependencyService; in this document only
    /// DependencyDroid.RegisterDependencies does that, before its own registrations.
    /// </summary>
    public static void Register()
    {
        // Repository block. When adding an entity, add one line here and matching lines in the
        // Business and Service blocks at the same relative position. Keeping the three blocks in
        // step lets a reader spot a stem that is present in one block and absent from another, as
        // with the few cases noted below.
        JALBEREX.Common.DependencyContainer.Register<IVersaoRepository, VersaoRepository>(InstanceType.Transient);
        // IServerDateRepository is the only repository in this method with no Business or Service
        // entry for the same stem.
        JALBEREX.Common.DependencyContainer.Register<IServerDateRepository, ServerDateRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IFilialRepository, FilialRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IUsuarioRepository, UsuarioRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPlataformaRepository, PlataformaRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEquipamentoRepository, EquipamentoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteRepository, PaleteRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IItemRepository, ItemRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IProducaoRepository, ProducaoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEstoqueRepository, EstoqueRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoMovimentoRepository, MotivoMovimentoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICodigoBarraRepository, CodigoBarraRepository>(InstanceType.Transient);
        // IEtiquetaRepository, IMovimentoEstoqueRepository and IPaleteTemporarioRepository are the
        // three stems that have a Repository and a Business entry in this method but no Service
        // entry, so their Business contracts are the last ones registered for them here.
        JALBEREX.Common.DependencyContainer.Register<IEtiquetaRepository, EtiquetaRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IOrdemProducaoRepository, OrdemProducaoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteDinamicoRepository, PaleteDinamicoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEnderecoRepository, EnderecoRepository>(InstanceType.Transient);
        // IMovimentoEstocagemRepository and IMovimentoEstoqueRepository, four lines apart, are two
        // different contracts mapped to two different classes. The same near-identical pair recurs
        // in the Business block, so check the stem before editing either line.
        JALBEREX.Common.DependencyContainer.Register<IMovimentoEstocagemRepository, MovimentoEstocagemRepository>(InstanceType.Transient);
        // GeracaoOc follows MovimentoEstocagem here and in the Business block, but its Service
        // entry sits near the end of the method instead.
        JALBEREX.Common.DependencyContainer.Register<IGeracaoOcRepository, GeracaoOcRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRefCodesRepository, RefCodesRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoSequestroRepository, MotivoSequestroRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMovimentoEstoqueRepository, MovimentoEstoqueRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICarregamentoRepository, CarregamentoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEdiRepository, EdiRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRecebimentoRepository, RecebimentoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IReservaRepository, ReservaRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICadastroRepository, CadastroRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPainelOperacaoRepository, PainelOperacaoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITransporteRepository, TransporteRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInventarioRepository, InventarioRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEmbarqueLiberadoRepository, EmbarqueLiberadoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInspecaoRecebimentoRepository, InspecaoRecebimentoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAcessoRepository, AcessoRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteTemporarioRepository, PaleteTemporarioRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITranselevadorRepository, TranselevadorRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ILogRepository, LogRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IContainerRepository, ContainerRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAvaliacaoPremioDesossaRepository, AvaliacaoPremioDesossaRepository>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IBemEstarAnimalRepository, BemEstarAnimalRepository>(InstanceType.Transient);
        // ISickTdcRepository closes the Repository block, and the Business block that follows uses
        // the same stems in almost the same order.
        JALBEREX.Common.DependencyContainer.Register<ISickTdcRepository, SickTdcRepository>(InstanceType.Transient);
        // Business block. It opens with ISystemBusiness, which has no Repository entry, and
        // IImpressaoBusiness and IAutomacaoBusiness are the only other Business stems without one.
        // All three do have a Service entry below, so these are the Business contracts registered
        // without any repository of the same name.
        JALBEREX.Common.DependencyContainer.Register<ISystemBusiness, SystemBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IVersaoBusiness, VersaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IFilialBusiness, FilialBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IUsuarioBusiness, UsuarioBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPlataformaBusiness, PlataformaBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEquipamentoBusiness, EquipamentoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteBusiness, PaleteBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IItemBusiness, ItemBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IProducaoBusiness, ProducaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEstoqueBusiness, EstoqueBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoMovimentoBusiness, MotivoMovimentoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICodigoBarraBusiness, CodigoBarraBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEtiquetaBusiness, EtiquetaBusiness>(InstanceType.Transient);
        // IImpressaoBusiness sits directly before IOrdemProducaoBusiness, and IImpressaoService
        // takes the same place before IOrdemProducaoService in the Service block.
        JALBEREX.Common.DependencyContainer.Register<IImpressaoBusiness, ImpressaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IOrdemProducaoBusiness, OrdemProducaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteDinamicoBusiness, PaleteDinamicoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEnderecoBusiness, EnderecoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMovimentoEstocagemBusiness, MovimentoEstocagemBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IGeracaoOcBusiness, GeracaoOcBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRefCodesBusiness, RefCodesBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoSequestroBusiness, MotivoSequestroBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMovimentoEstoqueBusiness, MovimentoEstoqueBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICarregamentoBusiness, CarregamentoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEdiBusiness, EdiBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRecebimentoBusiness, RecebimentoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IReservaBusiness, ReservaBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICadastroBusiness, CadastroBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPainelOperacaoBusiness, PainelOperacaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITransporteBusiness, TransporteBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInventarioBusiness, InventarioBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEmbarqueLiberadoBusiness, EmbarqueLiberadoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInspecaoRecebimentoBusiness, InspecaoRecebimentoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAcessoBusiness, AcessoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteTemporarioBusiness, PaleteTemporarioBusiness>(InstanceType.Transient);
        // IAutomacaoBusiness comes right before ITranselevadorBusiness, and IAutomacaoService
        // below sits in the same place before ITranselevadorService.
        JALBEREX.Common.DependencyContainer.Register<IAutomacaoBusiness, AutomacaoBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITranselevadorBusiness, TranselevadorBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ILogBusiness, LogBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IContainerBusiness, ContainerBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAvaliacaoPremioDesossaBusiness, AvaliacaoPremioDesossaBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IBemEstarAnimalBusiness, BemEstarAnimalBusiness>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ISickTdcBusiness, SickTdcBusiness>(InstanceType.Transient);
        // Service block. It adds three contracts that have neither a Repository nor a Business
        // entry in this method: IPainelOperacaoRemotoService, IContainerRemotoService and
        // IModeloService.
        JALBEREX.Common.DependencyContainer.Register<ISystemService, SystemService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IVersaoService, VersaoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IFilialService, FilialService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IUsuarioService, UsuarioService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPlataformaService, PlataformaService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEquipamentoService, EquipamentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteService, PaleteService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IItemService, ItemService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IProducaoService, ProducaoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEstoqueService, EstoqueService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoMovimentoService, MotivoMovimentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICodigoBarraService, CodigoBarraService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IImpressaoService, ImpressaoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IOrdemProducaoService, OrdemProducaoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPaleteDinamicoService, PaleteDinamicoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEnderecoService, EnderecoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMovimentoEstocagemService, MovimentoEstocagemService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRefCodesService, RefCodesService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IMotivoSequestroService, MotivoSequestroService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICarregamentoService, CarregamentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEdiService, EdiService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IRecebimentoService, RecebimentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IReservaService, ReservaService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICarregamentoService, CarregamentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ICadastroService, CadastroService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IPainelOperacaoService, PainelOperacaoService>(InstanceType.Transient);
        // IPainelOperacaoRemotoService is registered right after IPainelOperacaoService as a
        // separate contract mapped to its own class, so neither registration replaces the other.
        JALBEREX.Common.DependencyContainer.Register<IPainelOperacaoRemotoService, PainelOperacaoRemotoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITransporteService, TransporteService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInventarioService, InventarioService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IEmbarqueLiberadoService, EmbarqueLiberadoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IInspecaoRecebimentoService, InspecaoRecebimentoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAcessoService, AcessoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAutomacaoService, AutomacaoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ITranselevadorService, TranselevadorService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ILogService, LogService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IContainerService, ContainerService>(InstanceType.Transient);
        // IContainerRemotoService pairs with IContainerService in the same way, as its own
        // contract and its own class.
        JALBEREX.Common.DependencyContainer.Register<IContainerRemotoService, ContainerRemotoService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IAvaliacaoPremioDesossaService, AvaliacaoPremioDesossaService>(InstanceType.Transient);
        // Edit GeracaoOc's service mapping here, because unlike its Repository and Business
        // entries it is not placed beside MovimentoEstocagem.
        JALBEREX.Common.DependencyContainer.Register<IGeracaoOcService, GeracaoOcService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<IBemEstarAnimalService, BemEstarAnimalService>(InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<ISickTdcService, SickTdcService>(InstanceType.Transient);
        // IModeloService is the last call, and no other entry in this method shares its stem.
        JALBEREX.Common.DependencyContainer.Register<IModeloService, ModeloService>(InstanceType.Transient);
    }
}
