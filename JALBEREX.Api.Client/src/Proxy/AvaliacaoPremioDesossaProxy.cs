/*
 * Reads and saves AvaliacaoPremioDesossa records, along with the lookup lists used with them,
 * through one HTTP resource. Every call shares the base address and most send the same company and
 * branch pairs, so a leading string such as "lista_sessoes" or "lista_ossos" tells them apart.
 * Filters follow as name/value pairs, and results come back typed as lists or single values.
 * ListarTipoOsso takes an optional idTipoCorte, and ListarSessao takes both idTipoCorte and
 * idTipoOsso.
 */
using Newtonsoft.Json;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class AvaliacaoPremioDesossaProxy : ClientBase, IAvaliacaoPremioDesossaService
    {
        public AvaliacaoPremioDesossaProxy() : base($"{ClientConfig.BASEURL}avaliacaopremiodesossa") { }

        /// <summary>
        /// Posts the whole list as one body, so all evaluations go in a single request. The object
        /// result is awaited and discarded.
        /// </summary>
        public async Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes)
        {
            await this.PostAsync<object>(lstAvaliacoes, "atualizaAvaliacaoPremioDesossa");
        }

        /// <summary>
        /// Differs from ListarEmpregados only in the leading string and in the element type it asks
        /// GetAsync for.
        /// </summary>
        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await this.GetAsync<List<AvaliacaoPremioDesossa>>("lista_avaliacoes", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdUsuario", cdUsuario);
        }

        public async Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await this.GetAsync<List<AvaliacaoIndividual>>("lista_empregados", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdUsuario", cdUsuario);
        }

        /// <summary>
        /// Both filters are nullable and are sent as pairs even when null.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte, int? idTipoOsso)
        {
            return await this.GetAsync<List<SessaoPremioDesossa>>("lista_sessoes", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idTipoCorte", idTipoCorte, "idTipoOsso", idTipoOsso);
        }

        /// <summary>
        /// Filters by program code alone, with no company or branch pair sent.
        /// </summary>
        public async Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma)
        {
            return await this.GetAsync<ParametroAmbiente>("busca_parametro", "cdPrograma", cdPrograma);
        }

        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<TipoCortePremioDesossa>>("lista_cortes", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        /// <summary>
        /// cdMatricula and cdPrograma are sent next to the user, company and branch. No pair is
        /// dropped when a value is null.
        /// </summary>
        public async Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma)
        {
            return await this.GetAsync<List<LiberacaoUsuarioPremioDesossa>>("lista_usuario_liberacao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdUsuario", cdUsuario, "cdMatricula", cdMatricula, "cdPrograma", cdPrograma);
        }

        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte)
        {
            return await this.GetAsync<List<TipoOssoPremioDesossa>>("lista_ossos", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idTipoCorte", idTipoCorte);
        }

        /// <summary>
        /// The string comes straight from GetAsync&lt;string&gt;, with no parsing or trimming here.
        /// </summary>
        public async Task<string> ConsultaMatricula(string cdUsuario)
        {
            return await this.GetAsync<string>("consulta_matricula", "cdUsuario", cdUsuario);
        }
    }
}
