/*
 * Declares the asynchronous contract for EmbarqueLiberado inspection: listing flows, inspection
 * data, items, item values and photos, saving inspection headers and items, and adding or removing
 * photos.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service do embarque liberado.
    /// </summary>
    public interface IEmbarqueLiberadoService
    {
        /// <summary>
        /// List is fully qualified because System.Collections.Generic is not imported here.
        /// </summary>
        Task<System.Collections.Generic.List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao();

        /// <summary>
        /// Optional filters default to 0 for idStatus and cdFluxo and to null for both dates.
        /// </summary>
        Task<System.Collections.Generic.List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus = 0, int cdFluxo = 0, DateTime? dtInicio = null, DateTime? dtFim = null);

        Task<System.Collections.Generic.List<ItemInspecaoOC>> ListarItensInspecao(int fluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt);

        Task<System.Collections.Generic.List<EmbarqueLiberadoItemValor>> ListarValorItens(int id);

        Task<System.Collections.Generic.List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem);

        /// <summary>
        /// dtInspecao is optional and defaults to null.
        /// </summary>
        Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int idStatus, string dsObservacao, string cdUsuario, DateTime? dtInspecao = null);

        Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma);

        /// <summary>
        /// Returns a string and takes a file extension. ExcluirFoto identifies a photo by the same
        /// keys plus sequencia.
        /// </summary>
        Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext);

        Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia);
    }
}
