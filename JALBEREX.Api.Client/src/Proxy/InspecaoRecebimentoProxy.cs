/*
 * Implements IInspecaoRecebimentoService by forwarding each call to the inspecaorecebimento
 * resource through the GetAsync and PostAsync helpers inherited from ClientBase. Read methods pass
 * an action name followed by alternating parameter-name and value arguments, and return whatever
 * GetAsync yields for the generic type given. Write methods post an entity as the body to a named
 * action and return nothing to the caller. The class keeps no state beyond the base address set in
 * the constructor, so its methods can be called in any order.
 */
using Newtonsoft.Json;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class InspecaoRecebimentoProxy : ClientBase, IInspecaoRecebimentoService
    {
        /// <summary>
        /// The resource name is joined to ClientConfig.BASEURL by plain string concatenation, so
        /// any separator between them has to come from BASEURL itself.
        /// </summary>
        public InspecaoRecebimentoProxy() : base(ClientConfig.BASEURL + "inspecaorecebimento")
        {
        }

        /// <summary>
        /// Posts the whole inspection entity to the atualizaInspecao action; the object type
        /// argument and the missing return mean any reply content is dropped.
        /// </summary>
        public async Task AtualizarInspecaoMatriz(InspecaoRecebimento inspecaoRecebimento)
        {
            await this.PostAsync<object>(inspecaoRecebimento, "atualizaInspecao");
        }

        public async Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos)
        {
            await this.PostAsync<object>(inspecaoRecebimentoAnexos, "atualizaInspecaoAnexo");
        }

        /// <summary>
        /// Asks the caixa_matriz action for a plain string reply; the user code goes out exactly as
        /// given, null included.
        /// </summary>
        public async Task<string> BuscaUsuarioInspecao(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await this.GetAsync<string>("caixa_matriz",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdUsuario", cdUsuario);
        }

        /// <summary>
        /// nrSeqInspecao may be null and is handed to GetAsync unchanged, so how a missing value is
        /// sent is decided by ClientBase.
        /// </summary>
        public async Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao)
        {
            return await this.GetAsync<InspecaoRecebimento>("busca_inspecao_vinculada",
                "nrSeqInspecao", nrSeqInspecao);
        }

        /// <summary>
        /// All seven filters are forwarded, nullable and string ones included; the proxy does not
        /// require any of them to be set and leaves the actual filtering to the server.
        /// </summary>
        public async Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao,
            int? cdItem, string nota, string cnpjBase, string cnpjEstab)
        {
            return await this.GetAsync<List<InspecaoRecebimento>>("lista_inspecoes",
                "cdEmpresa", cdEmpresa, 
                "cdFilial", cdFilial,
                "nrInspecao", nrInspecao,
                "cdItem", cdItem,
                "nota", nota,
                "cnpjBase", cnpjBase,
                "cnpjEstab", cnpjEstab);
        }

        public async Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<InspecaoLocalProducao>>("local_producao",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial);
        }

        public async Task<InspecaoListasEntidades> RetornaDadosMatriz(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await this.GetAsync<InspecaoListasEntidades>("retorna_dados",
                "cdEmpresa", cdEmpresa, 
                "cdFilial", cdFilial, 
                "cdUsuario", cdUsuario);
        }

        public async Task<List<InspecaoNegocio>> ListarNegocio()
        {
            return await this.GetAsync<List<InspecaoNegocio>>("lista_negocio");
        }

        /// <summary>
        /// cdItem defaults to null, so callers may omit it, but its name and value pair is still
        /// passed along with the user code.
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcesso(int cdEmpresa, int cdFilial,
            string cdUsuario, int? cdItem = null)
        {
            return await this.GetAsync<List<InspecaoProcesso>>("lista_processo",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdUsuario", cdUsuario,
                "cdItem", cdItem);
        }

        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, 
            int cdItem, int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<InspecaoCriterioResultado>>("resultado_criterio",
                "cdItemCriterio", cdItemCriterio,
                "idRptInspecao", idRptInspecao,
                "cdItem", cdItem,
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial);
        }

        /// <summary>
        /// Only cdLocalProducao is optional here; the company, branch and item codes are always
        /// sent as integers.
        /// </summary>
        public async Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await this.GetAsync<List<InspecaoSilo>>("lista_silo",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdLocalProducao", cdLocalProducao,
                "cdItem", cdItem);
        }

        public async Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrInspecao)
        {
            return await this.GetAsync<InspecaoRecebimento>("obter_matriz",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "nrInspecao", nrInspecao);
        }

        /// <summary>
        /// The server's answer for the supplier base and establishment pair comes back as a raw
        /// string, and its meaning is left to the caller.
        /// </summary>
        public async Task<string> ValidaFornecFabric(int cdBaseFornec, int cdEstabFornec)
        {
            return await this.GetAsync<string>("valida_fornec_fabric",
                "cdBaseFornec", cdBaseFornec,
                "cdEstabFornec", cdEstabFornec);
        }

        /// <summary>
        /// A single attachment is selected by the pair of inspection sequence and attachment
        /// sequence; the inspection sequence may be null.
        /// </summary>
        public async Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo)
        {
            return await this.GetAsync<InspecaoRecebimentoAnexos>("consulta_imagem",
                "nrSeqInspecao", nrSeqInspecao,
                "seqAnexo", seqAnexo);
        }

        public async Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, 
            int? nrSeqInspecao, int cdItem)
        {
            return await this.GetAsync<List<InspecaoEspecificacao>>("lista_especificacoes",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "nrSeqInspecao", nrSeqInspecao,
                "cdItem", cdItem);
        }

        /// <summary>
        /// Both the inspection sequence and the NNC sequence may be null, so the lookup can be sent
        /// with either key missing.
        /// </summary>
        public async Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC)
        {
            return await this.GetAsync<InspecaoNNC>("obter_nnc",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "nrSeqInspecao", nrSeqInspecao,
                "nrSeqNNC", nrSeqNNC);
        }

        /// <summary>
        /// Disposition and problem lists below are keyed only by the process code, with no company
        /// or branch.
        /// </summary>
        public async Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso)
        {
            return await this.GetAsync<List<DisposicaoNNC>>("lista_disposicoes",
                "cdProcesso", cdProcesso);
        }

        public async Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso)
        {
            return await this.GetAsync<List<ProblemaNNC>>("lista_problemas",
                "cdProcesso", cdProcesso);
        }

        /// <summary>
        /// Unlike ListarDisposicoes and ListarProblemas, both keys here are nullable, so desvios
        /// can be requested without a process or a problem.
        /// </summary>
        public async Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema)
        {
            return await this.GetAsync<List<DesvioNNC>>("lista_desvios",
                "cdProcesso", cdProcesso,
                "cdProblema", cdProblema);
        }

        public async Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso)
        {
            return await this.GetAsync<List<GestorNNC>>("lista_gestores",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdProcesso", cdProcesso);
        }

        /// <summary>
        /// Both supplier keys are nullable and forwarded as they are.
        /// </summary>
        public async Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor)
        {
            return await this.GetAsync<List<ContatoNNC>>("lista_contatos",
                "cdBaseFornecedor", cdBaseFornecedor,
                "cdEstabFornecedor", cdEstabFornecedor);
        }

        public async Task AtualizarInspecaoNNC(InspecaoNNC inspecaoNNC)
        {
            await this.PostAsync<object>(inspecaoNNC, "atualizaInspecao");
        }

        /// <summary>
        /// Sends the NNC to its own enviaInvestigacaoNNC action, distinct from the update call
        /// above, and ignores any reply.
        /// </summary>
        public async Task EnviarInvestigacaoNNC(InspecaoNNC inspecaoNNC)
        {
            await this.PostAsync<object>(inspecaoNNC, "enviaInvestigacaoNNC");
        }
    }
}
