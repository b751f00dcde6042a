/*
 * Declares asynchronous production checks and lookups: slaughter date for a hammer number, a
 * production-plan summary, internal lot generation, and date and shift validations.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IProducaoRepository
    {
        /// <summary>
        /// Returns DateTime?, so null is a possible result.
        /// </summary>
        Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo);
        Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao);
        /// <summary>
        /// Order, SIF and production lot are nullable inputs to the generated lot string.
        /// </summary>
        Task<string> GerarLoteInterno(int cdEmpresa, int cdFilial, DateTime dtInicioValidade, DateTime dtProducao, int cdItem, int cdTurno, string nrMartelo, long? cdOrdemProducao, int? nrSif, int? nrLoteProducao);
        /// <summary>
        /// The validators return strings rather than bools. The shift check has two overloads, one
        /// with company, branch and date, and one with the shift code alone.
        /// </summary>
        Task<string> ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao, int? cdPlantaFabril = null);
        Task<string> ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno);
        Task<string> ValidarTurno(int cdTurno);
        Task<string> ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate);
    }
}
