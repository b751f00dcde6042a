/*
 * Declares the asynchronous contract for reading AvaliacaoPremioDesossa reference data, employees,
 * evaluations and user releases, and for writing back a list of evaluations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da avaliação do prêmio de desossa.
    /// </summary>
    public interface IAvaliacaoPremioDesossaService
    {
        /// <summary>
        /// Keyed by cdPrograma alone, while the local contract's method of the same name also takes
        /// company and branch.
        /// </summary>
        Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma);

        Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial);

        Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte = null);

        /// <summary>
        /// Both filters default to null, so the caller can narrow by cut type, by bone type, by
        /// both or by neither.
        /// </summary>
        Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte = null, int? idTipoOsso = null);

        Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma);

        Task<string> ConsultaMatricula(string cdUsuario);

        Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes);
    }
}
