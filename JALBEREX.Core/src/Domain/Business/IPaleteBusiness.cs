using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Business contract for pallets: building a pallet from boxes and volumes, reversing
    /// palletisation, moving boxes between pallets, and the validations these steps share. Most
    /// members are asynchronous, but ValidarPalete(Palete), ValidarPaleteCompleto, ValidarProducao,
    /// ValidarControleLoteMontagemPalete, ValidarTransferenciaCertificado,
    /// ValidarDataMontagemPalete and ValidarTransferenciaRemessaArmExp are synchronous. Callers
    /// must not await those.
    /// </summary>
    public interface IPaleteBusiness
    {
        /// <summary>
        /// Insere dados do Palete
        /// </summary>
        /// <param name="palete">Dados para inserção</param>
        Task Inserir(Palete palete);

        /// <summary>
        ///  Altera dados do Palete
        /// </summary>
        /// <param name="palete">Dados para atualizar</param>
        Task Alterar(Palete palete);

        /// <summary>
        /// Insere dados da caixa paletizada
        /// </summary>
        /// <param name="palete">Palete que será paletizado</param>
        /// <param name="caixa">Dados da caixa a ser paletizada</param>
        Task<Palete> PaletizarCaixa(Palete palete, ControleEstoque caixa, Item item, int cdPlataforma, string cdPrograma, string cdUsuario);

        /// <summary>
        /// Paletizar a caixa no endereço definido, e cancela a transação caso aja alguma crítica
        /// </summary>
        /// <param name="palete">Palete que será a caixa será paletizado</param>
        /// <param name="cbTemporario">Caixa temporária para ser paletizada e insrida em Controle estoque</param>
        Task<Palete> ProduzirPaletizarCaixa(Palete palete, CodigoBarra cbTemporario);

        /// <summary>
        /// Fecha o Palete
        /// </summary>
        /// <param name="palete">Palete que será fechado</param>
        Task Fechar(Palete palete);

        /// <summary>
        /// Gera o volume na produção e paletiza num palete existente
        /// </summary>
        /// <param name="cdEmpresa">código da empresa</param>
        /// <param name="cdFilial">código da filial</param>
        /// <param name="cdItem">código do item da Produção</param>
        /// <param name="dtAbate">data do abate Produção</param>
        /// <param name="dtProducao">data da produção</param>
        /// <param name="cdTurno">código do turno da produção</param>
        /// <param name="qtVolume">quantidade de volumes da produção</param>
        /// <param name="qtPesoProducao">peso da embalagem externa</param>
        /// <param name="cdBarraPalete">código da barra do palete</param>
        /// <param name="plataforma">plataforma</param>
        /// <param name="cdUsuario">usuário que está executando a operação</param>
        /// <param name="cdPrograma">programa que chamou:</param>
        /// <param name="ordemProducao">Ordem de Produção</param>
        /// <returns>ControleEstoque processado</returns>
        Task<Palete> ProduzirPaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao
            , int cdTurno, int qtVolume, decimal qtPesoProducao, string cdBarraPalete, Plataforma plataforma, string cdUsuario, string cdPrograma, string nrMartelo, int nrSIF
            , OrdemProducao ordemProducao, int? nrLoteProducao);

        /// <summary>
        /// Executa a paletização do Volume
        /// </summary>
        /// <param name="cdEmpresa">código da empresa</param>
        /// <param name="cdFilial">código da filial</param>
        /// <param name="cdItem">código do Item a ser paletizado</param>
        /// <param name="dtAbate">Data do Abate</param>
        /// <param name="dtProducao">Data da produção</param>
        /// <param name="cdTurno">Código do Turno</param>
        /// <param name="qtVolume">Quantidade de volumes</param>
        /// <param name="qtPeso">peso total por caixa</param>
        /// <param name="cdBarraPalete">Código do pallet</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        Task<Palete> PaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao
            , int cdTurno, int qtVolume, decimal? qtPeso, string cdBarraPalete, int cdPlataforma, string cdUsuario, string cdPrograma, string nrMartelo
            , int? cdOrdemProducao);

        /// <summary>
        /// Exclui a caixa do palete
        /// </summary>
        /// <param name="cdEmpresa">Empresa de origem da celula</param>
        /// <param name="cdFilial">Filial de origem da celula</param>
        /// <param name="cdBarraPalete">Barra do Palete</param>
        /// <param name="cdMotivo">Motivo da exclusão</param>
        /// <param name="dsObservacao">Observação</param>
        /// <param name="cdUsuario">usuario que está executando a operação</param>
        /// <param name="cdPrograma">programa que esta executando a operação</param>
        /// <param name="cdPlataforma">codigo da plataforma que esta executando a operação</param>
        Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario,
                string dsObservacao, string cdPrograma, int cdPlataforma);

        /// <summary>
        /// Efetua o extorno dos volumes de determinado palette para a central de movimentação
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palette de origem</param>
        /// <param name="cdMotivo">Código do motivo do extorno</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="dsObservacao">Descrição/Observação da operação</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="volumes">Lista de volumes para limitar o extorno</param>
        Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario,
            string dsObservacao, string cdPrograma, int cdPlataforma, List<string> volumes);

        /// <summary>
        /// Imprimir uma ou várias caixas paletizadas
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="dtOrigemValidade">Data de origem de validade</param>
        /// <param name="qtCaixas">Quantidade de caixas</param>
        Task ImprimirCaixas(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPlataforma,
            DateTime? dtOrigemValidade, int? qtCaixas, string programa, int? motivo, string usuario);

        /// <summary>
        /// Efetua a atualização de informações de localização física do palete
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="cdLocalEstocagem">Novo código de local de estocagem - opcional</param>
        /// <param name="cdPosicao">Novo código de posição - opcional</param>
        /// <param name="cdMotivo">Código do motivo da transferência/ajuste</param>
        /// <param name="idTransferencia">Flag de transferência (para gerar histórico de reserva e extraordinário) - 1 Transferência, 0 Ajuste</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, int? cdPosicao,
            int? cdMotivo, int idTransferencia, string cdUsuario);

        /// <summary>
        /// Efetua a atualização de observação nos volumes do palete
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="dsObservacao">Observação</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task AtualizaObservacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string dsObservacao, string cdUsuario);

        /// <summary>
        /// Efetua a atualização do código de posição de todos os volumes de todos paletes de um mesmo agrupador
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="cdPosicao">Código da posição</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task AgruparPaletePosicao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);

        /// <summary>
        /// Efetua a gravação de um log de movimentação de volume entre paletes distintos
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="dtProducao">Data de Produção</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="cdBarraVolume">Código do volume</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdBarraPaleteOrigem">Código do palete de origem</param>
        /// <param name="cdBarraPaleteDestino">Códigod do palete de destino</param>
        /// <param name="qtPecasVolume">Quantidade de peças por volume</param>
        Task InserirLogTransferenciaPalete(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdItem, string cdBarraVolume,
            string cdUsuario, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, int qtPecasVolume);

        /// <summary>
        /// Efetua a transferência de um palete para outro sub-item
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código da ordem + item</param>
        /// <param name="cdBarraPaleteOrigem">Código do palete de origem</param>
        /// <param name="cdBarraPaleteDestino">Código do palete de destino</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task TransferirPaleteSubitemRecebimento(int cdEmpresa, int cdFilial,
            int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, string cdUsuario);

        /// <summary>
        /// Efetua a transferência de Volumes/Caixas de um palete de origem para um de destino
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="origem">Código do palete de origem</param>
        /// <param name="destino">Código do palete de destino</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="Itens">Lista de itens para transferência</param>
        /// <param name="gerarPalete">Informa se deverá ser gerado um novo palete</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="transferirReserva">Informa se algum apontamento, sobre reservas deve ser não realizado</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código da ordem + item</param>
        /// <param name="sequenciaCgt">Númeração sequencial do cgt</param>
        Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string origem, string destino, string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete,
            string cdPrograma, bool transferirReserva, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt, bool validarReserva, bool validarEnderecoReserva, bool substituirReserva,
            int? sqMovimento, int? cdMotivoSequestro);

        /// <summary>
        /// Overload that palletises one box by pallet and volume barcodes plus a volume status. The
        /// other PaletizarCaixa takes entity objects and returns the updated pallet. This one
        /// returns nothing, so callers have to reload the pallet if they need its new state.
        /// </summary>
        Task PaletizarCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, int idStatusVolume);

        /// <summary>
        /// Writes a reprint log entry for the given barcodes. The reason is nullable, so a reprint
        /// with no reason code can still be logged.
        /// </summary>
        Task GravarLogReimpressaoCB(List<ControleEstoque> CB, string usuario, int? motivoReimpressao, string programa);

        /// <summary>
        /// Every filter except company and branch is nullable or a string, so leaving a filter null
        /// widens the search instead of excluding results.
        /// </summary>
        Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete);

        /// <summary>
        /// Volumes are loaded by default. Pass false when only pallet header data is needed, to
        /// skip loading the box list.
        /// </summary>
        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes = true);

        /// <summary>
        /// Lists pallets in one status. A null platform leaves out the platform filter, which is
        /// the default.
        /// </summary>
        Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null);

        /// <summary>
        /// Returns a Result wrapper rather than throwing. The item is matched on validity start
        /// date, production date and shift together, so all three must match the stored box.
        /// </summary>
        Task<Result<ControleEstoque>> ConsultarItemPalete(int empresa, int filial, string codigoPalete, DateTime dataInicioValidade, DateTime dataProducao, int turno);

        /// <summary>
        /// Looks up the grouping record for a barcode. AgruparPaletePosicao works on every pallet
        /// that shares the same grouper.
        /// </summary>
        Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra);
        /// <summary>
        /// Takes a local stock code and a domain string. The domain name follows the RvDomain
        /// naming used by IRefCodesBusiness.Listar.
        /// </summary>
        Task<string> EncontraLocalEstoque(int intLocal, string strDomain);
        /// <summary>
        /// Async overload that loads the pallet by barcode and validates it, returning the loaded
        /// pallet. The synchronous overload below only checks an instance the caller already holds.
        /// </summary>
        Task<Palete> ValidarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, bool idCarregarVolumes = true);
        /// <summary>
        /// Synchronous check on a pallet that is already loaded. It returns nothing, so a failure
        /// can only be reported by throwing.
        /// </summary>
        void ValidarPalete(Palete palete);
        /// <summary>
        /// Synchronous check on a pallet as a whole. Like ValidarPalete(Palete), it returns nothing
        /// and can only fail by throwing.
        /// </summary>
        void ValidarPaleteCompleto(Palete palete);
        /// <summary>
        /// Check made before PaletizarCaixa. It takes the same pallet, box and item arguments as
        /// that method.
        /// </summary>
        Task ValidarPaletizacaoCaixa(Palete palete, ControleEstoque caixa, Item item);
        /// <summary>
        /// Synchronous check on the item alone. It returns nothing, so a failure can only be
        /// reported by throwing.
        /// </summary>
        void ValidarProducao(Item item);
        /// <summary>
        /// Check made before PaletizarVolume. It takes the same production keys and returns the
        /// stock control record that would be produced. Weight and production order are optional.
        /// </summary>
        Task<ControleEstoque> ValidarPaletizacaoVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao
            , int cdTurno, int qtVolumes, decimal? qtPeso, string cdBarraPalete, int? cdOrdemProducao, string cdPrograma);
        /// <summary>
        /// Pre-check on the target pallet that is used for a given program. It returns the loaded
        /// pallet so callers do not have to load it again.
        /// </summary>
        Task<Palete> ValidarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma);
        /// <summary>
        /// Source-side check for TransferenciaEntrePaletes. It returns the loaded source pallet.
        /// </summary>
        Task<Palete> ValidarTransferenciaOrigem(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// Destination-side check. It also takes the source barcode so both pallets can be
        /// compared. limitarQtde turns on a quantity limit, and the seizure reason is optional.
        /// </summary>
        Task<Palete> ValidarTransferenciaDestino(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem
            , bool limitarQtde, int? cdMotivoSequestro);
        /// <summary>
        /// Checks lot consistency between an item and the boxes already on the destination pallet,
        /// using the internal lot and the shipping mark.
        /// </summary>
        void ValidarControleLoteMontagemPalete(Item item, List<ControleEstoque> listaDestino, string nrLoteInterno, string nrShippingMark);
        /// <summary>
        /// Compares one source box against every box on the destination. An empty destination list
        /// leaves nothing to compare against.
        /// </summary>
        void ValidarTransferenciaCertificado(ControleEstoque origem, List<ControleEstoque> lstDestino);
        /// <summary>
        /// Returns a Result instead of throwing, so callers must inspect it. A null new date is
        /// accepted.
        /// </summary>
        Result<object> ValidarDataMontagemPalete(Item item, List<ControleEstoque> listaCE, DateTime? dtNova);
        /// <summary>
        /// Compares the origin and destination warehouse-export shipment keys field by field.
        /// Invoice numbers are nullable on both sides.
        /// </summary>
        void ValidarTransferenciaRemessaArmExp(int empresaOrg, int filialOrg, int idRemessaArmExpOrg, long? notaFiscalOrg, string serieOrg,
            int empresaDest, int filialDest, int idRemessaArmExpDest, long? notaFiscalDest, string serieDest);
        /// <summary>
        /// Checks that a box barcode belongs on the pallet, given the item and its weight band.
        /// Returns the matching stock control record.
        /// </summary>
        Task<ControleEstoque> ValidarCaixaPalete(Palete palete, string cdBarraVolume, Item item, ItemFaixa itemFaixa);

        /// <summary>
        /// Valida o palete e o volume informado para e traz retorno se o controle de estoque
        /// </summary>
        /// <param name="palete">Local de Estoque do Equipamento de pesagem</param>
        /// <param name="cdBarraVolume">Barra do volume</param>
        /// <param name="ordemCgt">Ordem de Carregamento</param>
        /// <returns>ControleEstoque</returns>
        Task<ControleEstoque> ValidarConferenciaRcb(Palete palete, string cdBarraVolume, OrdemCarregamento ordemCgt);

        /// <summary>
        /// Closes the box check on a pallet using the list of boxes actually confirmed. The lstAcao
        /// actions decide what happens afterwards. The result is wrapped in a Result, not thrown.
        /// </summary>
        Task<Result<Palete>> FinalizarValidacaoCaixasPalete(int cdEmpresa, int cdFilial, string cdBarraPalete
                , List<ControleEstoque> lstConferido, int cdPlataforma, string cdUsuario, string cdPrograma, List<AcaoRetornoEnum> lstAcao);
    }
}
