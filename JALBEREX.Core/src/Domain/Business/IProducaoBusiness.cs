using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Production contract covering box and volume generation, stock entry and write-off, weight
    /// and date validation, and item transformation. The Validar members with no return value can
    /// only report a failure by throwing.
    /// </summary>
    public interface IProducaoBusiness
    {
        /// <summary>
        /// Retorna a data de abate do martelo na ordem de produção.
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="nrMartelo">Martelo</param>
        /// <returns>DataAbate</returns>
        Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo);

        /// <summary>
        /// Obtém o resumo do plano de produção
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="dtProducao">Data de produção</param>
        /// <returns>Objeto PlanoProducaoResumo</returns>
        Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao);

        /// <summary>
        /// Gerar os Movimentos de Produção/Retorno Cut/EntradaCortada
        /// </summary>
        /// <param name="cbTemp">Controle Estoque de Processamento</param>
        Task GerarMovimentoProducao(CodigoBarra cbTemp);

        /// <summary>
        /// Gera uma caixa de volume na produção, e cancela a transação caso aja alguma crítica.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="dtInicioValidade">Data de Início da Validade</param>
        /// <param name="dtProducao">Data de Producao</param>
        /// <param name="cdItem">Código de Item</param>
        /// <param name="cdTurno">Turno de produção</param>
        /// <param name="nrMartelo">Código do Martelo</param>
        /// <param name="cdOrdemProducao">Número da Ordem de Producao</param>
        Task<string> GerarLoteInterno(int cdEmpresa, int cdFilial, DateTime dtInicioValidade, DateTime dtProducao,
            int cdItem, int cdTurno, string nrMartelo, long? cdOrdemProducao, int? nrSif, int? nrLoteProducao);

        /// <summary>
        /// Produzir a caixa de volume conforme parâmetros informados pelo Controle etoque Processamento.
        /// </summary>
        /// <param name="cbTemp">Código de Barra de Processamento</param>
        /// <returns>Código de Barra Produzido</returns>
        Task<ControleEstoque> ProduzirCaixa(CodigoBarra cbTemp);

        /// <summary>
        /// Produzir unitário conforme parâmetros informados pelo Controle Estoque.
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="dtAbateTerminal">Data do abate</param>
        /// <param name="dtProducaoTerminal">Data da produção</param>
        /// <param name="cdProduto">Código do Item</param>
        /// <param name="cdTurnoTerminal">Código do turno de produção</param>
        /// <param name="nrMarteloTerminal">Código do Martelo</param>
        /// <returns>Código de Barra Produzido</returns>
        Task<CodigoBarra> ProduzirUnitario(int cdEmpresa, int cdFilial, string cdProduto, DateTime? dtAbateTerminal, DateTime? dtProducaoTerminal, int? cdTurnoTerminal, string cdUsuario,
            string cdPrograma, string nrMarteloTerminal, int cdPlataforma, int nrSIF);

        /// <summary>
        /// Gera o volume na produção, e cancela a transação caso aja alguma crítica.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="dtAbate">Data do abate</param>
        /// <param name="dtProducao">Data da produção</param>
        /// <param name="cdTurno">Código do turno de produção</param>
        /// <param name="qtVolume">Quantidade de volumes</param>
        /// <param name="qtPeso">Peso da embalagem do volume</param>
        /// <param name="nrMartelo">Código do martelo</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        Task ProduzirVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno,
            int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF);

        /// <summary>
        /// Executa a operação de entrada de estoque de acordo com os parâmetros informados
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="cdMotivo">Código do motivo de entrada</param>
        /// <param name="cdItem">Código do item de estoque</param>
        /// <param name="listaCE">Lista de controle de estoque</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="gerarCbCaixa">Solicitação para realizar o somatório dos pesos das caixas</param>
        Task<Result<Palete>> GerarEntradaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, int cdItem
            , List<ControleEstoque> listaCE, string cdUsuario, string cdPrograma, bool gerarCbCaixa);

        /// <summary>
        /// Executa a operação de baixa de estoque de acordo com os parâmetros informados
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="cdMotivo">Código do motivo de baixa</param>
        /// <param name="cbPalete">Código de barra do palete</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="observacao">Observação</param>
        Task<Result<Palete>> GerarBaixaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, string cbPalete
            , string cdUsuario, string cdPrograma, string observacao);



        /// <summary>
        ///  Valida todos os dados do moviento de estoque(Item, qtd, peso, etc) para gravações pendentes
        /// </summary>
        /// <param name="movimento">Movimento de estoque</param>
        /// <param name="item">item de estoque</param>
        Task ValidarMovimento(MovimentoEstoque movimento, Item item);
        /// <summary>
        /// Checks a barcode for stock entry against the item. Returns the stock control record that
        /// was found.
        /// </summary>
        Task<ControleEstoque> ValidarEntradaEstoque(int cdEmpresa, int cdFilial, Item item, string cdBarra);
        /// <summary>
        /// Validates a slaughter date for a company and branch. It is separate from the production
        /// date check below.
        /// </summary>
        Task ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate);
        /// <summary>
        /// The plant parameter is optional. Omitting it leaves the check to company, branch and
        /// date.
        /// </summary>
        Task ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao, int? cdPlantaFabril = null);
        /// <summary>
        /// This overload checks the shift against a production date and branch.
        /// </summary>
        Task ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno);
        /// <summary>
        /// This overload checks only the shift code, with no date or branch context.
        /// </summary>
        Task ValidarTurno(int cdTurno);
        /// <summary>
        /// Synchronous check on whether the item is allowed to be produced as a box.
        /// </summary>
        void ValidarProducaoCaixa(Item item);
        /// <summary>
        /// Checks an average weight and returns the weight band that applies, which may differ from
        /// the band passed in. This overload does not take the standard-weight flag.
        /// </summary>
        Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio, ItemFaixa itemFaixa);
        /// <summary>
        /// Same as the overload above, but validarPesoPadrao controls whether the standard weight
        /// is also checked.
        /// </summary>
        Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio
            , ItemFaixa itemFaixa, bool validarPesoPadrao);
        /// <summary>
        /// Resolves and validates a band by its id for an item. Returns the resolved band.
        /// </summary>
        Task<ItemFaixa> ValidarFaixa(int cdEmpresa, int cdFilial, int cdItem, int idFaixa, ItemFaixa itemFaixa);
        
        /// <summary>
        /// Valida dados do palete de origem para transferência de item
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete de origem</param>
        Task<Result<Palete>> ValidarOrigemTransformacaoItem(int cdEmpresa, int cdFilial, string cdBarraPalete);
        
        /// <summary>
        /// Valida dados do item de destino para transferência de item
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItemDestino">Código do item de destino</param>
        Task<Result<ItemTransformadorDTC>> ValidarDestinoTransformacaoItem(int cdEmpresa, int cdFilial, int plataforma, string cdPaleteOrigem
                , int cdItemOrigem, int cdItemDestino, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao);
        
        /// <summary>
        /// Transforma os dados do Palete para outro item
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete de origem</param>
        /// <param name="cdItemDestino">Código do item de destino</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <param name="programa">Código do programa</param>
        /// <param name="usuario">Código do usuário</param>
        /// <param name="imprimirVolume">Informa se deseja imprimir o volume</param>
        /// <param name="imprimirPalete">Informa de deseja imprimir o palete</param>
        /// <param name="imprimirTransformacao">Informa se deseja imprimir a transformação</param>
        Task<Result<Palete>> TransformarItem(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItemDestino
                , int cdPlataforma, string programa, string usuario, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao);
    }
}
