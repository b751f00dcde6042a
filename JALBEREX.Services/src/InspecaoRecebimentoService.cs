/*
 * Service for receiving inspections that mostly forwards queries and updates to
 * IInspecaoRecebimentoBusiness. Each write (inspection, attachments, NNC update and NNC
 * investigation sending) is wrapped in a unit-of-work transaction that commits on success and
 * rolls back and rethrows on failure. RetornaDadosMatriz is the one composite method. It loads the
 * base inspection data, enriches each criterion with its results and samples, then gathers
 * processes, production locations, Negocio entries, silos and a reference-code list into a single
 * InspecaoListasEntidades. Reference codes come from an IRefCodesBusiness resolved lazily from
 * DependencyContainer instead of through the constructor.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class InspecaoRecebimentoService : BaseService, IInspecaoRecebimentoService
    {
        private readonly IInspecaoRecebimentoBusiness InspRecebBusiness;
        /// <summary>
        /// Stays null until RefCodesBL is first read; the constructor never sets it.
        /// </summary>
        private IRefCodesBusiness _refcodesBL;
        /// <summary>
        /// Resolves IRefCodesBusiness from DependencyContainer on first access and caches it in
        /// _refcodesBL, so later reads reuse the same instance; RetornaDadosMatriz is the only
        /// caller shown.
        /// </summary>
        private IRefCodesBusiness RefCodesBL
        {
            get
            {
                if (_refcodesBL == null)
                {
                    _refcodesBL = DependencyContainer.Get<IRefCodesBusiness>();
                }
                return _refcodesBL;
            }
        }

        public InspecaoRecebimentoService(IUnitOfWork unit, IInspecaoRecebimentoBusiness business) : base(unit)
        {
            InspRecebBusiness = business;
        }

        public async Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            return await InspRecebBusiness.ObterMatriz(cdEmpresa, cdFilial, nrSeqInspecao);
        }
        public async Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao)
        {
            return await InspRecebBusiness.ConsultaInspecaoVinculada(nrSeqInspecao);
        }
        public async Task<string> ValidaFornecFabric(int cdBaseFornec, int cdEstabFornec)
        {
            return await InspRecebBusiness.ValidaFornecFabric(cdBaseFornec, cdEstabFornec);
        }
        public async Task<string> BuscaUsuarioInspecao(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await InspRecebBusiness.BuscaUsuarioInspecao(cdEmpresa, cdFilial, cdUsuario);
        }
        public async Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab)
        {
            return await InspRecebBusiness.ListarInspecoes(cdEmpresa, cdFilial, nrInspecao, cdItem, nota, cnpjBase, cnpjEstab);
        }
        /// <summary>
        /// Builds the data set in sequence. Criteria enrichment comes first, since it reads
        /// listaBase.Criterios from the business result, followed by processes, locations, Negocio
        /// entries, silos and finally the reference codes. No transaction is opened, and each
        /// awaited lookup runs one after another.
        /// </summary>
        public async Task<InspecaoListasEntidades> RetornaDadosMatriz(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            InspecaoListasEntidades listaBase = new InspecaoListasEntidades();

            //Busca itens do Recebimento
            listaBase = await InspRecebBusiness.RetornaDadosMatriz(cdEmpresa, cdFilial, cdUsuario);
            // Each criterion costs two business calls (results and samples), so a base set with 5
            // criteria triggers 10 lookups before the later sections run.
            foreach (var itemCriterio in listaBase.Criterios)
            {
                //Busca lista com values dos critérios nominais
                var resultCrit = await ListarResultadoCriterio(itemCriterio.CdItemCriterio, itemCriterio.IdRptInspecao, itemCriterio.CdItem, cdEmpresa, cdFilial);

                //Seleciona o VL_RPT_INSPECAO otimizado para tipo Nominal
                if (!string.IsNullOrEmpty(itemCriterio.VlRptInspecao))
                {
                    // ResultadoSelecionado becomes the first result whose NmApresentacao equals
                    // the stored VlRptInspecao text, or null when none matches; when VlRptInspecao
                    // is null or empty the property is left untouched.
                    itemCriterio.ResultadoSelecionado = resultCrit.Where(w => w.NmApresentacao == itemCriterio.VlRptInspecao).FirstOrDefault();
                }

                /* Busca itens de amostragem dos critérios 
                 * Não importa o tipo, caso não exista atribui lista vazia
                 * Valor nesse caso será utilizado para gerar entrada */
                itemCriterio.Amostras = await InspRecebBusiness.ListarCriterioAmostrasMatriz(cdEmpresa, cdFilial, itemCriterio.NrSeqInspecao, itemCriterio.CdItemCriterio, itemCriterio.CdItem);

                //Adiciona lista de resultados para que possa ser utilizada como dicionário, evitando consultar para cada item em memória
                foreach (var itemRes in resultCrit)
                {
                    if (!listaBase.Resultados.Any(a =>
                        a.CdItemCriterio == itemRes.CdItemCriterio &&
                        a.CdItem == itemRes.CdItem &&
                        a.CdEmpresa == itemRes.CdEmpresa &&
                        a.CdFilial == itemRes.CdFilial))
                        listaBase.Resultados.AddRange(resultCrit);
                }

                //Adiciona lista de amostras para que possa ser utilizada como dicionário, evitando consultar para cada item em memória
                listaBase.Amostras.AddRange(itemCriterio.Amostras);
            }

            // Busca Processo, Processo do item LT ou processo mais utilizado
            listaBase.Processos = await ListarProcesso(cdEmpresa, cdFilial, cdUsuario);

            //Busca Local de Produção
            var resultLocal = await ListarLocalProducao(cdEmpresa, cdFilial);
            // Locations are also kept in resultLocal because the silo lookup below iterates over
            // them.
            listaBase.LocaisProducao.AddRange(resultLocal);

            //Busca Negócio
            var resultNegocio = await ListarNegocio();
            // ListarNegocio takes no company or branch, so each returned entry is stamped with the
            // requested cdEmpresa and cdFilial before being added; ForEach changes the objects in
            // the list itself.
            resultNegocio.ForEach(f =>
            {
                f.CdEmpresa = cdEmpresa;
                f.CdFilial = cdFilial;
            });
            listaBase.Negocios.AddRange(resultNegocio);

            //Busca Silos
            foreach (var itemLocal in resultLocal)
            {
                // Collects the distinct CdItem values across all inspections; it is rebuilt on
                // each pass of the outer loop but yields the same list every time.
                var itensSelecionados = listaBase.Inspecoes.GroupBy(x => new { x.CdItem }).Select(s => s.Key.CdItem).ToList();
                foreach (var item in itensSelecionados)
                {
                    // One silo query per location and item pair, so 2 locations and 3 distinct
                    // items make 6 calls, each result appended to Silos; an empty location or
                    // inspection list yields no silos.
                    var resultSilo = await ListarSilo(cdEmpresa, cdFilial, itemLocal.CdLocalProducao, item);
                    listaBase.Silos.AddRange(resultSilo);
                }
            }

            // The cast requires Listar to hand back a List<RefCodes>; any other collection type
            // throws InvalidCastException here.
            listaBase.CriteriosHabilitaDt = (List<RefCodes>)await RefCodesBL.Listar("JALBEREX7233.CD_ITEM_CRITERIO_GRAVA_DT");

            return listaBase;
        }
        public async Task AtualizarInspecaoMatriz(InspecaoRecebimento inspecaoRecebimento)
        {
            try
            {
                // The transaction opens before the update so the business layer's writes are
                // committed together; Rollback in the catch discards them and the exception is
                // rethrown.
                UnitOfWork.BeginTransaction();

                await InspRecebBusiness.AtualizarInspecaoRecebimentoMatriz(inspecaoRecebimento);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
        public async Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await InspRecebBusiness.AtualizarInspecaoRecebimentoAnexos(inspecaoRecebimentoAnexos);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the other lookups, this one takes no company or branch; RetornaDadosMatriz fills
        /// those fields on the returned entries.
        /// </summary>
        public async Task<List<InspecaoNegocio>> ListarNegocio()
        {
            return await InspRecebBusiness.ListarNegocioMatriz();
        }
        /// <summary>
        /// cdItem defaults to null, which is how RetornaDadosMatriz calls it; the business method
        /// receives that null as given.
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcesso(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null)
        {
            return await InspRecebBusiness.ListarProcessoMatriz(cdEmpresa, cdFilial, cdUsuario, cdItem);
        }
        public async Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial)
        {
            return await InspRecebBusiness.ListarLocalProducaoMatriz(cdEmpresa, cdFilial);
        }
        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial)
        {
            return await InspRecebBusiness.ListarResultadoCriterioMatriz(cdItemCriterio, idRptInspecao, cdItem, cdEmpresa, cdFilial);
        }
        /// <summary>
        /// cdLocalProducao is nullable here, though RetornaDadosMatriz always passes a location's
        /// code.
        /// </summary>
        public async Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await InspRecebBusiness.ListarSiloMatriz(cdEmpresa, cdFilial, cdLocalProducao, cdItem);
        }
        public async Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo)
        {
            return await InspRecebBusiness.ConsultaImagemMatriz(nrSeqInspecao, seqAnexo);
        }
        public async Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem)
        {
            return await InspRecebBusiness.ListarEspecificacoes(cdEmpresa, cdFilial, nrSeqInspecao, cdItem);
        }
        public async Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC)
        {
            return await InspRecebBusiness.ObterNNC(cdEmpresa, cdFilial, nrSeqInspecao, nrSeqNNC);
        }

        public async Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso)
        {
            return await InspRecebBusiness.ListarDisposicoes(cdProcesso);
        }
        public async Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso)
        {
            return await InspRecebBusiness.ListarProblemas(cdProcesso);
        }
        public async Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema)
        {
            return await InspRecebBusiness.ListarDesvios(cdProcesso, cdProblema);
        }
        public async Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso)
        {
            return await InspRecebBusiness.ListarGestores(cdEmpresa, cdFilial, cdProcesso);
        }
        public async Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor)
        {
            return await InspRecebBusiness.ListarContatos(cdBaseFornecedor, cdEstabFornecedor);
        }
        public async Task AtualizarInspecaoNNC(InspecaoNNC inspecaoNNC)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await InspRecebBusiness.AtualizarInspecaoNNC(inspecaoNNC);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
        /// <summary>
        /// Sending the investigation uses the same begin, commit, rollback-and-rethrow sequence as
        /// AtualizarInspecaoNNC, so a failure rolls back this call's transaction before the
        /// exception reaches the caller.
        /// </summary>
        public async Task EnviarInvestigacaoNNC(InspecaoNNC inspecaoNNC)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await InspRecebBusiness.EnviarInvestigacaoNNC(inspecaoNNC);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
