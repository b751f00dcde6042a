/*
 * Declares the receiving-inspection operations against the local base. They read and list
 * inspections, refresh the local data from a set of entity lists and read the last sync date per
 * program. They also list businesses, silos, processes and production places, validate a silo and
 * update an inspection.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da inspeção de recebimento na base local.
    /// </summary>
    public interface IInspecaoRecebimentoLocalService
    {
        Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao);

        Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? filtro);

        Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, int cdEmpresa, int cdFilial, bool primeiroAceso);

        Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma);

        Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial);

        Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);

        Task<List<InspecaoProcesso>> ListarProcesso(int cdItem);

        Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial);

        Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo);

        Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento);

        /// <summary>
        /// Overloads ListarLocalProducao by parameter type: this one takes an rvDomain string and
        /// returns RefCodes, not production places.
        /// </summary>
        Task<List<RefCodes>> ListarLocalProducao(string rvDomain);
    }
}
