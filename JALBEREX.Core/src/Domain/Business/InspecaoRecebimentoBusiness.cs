/*
 * Serves received-goods inspections and their non-conformity notices (NNC) by passing each call to
 * the inspection repository. It lists and loads inspections, and supplies the reference lists of
 * business lines, processes, production sites, silos, sampling criteria and results. It also
 * writes inspections, attachments and notices. Only two methods add logic: the status check turns
 * the repository's number into a boolean, and saving a notice runs two repository writes in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Received-goods inspection on the plant database, with its non-conformity notices.
    /// </summary>
    public class InspecaoRecebimentoBusiness : BaseBusiness, IInspecaoRecebimentoBusiness
    {
        /// <summary>
        /// Single dependency, set in the constructor and used by every method.
        /// </summary>
        private readonly IInspecaoRecebimentoRepository InspecaoRecebimentoRepository;

        public InspecaoRecebimentoBusiness(IInspecaoRecebimentoRepository inspecaoRecebimentoRepository)
        {
            this.InspecaoRecebimentoRepository = inspecaoRecebimentoRepository;
        }

        public async Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab)
        {
            return await InspecaoRecebimentoRepository.ListarInspecoes(cdEmpresa, cdFilial, nrInspecao, cdItem, nota, cnpjBase, cnpjEstab);
        }

        /// <summary>
        /// nrSeqInspecao is nullable and passed on unchanged.
        /// </summary>
        public async Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            return await InspecaoRecebimentoRepository.ObterMatriz(cdEmpresa, cdFilial, nrSeqInspecao);
        }

        public async Task<List<InspecaoNegocio>> ListarNegocioMatriz()
        {
            return await InspecaoRecebimentoRepository.ListarNegocioMatriz();
        }

        /// <summary>
        /// cdItem is optional and defaults to null, which is passed on as is.
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcessoMatriz(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null)
        {
            return await InspecaoRecebimentoRepository.ListarProcessoMatriz(cdEmpresa, cdFilial, cdUsuario, cdItem);
        }

        public async Task<List<InspecaoLocalProducao>> ListarLocalProducaoMatriz(int cdEmpresa, int cdFilial)
        {
            return await InspecaoRecebimentoRepository.ListarLocalProducaoMatriz(cdEmpresa, cdFilial);
        }

        public async Task<List<InspecaoItemAmostragem>> ListarCriterioAmostrasMatriz(int cdEmpresa, int cdFilial, int nrSeqInspecao, int cdItemCriterio, int cdItem)
        {
            return await InspecaoRecebimentoRepository.ListarCriterioAmostrasMatriz(cdEmpresa, cdFilial, nrSeqInspecao, cdItemCriterio, cdItem);
        }

        /// <summary>
        /// The parameter order differs from the sampling-criteria call above: criterion, inspection
        /// id and item come first, company and branch last, and they are forwarded in that same
        /// order.
        /// </summary>
        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterioMatriz(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial)
        {
            return await InspecaoRecebimentoRepository.ListarResultadoCriterioMatriz(cdItemCriterio, idRptInspecao, cdItem, cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Any value other than 1 yields false.
        /// </summary>
        public async Task<bool> ValidarStatusInspecao(InspecaoRecebimento inspecao)
        {
            // The procedure answers the status as 1 when the inspection may be changed.
            return await InspecaoRecebimentoRepository.ValidarStatusInspecao(inspecao) == 1;
        }

        public async Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao)
        {
            return await InspecaoRecebimentoRepository.ConsultaInspecaoVinculada(nrSeqInspecao);
        }

        public async Task<List<InspecaoSilo>> ListarSiloMatriz(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await InspecaoRecebimentoRepository.ListarSiloMatriz(cdEmpresa, cdFilial, cdLocalProducao, cdItem);
        }

        /// <summary>
        /// Returns the repository's text answer for the supplier base and establishment codes
        /// unchanged.
        /// </summary>
        public async Task<string> ValidaFornecFabric(Int32 cdBaseFornec, Int32 cdEstabFornec)
        {
            return await InspecaoRecebimentoRepository.ValidaFornecFabric(cdBaseFornec, cdEstabFornec);
        }

        public async Task<string> BuscaUsuarioInspecao(Int32 cdEmpresa, Int32 cdFilial, String cdUsuario)
        {
            return await InspecaoRecebimentoRepository.BuscaUsuarioInspecao(cdEmpresa, cdFilial, cdUsuario);
        }

        /// <summary>
        /// Returns the date read by the repository's ServerDate rather than the local DateTime.Now.
        /// </summary>
        public async Task<DateTime> GetServerDate()
        {
            return await InspecaoRecebimentoRepository.ServerDate();
        }

        /// <summary>
        /// Returns a single InspecaoListasEntidades object from the repository for company, branch
        /// and user.
        /// </summary>
        public async Task<InspecaoListasEntidades> RetornaDadosMatriz(Int32 cdEmpresa, Int32 cdFilial, String cdUsuario)
        {
            return await InspecaoRecebimentoRepository.RetornaDadosMatriz(cdEmpresa, cdFilial, cdUsuario);
        }

        /// <summary>
        /// nrSeqInspecao may be null; seqAnexo picks the attachment.
        /// </summary>
        public async Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo)
        {
            return await InspecaoRecebimentoRepository.ConsultaImagemMatriz(nrSeqInspecao, seqAnexo);
        }

        public async Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem)
        {
            return await InspecaoRecebimentoRepository.ListarEspecificacoes(cdEmpresa, cdFilial, nrSeqInspecao, cdItem);
        }

        /// <summary>
        /// Both sequence numbers are nullable and forwarded unchanged.
        /// </summary>
        public async Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC)
        {
            return await InspecaoRecebimentoRepository.ObterNNC(cdEmpresa, cdFilial, nrSeqInspecao, nrSeqNNC);
        }

        public async Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso)
        {
            return await InspecaoRecebimentoRepository.ListarDisposicoes(cdProcesso);
        }

        public async Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso)
        {
            return await InspecaoRecebimentoRepository.ListarProblemas(cdProcesso);
        }

        /// <summary>
        /// Both codes are nullable and forwarded unchanged.
        /// </summary>
        public async Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema)
        {
            return await InspecaoRecebimentoRepository.ListarDesvios(cdProcesso, cdProblema);
        }

        public async Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso)
        {
            return await InspecaoRecebimentoRepository.ListarGestores(cdEmpresa, cdFilial, cdProcesso);
        }

        /// <summary>
        /// Contacts are looked up by supplier base and establishment codes only, both nullable.
        /// </summary>
        public async Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor)
        {
            return await InspecaoRecebimentoRepository.ListarContatos(cdBaseFornecedor, cdEstabFornecedor);
        }

        /// <summary>
        /// The notice is saved first and its related lists second; if the first write throws, the
        /// lists are never updated.
        /// </summary>
        public async Task AtualizarInspecaoNNC(InspecaoNNC inspecaoNNC)
        {
            await InspecaoRecebimentoRepository.GravarInspecaoNNC(inspecaoNNC);
            await InspecaoRecebimentoRepository.AtualizarListasNNC(inspecaoNNC);
        }

        /// <summary>
        /// Delegates to the repository's EnviarNNC with the whole notice.
        /// </summary>
        public async Task EnviarInvestigacaoNNC(InspecaoNNC inspecaoNNC)
        {
            await InspecaoRecebimentoRepository.EnviarNNC(inspecaoNNC);
        }

        public async Task AtualizarInspecaoRecebimentoMatriz(InspecaoRecebimento item)
        {
            await InspecaoRecebimentoRepository.AtualizarInspecaoRecebimentoMatriz(item);
        }

        /// <summary>
        /// Attachments are written through their own call, separate from
        /// AtualizarInspecaoRecebimentoMatriz.
        /// </summary>
        public async Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos)
        {
            await InspecaoRecebimentoRepository.AtualizarInspecaoRecebimentoAnexos(inspecaoRecebimentoAnexos);
        }
    }
}
