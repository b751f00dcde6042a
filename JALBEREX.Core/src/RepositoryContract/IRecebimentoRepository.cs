/*
 * Declares the asynchronous contract for goods receiving by load order. It also inherits every
 * member of IBaseLogisticaRepository. It lists orders and stock locations, checks which order a
 * pallet or box already belongs to, and records purchase, transfer and return receipts. It
 * reserves receiving positions, cancels received items, and handles the physical-check records for
 * an order. Most writes take company, branch, order code and user, and several also take program
 * and movement reason.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IRecebimentoRepository : IBaseLogisticaRepository
    {
        Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca);
        /// <summary>
        /// Takes only a user code and returns an int order code.
        /// </summary>
        Task<int> RetornaOrdemPendenteUsuario(string cdUsuario);
        Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial);
        Task<int> ConsultarMotivoSequestroCarregamentoOrigem(int cdOrdemCgt, int cdItem);
        /// <summary>
        /// The sub-item is int? and the order kind comes from TipoOrdemEnum.
        /// </summary>
        Task<string> RetornarUltimoPaleteInserido(int cdOrdemCgt, int cdItemOrdemCgt, int? cdSubItemOrdemCgt, TipoOrdemEnum tipoOrdem);
        Task<int> ConsultarOrdemPaleteAssociado(string cdBarraPalete);
        Task<int> ConsultarOrdemCaixaAssociada(string cdBarraVolume);
        Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt);
        Task ValidarCsnRecebimento(int cdOrdemCgt);
        Task ConferirRecebimento(int cdOrdemCgt);
        /// <summary>
        /// Production, validity, volume and the three weights are required. Storage destination,
        /// slaughter date, grouping pallet, sequestration reason and production lot may be omitted
        /// through nullable or string types.
        /// </summary>
        Task InserirRecebimentoCompra(int cdEmpresa, int cdFilial, int cdOrdemCgt, int CdItemOrdemCgt, int cdItem, int nrSif, DateTime dtProducao, DateTime dtValidade, int qtVolume, decimal qtPesoBruto, decimal qtPesoTara, decimal qtPesoLiquido, string dsObservacao, string cdUsuario, int cdTurno, int cdMotivoMovimento, string nrLoteInterno, string cdPrograma, string cdBarraPalete, int? cdLocalEstoqueDestino, DateTime? dtAbate, int compraOrigemDevolucao, string cdBarraPaleteAgrupador, int? cdMotivoSequestro, int? nrLoteProducao);
        /// <summary>
        /// Takes the order code as long, while the other members use int.
        /// </summary>
        Task AtualizarCsnEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete, long cdOrdemCgt);
        Task ReservarPosicaoRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int? cdLocalEstocagem, string cdBarraPalete, string cdBarraPaleteAgrupador);
        Task CorrigirConversaoEstoque(Palete palete, int idControleCB);
        Task ReceberTransferenciaPaleteMBS(Palete palete, int cdLocalEstoque, string cdUsuario);
        Task ReceberTransferenciaCaixaMBS(Palete palete, string cdUsuario);
        Task ReceberDevolucao(int cdEmpresa, int cdFilial, string cdBarra, string cdUsuario, int cdItem, int cdLocalEstoqueEstorno, string cdPrograma, int cdOrdemCgt, int cdItemOrdemCgt, int cdMotivoMovimento, int cdPlataforma, int sifFornecedor, int? cdMotivoSequestro);
        Task CancelarRecebimentoItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdMotivoMovimento, int cdPlataforma);
        /// <summary>
        /// The physical-check members share the order code. Insert takes a list of checked boxes,
        /// delete removes one box by item, pallet and barcode, and effectivate and finalize act on
        /// the whole order.
        /// </summary>
        Task InserirConferenciaFato(List<ControleEstoque> caixaConferida);
        Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt);
        Task EfetivarConferenciaFato(int cdEmpresa, int cdFilial, int cdOrdemCgt);
        Task FinalizarConferenciaRecebimento(int cdOrdemCgt, string cdUsuario);
    }
}
