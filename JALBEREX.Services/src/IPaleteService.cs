using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato das operações do palete.
    /// </summary>
    public interface IPaleteService
    {
        /// <summary>
        /// Altera o palete.
        /// </summary>
        /// <param name="palete">Palete a ser alterado.</param>
        Task Alterar(Palete palete);

        /// <summary>
        /// Paletiza caixa. Se o palete não existir, a mesma gera o mesmo e executa a paletização com o pré-cubagem.
        /// </summary>
        /// <param name="palete">Palete a ser paletizado.</param>
        /// <param name="caixa">Caixa a ser paletizada.</param>
        /// <param name="item">Item do volume.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task<Palete> PaletizarCaixa(Palete palete, ControleEstoque caixa, Item item, int cdPlataforma, string cdPrograma, string cdUsuario);

        /// <summary>
        /// Produz a caixa paletizando.
        /// </summary>
        /// <param name="palete">Palete a ser produzido.</param>
        /// <param name="cbTemporario">Código de barra temporário.</param>
        /// <returns>O palete.</returns>
        Task<Palete> ProduzirPaletizarCaixa(Palete palete, CodigoBarra cbTemporario);

        /// <summary>
        /// Fecha o palete.
        /// </summary>
        /// <param name="palete">Palete para ser fechado.</param>
        Task Fechar(Palete palete);
        
        /// <summary>
        /// Fecha o palete e efetua a movimenração.
        /// </summary>
        /// <param name="palete">Palete para ser fechado.</param>
        Task FecharEnderecar(Palete palete, string cdPrograma, int cdPosicao);

        /// <summary>
        /// Faz produzir e paletizar pelo volume.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProducao">Data de produção</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="qtVolume">Quantidade de volumes.</param>
        /// <param name="qtPesoProducao">Quantidade de peso.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="plataforma">A plataforma.</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="nrMartelo">Número do martelo.</param>
        /// <param name="nrSIF">Número do SIF.</param>
        /// <param name="ordemProducao">Ordem de produção.</param>
        /// <param name="nrLoteProducao">Número do lote</param>
        /// <returns>O palete produzido.</returns>
        Task<Palete> ProduzirPaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, 
                    int qtVolume, decimal qtPesoProducao, string cdBarraPalete, Plataforma  plataforma,
                    string cdUsuario, string cdPrograma, string nrMartelo, int nrSIF, OrdemProducao ordemProducao, int? nrLoteProducao); 

        /// <summary>
        /// Paletiza o volume.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProducao">Data de produção.</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="qtVolume">Quantidade de volume.</param>
        /// <param name="qtPeso">Quantidade de peso.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="nrMartelo">Número do martelo.</param>
        /// <param name="cdOrdemProducao">Código da ordem de produção.</param>
        Task<Palete> PaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, 
                      int cdTurno, int qtVolume, decimal? qtPeso, string cdBarraPalete, int cdPlataforma,
                      string cdUsuario, string cdPrograma, string nrMartelo, int? cdOrdemProducao);

        /// <summary>
        /// Estorna paletização
        /// </summary>
        Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario,
                      string dsObservacao, string cdPrograma, int cdPlataforma);

        /// <summary>
        /// Estorna paletização
        /// </summary>
        Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma,
                      int cdPlataforma, List<string> volumes);

        /// <summary>
        /// Imprime as caixas do palete em específico. Caso não tenha informado qtCaixas e dtAnteriorValidade 
        /// o mesmo imprime todas as caixas com o dtAnteriorValidade = TODAY.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPalete">Código de barra do palete.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="dtOrigemValidade">Data de validade original.</param>
        /// <param name="qtCaixas">Quantidades de caixas.</param>
        /// <param name="programa">Código do programa.</param>
        /// <param name="motivo">Código do motivo.</param>
        /// <param name="usuario">Código do usuário.</param>
        Task ImprimirCaixas(int cdEmpresa, int cdFilial, string cdPalete, int cdPlataforma, DateTime? dtOrigemValidade = null,
                      int? qtCaixas = null, string programa = null, int? motivo = null, string usuario = null);

        /// <summary>
        /// Atualiza a posição física do palete.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdLocalEstocagem">Código do local de estocagem.</param>
        /// <param name="cdPosicao">Código da posição.</param>
        /// <param name="cdMotivo">Código do motivo.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="idTransferencia">Transferência via listagem Manifesto Carregamento.</param>
        Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, 
                      int? cdPosicao, int? cdMotivo, int idTransferencia, string cdUsuario);

        /// <summary>
        /// Transfere os volumes do palete montado para outro palete montado.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPaleteOrigem">Código de barra do palete original.</param>
        /// <param name="cdBarraPaleteDestino">Código de barra do palete destino.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="Itens">Itens da origem.</param>        
        /// <param name="gerarPalete">Gerar palete destino</param>
        /// <param name="cdPrograma">Programa que realizou a operação</param>
        /// <param name="cdMotivoSequestro">Código do motivo do sequestro del.</param>
        Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraPaleteDestino,
                      string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, int? cdMotivoSequestro);
        
        /// <summary>
        /// Transfere os volumes do palete montado para outro palete montado.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="origem">Código de barra do palete original.</param>
        /// <param name="destino">Código de barra do palete destino.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="Itens">Itens da origem.</param>        
        /// <param name="gerarPalete">Gerar palete destino</param>
        Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string origem, string destino,
                      string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, bool transferirReserva,
                      int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt, bool validarReserva,
                      bool validarEnderecoReserva, bool substituirReserva, int? sqMovimento, int? cdMotivoSequestro = null);

        /// <summary>
        /// Finaliza a validação das caixas do palete.
        /// </summary>
        Task<Result<Palete>> FinalizarValidacaoCaixasPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, List<ControleEstoque> lstConferido,
                      int cdPlataforma, string cdUsuario, string cdPrograma, List<AcaoRetornoEnum> lstAcao);

        /// <summary>
        /// Grava Log referente a Reimpressão de Caixas
        /// </summary>
        /// <param name="CB"> Lista de Etiquetas Geradas para Caixas</param>
        Task GravarLogReimpressaoCB(List<ControleEstoque> CB, string usuario, int? motivoReimpressao, string programa);

        /// <summary>
        /// Obtém os paletes incompletos do estoque.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="item">Cód. interno do item.</param>
        /// <param name="localestoque">Código do local de estoque.</param>
        /// <returns>Os paletes incompletos.</returns>
        Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete);

        /// <summary>
        /// Obtém o palete do banco de dados.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa logada.</param>
        /// <param name="cdFilial">Código da filial logada.</param>
        /// <param name="cdPalete">Código de barra a ser consultado.</param>
        /// <param name="buscarItens">Se é para carregar volumes também</param>
        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool buscarItens = true);

        /// <summary>
        /// Lista os paletes de acordo com o status informado
        ///   Status 1: Palete vazio
        ///   Status 2: Palete com caixas
        ///   Status 3: Palete montado
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="idStatusPalete">Id do status.</param>
        /// <param name="cdPlataforma">Id de plataforma.</param>
        /// <returns>A listagem do status selecionado.</returns>
        Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null);

        /// <summary>
        /// Consulta o item do palete.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código da barra do palete.</param>
        /// <param name="dtInicioValidade">Data de início da validade do produto.</param>
        /// <param name="dtProducao">Data de produção do produto.</param>
        /// <param name="cdTurno">Código do turno do palete.</param>
        /// <returns>O item que está no palete.</returns>
        Task<Result<ControleEstoque>> ConsultarItemPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, DateTime dtInicioValidade, 
                      DateTime dtProducao, int cdTurno);
        
        /// <summary>
        /// Obtém o palete agrupador associado ao físico informado
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarra">Código de barra para consulta.</param>
        /// <returns>O código de barra do palete associado</returns>
        Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra);
        
        /// <summary>
        /// Valida o palete e as caixas.
        /// </summary>
        /// <param name="palete">Palete a ser validado.</param>
        /// <param name="caixa">Caixa a ser validada.</param>
        /// <param name="item">Item a ser validado.</param>        
        Task ValidarPaletizacaoCaixa(Palete palete, ControleEstoque caixa, Item item);

        /// <summary>
        /// Valida o palete.
        /// </summary>
        /// <param name="palete">Palete a ser validado.</param>
        void ValidarPalete(Palete palete);

        /// <summary>
        /// Valida o palete completo.
        /// </summary>
        /// <param name="palete">Palete a ser validado.</param>
        void ValidarPaleteCompleto(Palete palete);

        /// <summary>
        /// Valida a paletização do volume.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProducao">Data de produção</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="qtVolumes">Quantidade de volumes.</param>
        /// <param name="qtPeso">Quantidade de peso.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdOrdemProducao">Código da ordem de produção.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <returns>O controle de estoque.</returns>
        Task<ControleEstoque> ValidarPaletizacaoVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno,
                      int qtVolumes, decimal? qtPeso, string cdBarraPalete, int? cdOrdemProducao, string cdPrograma);

        /// <summary>
        /// Valida o palete em específico.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <returns>O palete está com as caixas completas?</returns>
        Task<Palete> ValidarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma);

        /// <summary>
        /// Valida o palete de origem da transferência.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <returns>O palete informado.</returns>
        Task<Palete> ValidarTransferenciaOrigem(int cdEmpresa, int cdFilial, string cdBarraPalete);

        /// <summary>
        /// Valida o palete de destino da transferência.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPaleteDestino">Código de barra do palete destino.</param>
        /// <param name="cdBarraPaleteOrigem">Código de barra do palete origem.</param>
        /// <param name="limitarQtde">Limita as caixas do destino de acordo com o sequestro.</param>
        /// <returns>O palete informado.</returns>
        Task<Palete> ValidarTransferenciaDestino(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, 
                     bool limitarQtde, int? cdMotivoSequestro);

        /// <summary>
        /// Valida o controle de lote da montagem do palete.
        /// </summary>
        /// <param name="item">Item a ser validado.</param>
        /// <param name="listaDestino">Lista dos volumes destino.</param>
        /// <param name="nrLoteInterno">Número do lote interno.</param>
        /// <param name="nrShippingMark">Número do shipping mark.</param>
        void ValidarControleLoteMontagemPalete(Item item, List<ControleEstoque> listaDestino, string nrLoteInterno, string nrShippingMark);

        /// <summary>
        /// Valida o certificado da movimentação.
        /// </summary>
        /// <param name="origem">Código do certificado de origem.</param>
        /// <param name="lstDestino">Código do certificado de destino.</param>
        void ValidarTransferenciaCertificado(ControleEstoque origem, List<ControleEstoque> lstDestino);

        /// <summary>
        /// Valida da data de validade e a nova data.
        /// </summary>
        /// <param name="item">Item para almentar data de validade.</param>
        /// <param name="listaCE">Lista de controle de estoque</param>
        /// <param name="dtNova">Data de validade nova</param>
        Result<object> ValidarDataMontagemPalete(Item item, List<ControleEstoque> listaCE, DateTime? dtNova);

        /// <summary>
        /// Valida a transferência remessa da armazenagem exportação.
        /// </summary>
        /// <param name="empresaOrg">Código da empresa de origem.</param>
        /// <param name="filialOrg">Código da filial de origem.</param>
        /// <param name="idRemessaArmExpOrg">Número da remessa de armazenagem de origem.</param>
        /// <param name="notaFiscalOrg">Número da nota fiscal de origem.</param>
        /// <param name="serieOrg">Série da nota fiscal de origem.</param>
        /// <param name="empresaDest">Código da empresa de destino.</param>
        /// <param name="filialDest">Código da filial de destino.</param>
        /// <param name="idRemessaArmExpDest">Número da remessa de armazenagem de destino.</param>
        /// <param name="notaFiscalDest">Número da nota fiscal de destino.</param>
        /// <param name="serieDest">Série da  nota fiscal de destino.</param>

        void ValidarTransferenciaRemessaArmExp(int empresaOrg, int filialOrg, int idRemessaArmExpOrg, long? notaFiscalOrg, string serieOrg,
                     int empresaDest, int filialDest, int idRemessaArmExpDest, long? notaFiscalDest, string serieDest);

        /// <summary>
        /// Valida a caixa no ato de conferência da produção.
        /// </summary>
        /// <param name="palete">Palete dos itens.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="item">Código do item.</param>
        /// <param name="itemFaixa">Código da faixa do item.</param>
        /// <returns>O controle de estoque por código de barra.</returns>
        Task<ControleEstoque> ValidarCaixaPalete(Palete palete, string cdBarraVolume, Item item, ItemFaixa itemFaixa);

        /// <summary>
        /// Valida a caixa na etapa de conferencia do recebimento de mercadoria
        /// </summary>
        Task<ControleEstoque> ValidarConferenciaRcb(Palete palete, string cdBarraVolume, OrdemCarregamento ordemCgt);
    }
}
