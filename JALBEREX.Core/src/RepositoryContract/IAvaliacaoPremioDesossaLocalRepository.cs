/*
 * Contract for the local store of AvaliacaoPremioDesossa data: read methods list dates, cuts,
 * bones, sessions, individual and full evaluations, and write methods refresh the local base and
 * record changes, approvals and borrowed employees. The lookups narrow step by step:
 * ListarTipoOssoLocal takes a cut id and ListarSessaoLocal a bone id, so callers pick a cut before
 * bones and a bone before sessions. Most reads take empresa and filial.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IAvaliacaoPremioDesossaLocalRepository
    {
        # region SELECTs

        Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma);

        /// <summary>
        /// Returns nullable dates, so callers must handle entries without a value.
        /// </summary>
        Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado);

        Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario, DateTime? dtAvaliacao, bool statusAprovado, int? tipoLiberacao);

        Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao, bool statusAprovado);

        Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao);

        /// <summary>
        /// Buscar individual por tipo corte, tipo osso, sessão ou usuário informado 
        /// </summary>
        Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(AvaliacaoPremioDesossa avaliacao, bool existeDados);

        Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma);

        Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao);

        /// <summary>
        /// idIntegracao is nullable, so this filter can be left unset.
        /// </summary>
        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao);

        # endregion SELECTs

        #region UPDATEs E INSERTs

        /// <summary>
        /// Refreshes the local base in one call from every list plus the environment parameter, and
        /// reports success as a bool.
        /// </summary>
        Task<bool> AtualizaDadosBaseLocal(int cdEmpresa,
                                          int cdFilial,
                                          string cdPrograma,
                                          List<TipoCortePremioDesossa> lstTipoCorte,
                                          List<TipoOssoPremioDesossa> lstTipoOsso,
                                          List<SessaoPremioDesossa> lstSessao,
                                          List<AvaliacaoIndividual> lstColaboradoresAptos,
                                          List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas,
                                          List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao,
                                          ParametroAmbiente parametroPremio);

        Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);

        Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual);

        /// <summary>
        /// mediaColetiva is nullable, so a collective change can be sent without an average.
        /// </summary>
        Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva);

        /// <summary>
        /// Checks one borrowed employee, while AdicionarEmprestado takes a whole list and
        /// RemoverEmprestado one entry.
        /// </summary>
        Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado);

        Task AdicionarEmprestado(List<AvaliacaoIndividual> empregadosEmprestados);

        Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado);

        Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);

        #endregion UPDATEs E INSERTs
    }
}
