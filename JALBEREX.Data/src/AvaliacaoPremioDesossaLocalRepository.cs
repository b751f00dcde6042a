/*
 * Stores and reads AvaliacaoPremioDesossa data in a local SQLite database, mapping domain types to
 * tables with private Db subclasses. AtualizaDadosBaseLocal loads all lists for one empresa and
 * filial, clearing that pair first once an Ambiente sync date exists, and marks loaded headers
 * IdIntegracao 1. The Listar methods narrow cortes, ossos, sessões and dates by user liberação
 * rows, date and approval flag, and Obter rebuilds one evaluation from the flat tables. Alteration
 * and approval methods rewrite rows by SQL on the empresa, filial, corte, osso, sessão and date
 * key and reset the header's IdIntegracao to 0, the flag ListarAvaliacoes selects.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Core.RepositoryContract;
using SQLite;

namespace JALBEREX.Data
{
    /// <summary>
    /// Every query here builds its filter with null-conditional operators, so the lambdas compile
    /// to delegates rather than expression trees, and each Where runs in memory over all rows that
    /// GetAll returns.
    /// </summary>
    public class AvaliacaoPremioDesossaLocalRepository : ObjectRepository ,IAvaliacaoPremioDesossaLocalRepository
    {
        /// <summary>
        /// Runs CriarTabelas on every construction so the nine mapped tables exist before any read
        /// or write; a failure there propagates out of the constructor.
        /// </summary>
        public AvaliacaoPremioDesossaLocalRepository()
        {
            CriarTabelas();
        }

        #region Listar

        /// <summary>
        /// Returns the first DbAmbiente row matching empresa, filial and programa, typed as
        /// ParametroAmbiente, or null when none matches. AtualizaDadosBaseLocal writes this row,
        /// with its DtSincronizacao, as the last step of each load.
        /// </summary>
        public async Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await Task.Run(() =>
            {
                var param = new DbAmbiente();
                param = GetAll<DbAmbiente>()
                .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.CdPrograma == cdPrograma)
                .FirstOrDefault();

                return param;
            });
        }

        /// <summary>
        /// Returns every TipoCortePremioDesossa row for the empresa and filial with no user or date
        /// narrowing; the overload further down adds those filters.
        /// </summary>
        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, bool existeDados)
        {
            return await Task.Run(() =>
            {
                var itens = new List<TipoCortePremioDesossa>();

                return itens = GetAll<TipoCortePremioDesossa>()
                .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial)
                .ToList();
            });
        }

        /// <summary>
        /// Starts from the ossos of one corte and, only when a date is given, keeps the ossos that
        /// appear on an evaluation header of that date with the requested approval state.
        /// </summary>
        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao, bool statusAprovado)
        {
            return await Task.Run(() =>
            {
                var itens = new List<TipoOssoPremioDesossa>();

                 itens = GetAll<TipoOssoPremioDesossa>()
                .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w != null && w.IdTipoCorte == idTipoCorte)
                .ToList();

                if (dtAvaliacao != null)
                {
                    List<int?> ossosAvaliados = new List<int?>();
                    // statusAprovado true selects headers with IdAprovada 0 and false selects
                    // IdAprovada 1; every date-filtered query in this class uses the same mapping.
                    // Distinct leaves each osso id once for the Any check below.
                    ossosAvaliados = GetAll<DbPremioDesossaAvaliacao>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.IdAprovada == (statusAprovado ? 0 : 1) && w?.DtAvaliacao == dtAvaliacao)
                        .Select(item => item.IdTipoOsso)
                        .Distinct().ToList();

                    // Example: ossos 10, 11 and 12 with headers on the date naming 11 and 12 leave
                    // 11 and 12; a date with no matching headers leaves an empty list.
                    itens = itens
                               .Where(item => ossosAvaliados.Any(a => a.Value == item.IdTipoOsso))
                               .ToList();
                }

                return itens;
            });
        }

        /// <summary>
        /// Lists the distinct evaluation dates a user may see: headers whose session is named in
        /// the user's liberação rows of IdTipoLiberacao 2 and whose IdAprovada fits the
        /// statusAprovado mapping. A null usuario yields an empty list rather than all dates.
        /// </summary>
        public async Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado)
        {
            return await Task.Run(() =>
            {
                if (usuario == null)
                    return new List<DateTime?>();

                // Session ids the user is released for; when there are none, Contains never
                // matches and the returned list is empty.
                var liberacaoIds = GetAll<LiberacaoUsuarioPremioDesossa>()
                    .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.CdMtEmpregado == usuario.CdMatricula && w?.IdTipoLiberacao == 2)
                    .Select(lib => lib.IdSessao)
                    .ToList();

                // obter avaliações e retornar as datas distintas
                return GetAll<DbPremioDesossaAvaliacao>()
                    .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.IdAprovada == (statusAprovado ? 0 : 1) && liberacaoIds.Contains(w.IdSessao))
                    .Select(item => new DateTime?(item.DtAvaliacao))
                    .Distinct()
                    .ToList();
            });
        }

        /// <summary>
        /// Narrows cortes in two optional stages: first by the user's liberação rows of the given
        /// type, then by evaluation headers on the date. Each stage only removes items, so passing
        /// neither usuario nor dtAvaliacao returns the full corte list.
        /// </summary>
        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario, DateTime? dtAvaliacao, bool statusAprovado, int? tipoLiberacao)
        {
            return await Task.Run(() =>
            {
                var itens = new List<TipoCortePremioDesossa>();

                itens = GetAll<TipoCortePremioDesossa>()
                .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial)
                .ToList();

                if (usuario != null)
                {
                    // A null tipoLiberacao matches no row whose IdTipoLiberacao has a value, and
                    // an empty liberação list then empties the corte list.
                    var liberacao = GetAll<LiberacaoUsuarioPremioDesossa>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.CdMtEmpregado == usuario.CdMatricula && w?.IdTipoLiberacao == tipoLiberacao)
                        .ToList();

                    var sessoes = GetAll<SessaoPremioDesossa>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial)
                        .ToList();

                    // Sessions the user is released for; a corte survives only if at least one
                    // such session points to it through IdTipoCorte. Example: released sessions S1
                    // with corte 3 and S2 with corte 5 keep cortes 3 and 5 and drop the rest.
                    var filtro = sessoes
                        .Where(item => liberacao.Any(lib => lib.IdSessao == item.IdSessao))
                        .ToList();

                    itens = itens
                               .Where(item => filtro.Any(fil => fil.IdTipoCorte == item.IdTipoCorte))
                               .ToList();
                }

                if (dtAvaliacao != null)
                {
                    List<int?> avalInd = new List<int?>();
                    // Corte ids present on headers of that date with the chosen approval state;
                    // this stage runs after the user stage, so a corte must pass both to be
                    // returned.
                    avalInd = GetAll<DbPremioDesossaAvaliacao>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.IdAprovada == (statusAprovado ? 0 : 1) && w?.DtAvaliacao == dtAvaliacao)
                        .Select(item => item.IdTipoCorte)
                        .Distinct().ToList();

                    itens = itens
                               .Where(item => avalInd.Any(a => a.Value == item.IdTipoCorte))
                               .ToList();
                }

                return itens;
            });
        }

        /// <summary>
        /// Returns the sessions of one osso, narrowed by the user's liberação rows when
        /// tipoLiberacao is given and then by headers on the date. Unlike the corte overload, the
        /// user stage is switched by tipoLiberacao rather than by usuario, and it reads
        /// usuario.CdMatricula, so a usuario must be passed whenever tipoLiberacao is.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao)
        {
            return await Task.Run(() =>
            {
                var itens = new List<SessaoPremioDesossa>();

                itens = GetAll<SessaoPremioDesossa>()
                .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w != null && w.IdTipoOsso == idTipoOsso)
                .ToList();

                if (tipoLiberacao != null)
                {
                    var liberacao = GetAll<LiberacaoUsuarioPremioDesossa>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.CdMtEmpregado == usuario.CdMatricula && w?.IdTipoLiberacao == tipoLiberacao)
                        .ToList();

                    // Keeps a session only if some liberação row of this user and type names its
                    // IdSessao.
                    itens = itens
                               .Where(item => liberacao.Any(lib => lib.IdSessao == item.IdSessao))
                               .ToList();
                }


                if (dtAvaliacao != null)
                {
                    List<string> avalInd = new List<string>();
                    // Session ids are strings, so the match below uses string ==, an ordinal
                    // comparison of the text.
                    avalInd = GetAll<DbPremioDesossaAvaliacao>()
                        .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.IdAprovada == (statusAprovado ? 0 : 1) && w?.DtAvaliacao == dtAvaliacao)
                        .Select(item => item.IdSessao)
                        .Distinct().ToList();

                    itens = itens
                               .Where(item => avalInd.Any(a => a == item.IdSessao))
                               .ToList();
                }

                return itens;
            });
        }

        public async Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(AvaliacaoPremioDesossa avaliacao, bool existeDados)
        {
            return await Task.Run(() =>
            {
                var avaliacoes = new List<AvaliacaoIndividual>();

                return avaliacoes;
            });
        }

        #endregion

        /// <summary>
        /// Returns DtSincronizacao of the first matching DbAmbiente row, or DateTime.MinValue when
        /// none exists; AtualizaDadosBaseLocal treats MinValue as no earlier load and then skips
        /// its deletes.
        /// </summary>
        public async Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await Task.Run(() =>
            {
                var date = GetAll<DbAmbiente>()
                    .Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w?.CdPrograma == cdPrograma);

                if (date.Count() <= 0)
                    return DateTime.MinValue;

                return date.FirstOrDefault().DtSincronizacao;
            });
        }

        /// <summary>
        /// Rebuilds a full evaluation from the flat tables: the header, one AvaliacaoIndividual per
        /// collaborator with its sample slots, and two AvaliacaoColetiva groups. When no stored
        /// header matches the key, the passed object itself is filled and returned, so its other
        /// fields stay and its two collections are replaced.
        /// </summary>
        public async Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao)
        {
            return await Task.Run(() =>
            {
                var avaliacaoPremioDesossa = avaliacao;
                // The header key is empresa, filial, corte, osso, sessão and date; when several
                // rows match, the first one wins.
                var avaliacaoPremioDB = GetAll<DbPremioDesossaAvaliacao>().FirstOrDefault(w =>
                        w?.CdEmpresa == avaliacao.CdEmpresa &&
                        w?.CdFilial == avaliacao.CdFilial &&
                        w?.IdTipoCorte == avaliacao.IdTipoCorte &&
                        w?.IdTipoOsso == avaliacao.IdTipoOsso &&
                        w?.IdSessao == avaliacao.IdSessao &&
                        w?.DtAvaliacao == avaliacao.DtAvaliacao);

                if (avaliacaoPremioDB != null)
                    avaliacaoPremioDesossa = avaliacaoPremioDB.CloneData<AvaliacaoPremioDesossa>();

                // Apto collaborators are matched without the date, so they apply to every date of
                // the corte, osso and sessão; the borrowed (Emp) rows read next must also match
                // the date.
                List<DbPremioDesossaAvaliacaoColaborador> avalColab = new List<DbPremioDesossaAvaliacaoColaborador>(
                    GetAll<DbPremioDesossaAvaliacaoColaborador>()
                    .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdTipoCorte == avaliacao.IdTipoCorte && w?.IdTipoOsso == avaliacao.IdTipoOsso && w?.IdSessao == avaliacao.IdSessao));

                List<DbPremioDesossaColaboradorEmp> lstCombinedEmp = new List<DbPremioDesossaColaboradorEmp>(
                    GetAll<DbPremioDesossaColaboradorEmp>()
                    .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdTipoCorte == avaliacao.IdTipoCorte && w?.IdTipoOsso == avaliacao.IdTipoOsso && w?.IdSessao == avaliacao.IdSessao && w?.DtAvaliacao == avaliacao.DtAvaliacao)
                );

                if (lstCombinedEmp.Count > 0)
                {
                    // Emp rows are cloned into the apto type so both kinds go through one loop;
                    // the list then holds aptos first and borrowed collaborators after them.
                    avalColab.AddRange(lstCombinedEmp.Select(item => item.CloneData<DbPremioDesossaAvaliacaoColaborador>()));
                }

                ObservableCollection<AvaliacaoIndividual> avaliacoesIndividuais = new ObservableCollection<AvaliacaoIndividual>();

                // Each collaborator's ids are forced to the requested corte, osso and sessão,
                // since borrowed rows are read from the Emp table and cloned.
                foreach (var item in avalColab)
                {
                    var avalInd = item.CloneData<AvaliacaoIndividual>();
                    avalInd.IdTipoOsso = avaliacao.IdTipoOsso;
                    avalInd.IdTipoCorte = avaliacao.IdTipoCorte;
                    avalInd.IdSessao = avaliacao.IdSessao;

                    // A collaborator counts as working elsewhere when, on the same date, an Emp
                    // row marks them borrowed into a different session, or they have a sample in
                    // this session for a different osso. Either finding sets IdEmprestadoOutra to
                    // true; otherwise it keeps the cloned value.
                    var lstCombined = GetAll<DbPremioDesossaColaboradorEmp>()
                        .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdEmprestado == true && w?.DtAvaliacao == avaliacao.DtAvaliacao && w?.CdMtEmpregado == item.CdMtEmpregado && w?.IdSessao != avaliacao.IdSessao)
                        .ToList();

                    var lstAvalOutros = GetAll<DbPremioDesossaIndividual>()
                        .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdTipoOsso != avaliacao.IdTipoOsso && w?.IdSessao == avaliacao.IdSessao && w?.DtAvaliacao == avaliacao.DtAvaliacao && w?.CdMtEmpregado == item.CdMtEmpregado)
                        .FirstOrDefault();

                    if (lstCombined.Count() > 0 || lstAvalOutros != null)
                        avalInd.IdEmprestadoOutra = true;

                    // Samples of this collaborator under the exact key and date; they feed both
                    // the average and the slot replacement below.
                    var dbInd = GetAll<DbPremioDesossaIndividual>()
                   .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdTipoCorte == avaliacao.IdTipoCorte && w?.IdTipoOsso == avaliacao.IdTipoOsso && w?.IdSessao == avaliacao.IdSessao && w?.DtAvaliacao == avaliacao.DtAvaliacao && w?.CdMtEmpregado == item.CdMtEmpregado)
                   .ToList();

                    ObservableCollection<AmostragemIndividual> amostragens = new ObservableCollection<AmostragemIndividual>();
                    // Average over decimal? skips null QtAmostra values and returns null when
                    // there are no rows or all are null, which the HasValue check preserves.
                    // Math.Round uses banker's rounding: samples 3, 4 and 4 average 3.666… and
                    // give 3.67, while 2.345 gives 2.34. Every sample of the collaborator gets
                    // this same QtMedia.
                    var media = dbInd.Average(a => a.QtAmostra);
                    media = media.HasValue ? Math.Round(media.Value, 2) : media;
                    foreach (var itemInd in dbInd)
                    {
                        AmostragemIndividual amostragem = itemInd.CloneData<AmostragemIndividual>();
                        amostragem.IdTipoOsso = avaliacao.IdTipoOsso.Value;
                        amostragem.IdTipoCorte = avaliacao.IdTipoCorte.Value;
                        amostragem.IdSessao = avaliacao.IdSessao;
                        amostragem.QtMedia = media;
                        amostragens.Add(amostragem);
                    }

                    if (amostragens.Count > 0)
                    {
                        foreach (var item1 in amostragens)
                        {
                            // Each stored sample replaces the slot in AmostragensIndividuais with
                            // the same Sequencia; a stored sample with no such slot is dropped,
                            // and slots without a stored sample keep their cloned content.
                            var box = avalInd.AmostragensIndividuais.FirstOrDefault(w => w.Sequencia == item1.Sequencia);
                            if (box != null)
                            {
                                var index = avalInd.AmostragensIndividuais.IndexOf(box);
                                avalInd.AmostragensIndividuais[index] = item1;
                            }
                        }
                    }

                    // The collaborator-level IdNaoPagar and IdConsideraColetiva come from the
                    // first slot, so AmostragensIndividuais must hold at least one element here.
                    avalInd.IdNaoPagar = avalInd.AmostragensIndividuais[0].IdNaoPagar;
                    avalInd.IdConsideraColetiva = avalInd.AmostragensIndividuais[0].IdConsideraColetiva;

                    avaliacoesIndividuais.Add(avalInd);
                }

                avaliacaoPremioDesossa.AvaliacaoIndividual = avaliacoesIndividuais;

                List<AvaliacaoColetiva> lstAvaliacaoColetiva = new List<AvaliacaoColetiva>();

                // Collective rows for the full key including date, read once and split by group
                // below.
                var amostragensColetivas = GetAll<DbPremioDesossaColetiva>()
                    .Where(w => w?.CdEmpresa == avaliacao.CdEmpresa && w?.CdFilial == avaliacao.CdFilial && w?.IdTipoCorte == avaliacao.IdTipoCorte && w?.IdTipoOsso == avaliacao.IdTipoOsso && w?.IdSessao == avaliacao.IdSessao && w?.DtAvaliacao == avaliacao.DtAvaliacao)
                    .ToList();

                // Rows are split by SequenciaAvaliacao; only values 1 and 2 are read, matching the
                // two groups built below.
                var lstAmostragensColetivas1 = amostragensColetivas.Where(w => w.SequenciaAvaliacao == 1).ToList();
                var lstAmostragensColetivas2 = amostragensColetivas.Where(w => w.SequenciaAvaliacao == 2).ToList();

                // Group 1 is added even with no stored rows, in which case it keeps only the ids
                // set here and its own default slots.
                var avalCol = new AvaliacaoColetiva(){Sequencia = 1, IdTipoOsso = avaliacao.IdTipoOsso, IdTipoCorte = avaliacao.IdTipoCorte, IdSessao = avaliacao.IdSessao};

                List<AmostragemColetiva> lstAmostragemColetiva1 = new List<AmostragemColetiva>();
                foreach (var item in lstAmostragensColetivas1)
                {
                    var amostCol = item.CloneData<AmostragemColetiva>();
                    lstAmostragemColetiva1.Add(amostCol);
                }

                // Header fields of the group are copied from the first stored row of the group;
                // the remaining rows only supply slot values.
                if (lstAmostragemColetiva1.Count > 0)
                {
                    avalCol.CdEmpresa = lstAmostragemColetiva1[0].CdEmpresa;
                    avalCol.CdFilial = lstAmostragemColetiva1[0].CdFilial;
                    avalCol.CdGestorAprovador = lstAmostragemColetiva1[0].CdGestorAprovador;
                    avalCol.NmGestorAprovador = lstAmostragemColetiva1[0].NmGestorAprovador;
                    avalCol.IdUsuarioLcto = lstAmostragemColetiva1[0].IdUsuarioLcto;
                    avalCol.NmUsuarioLcto = lstAmostragemColetiva1[0].NmUsuarioLcto;
                    avalCol.DtLancamento = lstAmostragemColetiva1[0].DtLancamento;
                    avalCol.IdLibera = lstAmostragemColetiva1[0].IdLibera;
                    avalCol.IdAlteraGestor = lstAmostragemColetiva1[0].IdAlteraGestor;
                    // Only group 1 receives MatSomenteColetivas, the matriculas of individuals
                    // whose IdConsideraColetiva is true. AlteracaoColetivaPremioDesossa uses a
                    // non-empty list as one trigger for copying the collective average into
                    // individual samples.
                    avalCol.MatSomenteColetivas = avaliacoesIndividuais.ToList().FindAll(w => w.IdConsideraColetiva == true).ConvertAll(a => a.CdMtEmpregado);
                    // Each slot is swapped for the stored sample with the same SeqOsso and kept
                    // when none matches, so slot count and order come from the group's own list,
                    // not from the stored rows.
                    avalCol.AmostragensColetivas = avalCol.AmostragensColetivas.Select(item => lstAmostragemColetiva1?.FirstOrDefault(w => w?.SeqOsso == item?.SeqOsso ) ?? item).ToList();
                }

                lstAvaliacaoColetiva.Add(avalCol);

                // Group 2 mirrors group 1 but leaves MatSomenteColetivas unset.
                var avalCol1 = new AvaliacaoColetiva(){Sequencia = 2, IdTipoOsso = avaliacao.IdTipoOsso, IdTipoCorte = avaliacao.IdTipoCorte, IdSessao = avaliacao.IdSessao};
                List<AmostragemColetiva> lstAmostragemColetiva2 = new List<AmostragemColetiva>();
                foreach (var item in lstAmostragensColetivas2)
                {
                    var amostCol = item.CloneData<AmostragemColetiva>();
                    lstAmostragemColetiva2.Add(amostCol);
                }

                if (lstAmostragemColetiva2.Count > 0)
                {
                    avalCol1.CdEmpresa = lstAmostragemColetiva2[0].CdEmpresa;
                    avalCol1.CdFilial = lstAmostragemColetiva2[0].CdFilial;
                    avalCol1.CdGestorAprovador = lstAmostragemColetiva2[0].CdGestorAprovador;
                    avalCol1.NmGestorAprovador = lstAmostragemColetiva2[0].NmGestorAprovador;
                    avalCol1.IdUsuarioLcto = lstAmostragemColetiva2[0].IdUsuarioLcto;
                    avalCol1.NmUsuarioLcto = lstAmostragemColetiva2[0].NmUsuarioLcto;
                    avalCol1.DtLancamento = lstAmostragemColetiva2[0].DtLancamento;
                    avalCol1.IdLibera = lstAmostragemColetiva2[0].IdLibera;
                    avalCol1.IdAlteraGestor = lstAmostragemColetiva2[0].IdAlteraGestor;
                    avalCol1.AmostragensColetivas = avalCol1.AmostragensColetivas.Select(item => lstAmostragemColetiva2?.FirstOrDefault(w => w?.SeqOsso == item?.SeqOsso) ?? item).ToList();
                }
                lstAvaliacaoColetiva.Add(avalCol1);

                avaliacaoPremioDesossa.AvaliacaoColetiva = lstAvaliacaoColetiva;

                return avaliacaoPremioDesossa;
            });
        }

        /// <summary>
        /// Returns fully rebuilt evaluations whose header has IdIntegracao 0, the value the
        /// alteration and approval methods set and AtualizaDadosBaseLocal replaces with 1. Obter is
        /// awaited once per header, one after another.
        /// </summary>
        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao)
        {
            // Task.Run with an async lambda returns the inner task, so the outer await waits until
            // every Obter call has completed.
            return await Task.Run(async () =>
            {
                var lstAvaliacaoPremioDesossa = new List<AvaliacaoPremioDesossa>();
                var avaliacoes = GetAll<DbPremioDesossaAvaliacao>().Where(w => w?.CdEmpresa == cdEmpresa && w?.CdFilial == cdFilial && w?.IdIntegracao == 0).ToList();
                if (avaliacoes.Count > 0)
                {
                    foreach (var item in avaliacoes)
                    {
                        AvaliacaoPremioDesossa avaliacaoPremioDesossa = item.CloneData<AvaliacaoPremioDesossa>();
                        avaliacaoPremioDesossa = await Obter(avaliacaoPremioDesossa);
                        lstAvaliacaoPremioDesossa.Add(avaliacaoPremioDesossa);
                    }
                }

                return lstAvaliacaoPremioDesossa;
            });
        }

        /// <summary>
        /// Calls CreateTable for each of the nine Db types on one connection; the catch rethrows
        /// with throw, so the original exception and stack trace reach the caller unchanged.
        /// </summary>
        public void CriarTabelas()
        {
            try
            {
                using (SQLiteConnection conn = GetConnectionSQLite())
                {
                    conn.CreateTable<DbPremioDesossaAvaliacao>();
                    conn.CreateTable<DbPremioDesossaAvaliacaoColaborador>();
                    conn.CreateTable<DbPremioDesossaColaboradorEmp>();
                    conn.CreateTable<DbPremioDesossaIndividual>();
                    conn.CreateTable<DbPremioDesossaColetiva>();
                    conn.CreateTable<DbPremioDesossaTipoCorte>();
                    conn.CreateTable<DbPremioDesossaTipoOsso>();
                    conn.CreateTable<DbPremioDesossaSessao>();
                    conn.CreateTable<DbPremioDesossaUsuarioLiberacao>();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the header to table AvaliacaoPremioDesossa. The new properties repeat the base
        /// collections only to carry SQLite.Ignore, so the mapper makes no columns for them while
        /// reads and writes still go to the base.
        /// </summary>
        [SQLite.Table("AvaliacaoPremioDesossa")]
        private class DbPremioDesossaAvaliacao : AvaliacaoPremioDesossa
        {
            [SQLite.Ignore]
            public new List<AvaliacaoColetiva> AvaliacaoColetiva { get => base.AvaliacaoColetiva; set => base.AvaliacaoColetiva = value; }
            [SQLite.Ignore]
            public new ObservableCollection<AvaliacaoIndividual> AvaliacaoIndividual { get => base.AvaliacaoIndividual; set => base.AvaliacaoIndividual = value; }
        }

        /// <summary>
        /// Apto collaborator table; the samples collection and the computed QtMedia are hidden from
        /// the mapper, so a row holds only the collaborator's scalar fields.
        /// </summary>
        [SQLite.Table("PremioDesossaColaboradorApto")]
        private class DbPremioDesossaAvaliacaoColaborador : AvaliacaoIndividual
        {
            [SQLite.Ignore]
            public new ObservableCollection<AmostragemIndividual> AmostragensIndividuais { get => base.AmostragensIndividuais; set => base.AmostragensIndividuais = value; }
            [SQLite.Ignore]
            public new decimal? QtMedia => base.QtMedia;
        }

        /// <summary>
        /// Borrowed collaborator table; besides the samples and QtMedia it also leaves out the
        /// gestor code and name.
        /// </summary>
        [SQLite.Table("PremioDesossaColaboradorEmp")]
        private class DbPremioDesossaColaboradorEmp : AvaliacaoIndividual
        {
            [SQLite.Ignore]
            public new ObservableCollection<AmostragemIndividual> AmostragensIndividuais { get => base.AmostragensIndividuais; set => base.AmostragensIndividuais = value; }
            [SQLite.Ignore]
            public new string CdGestorAprovador { get => base.CdGestorAprovador; set => base.CdGestorAprovador = value; }
            [SQLite.Ignore]
            public new string NmGestorAprovador { get => base.NmGestorAprovador; set => base.NmGestorAprovador = value; }
            [SQLite.Ignore]
            public new decimal? QtMedia => base.QtMedia;
        }

        /// <summary>
        /// Individual sample table; WasDataUpdated is redeclared only to keep it out of the
        /// columns.
        /// </summary>
        [SQLite.Table("AmostragemIndividual")]
        private class DbPremioDesossaIndividual : AmostragemIndividual
        {
            [SQLite.Ignore]
            public new bool WasDataUpdated { get => base.WasDataUpdated; set => base.WasDataUpdated = value; }
        }

        /// <summary>
        /// This class and the four below add only a table name to the domain type, so its mappable
        /// public properties become the columns.
        /// </summary>
        [SQLite.Table("AmostragemColetiva")]
        private class DbPremioDesossaColetiva : AmostragemColetiva
        {

        }

        [SQLite.Table("TipoCortePremioDesossa")]
        private class DbPremioDesossaTipoCorte : TipoCortePremioDesossa
        {

        }

        [SQLite.Table("TipoOssoPremioDesossa")]
        private class DbPremioDesossaTipoOsso : TipoOssoPremioDesossa
        {

        }

        [SQLite.Table("SessaoPremioDesossa")]
        private class DbPremioDesossaSessao : SessaoPremioDesossa
        {

        }

        [SQLite.Table("LiberacaoUsuarioPremioDesossa")]
        private class DbPremioDesossaUsuarioLiberacao : LiberacaoUsuarioPremioDesossa
        {

        }

        /// <summary>
        /// Returns true when any Emp row has the same empresa, filial, date, matricula and
        /// IdEmprestado value. Corte, osso and sessão are not compared, so a borrow recorded in any
        /// session on that date counts.
        /// </summary>
        public async Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            return await Task.Run(() =>
            {
                var registros = GetAll<DbPremioDesossaColaboradorEmp>().Where(w => w?.CdEmpresa == empregadoEmprestado.CdEmpresa && w?.CdFilial == empregadoEmprestado.CdFilial && w?.IdEmprestado == empregadoEmprestado.IdEmprestado && w?.DtAvaliacao == empregadoEmprestado.DtAvaliacao && w?.CdMtEmpregado == empregadoEmprestado.CdMtEmpregado).ToList();

                if (registros.Count() > 0)
                    return true;

                return false;
            });
        }

        /// <summary>
        /// Each item is cloned into the Emp table type and the whole list goes to a single
        /// InsertOrReplaceAll call.
        /// </summary>
        public async Task AdicionarEmprestado(List<AvaliacaoIndividual> avaliacaoPremioDesossa)
        {
            await Task.Run(() =>
            {
                List<DbPremioDesossaColaboradorEmp> lstColabEmp = new List<DbPremioDesossaColaboradorEmp>();
                avaliacaoPremioDesossa.ForEach(item =>
                {
                    lstColabEmp.Add(item.CloneData<DbPremioDesossaColaboradorEmp>());

                });

                InsertOrReplaceAll(lstColabEmp);

            });
        }

        /// <summary>
        /// Deletes the borrowed collaborator row and then its samples by the full key including
        /// IdEmprestado; sample rows with the same key but another IdEmprestado value stay.
        /// </summary>
        public async Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            await Task.Run(() =>
            {
                //Colaborador Emprestado
                Execute("DELETE FROM PremioDesossaColaboradorEmp WHERE CdEmpresa = ? AND CdFilial= ? AND IdTipoCorte= ? AND IdTipoOsso = ? AND IdSessao = ? AND CdMtEmpregado = ? AND IdEmprestado = ? AND DtAvaliacao = ?",
                    ((int)empregadoEmprestado.CdEmpresa),
                    ((int)empregadoEmprestado.CdFilial),
                    (empregadoEmprestado.IdTipoCorte),
                    (empregadoEmprestado.IdTipoOsso),
                    ((string)empregadoEmprestado.IdSessao),
                    (empregadoEmprestado.CdMtEmpregado),
                    ((bool)empregadoEmprestado.IdEmprestado),
                    (empregadoEmprestado.DtAvaliacao)
                    );
                //Amostragem Individual
                Execute("DELETE FROM AmostragemIndividual WHERE CdEmpresa = ? AND CdFilial= ? AND IdTipoCorte= ? AND IdTipoOsso = ? AND IdSessao = ? AND CdMtEmpregado = ? AND IdEmprestado = ? AND DtAvaliacao = ?",
                    ((int)empregadoEmprestado.CdEmpresa),
                    ((int)empregadoEmprestado.CdFilial),
                    (empregadoEmprestado.IdTipoCorte),
                    (empregadoEmprestado.IdTipoOsso),
                    ((string)empregadoEmprestado.IdSessao),
                    (empregadoEmprestado.CdMtEmpregado),
                    ((bool)empregadoEmprestado.IdEmprestado),
                    (empregadoEmprestado.DtAvaliacao)
                    );
            });
        }

        #region Alteracao

        /// <summary>
        /// Replaces a stored evaluation: deletes the header, individual samples and collective
        /// samples for the key, then writes the header and only the samples that carry data. Apto
        /// and Emp collaborator rows are left untouched.
        /// </summary>
        public async Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            await Task.Run(() =>
            {
                // Clearing header and samples before writing means any sample absent from the new
                // object disappears from the tables.
                Execute("DELETE FROM AvaliacaoPremioDesossa WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ? AND DtAvaliacao = ?",
                     ((int)avaliacaoPremioDesossa.CdEmpresa),
                     ((int)avaliacaoPremioDesossa.CdFilial),
                     (avaliacaoPremioDesossa.IdTipoCorte),
                     (avaliacaoPremioDesossa.IdTipoOsso),
                     avaliacaoPremioDesossa.IdSessao,
                     ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                    );

                Execute("DELETE FROM AmostragemIndividual WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ? AND DtAvaliacao = ?",
                      ((int)avaliacaoPremioDesossa.CdEmpresa),
                      ((int)avaliacaoPremioDesossa.CdFilial),
                      (avaliacaoPremioDesossa.IdTipoCorte),
                      (avaliacaoPremioDesossa.IdTipoOsso),
                      avaliacaoPremioDesossa.IdSessao,
                      ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                    );

                Execute("DELETE FROM AmostragemColetiva WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ? AND DtAvaliacao = ?",
                     ((int)avaliacaoPremioDesossa.CdEmpresa),
                     ((int)avaliacaoPremioDesossa.CdFilial),
                     (avaliacaoPremioDesossa.IdTipoCorte),
                     (avaliacaoPremioDesossa.IdTipoOsso),
                     avaliacaoPremioDesossa.IdSessao,
                     ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                    );

                // IdAprovada and the gestor fields are assigned from the source again after
                // CloneData, so they hold the caller's values whatever the clone produced.
                DbPremioDesossaAvaliacao dbAvaliacao = avaliacaoPremioDesossa.CloneData<DbPremioDesossaAvaliacao>();
                dbAvaliacao.IdAprovada = avaliacaoPremioDesossa.IdAprovada;
                dbAvaliacao.CdGestorAprovador = avaliacaoPremioDesossa.CdGestorAprovador;
                dbAvaliacao.NmGestorAprovador = avaliacaoPremioDesossa.NmGestorAprovador;

                InsertOrReplace(dbAvaliacao);

                // Samples are written only if some individual sample has QtAmostra above zero or
                // IdNaoPagar set, or some collective sample has QtAmostra above zero; otherwise
                // the key keeps only its header after the deletes.
                if (avaliacaoPremioDesossa.AvaliacaoIndividual.Any(a => a.AmostragensIndividuais.Any(b => b.QtAmostra > 0 || b.IdNaoPagar)) ||
                    avaliacaoPremioDesossa.AvaliacaoColetiva.Any(a => a.AmostragensColetivas.Any(b => b.QtAmostra > 0)))
                {
                    List<DbPremioDesossaIndividual> lstAmostragemInd = new List<DbPremioDesossaIndividual>();
                    List<DbPremioDesossaColetiva> lstAmostragemCol = new List<DbPremioDesossaColetiva>();

                    // Within each collaborator only samples with a quantity or IdNaoPagar are
                    // kept, and each row gets the parent's matricula, name and IdEmprestado.
                    // Example: slots with QtAmostra 0, 5 and 0, the third marked IdNaoPagar, write
                    // the second and third.
                    foreach (var item in avaliacaoPremioDesossa.AvaliacaoIndividual.Where(w => w.AmostragensIndividuais.Any(b => b.QtAmostra > 0 || b.IdNaoPagar)).ToList())
                        foreach (var item1 in item.AmostragensIndividuais.Where(w => (w.QtAmostra > 0 || w.IdNaoPagar)))
                        {
                            var dbIndividual = item1.CloneData<DbPremioDesossaIndividual>();
                            dbIndividual.CdMtEmpregado = item.CdMtEmpregado;
                            dbIndividual.NmEmpregado = item.NmEmpregado;
                            dbIndividual.IdEmprestado = item.IdEmprestado;
                            lstAmostragemInd.Add(dbIndividual);
                        }

                    foreach (var item in avaliacaoPremioDesossa.AvaliacaoColetiva.Where(w => (w.AmostragensColetivas.Any(b => b.QtAmostra > 0))).ToList())
                        foreach (var item1 in item.AmostragensColetivas.Where(w => (w.QtAmostra > 0)))
                        {
                            var dbColetivo = item1.CloneData<DbPremioDesossaColetiva>();
                            lstAmostragemCol.Add(dbColetivo);
                        }

                    InsertOrReplaceAll(lstAmostragemInd);
                    InsertOrReplaceAll(lstAmostragemCol);
                }
            });
        }

        /// <summary>
        /// Applies gestor edits to individual samples. The header is first set to IdIntegracao 0 so
        /// ListarAvaliacoes returns it again, and only samples with IdAlteraGestor true are
        /// touched.
        /// </summary>
        public async Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual)
        {
            await Task.Run(() =>
            {
                //Atualizar Header para integração
                Execute("UPDATE AvaliacaoPremioDesossa SET IdIntegracao = 0 " +
                    "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ?",
                  ((int)avaliacaoIndividual.CdEmpresa),
                  ((int)avaliacaoIndividual.CdFilial),
                  (avaliacaoIndividual.IdTipoCorte),
                  (avaliacaoIndividual.IdTipoOsso),
                  ((string)avaliacaoIndividual.IdSessao),
                  ((DateTime)avaliacaoIndividual.DtAvaliacao));

                //Atualizar Individual
                foreach (var item in avaliacaoIndividual.AmostragensIndividuais.Where(w => w.IdAlteraGestor))
                {
                    // The WHERE also matches Sequencia and IdNaoPagar but the SET does not change
                    // IdNaoPagar, so a sample whose IdNaoPagar differs from the stored row matches
                    // nothing and takes the path below.
                    int rows = Execute("UPDATE AmostragemIndividual SET " +
                " QtAmostra = ?," +
                " IdAlteraGestor = ?, " +
                " IdUsuarioLcto = ?, " +
                " NmUsuarioLcto = ?," +
                " DtLancamento = ? " +
                "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ?  AND CdMtEmpregado = ? AND Sequencia = ? AND IdNaoPagar = ?",
                item.QtAmostra,
                item.IdAlteraGestor,
                item.IdUsuarioLcto,
                item.NmUsuarioLcto,
                item.DtLancamento,
                ((int)item.CdEmpresa),
                ((int)item.CdFilial),
                (item.IdTipoCorte),
                (item.IdTipoOsso),
                ((string)item.IdSessao),
                ((DateTime)item.DtAvaliacao),
                ((string)item.CdMtEmpregado),
                (item.Sequencia),
                ((bool)item.IdNaoPagar));

                    // A zero result from Execute means no stored sample matched, so the sample is
                    // cloned to the table type and passed to InsertOrReplace.
                    if (rows == 0)
                    {
                        var dbAmostragemInd = item.CloneData<DbPremioDesossaIndividual>();
                        InsertOrReplace(dbAmostragemInd);
                    }
                }
            });
        }

        /// <summary>
        /// Saves one collective group: marks the header for integration, replaces that group's
        /// stored rows with its samples whose QtAmostra is above zero, and, when triggered, pushes
        /// the larger collective average into individual samples.
        /// </summary>
        public async Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva)
        {
            await Task.Run(() =>
            {
                //Atualizar Header para integração
                Execute("UPDATE AvaliacaoPremioDesossa SET IdIntegracao = 0 " +
                    "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ?",
                  ((int)avaliacaoColetiva.CdEmpresa),
                  ((int)avaliacaoColetiva.CdFilial),
                  (avaliacaoColetiva.IdTipoCorte),
                  (avaliacaoColetiva.IdTipoOsso),
                  ((string)avaliacaoColetiva.IdSessao),
                  ((DateTime)avaliacaoColetiva.DtAvaliacao));

                // SequenciaAvaliacao limits the delete to this group, so the other group's rows
                // survive and still feed the average below.
                Execute("DELETE FROM AmostragemColetiva WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ? AND DtAvaliacao = ? AND SequenciaAvaliacao = ?",
                     ((int)avaliacaoColetiva.CdEmpresa),
                     ((int)avaliacaoColetiva.CdFilial),
                     (avaliacaoColetiva.IdTipoCorte),
                     (avaliacaoColetiva.IdTipoOsso),
                     avaliacaoColetiva.IdSessao,
                     ((DateTime)avaliacaoColetiva.DtAvaliacao),
                     (avaliacaoColetiva.Sequencia)
                    );

                List<DbPremioDesossaColetiva> dbAvaliacaoColetiva = new List<DbPremioDesossaColetiva>();
                // Every sample is cloned first; the quantity filter is applied when the list is
                // handed to InsertOrReplaceAll.
                avaliacaoColetiva.AmostragensColetivas.ForEach(item =>
                {
                    dbAvaliacaoColetiva.Add(item.CloneData<DbPremioDesossaColetiva>());
                });

                // Samples with QtAmostra zero, below zero or null are not written, so after the
                // delete they no longer exist for this group.
                InsertOrReplaceAll(dbAvaliacaoColetiva.Where(w => (w.QtAmostra > 0)));


                // Runs when the group lists matriculas or IdConsideraColetiva is set; a null
                // MatSomenteColetivas makes the first test false.
                if (avaliacaoColetiva.MatSomenteColetivas?.Count > 0 || avaliacaoColetiva.IdConsideraColetiva)
                {
                    var liberacaoIndividual = GetAll<DbPremioDesossaColetiva>()
                    .Where(w => w?.CdEmpresa == avaliacaoColetiva.CdEmpresa &&
                                w?.CdFilial == avaliacaoColetiva.CdFilial &&
                                w?.IdTipoCorte == avaliacaoColetiva.IdTipoCorte &&
                                w?.IdTipoOsso == avaliacaoColetiva.IdTipoOsso &&
                                w?.DtAvaliacao == avaliacaoColetiva.DtAvaliacao &&
                                w?.IdSessao == avaliacaoColetiva.IdSessao)
                    .OrderBy(o => o?.SequenciaAvaliacao).ThenBy(t => t.SeqOsso).ToList();
                    // Each group's average is taken over the rows now stored; a group with no rows
                    // gives null and then 0. The larger one is used and rounded to two places.
                    // Example: group 1 with 4 and 5 and no group 2 gives 4.5; averages 3.333… and
                    // 3.2 give 3.33.
                    var media1 = liberacaoIndividual.Where(w => w.SequenciaAvaliacao == 1).Average(a => a.QtAmostra) ?? 0;
                    var media2 = liberacaoIndividual.Where(w => w.SequenciaAvaliacao == 2).Average(a => a.QtAmostra) ?? 0;
                    decimal media = (media1 > media2) ? media1 : media2;
                    media = Math.Round(media, 2);

                    // Sets QtAmostra on the Sequencia 1 sample of every stored individual under
                    // this key whose IdConsideraColetiva is 1, whatever the matricula. The audit
                    // fields come from the first collective sample, so AmostragensColetivas must
                    // hold at least one element.
                    int rows = Execute("UPDATE AmostragemIndividual SET " +
                        " QtAmostra = ?," +
                        " IdAlteraGestor = ?, " +
                        " IdUsuarioLcto = ?, " +
                        " NmUsuarioLcto = ?, " +
                        " DtLancamento = ? " +
                        "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ? AND Sequencia = ? AND IdConsideraColetiva =1",
                          media,
                          avaliacaoColetiva.IdAlteraGestor,
                          avaliacaoColetiva.AmostragensColetivas[0].IdUsuarioLcto,
                          avaliacaoColetiva.AmostragensColetivas[0].NmUsuarioLcto,
                          avaliacaoColetiva.AmostragensColetivas[0].DtLancamento,
                          ((int)avaliacaoColetiva.CdEmpresa),
                          ((int)avaliacaoColetiva.CdFilial),
                          (avaliacaoColetiva.IdTipoCorte),
                          (avaliacaoColetiva.IdTipoOsso),
                          ((string)avaliacaoColetiva.IdSessao),
                          ((DateTime)avaliacaoColetiva.DtAvaliacao),
                          1);

                }

            });
        }

        /// <summary>
        /// Approves an evaluation with three UPDATEs on header, individual and collective rows for
        /// the key, setting IdAprovada 1 and the gestor fields; only the header also gets
        /// IdIntegracao 0. DateTime.Now is read once per statement, so the three DtAprovacao values
        /// can differ slightly.
        /// </summary>
        public async Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            await Task.Run(() =>
            {
                Execute("UPDATE AvaliacaoPremioDesossa SET IdAprovada = 1, IdIntegracao = 0, DtAprovacao = ?, CdGestorAprovador = ?,  NmGestorAprovador = ? " +
                    "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ?",
                  DateTime.Now,
                  avaliacaoPremioDesossa.CdGestorAprovador,
                  avaliacaoPremioDesossa.NmGestorAprovador,
                  ((int)avaliacaoPremioDesossa.CdEmpresa),
                  ((int)avaliacaoPremioDesossa.CdFilial),
                  (avaliacaoPremioDesossa.IdTipoCorte),
                  (avaliacaoPremioDesossa.IdTipoOsso),
                  ((string)avaliacaoPremioDesossa.IdSessao),
                  ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                  );

                Execute("UPDATE AmostragemIndividual SET IdAprovada = 1, DtAprovacao = ?, CdGestorAprovador = ?,  NmGestorAprovador = ? " +
                    "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ? ",
                   DateTime.Now,
                   avaliacaoPremioDesossa.CdGestorAprovador,
                   avaliacaoPremioDesossa.NmGestorAprovador,
                   ((int)avaliacaoPremioDesossa.CdEmpresa),
                   ((int)avaliacaoPremioDesossa.CdFilial),
                   (avaliacaoPremioDesossa.IdTipoCorte),
                   (avaliacaoPremioDesossa.IdTipoOsso),
                   ((string)avaliacaoPremioDesossa.IdSessao),
                   ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                   );

                Execute("UPDATE AmostragemColetiva SET IdAprovada = 1, DtAprovacao = ?, CdGestorAprovador = ?,  NmGestorAprovador = ? " +
                    "WHERE CdEmpresa = ? AND CdFilial = ? AND IdTipoCorte = ? AND IdTipoOsso = ? AND IdSessao = ?  AND DtAvaliacao = ? ",
                   DateTime.Now,
                   avaliacaoPremioDesossa.CdGestorAprovador,
                   avaliacaoPremioDesossa.NmGestorAprovador,
                   ((int)avaliacaoPremioDesossa.CdEmpresa),
                   ((int)avaliacaoPremioDesossa.CdFilial),
                   (avaliacaoPremioDesossa.IdTipoCorte),
                   (avaliacaoPremioDesossa.IdTipoOsso),
                   ((string)avaliacaoPremioDesossa.IdSessao),
                   ((DateTime)avaliacaoPremioDesossa.DtAvaliacao)
                   );
            });
        }

        #endregion

        /// <summary>
        /// Reloads the local base for one empresa and filial from lists the caller supplies. The
        /// sync date is read before Task.Run; a value other than MinValue means an earlier load,
        /// and then that programa's Ambiente row and the pair's rows in nine other tables, for
        /// every programa, are deleted before the new rows go in.
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(
            int cdEmpresa
          , int cdFilial
          , string cdPrograma
          , List<TipoCortePremioDesossa> lstTipoCorte
          , List<TipoOssoPremioDesossa> lstTipoOsso
          , List<SessaoPremioDesossa> lstSessao
          , List<AvaliacaoIndividual> lstColaboradoresAptos
          , List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas
          , List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao
          , ParametroAmbiente parametroPremio
          )
        {
            DateTime dtSincronizacao = await BuscaDtSincronizacao(cdEmpresa, cdFilial, cdPrograma);

            return await Task.Run(() =>
            {
                //Limpar tabelas referente ao filial e empresa em questão
                if (dtSincronizacao != DateTime.MinValue)
                {

                    using (SQLiteConnection conn = GetConnectionSQLite())
                    {
                        //Limpa base - Ambiente
                        Execute("DELETE FROM Ambiente WHERE CdEmpresa = ? AND CdFilial= ? AND CdPrograma= ?", cdEmpresa, cdFilial, cdPrograma);
                        //Limpa base - tipo corte
                        Execute("DELETE FROM TipoCortePremioDesossa WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - tipo osso
                        Execute("DELETE FROM TipoOssoPremioDesossa WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - Sessao
                        Execute("DELETE FROM SessaoPremioDesossa WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - collaboradores aptos
                        Execute("DELETE FROM PremioDesossaColaboradorApto WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - collaboradores empregado
                        Execute("DELETE FROM PremioDesossaColaboradorEmp WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - Avaliacoes
                        Execute("DELETE FROM AvaliacaoPremioDesossa WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - Amostragens individuais
                        Execute("DELETE FROM AmostragemIndividual WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - Amostragens coletivas
                        Execute("DELETE FROM AmostragemColetiva WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                        //Limpa base - Usuário de Liberação
                        Execute("DELETE FROM LiberacaoUsuarioPremioDesossa WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, cdFilial);
                    }
                }

                //Iniciar carga das tabelas do repositório local
                //Adiciona base - Avaliações 
                List<DbPremioDesossaIndividual> lstAmostragemInd = new List<DbPremioDesossaIndividual>();
                List<DbPremioDesossaColetiva> lstAmostragemCol = new List<DbPremioDesossaColetiva>();
                // Each incoming header is stamped IdIntegracao 1 and the current time before
                // cloning, which also changes the caller's objects; ListarAvaliacoes skips these
                // until an alteration sets 0.
                foreach (var item in lstAvaliacoesIntegradas)
                {
                    item.IdIntegracao = 1;
                    item.DtIntegracao = DateTime.Now;
                    var dbAvaliacao = item.CloneData<DbPremioDesossaAvaliacao>();
                    InsertOrReplace(dbAvaliacao);

                    foreach (var item1 in item.AvaliacaoIndividual)
                    {
                        // Samples with a quantity or IdNaoPagar are staged; each is stored with
                        // IdLibera false and IdPresenca as the inverse of IdNaoPagar, so a sample
                        // marked IdNaoPagar is stored with IdPresenca false.
                        foreach (var item2 in item1.AmostragensIndividuais.Where(w => (w.QtAmostra > 0 || w.IdNaoPagar)))
                        {
                            var dbAmostragemInd = item2.CloneData<DbPremioDesossaIndividual>();
                            dbAmostragemInd.IdLibera = false;
                            dbAmostragemInd.IdPresenca = !dbAmostragemInd.IdNaoPagar;
                            lstAmostragemInd.Add(dbAmostragemInd);
                        }
                    }

                    foreach (var item1 in item.AvaliacaoColetiva)
                    {
                        foreach (var item2 in item1.AmostragensColetivas)
                        {
                            // Collective samples are staged without a filter here; only those with
                            // QtAmostra above zero are written below.
                            var dbAmostragemCol = item2.CloneData<DbPremioDesossaColetiva>();
                            dbAmostragemCol.IdLibera = false;
                            lstAmostragemCol.Add(dbAmostragemCol);
                        }
                    }
                }

                InsertOrReplaceAll(lstAmostragemInd.Where(a => a.QtAmostra > 0 || a.IdNaoPagar).ToList());
                InsertOrReplaceAll(lstAmostragemCol.Where(a => a.QtAmostra > 0).ToList());

                //Adiciona base - Tipo Corte
                List<DbPremioDesossaTipoCorte> dbTipoCorte = new List<DbPremioDesossaTipoCorte>();
                // Reference lists are cloned into their table types and passed whole, with no
                // filtering, one InsertOrReplaceAll per table.
                lstTipoCorte.ForEach(item =>
                {
                    dbTipoCorte.Add(item.CloneData<DbPremioDesossaTipoCorte>());
                });

                InsertOrReplaceAll(dbTipoCorte);

                //Adiciona base - Tipo Osso
                List<DbPremioDesossaTipoOsso> dbTipoOsso = new List<DbPremioDesossaTipoOsso>();
                lstTipoOsso.ForEach(item =>
                {
                    dbTipoOsso.Add(item.CloneData<DbPremioDesossaTipoOsso>());
                });

                InsertOrReplaceAll(dbTipoOsso);

                //Adiciona base - Sessao
                List<DbPremioDesossaSessao> dbSessao = new List<DbPremioDesossaSessao>();
                lstSessao.ForEach(item =>
                {
                    dbSessao.Add(item.CloneData<DbPremioDesossaSessao>());
                });

                InsertOrReplaceAll(dbSessao);

                //Adiciona base - Usuário de Liberação
                List<DbPremioDesossaUsuarioLiberacao> dbUsuarioLiberacao = new List<DbPremioDesossaUsuarioLiberacao>();
                lstUsuarioLiberacao.ForEach(item =>
                {
                    dbUsuarioLiberacao.Add(item.CloneData<DbPremioDesossaUsuarioLiberacao>());
                });

                InsertOrReplaceAll(dbUsuarioLiberacao);

                //Adiciona base - Colaboradores Aptos
                List<DbPremioDesossaAvaliacaoColaborador> dbColaboradores = new List<DbPremioDesossaAvaliacaoColaborador>();
                // Collaborators are split by IdEmprestado: exactly false goes to the apto table
                // and exactly true to the Emp table, matching the two sources Obter reads back.
                lstColaboradoresAptos.Where(w=>w.IdEmprestado==false).ToList().ForEach(item =>
                {
                    dbColaboradores.Add(item.CloneData<DbPremioDesossaAvaliacaoColaborador>());
                });

                InsertOrReplaceAll(dbColaboradores);

                //Adiciona base - Colaboradores Empregado
                List<DbPremioDesossaColaboradorEmp> dbColaboradoresEmp = new List<DbPremioDesossaColaboradorEmp>();
                lstColaboradoresAptos.Where(w=>w.IdEmprestado==true).ToList().ForEach(item =>
                {
                    dbColaboradoresEmp.Add(item.CloneData<DbPremioDesossaColaboradorEmp>());
                });

                InsertOrReplaceAll(dbColaboradoresEmp);

                // The Ambiente row is written last, stamped with the current time, so
                // BuscaDtSincronizacao returns a date only after the lists above were passed in;
                // if an earlier step throws, no sync date is written, and the next successful call
                // after a write takes the delete path.
                var param = parametroPremio.CloneData<DbAmbiente>();
                param.CdEmpresa = cdEmpresa;
                param.CdFilial = cdFilial;
                param.DtSincronizacao = DateTime.Now;
                InsertOrReplace(param);

                // Returns true whenever the body finishes; failures surface as exceptions from the
                // awaited task.
                return true;
            });
        }
    }
}
