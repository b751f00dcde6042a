using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Reservation contract. There are three Listar overloads: nullable order filters, pallet only,
    /// and order plus pallet. Insert, delete and subtract are keyed by pallet and origin validity
    /// date, but Excluir and Subtrair accept a null date.
    /// </summary>
    public interface IReservaBusiness
    {
        /// <summary>
        /// Listar reservas
        /// </summary>
        /// <param name="cdOrdemCgt">Código da Ordem de Carregamento</param>
        /// <param name="cdItemOrdemCgt">Código do Item do Carregamento</param>
        /// <param name="cdBarraPalete">Código do Palete</param>
        Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete);

        /// <summary>
        /// Listar reservas por palete
        /// </summary>
        /// <param name="cdBarraPalete">Código do Palete</param>
        Task<List<Reserva>> Listar(string cdBarraPalete);

        /// <summary>
        /// Listar reservas por palete
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem Carregamento</param>
        /// <param name="cdBarraPalete">Código do Palete</param>
        Task<List<Reserva>> Listar(int cdOrdemCgt, string cdBarraPalete);

        /// <summary>
        /// Listar posição a ser recebida
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdBarraPalete">Código do Palete</param>
        Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete);

        /// <summary>
        /// Verifica se ordena de carregamento tem controle mensal
        /// </summary>
        /// <param name="cdOrdemCgt">Código da ordem Carregamento</param>
        /// <param name="cdItem">Código do Item</param>
        /// <param name="cdPrograma">Código do programa</param>
        Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma);

        /// <summary>
        /// Insere a reserva para determinado palete e data de origem
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="palete">Código de barras do palete</param>
        /// <param name="dtOrigemValidade">Data de origem</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task Inserir(int cdEmpresa, int cdFilial, string palete, DateTime dtOrigemValidade, long cdOrdemCgt, string cdUsuario);

        /// <summary>
        /// Exclui a reserva para determinado palete e data de origem
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="palete">Código de barras do palete</param>
        /// <param name="dtOrigemValidade">Data de origem</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task Excluir(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, long cdOrdemCgt, string cdUsuario);

        /// <summary>
        /// Subtrai a quantidade do volume da reserva conforme parâmetros
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="palete">Código de barras do palete</param>
        /// <param name="dtOrigemValidade">Data de origem</param>
        /// <param name="qtVolume">Quantidade de volumes a subtrair</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdItemOrdemCgt">Código do item da ordem de carregamento</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task Subtrair(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, int qtVolume, long cdOrdemCgt
            , int cdItemOrdemCgt, string cdUsuario);


        /// <summary>
        /// Altera data de reserva devido as caixas transferidas no meio do fluxo.
        /// Comando para a procedure sd_altera_data_para_reserva
        /// </summary>
        /// <param name="empresa">empresa</param>
        /// <param name="filial">filial</param>
        /// <param name="palete">código de barras</param>
        /// <param name="lstTransferir">numero de volumes</param>
        /// <param name="ordemCgt">ordem de carregamento</param>
        /// <param name="itemOrdemCgt">item ordem de cgt</param>
        /// <param name="programa">programa</param>
        /// <param name="usuario">usuário</param>
        Task AlterarData(int empresa, int filial, string palete,
            List<ControleEstoque> lstTransferir, int ordemCgt, int? itemOrdemCgt, string programa, string usuario);
        
        /// <summary>
        /// Efetua a transferência da(s) reserva(s) de um palete para outro palete, ou subtrai 
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPaleteOrigem">Código do palete de origem</param>
        /// <param name="cdBarraPaleteDestino">Código do palete de destino</param>
        /// <param name="dtOrigemValidade">Data de origem de validade</param>
        /// <param name="qtPecasVolume">Quantidade de peças do volume</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="cdItemOrdemCgt">Código do item</param>
        /// <param name="sequenciaCgt">Código com a sequência</param>
        Task TransferirReservas(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem,
            DateTime dtOrigemValidade, int qtPecasVolume, string cdUsuario, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt);

        /// <summary>
        /// Atualiza as caixas de um determinado palete na conversão
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código do palete de destino</param>
        /// <param name="cdPrograma">Código do programa</param>
        /// <param name="cdUsuario">Código do usuário</param>
        Task SubstituirReservas(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma, string cdUsuario);

    }
}
