/*
 * Reads and writes receiving inspections and their non-conformity notices through stored
 * procedures named by the package prefix plus the procedure. Every method builds a dictionary
 * keyed by the procedure's argument names. It then reads one cursor with LoadList or Load, several
 * cursors with LoadMultiple, or writes with Execute, reading output arguments back from a second
 * dictionary. Saving a notice follows an order: GravarInspecaoNNC first, because it sets NrSeqNNC,
 * then AtualizarListasNNC, which stamps that sequence on the attachments, then EnviarNNC, which
 * sends the same sequence. Nested writes issue one Execute per row in list order, and nothing here
 * wraps them in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Data access for receiving inspections (7233) and their non-conformity notices, backed by
    /// procedures in package JALBEREX7233. Each method runs its ORM call through Task.Run.
    /// </summary>
    public class InspecaoRecebimentoRepository : BaseRepository, IInspecaoRecebimentoRepository
    {
        /// <summary>
        /// Prefixed to every procedure name; the trailing dot joins package and procedure into one
        /// qualified name.
        /// </summary>
        private const string Pacote = "JALBEREX7233.";
        /// <summary>
        /// Output cursor name shared by every single-cursor read; the LoadMultiple calls list their
        /// own cursor names instead.
        /// </summary>
        private const string CursorName = "o_cRefCursor";

        /// <summary>
        /// ORM and GetServerDate, used below, are not declared here and come through the base class
        /// this constructor feeds.
        /// </summary>
        public InspecaoRecebimentoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// Nullable filters and null strings are sent as they are; how a null narrows or widens the
        /// search is decided in the procedure.
        /// </summary>
        public async Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab)
        {
            // Task.Run moves the blocking ORM call onto a thread-pool thread; awaiting it rethrows
            // any ORM exception to the caller.
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_nr_inspecao", nrInspecao },
                    { "p_cd_item", cdItem },
                    { "p_nota", nota },
                    { "p_cnpj_base", cnpjBase },
                    { "p_cnpj_estab", cnpjEstab }
                };
                return ORM.LoadList<InspecaoRecebimento>(Pacote + "PrcListarInspecoes", parametros, CursorName);
            });
        }

        /// <summary>
        /// Header and child lists come back in one call, one cursor each.
        /// </summary>
        public async Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            return await Task.Run(() =>
            {
                // nrSeqInspecao is nullable and is sent as given, including null.
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_nr_seq_inspecao", nrSeqInspecao }
                };
                // The cursor order must match LoadMultiple's type arguments and the combiner's
                // parameters: header, criteria, lots, attachments, analyses.
                var cursores = new string[] { "o_cRefCursorInspecao", "o_cRefCursorCriterios", "o_cRefCursorLotes", "o_cRefCursorAnexos", "o_cRefCursorAnalises" };
                return ORM.LoadMultiple<InspecaoRecebimento, InspecaoRecebimentoCriterios, InspecaoRecebimentoLotes, InspecaoRecebimentoAnexos, InspecaoRecebimentoAnalises, InspecaoRecebimento>(
                    Pacote + "PrcObterInspecao", parametros, cursores, true, (inspecoes, criterios, lotes, anexos, analises) =>
                    {
                        // Every header row is given the same child list instances, unfiltered, so
                        // several headers would all share one set of children. FirstOrDefault
                        // keeps the first header, or gives null when the header cursor is empty.
                        inspecoes.ForEach(i =>
                        {
                            i.Criterios = criterios;
                            i.Lotes = lotes;
                            i.Anexos = anexos;
                            i.Analises = analises;
                        });
                        return inspecoes;
                    }).FirstOrDefault();
            });
        }

        /// <summary>
        /// All five filters are required ints, so none can be sent as null.
        /// </summary>
        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterioMatriz(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_item_criterio", cdItemCriterio },
                    { "p_id_rpt_inspecao", idRptInspecao },
                    { "p_cd_item", cdItem },
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };
                return ORM.LoadList<InspecaoCriterioResultado>(Pacote + "PrcListarResultadoCriterio", parametros, CursorName);
            });
        }

        /// <summary>
        /// Unlike ObterMatriz, nrSeqInspecao is a plain int here, so this read has no null
        /// inspection case.
        /// </summary>
        public async Task<List<InspecaoItemAmostragem>> ListarCriterioAmostrasMatriz(int cdEmpresa, int cdFilial, int nrSeqInspecao, int cdItemCriterio, int cdItem)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_nr_seq_inspecao", nrSeqInspecao },
                    { "p_cd_item_criterio", cdItemCriterio },
                    { "p_cd_item", cdItem }
                };
                return ORM.LoadList<InspecaoItemAmostragem>(Pacote + "PrcListarCriterioAmostras", parametros, CursorName);
            });
        }

        public async Task<List<InspecaoNegocio>> ListarNegocioMatriz()
        {
            // There is no filter: null is passed as the parameter dictionary.
            return await Task.Run(() => ORM.LoadList<InspecaoNegocio>(Pacote + "PrcListarNegocio", null, CursorName));
        }

        /// <summary>
        /// cdItem defaults to null, and the null is still sent as p_cd_item rather than left out.
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcessoMatriz(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_usuario", cdUsuario },
                    { "p_cd_item", cdItem }
                };
                return ORM.LoadList<InspecaoProcesso>(Pacote + "PrcListarProcesso", parametros, CursorName);
            });
        }

        public async Task<List<InspecaoLocalProducao>> ListarLocalProducaoMatriz(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };
                return ORM.LoadList<InspecaoLocalProducao>(Pacote + "PrcListarLocalProducao", parametros, CursorName);
            });
        }

        /// <summary>
        /// Load returns one object from the cursor rather than a list; only the inspection sequence
        /// is sent, with no company or branch.
        /// </summary>
        public async Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object> { { "p_nr_seq_inspecao", nrSeqInspecao } };
                return ORM.Load<InspecaoRecebimento>(Pacote + "PrcConsultarInspecaoVinculada", parametros, CursorName);
            });
        }

        /// <summary>
        /// cdLocalProducao may be null while cdItem is required.
        /// </summary>
        public async Task<List<InspecaoSilo>> ListarSiloMatriz(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_local_producao", cdLocalProducao },
                    { "p_cd_item", cdItem }
                };
                return ORM.LoadList<InspecaoSilo>(Pacote + "PrcListarSilo", parametros, CursorName);
            });
        }

        /// <summary>
        /// The result is the p_ds_retorno output text. It is seeded with null and read back after
        /// Execute, and a null output stays null through the ?. call.
        /// </summary>
        public async Task<string> ValidaFornecFabric(int cdBaseFornec, int cdEstabFornec)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_base_fornec", cdBaseFornec },
                    { "p_cd_estab_fornec", cdEstabFornec }
                };
                var parametrosRetorno = new Dictionary<string, object> { { "p_ds_retorno", null } };
                ORM.Execute(Pacote + "PrcValidarFornecFabric", parametros, parametrosRetorno, CommandType.StoredProcedure);
                return parametrosRetorno["p_ds_retorno"]?.ToString();
            });
        }

        /// <summary>
        /// Same output pattern as ValidaFornecFabric: p_ds_retorno comes back as text or null.
        /// </summary>
        public async Task<string> BuscaUsuarioInspecao(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_usuario", cdUsuario }
                };
                var parametrosRetorno = new Dictionary<string, object> { { "p_ds_retorno", null } };
                ORM.Execute(Pacote + "PrcBuscarUsuarioInspecao", parametros, parametrosRetorno, CommandType.StoredProcedure);
                return parametrosRetorno["p_ds_retorno"]?.ToString();
            });
        }

        /// <summary>
        /// Only company, branch and sequence are read from the inspection. The p_id_status output
        /// is seeded with 0 and converted with Convert.ToInt32, which turns a null into 0 and
        /// throws on a non-numeric value.
        /// </summary>
        public async Task<int> ValidarStatusInspecao(InspecaoRecebimento inspecao)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", inspecao.CdEmpresa },
                    { "p_cd_filial", inspecao.CdFilial },
                    { "p_nr_seq_inspecao", inspecao.NrSeqInspecao }
                };
                var parametrosRetorno = new Dictionary<string, object> { { "p_id_status", 0 } };
                // The Execute overload with CommandType.StoredProcedure takes the output
                // dictionary; the shorter overload used for plain writes is given none.
                ORM.Execute(Pacote + "PrcValidarStatusInspecao", parametros, parametrosRetorno, CommandType.StoredProcedure);
                return Convert.ToInt32(parametrosRetorno["p_id_status"]);
            });
        }

        /// <summary>
        /// Inspections of the branch with their criteria, lots, attachments and analyses, as flat
        /// lists for the local base; the service adds the other lists.
        /// </summary>
        public async Task<InspecaoListasEntidades> RetornaDadosMatriz(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_usuario", cdUsuario }
                };
                // Same five cursors in the same order as ObterMatriz, but read from the
                // branch-wide procedure filtered by user.
                var cursores = new string[] { "o_cRefCursorInspecao", "o_cRefCursorCriterios", "o_cRefCursorLotes", "o_cRefCursorAnexos", "o_cRefCursorAnalises" };
                // The combiner places the five lists, unlinked, into one InspecaoListasEntidades
                // inside a one-element list to fit LoadMultiple's list result; FirstOrDefault then
                // unwraps it.
                return ORM.LoadMultiple<InspecaoRecebimento, InspecaoRecebimentoCriterios, InspecaoRecebimentoLotes, InspecaoRecebimentoAnexos, InspecaoRecebimentoAnalises, InspecaoListasEntidades>(
                    Pacote + "PrcRetornarDados", parametros, cursores, true, (inspecoes, criterios, lotes, anexos, analises) =>
                        new List<InspecaoListasEntidades>
                        {
                            new InspecaoListasEntidades { Inspecoes = inspecoes, Criterios = criterios, Lotes = lotes, Anexos = anexos, Analises = analises }
                        }).FirstOrDefault();
            });
        }

        /// <summary>
        /// Reads one attachment by inspection and attachment sequence through Load, without company
        /// or branch.
        /// </summary>
        public async Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_nr_seq_inspecao", nrSeqInspecao },
                    { "p_nr_seq_anexo", seqAnexo }
                };
                return ORM.Load<InspecaoRecebimentoAnexos>(Pacote + "PrcConsultarImagem", parametros, CursorName);
            });
        }

        /// <summary>
        /// nrSeqInspecao may be null; cdItem is required.
        /// </summary>
        public async Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_nr_seq_inspecao", nrSeqInspecao },
                    { "p_cd_item", cdItem }
                };
                return ORM.LoadList<InspecaoEspecificacao>(Pacote + "PrcListarEspecificacoes", parametros, CursorName);
            });
        }

        /// <summary>
        /// The notice with its problems and attachments, one cursor each.
        /// </summary>
        public async Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC)
        {
            return await Task.Run(() =>
            {
                // nrSeqInspecao and nrSeqNNC are nullable and both are sent, so the procedure
                // receives null for whichever is missing.
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_nr_seq_inspecao", nrSeqInspecao },
                    { "p_nr_seq_nnc", nrSeqNNC }
                };
                // Cursor order matches LoadMultiple's type arguments: notice, problems,
                // attachments.
                var cursores = new string[] { "o_cRefCursorNNC", "o_cRefCursorProblemas", "o_cRefCursorAnexos" };
                return ORM.LoadMultiple<InspecaoNNC, ProblemaDesvioNNC, InspecaoRecebimentoAnexos, InspecaoNNC>(
                    Pacote + "PrcObterNNC", parametros, cursores, true, (nncs, problemas, anexos) =>
                    {
                        // Every notice row receives the same full problem and attachment lists.
                        // FirstOrDefault keeps the first notice, or gives null when none comes
                        // back.
                        nncs.ForEach(n =>
                        {
                            n.ProblemasNNC = problemas;
                            n.AnexoNNC = anexos;
                        });
                        return nncs;
                    }).FirstOrDefault();
            });
        }

        /// <summary>
        /// The disposition list depends only on the process code.
        /// </summary>
        public async Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object> { { "p_cd_processo", cdProcesso } };
                return ORM.LoadList<DisposicaoNNC>(Pacote + "PrcListarDisposicoes", parametros, CursorName);
            });
        }

        /// <summary>
        /// Same shape as ListarDisposicoes: one process code goes in and one cursor of problems
        /// comes out.
        /// </summary>
        public async Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object> { { "p_cd_processo", cdProcesso } };
                return ORM.LoadList<ProblemaNNC>(Pacote + "PrcListarProblemas", parametros, CursorName);
            });
        }

        /// <summary>
        /// Both codes are nullable and sent as given, so a null problem still goes to the procedure
        /// as p_cd_problema.
        /// </summary>
        public async Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_processo", cdProcesso },
                    { "p_cd_problema", cdProblema }
                };
                return ORM.LoadList<DesvioNNC>(Pacote + "PrcListarDesvios", parametros, CursorName);
            });
        }

        public async Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_processo", cdProcesso }
                };
                return ORM.LoadList<GestorNNC>(Pacote + "PrcListarGestores", parametros, CursorName);
            });
        }

        /// <summary>
        /// Supplier base and establishment codes are nullable and sent as given.
        /// </summary>
        public async Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor)
        {
            return await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_base_fornecedor", cdBaseFornecedor },
                    { "p_cd_estab_fornecedor", cdEstabFornecedor }
                };
                return ORM.LoadList<ContatoNNC>(Pacote + "PrcListarContatos", parametros, CursorName);
            });
        }

        /// <summary>
        /// Inserts or updates the notice; the sequence the procedure gives back is set on it.
        /// </summary>
        public async Task GravarInspecaoNNC(InspecaoNNC inspecaoNNC)
        {
            await Task.Run(() =>
            {
                // Every notice field goes in as an input argument. The sequence is not in this
                // dictionary because it travels in the output dictionary.
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", inspecaoNNC.CdEmpresa },
                    { "p_cd_filial", inspecaoNNC.CdFilial },
                    { "p_nr_seq_inspecao", inspecaoNNC.NrSeqInspecao },
                    { "p_cd_item", inspecaoNNC.CdItem },
                    { "p_cd_base_fornecedor", inspecaoNNC.CdFornecedor },
                    { "p_cd_estab_fornecedor", inspecaoNNC.CdEstabFornecedor },
                    { "p_cd_especificacao_tecnica", inspecaoNNC.CdEspecificacaoTec },
                    { "p_cd_negocio", inspecaoNNC.CdNegocio },
                    { "p_id_inspecao_monitoramento", inspecaoNNC.IdTipo },
                    { "p_cd_processo", inspecaoNNC.CdProcesso },
                    { "p_cd_situacao_nnc", inspecaoNNC.CdSituacao },
                    { "p_ds_nao_conformidade", inspecaoNNC.DsNaoConformidade },
                    { "p_cd_disposicao", inspecaoNNC.CdDisposicao },
                    { "p_id_idioma", inspecaoNNC.IdIdioma },
                    { "p_nr_lote_ratreab", inspecaoNNC.NrLoteRastreab },
                    { "p_qt_item_problema", inspecaoNNC.QtItemProblema },
                    { "p_qt_item_recebido", inspecaoNNC.QtItemRecebido },
                    { "p_dt_producao", inspecaoNNC.DtProducao },
                    { "p_dt_recebimento", inspecaoNNC.DtRecebimento },
                    { "p_ds_nota_fiscal", inspecaoNNC.DsNotaFiscal },
                    { "p_ds_placa", inspecaoNNC.DsPlaca },
                    { "p_cd_serie", inspecaoNNC.CdSerie },
                    { "p_ds_sif", inspecaoNNC.DsSif },
                    { "p_cd_tipo_contato", inspecaoNNC.CdTipoContato },
                    { "p_nr_seq_contato", inspecaoNNC.NrSeqContato },
                    { "p_ds_email", inspecaoNNC.DsEmail },
                    { "p_cd_programa", inspecaoNNC.CdPrograma },
                    { "p_cd_usuario_nnc", inspecaoNNC.CdUsuarioNNC }
                };
                // Seeded with the notice's current sequence and read back after Execute.
                // Convert.ToInt32 turns a null result into 0, which then lands in NrSeqNNC.
                var parametrosRetorno = new Dictionary<string, object> { { "p_nr_seq_nnc", inspecaoNNC.NrSeqNNC } };
                ORM.Execute(Pacote + "PrcGravarNNC", parametros, parametrosRetorno, CommandType.StoredProcedure);
                // This write changes the caller's object; AtualizarListasNNC and EnviarNNC read
                // NrSeqNNC from it afterwards.
                inspecaoNNC.NrSeqNNC = Convert.ToInt32(parametrosRetorno["p_nr_seq_nnc"]);
            });
        }

        /// <summary>
        /// Writes the notice's problems and attachments; the notice must already have its sequence.
        /// </summary>
        public async Task AtualizarListasNNC(InspecaoNNC inspecaoNNC)
        {
            await Task.Run(() =>
            {
                // ProblemasNNC and AnexoNNC are iterated without a null check, so both must be
                // non-null, and empty when there is nothing to write; a null list throws
                // NullReferenceException.
                foreach (var problema in inspecaoNNC.ProblemasNNC)
                {
                    // Each problem is written with the notice's company, branch and sequence plus
                    // its own NrSeq; the user and program come from the problem, not the notice.
                    var parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", inspecaoNNC.CdEmpresa },
                        { "p_cd_filial", inspecaoNNC.CdFilial },
                        { "p_nr_seq_nnc", inspecaoNNC.NrSeqNNC },
                        { "p_nr_seq", problema.NrSeq },
                        { "p_cd_problema", problema.CdProblema },
                        { "p_id_tipo_nnc_ocorrido", problema.IdTipoNNCOcorrido },
                        { "p_cd_desvio", problema.CdDesvio },
                        { "p_id_usuario", problema.CdUsuario },
                        { "p_cd_programa", problema.CdPrograma }
                    };
                    // One plain Execute per problem, in list order. If one fails, the rows written
                    // before it are not undone by anything in this method.
                    ORM.Execute(Pacote + "PrcGravarProblemaNNC", parametros);
                }

                foreach (var anexo in inspecaoNNC.AnexoNNC)
                {
                    // The attachment takes the notice's sequence before it is written, which also
                    // changes the caller's attachment objects.
                    anexo.NrSeqNNC = inspecaoNNC.NrSeqNNC;
                    GravarAnexo(anexo);
                }
            });
        }

        /// <summary>
        /// Sends only company, branch, notice sequence and user, so NrSeqNNC must already hold the
        /// sequence that GravarInspecaoNNC set.
        /// </summary>
        public async Task EnviarNNC(InspecaoNNC inspecaoNNC)
        {
            await Task.Run(() =>
            {
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", inspecaoNNC.CdEmpresa },
                    { "p_cd_filial", inspecaoNNC.CdFilial },
                    { "p_nr_seq_nnc", inspecaoNNC.NrSeqNNC },
                    { "p_cd_usuario_nnc", inspecaoNNC.CdUsuarioNNC }
                };
                // Uses the plain Execute overload, so nothing comes back from the send.
                ORM.Execute(Pacote + "PrcEnviarNNC", parametros);
            });
        }

        /// <summary>
        /// Writes the header, then its lots, criteria with their samples, and attachments.
        /// </summary>
        public async Task AtualizarInspecaoRecebimentoMatriz(InspecaoRecebimento inspecaoRecebimento)
        {
            await Task.Run(() =>
            {
                // Header values are sent as read from the object; IdInspecaoAprovada goes as its
                // string form rather than as its own type.
                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", inspecaoRecebimento.CdEmpresa },
                    { "p_cd_filial", inspecaoRecebimento.CdFilial },
                    { "p_nr_seq_inspecao", inspecaoRecebimento.NrSeqInspecao },
                    { "p_nr_seq_inspecao_vinc", inspecaoRecebimento.NrSeqInspecaoVinculada },
                    { "p_dt_inspecao", inspecaoRecebimento.DtInspecao },
                    { "p_cd_local_producao", inspecaoRecebimento.CdLocalProducao },
                    { "p_cd_base_fornec_fabr", inspecaoRecebimento.CdFornecFabricacao },
                    { "p_cd_estab_fornec_fabr", inspecaoRecebimento.CdEstabFornecFabricacao },
                    { "p_cd_documento_fornec_fabr", inspecaoRecebimento.CdDocFornecFabricacao },
                    { "p_cd_serie_documento_fornec_fabr", inspecaoRecebimento.CdSerieDocFornecFabricacao },
                    { "p_cd_processo", inspecaoRecebimento.CdProcesso },
                    { "p_ds_placa_veiculo", inspecaoRecebimento.DsPlacaVeiculo },
                    { "p_ds_placa_carreta", inspecaoRecebimento.DsPlacaCarreta },
                    { "p_cd_negocio", inspecaoRecebimento.CdNegocio },
                    { "p_cd_certificacao", inspecaoRecebimento.CdCertificacao },
                    { "p_nr_sif", inspecaoRecebimento.NrSif },
                    { "p_qt_amostra", inspecaoRecebimento.QtAmostra },
                    { "p_id_pnc", inspecaoRecebimento.IdPnc },
                    { "p_ds_observacao_pnc", inspecaoRecebimento.DsObservacaoPnc },
                    { "p_ds_observacao", inspecaoRecebimento.DsObservacao },
                    { "p_id_cnd_hig_caminhao", inspecaoRecebimento.IdCondHigCaminhao },
                    { "p_id_cnd_hig_produto", inspecaoRecebimento.IdCondHigProduto },
                    { "p_id_cnd_igd_embalagem", inspecaoRecebimento.IdCondIntegEmbalagem },
                    { "p_id_cnd_igd_caminhao", inspecaoRecebimento.IdCondIntegCaminhao },
                    { "p_id_lac_caminhao", inspecaoRecebimento.IdLacreCaminhao },
                    { "p_nr_lacre", inspecaoRecebimento.NrLacreCaminhao },
                    { "p_cd_usuario_inspecao", inspecaoRecebimento.CdUsuarioInspecao },
                    { "p_id_inspecao_aprovada", inspecaoRecebimento.IdInspecaoAprovada.ToString() },
                    { "p_id_integracao", inspecaoRecebimento.IdIntegracao },
                    { "p_id_usuario", inspecaoRecebimento.IdUsuario }
                };
                // The header is written before its children. Each child carries its own company,
                // branch and inspection sequence, which are not copied from the header.
                ORM.Execute(Pacote + "PrcAtualizarInspecao", parametros);

                // Lotes, Criterios and Anexos are iterated without a null check and must be
                // non-null; only a criterion's Amostras may be null.
                foreach (var lote in inspecaoRecebimento.Lotes)
                {
                    // One call per lot, with the lot's NrSeqLote sent as p_nr_seq.
                    ORM.Execute(Pacote + "PrcAtualizarLote", new Dictionary<string, object>
                    {
                        { "p_cd_empresa", lote.CdEmpresa },
                        { "p_cd_filial", lote.CdFilial },
                        { "p_nr_seq_inspecao", lote.NrSeqInspecao },
                        { "p_nr_seq", lote.NrSeqLote },
                        { "p_nr_lote_fornec", lote.NrLoteFornecedor },
                        { "p_qt_item_rcb", lote.QtItemRecebido },
                        { "p_dt_producao", lote.DtProducao },
                        { "p_dt_validade", lote.DtValidade },
                        { "p_cd_silo", lote.CdSilo },
                        { "p_id_situacao", lote.IdSituacao },
                        { "p_id_usuario", lote.IdUsuario }
                    });
                }

                foreach (var criterio in inspecaoRecebimento.Criterios)
                {
                    // Each criterion is written before its own samples, one call each.
                    ORM.Execute(Pacote + "PrcAtualizarCriterio", new Dictionary<string, object>
                    {
                        { "p_cd_empresa", criterio.CdEmpresa },
                        { "p_cd_filial", criterio.CdFilial },
                        { "p_nr_seq_inspecao", criterio.NrSeqInspecao },
                        { "p_cd_item_criterio", criterio.CdItemCriterio },
                        { "p_cd_item", criterio.CdItem },
                        { "p_id_rpt_inspecao", criterio.IdRptInspecao },
                        { "p_vl_rpt_inspecao", criterio.VlRptInspecao },
                        { "p_vl_resultado", criterio.VlResultado }
                    });

                    // A null Amostras is replaced by an empty list, so that criterion is written
                    // with no samples and the loop moves on.
                    foreach (var amostra in criterio.Amostras ?? new List<InspecaoItemAmostragem>())
                    {
                        // Samples are keyed by item, criterion and CdInspecaoAmostra, with the
                        // sample text sent in DsInspecaoAmostra.
                        ORM.Execute(Pacote + "PrcAtualizarAmostra", new Dictionary<string, object>
                        {
                            { "p_cd_empresa", amostra.CdEmpresa },
                            { "p_cd_filial", amostra.CdFilial },
                            { "p_nr_seq_inspecao", amostra.NrSeqInspecao },
                            { "p_cd_item", amostra.CdItem },
                            { "p_cd_item_criterio", amostra.CdItemCriterio },
                            { "p_cd_inspecao_amostra", amostra.CdInspecaoAmostra },
                            { "p_ds_inspecao_amostra", amostra.DsInspecaoAmostra },
                            { "p_id_usuario", amostra.IdUsuario }
                        });
                    }
                }

                // Attachments go last, through the same GravarAnexo used by notices; NrSeqNNC is
                // sent as each attachment already holds it.
                foreach (var anexo in inspecaoRecebimento.Anexos)
                    GravarAnexo(anexo);
            });
        }

        public async Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos)
        {
            // Writes a single attachment with no header or notice call around it.
            await Task.Run(() => GravarAnexo(inspecaoRecebimentoAnexos));
        }

        public async Task<DateTime> ServerDate()
        {
            // Wraps the base class's GetServerDate in Task.Run like the other reads.
            return await Task.Run(() => GetServerDate());
        }

        /// <summary>
        /// The file goes as a BLOB parameter.
        /// </summary>
        private void GravarAnexo(InspecaoRecebimentoAnexos anexo)
        {
            // Runs on whatever thread calls it; the public callers already sit inside Task.Run.
            // Ordinary values go in one dictionary and the file bytes in a separate large-object
            // dictionary, handed to another Execute overload with null for outputs.
            var parametros = new Dictionary<string, object>
            {
                { "p_cd_empresa", anexo.CdEmpresa },
                { "p_cd_filial", anexo.CdFilial },
                { "p_nr_seq_inspecao", anexo.NrSeqInspecao },
                { "p_nr_seq_nnc", anexo.NrSeqNNC },
                { "p_nr_seq_anexo", anexo.NrSeqAnexo },
                { "p_ds_anexo", anexo.DsAnexo },
                { "p_ds_caminho_anexo", anexo.DsCaminhoAnexo },
                { "p_cd_programa", anexo.CdPrograma },
                { "p_cd_extensao", anexo.CdExtencao },
                { "p_id_tipo_anexo", anexo.IdTipoAnexo.ToString() },
                { "p_id_usuario", anexo.IdUsuario }
            };
            // A missing image is sent as an empty byte array, never as null, so the BLOB argument
            // always has a value.
            var parametrosLob = new Dictionary<string, object> { { "p_ds_objeto_anexo", anexo.ImagemAnexoByte ?? new byte[0] } };
            ORM.Execute(Pacote + "PrcGravarAnexo", parametros, null, parametrosLob, CommandType.StoredProcedure);
        }
    }
}
