/*
 * Declares an asynchronous contract for inspection flows keyed by company, branch, loading order
 * and flow id. It lists flows, inspection data by status with nullable date bounds, items and
 * their values, and photos. It also saves the inspection and its items and adds or removes photos.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
namespace JALBEREX.Core.Domain.Business
{
    public interface IEmbarqueLiberadoBusiness
    {
        Task<List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao();
        Task<List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus, int idFluxo, DateTime? dtInicio, DateTime? dtFim);
        /// <summary>
        /// ListarItensOC and ListarItensInspecao take the same four values in a different order, so
        /// positional calls must follow each signature.
        /// </summary>
        Task<List<ItemInspecaoOC>> ListarItensOC(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo);
        Task<List<ItemInspecaoOC>> ListarItensInspecao(int idFluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt);
        Task<List<EmbarqueLiberadoItemValor>> ListarValorItens(int id);
        Task<List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem);
        /// <summary>
        /// dtFimInspecao is nullable, so Salvar can be called without that date.
        /// </summary>
        Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int IdStatus, string dsObservacao, string cdUsuario, DateTime? dtFimInspecao);
        Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma);
        /// <summary>
        /// InserirFoto returns a string and takes a file extension but no image data. ExcluirFoto
        /// identifies a photo by a sequencia.
        /// </summary>
        Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext);
        Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia);
    }
}
