/*
 * Exposes the local, on-device operations for the deboning bonus evaluation screens: listing
 * dates, cut types, bone types, sessions and evaluations, reading the sync date and environment
 * parameter, and saving approvals, borrowed employees and individual or collective changes. Every
 * method forwards its arguments unchanged to the business object received in the constructor and
 * returns that object's result. Nothing here opens, commits or rolls back a transaction on the
 * unit of work. Any commit or rollback of these writes happens outside this class.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace JALBEREX.Services
{
    public class AvaliacaoPremioDesossaLocalService : BaseService, IAvaliacaoPremioDesossaLocalService
    {
        /// <summary>
        /// Business object that does the real work for every method below; it is set once in the
        /// constructor and is never reassigned.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaLocalBusiness AvaliacaoPremioDesossaLocalBusiness;
        /// <summary>
        /// The unit of work goes to BaseService; this class never uses it.
        /// </summary>
        public AvaliacaoPremioDesossaLocalService(IUnitOfWork unit, IAvaliacaoPremioDesossaLocalBusiness business) : base(unit)
        {
            this.AvaliacaoPremioDesossaLocalBusiness = business;
        }


        /// <summary>
        /// Dates come back as nullable values exactly as the business layer yields them; the
        /// approval flag and user are passed through so that layer can filter.
        /// </summary>
        public async Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarDatasDisponiveis(cdEmpresa, cdFilial, usuario, statusAprovado);
        }

        /// <summary>
        /// The true/false answer is decided entirely by the business layer from the borrowed
        /// employee's evaluation record.
        /// </summary>
        public async Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ValidarEmprestado(empregadoEmprestado);
        }

        /// <summary>
        /// Returns the last synchronization date kept for the company, branch and program, with no
        /// conversion here.
        /// </summary>
        public async Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.BuscaDtSincronizacao(cdEmpresa, cdFilial, cdPrograma);
        }
        /// <summary>
        /// idIntegracao may be null; the business layer decides what a null filter selects.
        /// </summary>
        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarAvaliacoes(cdEmpresa, cdFilial, idIntegracao);
        }

        /// <summary>
        /// existeDados is forwarded as given; this method does not check it or the evaluation.
        /// </summary>
        public async Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(AvaliacaoPremioDesossa avaliacao, bool existeDados)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarAvaliacoesIndividual(avaliacao, existeDados);
        }

        /// <summary>
        /// Sessions are filtered by bone type, optional date, approval flag, user and optional
        /// release type, all applied by the business layer.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarSessaoLocal(cdEmpresa, cdFilial, idTipoOsso, dtAvaliacao, statusAprovado, usuario, tipoLiberacao);
        }

        /// <summary>
        /// Same filter set as the session listing, minus the bone type.
        /// </summary>
        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario, DateTime? dtAvaliacao, bool statusAprovado, int? tipoLiberacao)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarTipoCorteLocal(cdEmpresa, cdFilial, usuario, dtAvaliacao, statusAprovado, tipoLiberacao);
        }

        /// <summary>
        /// Bone types are narrowed by the chosen cut type, so callers normally pick a cut type
        /// first.
        /// </summary>
        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao, bool statusAprovado)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.ListarTipoOssoLocal(cdEmpresa, cdFilial, idTipoCorte, dtAvaliacao, statusAprovado);
        }

        /// <summary>
        /// Obtem uma avaliação de premio de desossa
        /// </summary>
        /// <param name="avaliacao">Dados da avaliação que será consultada</param>
        /// <returns>Objeto de Domínio AvaliacaoPremioDesossa</returns>
        public async Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.Obter(avaliacao);
        }

        /// <summary>
        /// Reads the environment parameter record for the bonus program; callers can pass it back
        /// into AtualizaDadosBaseLocal.
        /// </summary>
        public async Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.BuscarParametroPremio(cdEmpresa, cdFilial, cdPrograma);
        }

        /// <summary>
        /// The catch rethrows the same exception object without any rollback. Whatever the business
        /// call wrote before failing is not undone by this method.
        /// </summary>
        public async Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.AprovarAvaliacaoPremioDesossa(avaliacaoPremioDesossa);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// The whole list goes to the business layer in a single call; an empty or null list is not
        /// checked here.
        /// </summary>
        public async Task AdicionarEmprestado(List<AvaliacaoIndividual> empregadosEmprestados)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.AdicionarEmprestado(empregadosEmprestados);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Removes one borrowed employee; any exception is rethrown as is.
        /// </summary>
        public async Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.RemoverEmprestado(empregadoEmprestado);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Ten arguments are forwarded in the same order to refresh the local base from downloaded
        /// lists. The returned bool is the business layer's own result and is passed on untouched.
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(int cdEmpresa, int cdFilial, string cdPrograma, List<TipoCortePremioDesossa> lstTipoCorte, List<TipoOssoPremioDesossa> lstTipoOsso, List<SessaoPremioDesossa> lstSessao, List<AvaliacaoIndividual> lstColaboradoresAptos, List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas, List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao, ParametroAmbiente parametroPremio)
        {
            return await this.AvaliacaoPremioDesossaLocalBusiness.AtualizaDadosBaseLocal(cdEmpresa, cdFilial, cdPrograma, lstTipoCorte, lstTipoOsso, lstSessao, lstColaboradoresAptos, lstAvaliacoesIntegradas, lstUsuarioLiberacao, parametroPremio);
        }

        /// <summary>
        /// Saves changes to the evaluation header; failures go to the caller unchanged.
        /// </summary>
        public async Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.AtualizarAvaliacaoPremioDesossa(avaliacaoPremioDesossa);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Saves one employee's individual evaluation change.
        /// </summary>
        public async Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.AlteracaoIndividualPremioDesossa(avaliacaoIndividual);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// mediaColetiva may be null and is forwarded as is, together with the collective
        /// evaluation it belongs to.
        /// </summary>
        public async Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva)
        {
            try
            {
                await this.AvaliacaoPremioDesossaLocalBusiness.AlteracaoColetivaPremioDesossa(avaliacaoColetiva, mediaColetiva);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }



    }
}
