/*
 * Declares asynchronous reads and writes keyed by cdEmpresa, cdFilial, cdOrdemCgt and idFluxo or
 * cdFluxo. ListarFluxoInspecao takes no arguments and ListarValorItens takes only an id.
 * InserirFoto returns a string, while the other writes return a bare Task.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEmbarqueLiberadoRepository
    {
        Task<List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao();

        /// <summary>
        /// dtInicio and dtFim are nullable, so either bound can be passed as null. Every other
        /// argument is required.
        /// </summary>
        Task<List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus, int idFluxo, DateTime? dtInicio, DateTime? dtFim);

        Task<List<ItemInspecaoOC>> ListarItensOC(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo);

        /// <summary>
        /// Takes the same four values as ListarItensOC but in a different order, with idFluxo first
        /// here and last above. Positional calls must follow each signature exactly.
        /// </summary>
        Task<List<ItemInspecaoOC>> ListarItensInspecao(int idFluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt);

        Task<List<EmbarqueLiberadoItemValor>> ListarValorItens(int id);

        Task<List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem);

        /// <summary>
        /// dtFimInspecao is the only nullable argument here.
        /// </summary>
        Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int IdStatus, string dsObservacao, string cdUsuario, DateTime? dtFimInspecao);

        Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma);

        Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext);

        Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia);
    }
}
