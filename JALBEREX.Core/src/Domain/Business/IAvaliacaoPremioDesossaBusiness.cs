/*
 * Declares the deboning premium evaluation operations. They cover reference lists of cut types,
 * bone types and sessions, employee and evaluation lists for a user, user release data, a
 * registration lookup and a batch update of evaluations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for the deboning premium evaluations kept on the server.
    /// </summary>
    public interface IAvaliacaoPremioDesossaBusiness
    {
        Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma);

        Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial);

        Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte);

        /// <summary>
        /// Both filters are nullable; the cut-type id is the same kind of filter ListarTipoOsso
        /// takes.
        /// </summary>
        Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte, int? idTipoOsso);

        Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma);

        Task<string> ConsultaMatricula(string cdUsuario);

        Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes);
    }
}
