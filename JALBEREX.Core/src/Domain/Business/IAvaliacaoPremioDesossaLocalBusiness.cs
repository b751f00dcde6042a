/*
 * Declares an asynchronous contract, with every member returning a Task, for
 * AvaliacaoPremioDesossa data. It covers reading a ParametroAmbiente, available dates and a cut,
 * bone and session hierarchy by company and branch; replacing the local data in bulk; and
 * updating, approving and handling AvaliacaoIndividual entries. The lookups narrow step by step:
 * ListarTipoCorteLocal yields TipoCortePremioDesossa, ListarTipoOssoLocal takes an idTipoCorte,
 * and ListarSessaoLocal takes an idTipoOsso. AtualizaDadosBaseLocal receives in one call the same
 * entity types those lookups return, plus several other lists and the parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;


namespace JALBEREX.Core.Domain.Business
{
    public interface IAvaliacaoPremioDesossaLocalBusiness
    {

        Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma);
        /// <summary>
        /// Dates come back as nullable DateTime values, so any element may be null. This matches
        /// the nullable dtAvaliacao taken by the listing methods below.
        /// </summary>
        Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado);
        /// <summary>
        /// tipoLiberacao is nullable, so callers may omit it. ListarSessaoLocal takes the same
        /// nullable parameter.
        /// </summary>
        Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario, DateTime? dtAvaliacao, bool statusAprovado, int? tipoLiberacao);
        Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao, bool statusAprovado);
        Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao);
        Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(AvaliacaoPremioDesossa avaliacao, bool existeDados);
        Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma);
        /// <summary>
        /// Every list is a separate argument, so an implementation receives the whole data set in
        /// one call. The bool is the only outcome the signature reports.
        /// </summary>
        Task<bool> AtualizaDadosBaseLocal(int cdEmpresa, int cdFilial, string cdPrograma, List<TipoCortePremioDesossa> lstTipoCorte, List<TipoOssoPremioDesossa> lstTipoOsso, List<SessaoPremioDesossa> lstSessao, List<AvaliacaoIndividual> lstColaboradoresAptos, List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas, List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao, ParametroAmbiente parametroPremio);
        Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao);
        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao);
        Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);
        Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual);
        /// <summary>
        /// mediaColetiva is a nullable decimal, so the collective change can be sent without a
        /// value.
        /// </summary>
        Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva);
        /// <summary>
        /// ValidarEmprestado answers with a bool for a single AvaliacaoIndividual.
        /// AdicionarEmprestado takes a list and RemoverEmprestado takes one item.
        /// </summary>
        Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado);
        Task AdicionarEmprestado(List<AvaliacaoIndividual> empregadosEmprestados);
        Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado);
        Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);
    }
}
