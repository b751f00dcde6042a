/*
 * Declares five asynchronous lookups and one stock call shared as a base. ICarregamentoRepository
 * extends this interface, so any implementation of it must also supply these members. Each member
 * returns a Task.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IBaseLogisticaRepository
    {
        /// <summary>
        /// cdOrdemCgt, cdItemOrdemCgt and nrRegistroPortaria are nullable, while idTipo and
        /// idSomenteDisponivel must always be given.
        /// </summary>
        Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel);

        Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo);

        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete);

        Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst);

        Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo);
    }
}
