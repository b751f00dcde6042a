using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.DTO;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato das operações da produção.
    /// </summary>
    public interface IProducaoService
    {
        #region Consultas

        /// <summary>
        /// Obter data de abate do martelo.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="nrMartelo">Número do martelo.</param>
        /// <returns>A data de abate caso encontre.</returns>
        Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo);

        /// <summary>
        /// Obtém o plano de produção do item.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="dtProducao">Data de produção.</param>        
        /// <returns>O resumo dos planos para o item informado.</returns>
        Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao);
        #endregion Consultas

        #region Validações

        /// <summary>
        /// Valida a data de produção.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="dtProducao">Data de produção.</param>
        Task ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao);

        /// <summary>
        /// Valida a data de abate.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="dtAbate">Data do abate.</param>
        Task ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate);

        /// <summary>
        /// Valida o turno e a data de produção.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="dtProducao">Código da data de produção.</param>
        /// <param name="cdTurno">Código do turno selecionado.</param>
        Task ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno);

        /// <summary>
        /// Valida o turno.
        /// </summary>
        /// <param name="cdTurno">Código do turno selecionado.</param>
        Task ValidarTurno(int cdTurno);

        /// <summary>
        /// Valida o peso.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="item">Item a ser avaliado.</param>
        /// <param name="qtPesoMedio">Referente ao peso informado via tela.</param>
        /// <param name="itemFaixa">Faixa do item.</param>
        /// <returns>A faixa do volume.</returns>
        Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio, ItemFaixa itemFaixa);

        /// <summary>
        /// Verifica se o volume está na faixa de peso correta.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="idFaixa">Id da faixa de peso.</param>
        /// <param name="itemFaixa">Faixa do item para ser usada.</param>
        Task<ItemFaixa> ValidarFaixa(int cdEmpresa, int cdFilial, int cdItem, int idFaixa, ItemFaixa itemFaixa);

        /// <summary>
        /// Realiza as validações da entrada de estoque do volume.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarra">Código de barra a ser validado.</param>
        Task<ControleEstoque> ValidarEntradaEstoque(int cdEmpresa, int cdFilial, Item item, string cdBarra);

        /// <summary>
        /// Valida a transformação de item.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        Task<Result<Palete>> ValidarOrigemTransformacaoItem(int cdEmpresa, int cdFilial, string cdBarraPalete);
        
        /// <summary>
        /// Valida o destino da transformação de item.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="plataforma">Código da plataforma.</param>
        /// <param name="cdPaleteOrigem">Palete de origem.</param>
        /// <param name="cdItemOrigem">Item de origem.</param>
        /// <param name="cdItemDestino">Item de destino.</param>
        /// <param name="imprimirVolume">Imprime volume.</param>
        /// <param name="imprimirPalete">Imprime palete.</param>
        /// <param name="imprimirTransformacao">Imprime a transformação.</param>
        Task<Result<ItemTransformadorDTC>> ValidarDestinoTransformacaoItem(int cdEmpresa, int cdFilial, int plataforma, string cdPaleteOrigem, 
                     int cdItemOrigem, int cdItemDestino, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao);
        #endregion Validações

        #region Operações das plataformas

        /// <summary>
        /// Produz uma caixa de papel.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFIlial">Código da filial.</param>
        /// <param name="cdProduto">Código do produto</param>
        /// <param name="dtAbateTela">Data do abate.</param>
        /// <param name="dtProducaoTela">Data de produção.</param>
        /// <param name="cdTurnoTela">Código do turno.</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="nrMarteloTela">Número do martelo.</param>
        /// <param name="cdPlataformaTela">Código da plataforma.</param>
        /// <returns>O controle estoque do produto.</returns>
        Task<CodigoBarra> ProduzirUnitario(int cdEmpresa, int cdFIlial, string cdProduto, DateTime? dtAbateTela, DateTime? dtProducaoTela, 
                     int? cdTurnoTela, string cdUsuario, string cdPrograma, string nrMarteloTela, int cdPlataformaTela, int nrSIF);

        /// <summary>
        /// Produces volumes from the screen values without returning a pallet or bar code. The
        /// order is optional: a null production order means none is linked.
        /// </summary>
        Task ProduzirVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, 
            int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF);

        /// <summary>
        /// Gera a entrada de estoque dos volumes informados.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdMotivo">Código do motivo.</param>
        /// <param name="listaCE">Lista dos volumes.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="gerarCbCaixa">Gerar código de barra da caixa.</param>
        Task<Result<Palete>> GerarEntradaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, int cdItem, List<ControleEstoque> listaCE, 
                     string cdUsuario, string cdPrograma, bool gerarCbCaixa);

        /// <summary>
        /// Gera a baixa de estoque dos volumes do palete.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdMotivo">Código do motivo.</param>
        /// <param name="cbPalete">Código de barra do palete.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="observacao">Código de observação da operação.</param>
        /// <returns>O palete.</returns>
        Task<Result<Palete>> GerarBaixaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo,
                      string cbPalete, string cdUsuario, string cdPrograma, string observacao);

        /// <summary>
        /// Transforma o item do palete em outro item.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdItemDestino">Código do item de destino.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="programa">Código do programa.</param>
        /// <param name="usuario">Código do usuario.</param>
        /// <param name="imprimirVolume">Imprime volume.</param>
        /// <param name="imprimirPalete">Imprime palete.</param>
        /// <param name="imprimirTransformacao">Imprime a transformação.</param>
        /// <returns>O palete de transformação.</returns>
        Task<Result<Palete>> TransformarItem(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItemDestino, int cdPlataforma, 
                      string programa, string usuario, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao);

        #endregion Operações das plataformas
    }
}
