/*
 * Wires the mobile app's layers into DependencyContainer by binding each interface to one
 * implementation, every one as InstanceType.Singleton. Register makes three passes in a fixed
 * sequence: first data repositories, then business classes, then services. Each pass is a flat run
 * of Register calls with no branching and no input. The method only records mappings and resolves
 * nothing itself, so it has to run before code asks the container for any of these interfaces. The
 * using directives supply every interface and class named here, so a new entry needs its types in
 * one of the imported namespaces or a namespace-qualified name.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Data;
using JALBEREX.Services;

/// <summary>
/// Static and without fields, so calling Register changes nothing but DependencyContainer itself,
/// and the class has no other member whose state could depend on call order.
/// </summary>
public static class DependencyRepositories
{
    /// <summary>
    /// Registra Classes do Data, do Domain e dos Services
    /// </summary>
    /// <returns></returns>
    public static void Register()
    {
        // Data-access layer. Each repository interface from JALBEREX.Core.RepositoryContract maps to
        // its class in JALBEREX.Data. A singleton repository serves every screen and every business
        // class that asks for it, so any state a repository keeps in fields is shared across all
        // of them for as long as the container lives.
        DependencyContainer.Register<IVersaoRepository, VersaoRepository>(InstanceType.Singleton);
        // ServerDateRepository, like every entry here, is reached only through its interface.
        // Callers that ask for IServerDateRepository never name the class, so the class can be
        // swapped by editing this one line.
        DependencyContainer.Register<IServerDateRepository, ServerDateRepository>(InstanceType.Singleton);
        DependencyContainer.Register<IFilialRepository, FilialRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IUsuarioRepository, UsuarioRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IPlataformaRepository, PlataformaRepository>(InstanceType.Singleton);
        DependencyContainer.Register<IEquipamentoRepository, EquipamentoRepository>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteRepository, PaleteRepository>(InstanceType.Singleton);
        DependencyContainer.Register<IItemRepository, ItemRepository>(InstanceType.Singleton);
        DependencyContainer.Register<IProducaoRepository, ProducaoRepository>(InstanceType.Singleton);
		// EstoqueRepository, and MovimentoEstocagemRepository and MovimentoEstoqueRepository
		// further down, are three distinct interfaces with their own singletons. Asking the
		// container for one never yields the object registered for another.
		DependencyContainer.Register<IEstoqueRepository, EstoqueRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IMotivoMovimentoRepository, MotivoMovimentoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<ICodigoBarraRepository, CodigoBarraRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IEtiquetaRepository, EtiquetaRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IOrdemProducaoRepository, OrdemProducaoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IPaleteDinamicoRepository, PaleteDinamicoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IEnderecoRepository, EnderecoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IMovimentoEstocagemRepository, MovimentoEstocagemRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IGeracaoOcRepository, GeracaoOcRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IRefCodesRepository, RefCodesRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IMotivoSequestroRepository, MotivoSequestroRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IMovimentoEstoqueRepository, MovimentoEstoqueRepository>(InstanceType.Singleton);
		DependencyContainer.Register<ICarregamentoRepository, CarregamentoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IEdiRepository, EdiRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IRecebimentoRepository, RecebimentoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IReservaRepository, ReservaRepository>(InstanceType.Singleton);
		DependencyContainer.Register<ICadastroRepository, CadastroRepository>(InstanceType.Singleton);
		// The extra parentheses around the argument change nothing; the value passed is the same
		// InstanceType.Singleton as on every other line.
		DependencyContainer.Register<IPainelOperacaoRepository, PainelOperacaoRepository>((InstanceType.Singleton));
		DependencyContainer.Register<ITransporteRepository, TransporteRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IInventarioRepository, InventarioRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IEmbarqueLiberadoRepository, EmbarqueLiberadoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IInspecaoRecebimentoRepository, InspecaoRecebimentoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IAcessoRepository, AcessoRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IPaleteTemporarioRepository, PaleteTemporarioRepository>(InstanceType.Singleton);
		DependencyContainer.Register<ITranselevadorRepository, TranselevadorRepository>(InstanceType.Singleton);
		DependencyContainer.Register<ILogRepository, LogRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IContainerRepository, ContainerRepository>(InstanceType.Singleton);
		DependencyContainer.Register<IAvaliacaoPremioDesossaRepository, AvaliacaoPremioDesossaRepository>(InstanceType.Singleton);
        // Each stem such as BemEstarAnimal appears once in every block of this method: the
        // repository here, then the business class and the service further down. A feature that
        // spans all three layers needs a line in each block.
        DependencyContainer.Register<IBemEstarAnimalRepository, BemEstarAnimalRepository>(InstanceType.Singleton);
        // Every repository added to this block needs a matching interface in
        // JALBEREX.Core.RepositoryContract. Without that, the generic Register call does not compile.
        DependencyContainer.Register<ISickTdcRepository, SickTdcRepository>(InstanceType.Singleton);

        // Business-rule layer from JALBEREX.Core.Domain.Business. SystemBusiness has no repository
        // registered for it in this method. Whatever it depends on must therefore be resolvable
        // without an entry from the block above.
        DependencyContainer.Register<ISystemBusiness, SystemBusiness>(InstanceType.Singleton);
        // This method calls nothing but Register and never resolves a type, so a business class
        // may be listed before or after the repository that shares its stem. The position of a
        // line inside a block only fixes when its Register call runs.
        DependencyContainer.Register<IVersaoBusiness, VersaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IFilialBusiness, FilialBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IUsuarioBusiness, UsuarioBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IPlataformaBusiness, PlataformaBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEquipamentoBusiness, EquipamentoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteBusiness, PaleteBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IItemBusiness, ItemBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IProducaoBusiness, ProducaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEstoqueBusiness, EstoqueBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IMotivoMovimentoBusiness, MotivoMovimentoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ICodigoBarraBusiness, CodigoBarraBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEtiquetaBusiness, EtiquetaBusiness>(InstanceType.Singleton);
        // ImpressaoBusiness, like AutomacaoBusiness further down, has no repository of the same
        // stem registered above. Whatever it takes from the container has to come from other
        // entries in this method or from outside it.
        DependencyContainer.Register<IImpressaoBusiness, ImpressaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IOrdemProducaoBusiness, OrdemProducaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteDinamicoBusiness, PaleteDinamicoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEnderecoBusiness, EnderecoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IMovimentoEstocagemBusiness, MovimentoEstocagemBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IGeracaoOcBusiness, GeracaoOcBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IRefCodesBusiness, RefCodesBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IMotivoSequestroBusiness, MotivoSequestroBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IMovimentoEstoqueBusiness, MovimentoEstoqueBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ICarregamentoBusiness, CarregamentoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEdiBusiness, EdiBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IRecebimentoBusiness, RecebimentoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IReservaBusiness, ReservaBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ICadastroBusiness, CadastroBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IPainelOperacaoBusiness, PainelOperacaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ITransporteBusiness, TransporteBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IInventarioBusiness, InventarioBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IEmbarqueLiberadoBusiness, EmbarqueLiberadoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IInspecaoRecebimentoBusiness, InspecaoRecebimentoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IAcessoBusiness, AcessoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteTemporarioBusiness, PaleteTemporarioBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IAutomacaoBusiness, AutomacaoBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ITranselevadorBusiness, TranselevadorBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ILogBusiness, LogBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IContainerBusiness, ContainerBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IAvaliacaoPremioDesossaBusiness, AvaliacaoPremioDesossaBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<IBemEstarAnimalBusiness, BemEstarAnimalBusiness>(InstanceType.Singleton);
        DependencyContainer.Register<ISickTdcBusiness, SickTdcBusiness>(InstanceType.Singleton);

        // Service layer, the last of the three passes. Each class bound here comes from whichever
        // imported namespace declares it; the one spelled out with its namespace is
        // RefCodesService below.
        DependencyContainer.Register<ISystemService, SystemService>(InstanceType.Singleton);
        DependencyContainer.Register<IVersaoService, VersaoService>(InstanceType.Singleton);
        DependencyContainer.Register<IFilialService, FilialService>(InstanceType.Singleton);
        DependencyContainer.Register<IUsuarioService, UsuarioService>(InstanceType.Singleton);
        DependencyContainer.Register<IPlataformaService, PlataformaService>(InstanceType.Singleton);
        DependencyContainer.Register<IEquipamentoService, EquipamentoService>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteService, PaleteService>(InstanceType.Singleton);
        DependencyContainer.Register<IItemService, ItemService>(InstanceType.Singleton);
        DependencyContainer.Register<IProducaoService, ProducaoService>(InstanceType.Singleton);
        DependencyContainer.Register<IEstoqueService, EstoqueService>(InstanceType.Singleton);
        DependencyContainer.Register<IMotivoMovimentoService, MotivoMovimentoService>(InstanceType.Singleton);
        DependencyContainer.Register<ICodigoBarraService, CodigoBarraService>(InstanceType.Singleton);
        // ImpressaoService, like ImpressaoBusiness, has no repository of the same stem, so
        // changing either implementation touches only its own line and nothing in the data block.
        DependencyContainer.Register<IImpressaoService, ImpressaoService>(InstanceType.Singleton);
        DependencyContainer.Register<IOrdemProducaoService, OrdemProducaoService>(InstanceType.Singleton);
        DependencyContainer.Register<IPaleteDinamicoService, PaleteDinamicoService>(InstanceType.Singleton);
        DependencyContainer.Register<IEnderecoService, EnderecoService>(InstanceType.Singleton);
        DependencyContainer.Register<IMovimentoEstocagemService, MovimentoEstocagemService>(InstanceType.Singleton);
        // The namespace-qualified name fixes which RefCodesService is bound, namely the one
        // declared in JALBEREX.Core.Domain.Business rather than any other type of that name in the
        // imported namespaces. Keep the qualification if the class moves or the usings change.
        DependencyContainer.Register<IRefCodesService, JALBEREX.Core.Domain.Business.RefCodesService>(InstanceType.Singleton);
        // Back to an unqualified name: MotivoSequestroService is found through the using
        // directives, so only one imported namespace may declare a type of that name, or the line
        // fails to compile as ambiguous.
        DependencyContainer.Register<IMotivoSequestroService, MotivoSequestroService>(InstanceType.Singleton);
        DependencyContainer.Register<ICarregamentoService, CarregamentoService>(InstanceType.Singleton);
        DependencyContainer.Register<IEdiService, EdiService>(InstanceType.Singleton);
        DependencyContainer.Register<IRecebimentoService, RecebimentoService>(InstanceType.Singleton);
        DependencyContainer.Register<IReservaService, ReservaService>(InstanceType.Singleton);
        DependencyContainer.Register<ICarregamentoService, CarregamentoService>(InstanceType.Singleton);
        DependencyContainer.Register<ICadastroService, CadastroService>(InstanceType.Singleton);
        DependencyContainer.Register<IPainelOperacaoService, PainelOperacaoService>(InstanceType.Singleton);
        // PainelOperacaoRemotoService is bound under its own interface beside
        // PainelOperacaoService, so the two are separate singletons. A caller receives one or the
        // other depending on which interface it asks for.
        DependencyContainer.Register<IPainelOperacaoRemotoService, PainelOperacaoRemotoService>(InstanceType.Singleton);
        DependencyContainer.Register<ITransporteService, TransporteService>(InstanceType.Singleton);
        DependencyContainer.Register<IInventarioService, InventarioService>(InstanceType.Singleton);
        DependencyContainer.Register<IEmbarqueLiberadoService, EmbarqueLiberadoService>(InstanceType.Singleton);
        DependencyContainer.Register<IInspecaoRecebimentoService, InspecaoRecebimentoService>(InstanceType.Singleton);
        DependencyContainer.Register<IAcessoService, AcessoService>(InstanceType.Singleton);
        // AutomacaoService sits beside AutomacaoBusiness but, unlike most stems in this method,
        // has no repository entry, so nothing in the data block needs to change when either of
        // them does.
        DependencyContainer.Register<IAutomacaoService, AutomacaoService>(InstanceType.Singleton);
        DependencyContainer.Register<ITranselevadorService, TranselevadorService>(InstanceType.Singleton);
        DependencyContainer.Register<ILogService, LogService>(InstanceType.Singleton);
        DependencyContainer.Register<IContainerService, ContainerService>(InstanceType.Singleton);
        // Same split as for the painel services: ContainerService and ContainerRemotoService each
        // have their own interface and their own singleton instance.
        DependencyContainer.Register<IContainerRemotoService, ContainerRemotoService>(InstanceType.Singleton);
        DependencyContainer.Register<IAvaliacaoPremioDesossaService, AvaliacaoPremioDesossaService>(InstanceType.Singleton);
        DependencyContainer.Register<IGeracaoOcService, GeracaoOcService>(InstanceType.Singleton);
        DependencyContainer.Register<IBemEstarAnimalService, BemEstarAnimalService>(InstanceType.Singleton);
        DependencyContainer.Register<ISickTdcService, SickTdcService>(InstanceType.Singleton);
        // ModeloService is the last registration and has no repository or business entry of the
        // same stem in this method. A new service added after it is still in place once Register
        // returns.
        DependencyContainer.Register<IModeloService, ModeloService>(InstanceType.Singleton);
    }
}
