using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de motivo de sequestro.
    /// </summary>
    public interface IMotivoSequestroService
    {
        /// <summary>
        /// Obtém o motivo do sequestro.
        /// </summary>
        /// <param name="cdMotivo">Código do motivo de sequestro.</param>
        /// <returns>O motivo de sequestro.</returns>
        Task<MotivoSequestro> Obter(int cdMotivo);

        /// <summary>
        /// Lista os motivos de sequestro do motivo de movimento.
        /// </summary>
        /// <param name="cdMotivoMovimento">Código do motivo de movimento.</param>
        Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento);

        /// <summary>
        /// Lista os motivos do sequestro para o palete.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <returns>A lista dos motivos.</returns>
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);

        /// <summary>
        /// Lista os motivos do sequestro para o volume.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="dtAbate">Data do abate do volume.</param>
        /// <param name="dtProducao">Data de produção do volume.</param>
        /// <param name="cdTurno">Código do turno de produção.</param>        
        /// <returns>A lista dos motivos.</returns>
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProducao, int cdTurno);

        /// <summary>
        /// Exclui o motivo do sequestro.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProduao">Data da produção.</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="nrSequenciaMSV">Sequência do motivo sequestro volume.</param>
        /// <param name="cdLocalEstoque">Código do local de estoque.</param>
        /// <param name="dsObservacao">Descrição da observação.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao, 
            string cdUsuario);
            
        /// <summary>
        /// Alterar o motivo do sequestro.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProduao">Data da produção.</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="nrSequenciaMSV">Sequência do motivo sequestro volume.</param>
        /// <param name="cdLocalEstoqueOrigem">Código do local de estoque origem.</param>
        /// <param name="cdLocalEstoqueDestino">Código do local de estoque destino.</param>
        /// <param name="cdMotivoSequestroOrigem">Código do motivo de sequestro origem.</param>
        /// <param name="cdMotivoSequestroDestino">Código do motivo de sequestro destino.</param>
        /// <param name="dsObservacao">Descrição da observação.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, 
            DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino, int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino,
            string dsObservacao, string cdUsuario);

        /// <summary>
        /// Inserir o motivo do sequestro
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProduao">Data da produção.</param>
        /// <param name="cdTurno">Código do turno.</param>
        /// <param name="cdMotivoSequestro">Código do motivo de sequestro.</param>
        /// <param name="cdMotivoSequestroAnt">Código do motivo anterior.</param>
        /// <param name="cdLocalEstoque">Código do local de estoque.</param>
        /// <param name="dsObservacao">Descrição da observação.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProduao, int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario);
    }
}
