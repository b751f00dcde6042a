using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Receiving contract: loading orders, item, sub-item and box listings, physical conference,
    /// receipts from the gatehouse register, transfers, returns and cancellations. Most list
    /// methods take string status filters.
    /// </summary>
    public interface IRecebimentoBusiness
    {
        /// <summary>
        /// Obter a ordem selecionada
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <returns>OrdemCarregamento</returns>
        Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        /// <summary>
        /// Listar ordens de acordo com os parâmetros fornecidos
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdOrdemCgt">Código da ordem - opcional</param>
        /// <param name="cdDoca">Código da doca - opcional</param>
        /// <returns>List<OrdemCarregamento></returns>
        Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca);


        /// <summary>
        /// Retorna a ordem associada ao usuário
        /// </summary>
        /// <param name="cdUsuario">usuario em questao</param>
        Task<int> RetornaOrdemPendenteUsuario(string cdUsuario);

        /// <summary>
        /// Listar os locais de estoque do Programa
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <returns>List<LocalEstoque></returns>
        Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Lista os itens da ordem refrigerada
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="idTipo">Firvos ou Congelado</param>
        /// <param name="cdItemOrdemCgt">Código sequencial do item na ordem - Opcional</param>
        /// <param name="idSomenteDisponivel">Somente itens disponíveis na ordem</param>
        /// <returns>List<ItemOrdemCarregamento></returns>
        Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel);

        /// <summary>
        /// Lista os itens da ordem refrigerada
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código do item na ordem</param>
        /// <param name="idStatus">Status de seleção do subitem</param>
        /// <param name="idTipo">Firvos ou Congelado</param>
        /// <returns>List<SubItemOrdemCarregamento></returns>
        Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo);
        
        /// <summary>
        /// Listar os volumes do Subitem
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código do item na ordem</param>
        /// <param name="cdSubItemOrdemCgt">Código do palete na ordem</param>
        /// <param name="idStatus">Status de seleção do subitem</param>
        /// <returns>List<CaixaOrdemCarregamento></returns>
        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete);

        /// <summary>
        /// Listar os volumes do Subitem
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código do item na ordem</param>
        /// <param name="cdSubItemOrdemCgt">Código do palete na ordem</param>
        /// <param name="idStatus">Status de seleção do subitem</param>
        /// <returns>List<CaixaOrdemCarregamento></returns>
        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus);

        /// <summary>
        /// Listar os volumes do Subitem
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="idStatus">Status de seleção do subitem</param>
        /// <returns>List<CaixaOrdemCarregamento></returns>
        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, string idStatus);

        /// <summary>
        /// Reserva posição Recebimento
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="cdLocalEstocagem">Local de estocagem</param>
        /// <param name="cdBarraPalete">Código do Palete do agrupador</param>
        /// <param name="cdBarraPaleteAgrupador">Código do Palete do agrupador</param>
        Task ReservarPosicaoRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma,
            int? cdLocalEstocagem, string cdBarraPalete, string cdBarraPaleteAgrupador);

        /// <summary>
        /// Consultar o motivo sequestro de uma determinada ordem de carregamento
        /// </summary>
        /// <param name="cdOrdemCgt">Código de ordem de carregamento</param>
        /// <param name="cdItem">Código do item a ser executado</param>
        Task<int> ConsultarMotivoSequestroCarregamentoOrigem(int cdOrdemCgt, int cdItem);

        /// <summary>
        /// Retorna o último palete registrado em recebimento
        /// </summary>
        /// <param name="cdOrdemCgt">Ordem de carregamento em execução</param>
        /// <param name="cdItemOrdemCgt">Item da ordem de carregamento em execução</param>
        /// <param name="cdSubItemOrdemCgt">Subitem de carregamento em execução</param>
        /// <param name="tipoOrdem">Refirgerados ou congelados</param>
        Task<string> RetornarUltimoPaleteInserido(int cdOrdemCgt, int cdItemOrdemCgt, int? cdSubItemOrdemCgt, TipoOrdemEnum tipoOrdem);

        /// <summary>
        /// Listar todas as caixas com validação em recebimento
        /// </summary>
        /// <param name="cdOrdemCgt">código da Execução de carregamento</param>
        /// <returns>Conferência Volume por OC</returns>
        Task<Result<SubItemOrdemCarregamento>> RetornaSubItemOrdemPorCB(int cdOrdemCgt, string cdBarraPalete, string status, int tipoOrdem);

        /// <summary>
        /// Box counterpart of RetornaSubItemOrdemPorCB. It looks up by volume barcode instead of
        /// pallet barcode and also returns a Result.
        /// </summary>
        Task<Result<CaixaOrdemCarregamento>> RetornaCaixaOrdemPorCB(int cdOrdemCgt, string cdBarraVolume, string status, int tipoOrdem);
        
        /// <summary>
        /// Listar todas as caixas com validação em recebimento
        /// </summary>
        /// <returns>Conferência Volume por OC</returns>
        Task<int> ConsultarOrdemPaleteAssociado(string cdBarraPalete);

        /// <summary>
        /// Listar todas as caixas com validação em recebimento
        /// </summary>
        /// <returns>Conferência Volume por OC</returns>
        Task<int> ConsultarOrdemCaixaAssociada(string cdBarraVolume);

        /// <summary>
        /// Lista os volumes conforme item ordem
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        /// <param name="cdItemOrdemCgt">Código do item na ordem</param>
        /// <param name="cdBarraPalete">Código do Palete</param>
        /// <param name="status">Status da caixa na ordem</param>
        /// <param name="tipoOrdem">Tipo de Ordem</param>
        Task<List<SubItemOrdemCarregamento>> ListarSubItemOrdemPorCB(int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPalete, string status, int tipoOrdem);

        /// <summary>
        /// Listar as caixas conferidas
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        /// <summary>
        /// Gerar consulta para verificar existência das notas enviadas pelo CSN
        /// </summary>
        /// <param name="cdOrdemCgt">Valor gerado pelo CSN</param>
        Task ValidarCsnRecebimento(int cdOrdemCgt);

        /// <summary>
        /// Valida o palete para a devolução
        /// </summary>
        Task ValidarDevolucaoPalete(Palete palete, int cdOrdemCgt);

        /// <summary>
        /// Valida a caixa para a devolução.
        /// </summary>
        /// <param name="caixaCE">Caixa a ser devolvida</param>
        /// <param name="cdOrdemCgt">Ordem de carregamento</param>
        Task ValidarDevolucaoCaixa(ControleEstoque caixaCE, int cdOrdemCgt);
        
        /// <summary>
        /// Valida dados para paletização de caixa
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código da barra do palete</param>
        Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete);

        /// <summary>
        /// Confere recebimento
        /// </summary>
        /// <param name="cdOrdemCgt">Código de ordem do carregamento</param>
        Task<Result<object>> ConferirRecebimento(int cdOrdemCgt);
        
        /// <summary>
        /// Executa o recebimento associado a uma refeência de registro de portaria
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="nrRegistroPortaria">Código do registro de portaria</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdItem">Código do item de estoque</param>
        /// <param name="nrSif">Código do SIF do fornecedor</param>
        /// <param name="cdBarra">Código de barra do palete a receber</param>
        /// <param name="dsObservacao">Observação do recebimento</param>
        /// <param name="cdUsuario">Código do usuário que está recebendo</param>
        /// <param name="cdPrograma">Código do programa em uso</param>
        /// <param name="cdLocalEstoqueDestino">Código do local de estoque destino para transferências e devolução de fábrica</param>
        /// <param name="compraDevolTrasnf">Código tipo para saber qual a regra a ser aplicada para localização do destino destino</param>
        /// <param name="cdLocalEstocagem">Código do local de estocagem (informações de localização física)</param>
        /// <param name="cdBarraPaleteAgrupador">Código do palete de agrupamento</param>
        Task<string> RecebimentoRgPortariaCompra(int cdEmpresa, int cdFilial, int nrRegistroPortaria, int cdOrdemCgt, int cdItem, int nrSif,
                string cdBarra, List<SubItemOrdemCarregamento> lote, string dsObservacao, string cdUsuario, string cdPrograma, int? cdLocalEstoqueDestino,
                int compraDevolTrasnf, int? cdLocalEstocagem, string cdBarraPaleteAgrupador, int? cdMotivoSequestro);
        
        /// <summary>
        /// Efetua a atualização de uma nota no controle de estoque do CSN
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="cdOrdemCgt">Código da ordem</param>
        Task AtualizarCsnEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete, long cdOrdemCgt);

        /// <summary>
        /// Efetua a confirmação para inserção do palete no estoque
        /// </summary>
        /// <param name="cdEmpresa">Empresa do palete</param>
        /// <param name="cdFilial">Filial do palete</param>
        /// <param name="cdPlataforma">Plataforma que executou o recebimento</param>
        /// <param name="cdOrdemCgt">Ordem do palete</param>
        /// <param name="cdItemOrdemCgt">Item da ordem</param>
        /// <param name="cdSubItemOrdemCgt">Sub-item da ordem</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        /// <param name="cdUsuario">Usuário que executou o recebimento</param>
        /// <param name="cdPrograma">Programa que o usuário estava usando</param>
        Task CancelarRecebimentoCB(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt,
            int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma);



        /// <summary>
        /// Efetua o recebimento do palete em transferência que estava sem o item de estoque
        /// </summary>
        /// <param name="cdEmpresaOrg">Código da empresa</param>
        /// <param name="cdFilialOrg">Código da empresa</param>
        /// <param name="cdBarra">Código de barras do palete</param>
        Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst);

        /// <summary>
        /// Corrige a conversão feita no estoque da matriz
        /// </summary>
        Task CorrigirConversaoEstoque(Palete palete, int idControleCB);

        /// <summary>
        /// Efetua o recebimento de paletes que estão em transferência (palete disponível)
        /// </summary>
        /// <param name="filial">Filial em trân«sferência para retorno dos dados</param>
        /// <param name="palete">Palete em questão</param>
        /// <param name="cdUsuario">Usuário para executar a operação</param>
        /// <param name="cdPrograma">Programa que o usuário já está executando</param>
        /// <param name="cdPlataforma">Plataforma em questão</param>
        Task<Palete> ReceberPaleteTransferencia(Filial filial, OrdemCarregamento ordemCgt, Palete palete, string cdUsuario
            , string cdPrograma, int cdPlataforma, string dsObs, int idControleCB
            , int? cdLocalEstocagem, string cdPaleteAgrupador);

        /// <summary>
        /// Realiza a transferência das Caixas para um palete de estoque
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="sifFornecedor">SIF do fornecedor</param>
        /// <param name="registroPortaria">Registro de Portaria</param>
        /// <param name="cdOrdemCgt">Ordem de carregamento da transferência</param>
        /// <param name="listaCaixa">Caixas da transferência</param>
        /// <param name="cdUsuario">Usuário para ser atribuído na operação</param>
        /// <param name="cdLocalEstoque">Destino padrão conforme configuração em refcodes</param>
        /// <param name="paleteDestino">Palle de destino</param>
        /// <param name="cdPrograma">Programa para ser atribuído na operação</param>
        /// <param name="cdPlataforma">Plataforma para ser atribuída na operação</param>
        Task<Palete> ReceberTransfCaixasAvulsas(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor,
            int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque,
            Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador);

        /// <summary>
        /// Realiza a inserção das Caixas para um palete de estoque na devolução
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        /// <param name="sifFornecedor">SIF do fornecedor</param>
        /// <param name="registroPortaria">Registro de Portaria</param>
        /// <param name="cdOrdemCgt">Ordem de carregamento da transferência</param>
        /// <param name="listaCaixa">Caixas da transferência</param>
        /// <param name="cdUsuario">Usuário para ser atribuído na operação</param>
        /// <param name="cdLocalEstoque">Destino padrão conforme configuração em refcodes</param>
        /// <param name="paleteDestino">Palle de destino</param>
        /// <param name="cdPrograma">Programa para ser atribuído na operação</param>
        /// <param name="cdPlataforma">Plataforma para ser atribuída na operação</param>
        Task<Palete> ReceberDevolucao(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor,
            int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque,
            Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador
            , int? cdMotivoSequestro);

        /// <summary>
        /// Executa a finalização da conferência de fato
        /// </summary>
        Task FinalizarConferenciaFato(Filial filial, OrdemCarregamento ordemCgt,
            string cdUsuario, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdBarraPaleteAgrupador);

        /// <summary>
        /// insere a caixa conferida na tabela de conferência fato
        /// </summary>
        /// <param name="caixasConferidas">Caixa a ser inserida</param>
        Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas);

        /// <summary>
        /// Exclui conferencia de fato de uma ordem de carregamento e insere novamente caso modo de conferencia <> 1
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdItem">Código do item a ser consultado</param>
        /// <param name="palete">Código do palete a ser consultado</param>
        /// <param name="cdBarraVolume">Código da caixa a ser consultada</param>
        Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume,
            int cdOrdemCgt, int cdItemOrdemCgt);

        /// <summary>
        /// finaliza a conferência do recebimento
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdUsuario">Código do usuário que está finalizando a conferência</param>
        Task FinalizarConferenciaRecebimento(int cdOrdemCgt, string cdUsuario);

        
        /// <summary>
        ///  Cancela o recebimento/conferência da Ordem de Carregamento
        /// </summary>
        /// <param name="cdOrdemCgt">Código da Ordem de Carregamento</param>
        /// <param name="cdUsuario">Código do usuário que está cancelando</param>
        Task CancelarRecebimentoOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int cdPlataforma);
    }
}
