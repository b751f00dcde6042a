/*
 * Maps each repository call onto a stored procedure or scalar query: a method builds a dictionary
 * of named parameters from its arguments and hands it to the ORM, which either loads rows into
 * entity lists or runs a procedure that returns nothing. The evaluation loaders build a tree of
 * headers, individual entries per employee, collective entries per sequence, and their samples.
 * ListarAvaliacoesIndividual and ListarAvaliacoesColetiva build it with one extra query per row,
 * while ListarAvaliacoes gets all three result sets in one call and joins them in memory.
 * AtualizarAvaliacaoPremioDesossa walks that tree back and writes it one sample at a time. The
 * PWS_ methods form a separate group that lists and updates RhPremioPonto and RhPremioCompetencia
 * records. The only state shared across calls is the ORM and environment held by the base class.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System.Collections.ObjectModel;

namespace JALBEREX.Data
{
    /// <summary>
    /// Every method wraps a synchronous ORM call in Task.Run, so callers can await the database
    /// round trip without blocking. All reads and writes go through stored procedures or a function
    /// in JALBEREX7246.
    /// </summary>
    public class AvaliacaoPremioDesossaRepository : BaseRepository, IAvaliacaoPremioDesossaRepository
    {
        /// <summary>
        /// Scalar query run by ConsultaMatricula. :p_cd_usuario is an Oracle-style bind placeholder
        /// whose name must match the dictionary key used there. Selecting from dual yields a single
        /// row holding the function's result.
        /// </summary>
        private const string SQLFunRetornaMatUsuario = "select JALBEREX7246.FunRetornaMatriculaUsuario(:p_cd_usuario) from dual ";

        /// <summary>
        /// Hands the ORM and environment to BaseRepository; the ORM property used by every method
        /// below is not declared in this class and comes from there.
        /// </summary>
        public AvaliacaoPremioDesossaRepository(Common.IORM orm, Common.JALBEREXEnvironment env)
            : base(orm, env)
        {

        }

        /// <summary>
        /// Loads cut types for one company and branch. The keys added to args must match the
        /// procedure's parameter names, and O_CREFCURSOR names the output parameter whose rows the
        /// ORM maps onto the entity type; the same pattern repeats in each loader below.
        /// </summary>
        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<TipoCortePremioDesossa>("JALBEREX7246.PrcListarTipoCorte", args, oref, true);
            });
        }

        /// <summary>
        /// Uses ORM.Load rather than LoadList, so the caller gets a single ParametroAmbiente for
        /// the program code instead of a list.
        /// </summary>
        public async Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_PROGRAMA", cdPrograma);
                string oref = "O_CREFCURSOR";
                return ORM.Load<ParametroAmbiente>("JALBEREX7246.PrcBuscarParametroPremio", args, oref, true);
            });
        }

        /// <summary>
        /// idTipoCorte is nullable and is added to args even when null, so the procedure always
        /// receives the parameter; what a null means is decided there.
        /// </summary>
        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<TipoOssoPremioDesossa>("JALBEREX7246.PrcListarTipoOsso", args, oref, true);
            });
        }
        
        /// <summary>
        /// Sessions come from PrcListarMetaLotacao, not from a procedure named after sessions; both
        /// type filters may be null and are always sent.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial
            , int? idTipoCorte, int? idTipoOsso)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                args.Add("P_ID_TIPO_OSSO", idTipoOsso);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<SessaoPremioDesossa>("JALBEREX7246.PrcListarMetaLotacao", args, oref, true);
            });
        }

        /// <summary>
        /// Returns employees as AvaliacaoIndividual rows for the user's company and branch; their
        /// AmostragensIndividuais are not filled in here.
        /// </summary>
        public async Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_CD_USUARIO", cdUsuario);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<AvaliacaoIndividual>("JALBEREX7246.PrcListarEmpregados", args, oref, true);
            });
        }

        /// <summary>
        /// Loads the samples of one employee for one evaluation; ListarAvaliacoesIndividual calls
        /// it once per row. dtAvaliacao is sent as a full DateTime, time part included.
        /// </summary>
        public async Task<List<AmostragemIndividual>> ListarAmostragemIndividual(int cdEmpresa, int cdFilial
            , int? idTipoCorte, int? idTipoOsso, string idSessao, DateTime dtAvaliacao, string cdMatEmpregado)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                args.Add("P_ID_TIPO_OSSO", idTipoOsso);
                args.Add("P_ID_SESSAO", idSessao);
                args.Add("P_DT_AVALIACAO", dtAvaliacao);
                args.Add("P_CD_MATRICULA_EMPREGADO", cdMatEmpregado);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<AmostragemIndividual>("JALBEREX7246.PrcListarAmostraIndividual", args, oref, true);
            });
        }
        
        /// <summary>
        /// Two-stage load: first the individual evaluation rows, then each row's samples through
        /// ListarAmostragemIndividual. That call uses the same filters plus the row's
        /// CdMtEmpregado.
        /// </summary>
        public async Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(int cdEmpresa, int cdFilial
            , int? idTipoCorte, int? idTipoOsso, string idSessao, DateTime dtAvaliacao)
        {
            // The lambda is async because it awaits the per-row sample loads; Task.Run unwraps the
            // inner task, so the outer await completes only after every row has its samples.
            return await Task.Run(async () =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                args.Add("P_ID_TIPO_OSSO", idTipoOsso);
                args.Add("P_ID_SESSAO", idSessao);
                args.Add("P_DT_AVALIACAO", dtAvaliacao);
                string oref = "O_CREFCURSOR";

                var result = ORM.LoadList<AvaliacaoIndividual>("JALBEREX7246.PrcListarAvaliacaoIndividual", args, oref, true);

                // Samples are fetched one row at a time, so N rows cost N+1 database round trips.
                // For example, 12 employees mean one list call plus 12 sample calls. Rows are
                // changed in place and the same list is returned.
                foreach (AvaliacaoIndividual aval in result)
                {
                    var amostras = await ListarAmostragemIndividual(cdEmpresa, cdFilial, idTipoCorte
                        , idTipoOsso, idSessao, dtAvaliacao, aval.CdMtEmpregado);

                    // A new ObservableCollection copies the loaded samples and replaces whatever
                    // the property held.
                    aval.AmostragensIndividuais = new ObservableCollection<AmostragemIndividual>(amostras);
                }

                return result;
            });
        }

        /// <summary>
        /// Same two-stage load as ListarAvaliacoesIndividual. Here each collective row's samples
        /// are keyed by its Sequencia instead of an employee number.
        /// </summary>
        public async Task<List<AvaliacaoColetiva>> ListarAvaliacoesColetiva(int cdEmpresa, int cdFilial
            , int? idTipoCorte, int? idTipoOsso, string idSessao, DateTime dtAvaliacao)
        {
            return await Task.Run(async () =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                args.Add("P_ID_TIPO_OSSO", idTipoOsso);
                args.Add("P_ID_SESSAO", idSessao);
                args.Add("P_DT_AVALIACAO", dtAvaliacao);
                string oref = "O_CREFCURSOR";

                var result = ORM.LoadList<AvaliacaoColetiva>("JALBEREX7246.PrcListarAvaliacaoColetiva", args, oref, true);
                
                foreach (AvaliacaoColetiva aval in result)
                {
                    var amostras = await ListarAmostragemColetiva(cdEmpresa, cdFilial, idTipoCorte
                        , idTipoOsso, idSessao, dtAvaliacao, aval.Sequencia.Value);

                    // The loaded list is assigned directly, while the individual case wraps it in
                    // an ObservableCollection.
                    aval.AmostragensColetivas = amostras;
                }

                return result;
            });
        }

        /// <summary>
        /// seqLancamento selects which collective entry of the evaluation the samples belong to; it
        /// is the Sequencia of the row passed in by ListarAvaliacoesColetiva.
        /// </summary>
        public async Task<List<AmostragemColetiva>> ListarAmostragemColetiva(int cdEmpresa, int cdFilial
            , int? idTipoCorte, int? idTipoOsso, string idSessao, DateTime dtAvaliacao, int seqLancamento)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_ID_TIPO_CORTE", idTipoCorte);
                args.Add("P_ID_TIPO_OSSO", idTipoOsso);
                args.Add("P_ID_SESSAO", idSessao);
                args.Add("P_DT_AVALIACAO", dtAvaliacao);
                args.Add("P_SEQ_LANCAMENTO", seqLancamento);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<AmostragemColetiva>("JALBEREX7246.PrcListarAmostraColetiva", args, oref, true);
            });
        }

        /// <summary>
        /// Loads LiberacaoUsuarioPremioDesossa rows for a company, branch, user and program;
        /// cdMatricula is sent under the key P_NR_MATRICULA.
        /// </summary>
        public async Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial,
            string cdUsuario, string cdMatricula, string cdPrograma)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_CD_USUARIO", cdUsuario);
                args.Add("P_NR_MATRICULA", cdMatricula);
                args.Add("P_CD_PROGRAMA", cdPrograma);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<LiberacaoUsuarioPremioDesossa>("JALBEREX7246.PrcListarLiberacaoUsuario", args, oref, true);
            });
        }

        /// <summary>
        /// Builds the whole evaluation tree from one procedure call that returns three cursors:
        /// headers, individual samples and collective samples. The combining lambda matches samples
        /// to headers in memory, so there are no extra round trips per header.
        /// </summary>
        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("P_CD_EMPRESA", cdEmpresa);
                args.Add("P_CD_FILIAL", cdFilial);
                args.Add("P_CD_USUARIO", cdUsuario);
                // The cursor names are listed in the same order as the lambda's three parameters:
                // headers, individual samples, collective samples.
                var orefs = new string[] { "O_CREFCURSOR", "O_CREF_INDIVIDUAL", "O_CREF_COLETIVO" };

                return ORM.LoadMultiple<AvaliacaoPremioDesossa, AmostragemIndividual, AmostragemColetiva, AvaliacaoPremioDesossa>
                    ("JALBEREX7246.PrcListarAvaliacoes", args, orefs, true, (avaliacao, amostraInd, amostraCol) =>
                    {
                        // A sample belongs to a header only when company, branch, cut type, bone
                        // type, session and evaluation date are all equal. DtAvaliacao is compared
                        // as an exact DateTime.
                        foreach (var aval in avaliacao)
                        {
                            var cdEmpresaAval = aval.CdEmpresa;
                            var cdFilialAval = aval.CdFilial;
                            var idTipoCorteAval = aval.IdTipoCorte;
                            var idTipoOssoAval = aval.IdTipoOsso;
                            var idSessaoAval = aval.IdSessao;
                            var dtAvaliacaoAval = aval.DtAvaliacao;

                            // Groups the header's individual samples into one AvaliacaoIndividual
                            // per key of employee number, name and IdEmprestado. Each group's
                            // samples are then selected again by employee number alone, so rows of
                            // one employee with differing name or IdEmprestado form separate
                            // groups that each hold all of that employee's samples. Example:
                            // employee A with 3 rows and B with 2 rows give two entries holding 3
                            // and 2 samples.
                            var amostrIndAval = amostraInd
                                .Where(w => w.CdEmpresa == cdEmpresaAval
                                    && w.CdFilial == cdFilialAval
                                    && w.IdTipoCorte == idTipoCorteAval
                                    && w.IdTipoOsso == idTipoOssoAval
                                    && w.IdSessao == idSessaoAval
                                    && w.DtAvaliacao == dtAvaliacaoAval)
                                .GroupBy(g => new
                                {
                                    g.CdEmpresa,
                                    g.CdFilial,
                                    g.IdTipoCorte,
                                    g.IdTipoOsso
                                    ,g.IdSessao
                                    ,g.DtAvaliacao
                                    ,g.CdMtEmpregado
                                    ,g.NmEmpregado
                                    ,g.IdEmprestado
                                }).Select(s => new AvaliacaoIndividual
                                {
                                    CdEmpresa = s.Key.CdEmpresa,
                                    CdFilial = s.Key.CdFilial,
                                    IdTipoCorte = s.Key.IdTipoCorte,
                                    IdTipoOsso = s.Key.IdTipoOsso
                                    ,IdSessao = s.Key.IdSessao
                                    ,DtAvaliacao = s.Key.DtAvaliacao
                                    ,CdMtEmpregado = s.Key.CdMtEmpregado
                                    ,NmEmpregado = s.Key.NmEmpregado
                                    ,IdEmprestado = s.Key.IdEmprestado
                                    ,AmostragensIndividuais = new ObservableCollection<AmostragemIndividual>(amostraInd
                                            .Where(w => w.CdEmpresa == s.Key.CdEmpresa
                                            && w.CdFilial == s.Key.CdFilial
                                            && w.IdTipoCorte == s.Key.IdTipoCorte
                                            && w.IdTipoOsso == s.Key.IdTipoOsso
                                            && w.IdSessao == s.Key.IdSessao
                                            && w.DtAvaliacao == s.Key.DtAvaliacao
                                            && w.CdMtEmpregado == s.Key.CdMtEmpregado)
                                        .ToList())
                                }).ToList();
                            
                            // Collective samples are grouped by SequenciaAvaliacao, giving one
                            // AvaliacaoColetiva per sequence with its matching samples. A header
                            // with no collective samples gets an empty list.
                            var amostrColAva = amostraCol
                                .Where(w => w.CdEmpresa == cdEmpresaAval
                                    && w.CdFilial == cdFilialAval
                                    && w.IdTipoCorte == idTipoCorteAval
                                    && w.IdTipoOsso == idTipoOssoAval
                                    && w.IdSessao == idSessaoAval
                                    && w.DtAvaliacao == dtAvaliacaoAval)
                                .GroupBy(g => new
                                {
                                    g.CdEmpresa,
                                    g.CdFilial,
                                    g.IdTipoCorte,
                                    g.IdTipoOsso
                                    ,g.IdSessao
                                    ,g.DtAvaliacao
                                    ,g.SequenciaAvaliacao
                                }).Select(s => new AvaliacaoColetiva
                                {
                                    CdEmpresa = s.Key.CdEmpresa,
                                    CdFilial = s.Key.CdFilial,
                                    IdTipoCorte = s.Key.IdTipoCorte,
                                    IdTipoOsso = s.Key.IdTipoOsso
                                    ,IdSessao = s.Key.IdSessao
                                    ,DtAvaliacao = s.Key.DtAvaliacao
                                    ,Sequencia = s.Key.SequenciaAvaliacao
                                    ,AmostragensColetivas = amostraCol
                                            .Where(w => w.CdEmpresa == s.Key.CdEmpresa
                                            && w.CdFilial == s.Key.CdFilial
                                            && w.IdTipoCorte == s.Key.IdTipoCorte
                                            && w.IdTipoOsso == s.Key.IdTipoOsso
                                            && w.IdSessao == s.Key.IdSessao
                                            && w.DtAvaliacao == s.Key.DtAvaliacao
                                            && w.SequenciaAvaliacao == s.Key.SequenciaAvaliacao)
                                        .ToList()
                                }).ToList();
                            
                            // Individual entries go into an ObservableCollection and collective
                            // ones stay a plain List, as in the other loaders that set these
                            // properties.
                            aval.AvaliacaoIndividual = new ObservableCollection<AvaliacaoIndividual>(amostrIndAval);
                            aval.AvaliacaoColetiva = amostrColAva;

                            // The header's flag is true when any of its matching individual
                            // samples has IdConsideraColetiva set, and false when none match. For
                            // example, samples flagged false, true and false give true.
                            aval.IdConsideraColetiva = (amostraInd?
                                .Where(w => w.CdEmpresa == aval.CdEmpresa
                                    && w.CdFilial == aval.CdFilial
                                    && w.IdTipoCorte == aval.IdTipoCorte
                                    && w.IdTipoOsso == aval.IdTipoOsso
                                    && w.IdSessao == aval.IdSessao
                                    && w.DtAvaliacao == aval.DtAvaliacao)
                                .Any(a => a.IdConsideraColetiva)).Value;
                        }

                        // Returns the same header list, now carrying its child entries and
                        // samples.
                        return avaliacao;
                    });
            });
        }

        /// <summary>
        /// Returns the value the database function gives for the user code, read through
        /// ExecuteScalar as a string.
        /// </summary>
        public async Task<string> ConsultaMatricula(string cdUsuario)
        {
            return await Task.Run(() =>
            {
                // The key is lower-case to match the :p_cd_usuario placeholder in the SQL text.
                var args = new Dictionary<string, object>
                {
                    {"p_cd_usuario", cdUsuario }
                };

                return ORM.ExecuteScalar<string>(SQLFunRetornaMatUsuario, args);
            });
        }

        /// <summary>
        /// Writes an edited evaluation tree back with one PrcAtualizaAvalIndividual call per
        /// qualifying individual sample and one PrcAtualizaAvalColetivo call per qualifying
        /// collective sample. AvaliacaoIndividual and AvaliacaoColetiva must be non-null on every
        /// header, since Where is called on them directly.
        /// </summary>
        public async Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes)
        {
            await Task.Run(() =>
            {
                // Calls run one after another. An exception from any of them leaves the loop, so
                // later samples are not sent, while the earlier calls have already run.
                foreach (var avaliacao in lstAvaliacoes)
                {
                    // Only samples with a positive quantity or IdNaoPagar set are written, and an
                    // employee entry with no such sample is skipped. Example: quantities 4, 0 and
                    // 0 where only the last has IdNaoPagar give two calls.
                    foreach (var aval in avaliacao.AvaliacaoIndividual.Where(w => w.AmostragensIndividuais
                        .Any(a => a.QtAmostra > 0 || a.IdNaoPagar)).ToList())
                        foreach (var amostra in aval.AmostragensIndividuais
                            .Where(w => w.QtAmostra > 0 || w.IdNaoPagar))
                        {
                            // Header fields supply the keys and approval data, and the session is
                            // sent under P_CD_DEPARTAMENTO. Booleans pass through Convert.ToInt32,
                            // so true is sent as 1 and false as 0. IdConsideraColetiva comes from
                            // the sample here, not the header.
                            var dicAval = new Dictionary<string, object>
                            {
                                {"P_CD_EMPRESA", avaliacao.CdEmpresa},
                                {"P_CD_FILIAL", avaliacao.CdFilial},
                                {"P_ID_TIPO_CORTE", avaliacao.IdTipoCorte},
                                {"P_ID_TIPO_OSSO", avaliacao.IdTipoOsso},
                                {"P_CD_DEPARTAMENTO", avaliacao.IdSessao},
                                {"P_SEQ_LANCAMENTO", amostra.Sequencia},
                                {"P_DT_AVALIACAO", amostra.DtAvaliacao},
                                {"P_CD_MATRICULA_EMPREGADO", aval.CdMtEmpregado},
                                {"P_DT_LANCAMENTO", amostra.DtLancamento},
                                {"P_QT_AMOSTRA", amostra.QtAmostra},
                                {"P_ID_STATUS_APROVADO", avaliacao.IdAprovada},
                                {"P_CD_MATRICULA_APROVADOR", avaliacao.CdGestorAprovador},
                                {"P_DT_APROVACAO", avaliacao.DtAprovacao},
                                {"P_ID_USUARIO_LCTO", amostra.IdUsuarioLcto},
                                {"P_ID_EMPRESTADO", Convert.ToInt32(aval.IdEmprestado) },
                                {"P_ID_ALTERACAO_GESTOR", Convert.ToInt32(amostra.IdAlteraGestor) },
                                {"P_ID_CONSIDERA_COLETIVA", Convert.ToInt32(amostra.IdConsideraColetiva)},
                                {"P_ID_NAO_PAGAR", Convert.ToInt32(amostra.IdNaoPagar) }
                            };
                            ORM.Execute("JALBEREX7246.PrcAtualizaAvalIndividual", dicAval);
                        }

                    // Collective samples are written only when their quantity is positive;
                    // IdNaoPagar plays no part on this side.
                    foreach (var aval in avaliacao.AvaliacaoColetiva.Where(w => w.AmostragensColetivas
                        .Any(a => a.QtAmostra > 0)).ToList())
                        foreach (var amostra in aval.AmostragensColetivas
                            .Where(w => w.QtAmostra > 0))
                        {
                            // The sequence and bone sequence come from the sample. IdAlteraGestor
                            // comes from the collective entry, and IdConsideraColetiva from the
                            // header, which ListarAvaliacoes derives from the individual samples.
                            var dicAval = new Dictionary<string, object>
                            {
                                {"P_CD_EMPRESA", avaliacao.CdEmpresa},
                                {"P_CD_FILIAL", avaliacao.CdFilial},
                                {"P_ID_TIPO_CORTE", avaliacao.IdTipoCorte},
                                {"P_ID_TIPO_OSSO", avaliacao.IdTipoOsso},
                                {"P_CD_DEPARTAMENTO", avaliacao.IdSessao},
                                {"P_SEQ_LANCAMENTO", amostra.SequenciaAvaliacao},
                                {"P_SEQ_LANCAMENTO_OSSO", amostra.SeqOsso},
                                {"P_DT_LANCAMENTO", amostra.DtLancamento},
                                {"P_DT_AVALIACAO", amostra.DtAvaliacao},
                                {"P_ID_STATUS_APROVADO", avaliacao.IdAprovada},
                                {"P_QT_AMOSTRA", amostra.QtAmostra},
                                {"P_ID_USUARIO_LCTO", amostra.IdUsuarioLcto},
                                {"P_DT_APROVACAO", avaliacao.DtAprovacao},
                                {"P_CD_MATRICULA_APROVADOR", avaliacao.CdGestorAprovador},
                                {"P_ID_ALTERACAO_GESTOR", Convert.ToInt32(aval.IdAlteraGestor) },
                                {"P_ID_CONSIDERA_COLETIVA", Convert.ToInt32(avaliacao.IdConsideraColetiva)},
                            };
                            ORM.Execute("JALBEREX7246.PrcAtualizaAvalColetivo", dicAval);
                        }
                }
            });
        }

        /// <summary>
        /// Takes no filters: args is null, so no input values are passed to the procedure.
        /// </summary>
        public async Task<List<RhPremioPonto>> ListarPontoPendente()
        {
            return await Task.Run(() =>
            {
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<RhPremioPonto>("JALBEREX7246.PWS_ListarPontoPendente",null, oref, true);
            });
        }

        /// <summary>
        /// Keys in this group of methods are lower-case, unlike the upper-case keys above; each set
        /// is written to match its own procedure's parameter names.
        /// </summary>
        public async Task InserirPonto(int cdEmpresa, int cdFilial, string cdMatricula, DateTime dtPonto, int idPonto, string cdPrograma)
        {
            await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_cd_matricula", cdMatricula);
                args.Add("p_dt_ponto", dtPonto);
                args.Add("p_id_ponto", idPonto);
                args.Add("p_cd_programa", cdPrograma);

                ORM.Execute("JALBEREX7246.PWS_InserirPonto", args);
            });
        }

        /// <summary>
        /// Loads RhPremioPonto rows for a company and branch between the two period dates; whether
        /// the bounds are inclusive is decided by the procedure.
        /// </summary>
        public async Task<List<RhPremioPonto>> ListarPontoOcorrencia(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo, DateTime dtFimPeriodo)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_dt_inicio_periodo", dtInicioPeriodo);
                args.Add("p_dt_fim_periodo", dtFimPeriodo);

                string oref = "O_CREFCURSOR";
                return ORM.LoadList<RhPremioPonto>("JALBEREX7246.PWS_ListarPontoOcorrencia", args, oref, true);
            });
        }

        /// <summary>
        /// cdOcorrencia is nullable and is sent even when null, so the procedure always receives
        /// the parameter.
        /// </summary>
        public async Task AtualizarOcorrenciaPonto(int cdEmpresa, int cdFilial, string cdMatricula, DateTime dtPonto, int? cdOcorrencia, string cdPrograma)
        {
            await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_cd_matricula", cdMatricula);
                args.Add("p_dt_ponto", dtPonto);
                args.Add("p_cd_ocorrencia", cdOcorrencia);
                args.Add("p_cd_programa", cdPrograma);

                ORM.Execute("JALBEREX7246.PWS_AtualizarOcorrenciaPonto", args);
            });
        }

        /// <summary>
        /// Stores an occurrence code with its description; no company, branch or program is passed.
        /// </summary>
        public async Task InserirOcorrencia(int cdOcorrencia, string dsOcorrencia)
        {
            await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_ocorrencia", cdOcorrencia);
                args.Add("p_ds_ocorrencia", dsOcorrencia);

                ORM.Execute("JALBEREX7246.PWS_InserirOcorrencia", args);
            });
        }

        /// <summary>
        /// Like ListarPontoPendente, this is called with null args and only reads the output
        /// cursor.
        /// </summary>
        public async Task<List<RhPremioCompetencia>> ListarCompetenciaPendente()
        {
            return await Task.Run(() =>
            {
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<RhPremioCompetencia>("JALBEREX7246.PWS_ListarCompetenciaPendente", null, oref, true);
            });
        }

        /// <summary>
        /// Identifies the competence by company, branch and its start date dtInicioRh, plus the
        /// program code.
        /// </summary>
        public async Task FinalizarCompetencia(int cdEmpresa, int cdFilial, DateTime dtInicioRh, string cdPrograma)
        {
            await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_dt_inicio_rh", dtInicioRh);
                args.Add("p_cd_programa", cdPrograma);

                ORM.Execute("JALBEREX7246.PWS_FinalizarCompetencia", args);
            });
        }

        /// <summary>
        /// Lists the RhPremioCompetencia rows returned by PWS_ListarEnvioRh, again with no input
        /// values.
        /// </summary>
        public async Task<List<RhPremioCompetencia>> ListarCompetenciaEnvioRh()
        {
            return await Task.Run(() =>
            {
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<RhPremioCompetencia>("JALBEREX7246.PWS_ListarEnvioRh", null, oref, true);
            });
        }

        /// <summary>
        /// Takes the same key as ListarPremioEnvioRh: company, branch and period start date.
        /// </summary>
        public async Task FinalizarCompetenciaEnvioRh(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo)
        {
            await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_dt_inicio_periodo", dtInicioPeriodo);

                ORM.Execute("JALBEREX7246.PWS_FinalizarEnvioRh", args);
            });
        }

        /// <summary>
        /// Loads RhInputPremio rows for one company, branch and period start, the same key
        /// FinalizarCompetenciaEnvioRh takes.
        /// </summary>
        public async Task<List<RhInputPremio>> ListarPremioEnvioRh(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo)
        {
            return await Task.Run(() =>
            {
                var args = new Dictionary<string, object>();
                args.Add("p_cd_empresa", cdEmpresa);
                args.Add("p_cd_filial", cdFilial);
                args.Add("p_dt_inicio_periodo", dtInicioPeriodo);
                string oref = "O_CREFCURSOR";
                return ORM.LoadList<RhInputPremio>("JALBEREX7246.PWS_ListarPremioEnvioRh", args, oref, true);
            });
        }
    }
}
