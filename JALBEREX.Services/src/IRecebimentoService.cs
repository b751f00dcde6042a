/*
 * Declares the receiving flow for load orders. It lists orders with their items, sub-items and
 * boxes, looks them up by barcode, and validates pallets and returns. It receives purchase,
 * transfer and return goods, recovers stock from the parent branch and cancels receipts. It also
 * runs a physical check whose rows are inserted, removed and finalized. Most members are keyed by
 * cdOrdemCgt, with cdItemOrdemCgt and cdSubItemOrdemCgt narrowing to an item and sub-item of that
 * order.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service do recebimento.
    /// </summary>
    public interface IRecebimentoService
    {
        Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca);

        /// <summary>
        /// Every filter except idTipo and idSomenteDisponivel is nullable, so the same call can
        /// list by order, by item or by gate register.
        /// </summary>
        Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel);

        Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo);

        /// <summary>
        /// Only cdOrdemCgt is required. The other filters default to zero or null, so callers may
        /// pass just the order.
        /// </summary>
        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt = 0, int cdSubItemOrdemCgt = 0, string idStatus = null, string cdBarraCaixa = null, string cdBarraPalete = null);

        Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial);

        Task<int> RetornaOrdemPendenteUsuario(string cdUsuario);

        /// <summary>
        /// RetornaSubItemOrdemPorCB and RetornaCaixaOrdemPorCB wrap one match in a Result, while
        /// ListarSubItemOrdemPorCB returns every match as a list.
        /// </summary>
        Task<Result<SubItemOrdemCarregamento>> RetornaSubItemOrdemPorCB(int cdOrdemCgt, string cdBarraPalete, string status, int tipoOrdem);

        Task<Result<CaixaOrdemCarregamento>> RetornaCaixaOrdemPorCB(int cdOrdemCgt, string cdBarraVolume, string status, int tipoOrdem);

        Task<List<SubItemOrdemCarregamento>> ListarSubItemOrdemPorCB(int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPalete, string status, int tipoOrdem);

        Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        Task ValidarCsnRecebimento(int ordemCgt);

        Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task ValidarDevolucaoPalete(Palete palete, int cdOrdemCgt);

        Task<Result<object>> ConferirRecebimento(int cdOrdemCgt);

        /// <summary>
        /// ValidarTransferenciaPaleteSequestro has two overloads. This one compares origin and
        /// destination pallets with a box list and returns a bool. The next checks one box against
        /// a destination stock list and returns nothing.
        /// </summary>
        Task<bool> ValidarTransferenciaPaleteSequestro(Palete paleteOrg, Palete paleteDst, List<CaixaOrdemCarregamento> listaCaixa, ControleEstoque CaixaAdd);

        Task ValidarTransferenciaPaleteSequestro(List<ControleEstoque> lstDestino, ControleEstoque caixa);

        /// <summary>
        /// Takes sixteen positional arguments. cdLocalEstoqueDestino, cdLocalEstocagem and
        /// cdMotivoSequestro are nullable but have no defaults, so callers must pass null
        /// explicitly.
        /// </summary>
        Task<string> RecebimentoRgPortariaCompra(int cdEmpresa, int cdFilial, int nrRegistroPortaria, int cdOrdemCgt, int cdItem, int nrSif, string cdBarra, List<SubItemOrdemCarregamento> lote, string dsObservacao, string cdUsuario, string cdPrograma, int? cdLocalEstoqueDestino, int CompraDevolTrasnf, int? cdLocalEstocagem, string cdBarraPaleteAgrupador, int? cdMotivoSequestro);

        Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst);

        Task<Palete> ReceberPaleteTransferencia(Filial filial, OrdemCarregamento ordemCgt, Palete palete, string cdUsuario, string cdPrograma, int cdPlataforma, string dsObs, int idControleCB, int? cdLocalEstocagem, string cdPaleteAgrupador);

        Task ValidarDevolucaoCaixa(ControleEstoque caixaCE, int cdOrdemCgt);

        Task<Palete> ReceberTransfCaixasAvulsas(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador);

        /// <summary>
        /// ReceberDevolucao takes the parameters of ReceberTransfCaixasAvulsas plus a nullable
        /// cdMotivoSequestro. Both return a Palete.
        /// </summary>
        Task<Palete> ReceberDevolucao(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador, int? cdMotivoSequestro);

        Task CancelarRecebimentoCB(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma);

        Task CancelarRecebimentoOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int cdPlataforma);

        /// <summary>
        /// Adds the checked boxes as a list. ExcluirConferenciaFato removes one row by item,
        /// pallet, volume barcode and order item, and ListarConferenciaFatoOC reads the rows back
        /// per order.
        /// </summary>
        Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas);

        Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt);

        Task FinalizarConferenciaFato(Filial filial, OrdemCarregamento ordemCgt, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdBarraPaleteAgrupador);
    }
}
