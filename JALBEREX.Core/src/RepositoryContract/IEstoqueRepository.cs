/*
 * Declares asynchronous stock reads plus RecuperarEstoqueMatriz. That member has the same
 * parameter types and order as the one of the same name in IBaseLogisticaRepository, so one class
 * can satisfy both interfaces with a single method. VerificarEstoqueUnificado returns bool and
 * RetornaLocalEtqBloqCaixa returns int.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEstoqueRepository
    {
        Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraCaixa);
        Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume);
        Task<List<ControleEstoque>> ListarEstoqueVolume(int cdEmpresa, int cdFilial, int cdItem);
        Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial);
        /// <summary>
        /// Takes a required int argument named X. CdItem and CdOrdem are nullable, while
        /// CdLocalEstoque is required.
        /// </summary>
        Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque);
        /// <summary>
        /// Every filter after cdEmpresa and cdFilial is either nullable or a string, so callers may
        /// pass null for any of them. The production date range arrives as two separate nullable
        /// bounds.
        /// </summary>
        Task<List<ControleEstoque>> ListarEstoqueDisponivelOrdemProducao(int cdEmpresa, int cdFilial, int? cdLocalEstoque, int? cdItem, string cdBarraPalete, string cdBarraVolume, DateTime? dtProducaoInicio, DateTime? dtProducaoFim, int? cdOrdemProducao, int? cdDeposito);
        Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial);
        Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino);
        Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? rua, int? box, int? posicao);
        Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem);

        Task<int> RetornaLocalEtqBloqCaixa(int cdEmpresa, int cdFilial, string cbCaixa);
    }
}
