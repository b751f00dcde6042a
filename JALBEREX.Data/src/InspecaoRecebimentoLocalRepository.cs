/*
 * Keeps a local SQLite copy of receiving-inspection data and its lookup tables, and reads and
 * writes it on background tasks. Private subclasses of the domain types bind each one to a named
 * table and mark the in-memory lists and derived properties as not stored. The constructor creates
 * the tables first, so every later call can assume they exist. AtualizaDadosBaseLocal fills the
 * store from a downloaded bundle and stamps the sync date, which BuscaDtSincronizacao reads back.
 * The List and Obter methods rebuild domain objects from those rows, and
 * AtualizarInspecaoRecebimento rewrites one inspection with its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using SQLite;
using JALBEREX.Common.ORM;
using JALBEREX.Common;

namespace JALBEREX.Data
{
    /// <summary>
    /// Repositório
    /// </summary>
    public class InspecaoRecebimentoLocalRepository : JALBEREX.Common.ORM.ObjectRepository, JALBEREX.Data.IInspecaoRecebimentoLocalRepository
    {
        #region Constructors
        /// <summary>
        /// Construtor da Classe
        /// </summary>
        public InspecaoRecebimentoLocalRepository()
        {
            // Runs before any read or write, so an instance never works against a database whose
            // tables are missing.
            CriarTabelas();
        }
        #endregion

        #region Membros
        /// <summary>
        /// Storage shape of an inspection header: it stores only scalar columns, and the child
        /// collections live in their own tables keyed by NrSeqInspecao.
        /// </summary>
        [SQLite.Table("InspecaoRecebimento")]
        private class DbInspecaoRecebimento : InspecaoRecebimento
        {
            /// <summary>
            /// cKey reads and writes NrSeqInspecao, so the inspection number is the row key and
            /// InsertOrReplace overwrites an existing inspection with the same number instead of
            /// adding a duplicate.
            /// </summary>
            [PrimaryKey]
            public int cKey { get { return this.NrSeqInspecao; } set { this.NrSeqInspecao = value; } }

            /// <summary>
            /// The child lists and related objects are hidden with new and marked Ignore, so the
            /// ORM does not try to turn them into columns; Obter loads them separately from their
            /// own tables.
            /// </summary>
            [Ignore]
            public new List<InspecaoRecebimentoCriterios> Criterios { get { return base.Criterios; } set { base.Criterios = value; } }
            [Ignore]
            public new List<InspecaoRecebimentoLotes> Lotes { get { return base.Lotes; } set { base.Lotes = value; } }
            [Ignore]
            public new List<InspecaoRecebimentoAnexos> Anexos { get { return base.Anexos; } set { base.Anexos = value; } }
            [Ignore]
            public new List<InspecaoRecebimentoAnalises> Analises { get { return base.Analises; } set { base.Analises = value; } }

            [Ignore]
            public new InspecaoFabricante FornecFabricante { get { return base.FornecFabricante; } set { base.FornecFabricante = value; } }
            [Ignore]
            public new Filial FilialSelecionada { get { return base.FilialSelecionada; } set { base.FilialSelecionada = value; } }
            /// <summary>
            /// Get-only values derived from other fields are ignored too, so they are worked out
            /// again on each read rather than stored.
            /// </summary>
            [Ignore]
            public new Core.Domain.Enum.StatusIntegracaoInspecao StatusIntegracao { get { return base.StatusIntegracao; } }
            /// <summary>
            /// The char approval flag is not stored directly; IdAprovacaoShort below carries it as
            /// a one-character string.
            /// </summary>
            [Ignore]
            public new char IdInspecaoAprovada { get { return base.IdInspecaoAprovada; } set { base.IdInspecaoAprovada = value; } }

            /// <summary>
            /// Round-trips the char through a string column: 'S' is stored as "S" and read back
            /// with Convert.ToChar, which throws if the stored string is null or is not exactly one
            /// character long.
            /// </summary>
            public string IdAprovacaoShort { get { return base.IdInspecaoAprovada.ToString(); } set { base.IdInspecaoAprovada = Convert.ToChar(value); } }
            [Ignore]
            public new Core.Domain.Enum.ResultadoInspecaoRecebimento ResultadoInspecaoEnum { get { return base.ResultadoInspecaoEnum; } }

        }

        /// <summary>
        /// Criterion rows store only their own columns; the sample list is written to the
        /// InspecaoItemAmostragem table by AtualizarInspecaoRecebimento.
        /// </summary>
        [SQLite.Table("InspecaoRecebimentoCriterios")]
        private class DbInspecaoRecebimentoCriterios : InspecaoRecebimentoCriterios
        {
            [Ignore]
            public new List<InspecaoCriterioResultado> Resultados { get { return base.Resultados; } set { base.Resultados = value; } }

            [Ignore]
            public new InspecaoCriterioResultado ResultadoSelecionado { get { return base.ResultadoSelecionado; } set { base.ResultadoSelecionado = value; } }
            [Ignore]
            public new List<InspecaoItemAmostragem> Amostras { get { return base.Amostras; } set { base.Amostras = value; } }
        }

        /// <summary>
        /// These empty subclasses only attach a table name, and each name matches its base class
        /// name, so reads through the base type, as in GetAll&lt;InspecaoNegocio&gt;, and writes
        /// through the Db type refer to the same table.
        /// </summary>
        [SQLite.Table("InspecaoCriterioResultado")]
        private class DbInspecaoCriterioResultado : InspecaoCriterioResultado { }

        [SQLite.Table("InspecaoItemAmostragem")]
        private class DbInspecaoItemAmostragem : InspecaoItemAmostragem { }

        [SQLite.Table("InspecaoRecebimentoLotes")]
        private class DbInspecaoRecebimentoLotes : InspecaoRecebimentoLotes { }


        /// <summary>
        /// Attachments store the type flag as a string column through IdTipoAnexoShort and hide the
        /// char and enum forms from the mapper; Obter converts the string back to a char when it
        /// loads them.
        /// </summary>
        [SQLite.Table("InspecaoRecebimentoAnexos")]
        private class DbInspecaoRecebimentoAnexos : InspecaoRecebimentoAnexos
        {
            public string IdTipoAnexoShort { get { return base.IdTipoAnexo.ToString(); } set {base.IdTipoAnexo = Convert.ToChar(value); } }

            [Ignore]
            public new char IdTipoAnexo { get { return base.IdTipoAnexo; } set { base.IdTipoAnexo = value; } }
            [Ignore]
            public new Core.Domain.Enum.TipoDocumentoInspecaoAnexo TipoDocEnum { get { return base.TipoDocEnum; } set { base.TipoDocEnum = value; } }

        }

        [SQLite.Table("InspecaoRecebimentoAnalises")]
        private class DbInspecaoRecebimentoAnalises : InspecaoRecebimentoAnalises { }

        [SQLite.Table("InspecaoNegocio")]
        private class DbInspecaoNegocio : InspecaoNegocio { }

        [SQLite.Table("InspecaoProcesso")]
        private class DbInspecaoProcesso : InspecaoProcesso { }

        [SQLite.Table("InspecaoLocalProducao")]
        private class DbInspecaoLocalProducao : InspecaoLocalProducao { }

        [SQLite.Table("InspecaoSilo")]
        private class DbInspecaoSilo : InspecaoSilo { }

        [SQLite.Table("RefCodes")]
        private class DbRefCodes : RefCodes { }
        #endregion
        /// <summary>
        /// Lista todas as Inspecoes salvas no smartphone
        /// </summary>
        public async Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? filtro)
        {

            // The synchronous ORM work runs on a thread-pool task, so UI callers can await it
            // without blocking.
            return await Task.Run(delegate ()
            {
                // One optional filter is matched against three fields at once: with filtro 42 the
                // result holds inspection 42 and also any inspection whose item code or invoice
                // code is 42; with null every inspection of the company and branch is returned.
                // Each row is cloned into the plain domain type, so callers never get the storage
                // subclass.
                return GetAll<DbInspecaoRecebimento>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w.CdFilial == cdFilial
                                                          && ((filtro != null && w.NrSeqInspecao == filtro)
                                                                || (filtro != null && w.CdItem == filtro)
                                                                || (filtro != null && w.CdNotaFiscalEntrada == filtro)
                                                              || (filtro == null))).Select(s => s.CloneData<InspecaoRecebimento>()).ToList();
            });
        }

        /// <summary>
        /// Lista baseLocal
        /// </summary>
        public async Task<InspecaoListasEntidades> ListarBaseLocal(int cdEmpresa, int cdFilial)
        {
            // Gathers the whole local store into one bundle, the same shape that
            // AtualizaDadosBaseLocal takes in.
            return await Task.Run(delegate ()
            {
                InspecaoListasEntidades model = new InspecaoListasEntidades();
                // Only the inspection headers are narrowed to the company and branch; the other
                // lists below come back with every stored row.
                var inspecoes = GetAll<DbInspecaoRecebimento>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w.CdFilial == cdFilial).Select(s => s.CloneData<InspecaoRecebimento>()).ToList();
                model.Inspecoes = inspecoes;

                // Child rows are read through their base types and returned without cloning.
                var criterio = GetAll<InspecaoRecebimentoCriterios>().ToList();
                model.Criterios = criterio;

                var lotes = GetAll<InspecaoRecebimentoLotes>().ToList();
                model.Lotes = lotes;

                var analises = GetAll<InspecaoRecebimentoAnalises>().ToList();
                model.Analises = analises;

                var anexos = GetAll<InspecaoRecebimentoAnexos>().ToList();
                model.Anexos = anexos;

                var silos = GetAll<InspecaoSilo>().ToList();
                model.Silos = silos;

                var locaisProducao = GetAll<InspecaoLocalProducao>().ToList();
                model.LocaisProducao = locaisProducao;

                var processo = GetAll<InspecaoProcesso>().ToList();
                model.Processos = processo;


                var negocio = GetAll<InspecaoNegocio>().ToList();
                model.Negocios = negocio;

                return model;
            });
        }


        /// <summary>
        /// Retorna a data da Sincronização do ambiente em questão
        /// </summary>
        public async Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            // Reads the sync stamp that AtualizaDadosBaseLocal writes; cdPrograma must equal the
            // program code used there, or nothing matches.
            return await Task.Run(delegate ()
            {
                // Ambiente rows come from the shared DbAmbiente mapping in the base repository.
                var item = GetAll<ObjectRepository.DbAmbiente>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w.CdFilial == cdFilial && w?.CdPrograma == cdPrograma);

                // DateTime.MinValue means no sync has been recorded for this company, branch and
                // program, so callers can treat it as never synchronized.
                return item.Count() > 0 ? item.FirstOrDefault().DtSincronizacao : DateTime.MinValue;
            });
        }

        /// <summary>
        /// Retorna a Inspeção passada por parametros
        /// </summary>
        public async Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            // Builds one full inspection: the header first, then each child collection from its
            // own table.
            return await Task.Run(delegate ()
            {
                InspecaoRecebimento result = new InspecaoRecebimento();
                // NrSeqInspecao is an int, so a null nrSeqInspecao matches no row and the method
                // returns null.
                var cabecalho = GetAll<DbInspecaoRecebimento>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial
                                                               && (w != null && w.NrSeqInspecao == nrSeqInspecao)).FirstOrDefault();

                if (cabecalho == null)
                    return null;

                // The header is cloned out of the storage subclass, and its ignored list
                // properties are then filled from the child tables.
                result = cabecalho.CloneData<InspecaoRecebimento>();

                // Criteria and lots are matched by the inspection number alone, not by company and
                // branch.
                result.Criterios = GetAll<InspecaoRecebimentoCriterios>().Where(w => w != null && w.NrSeqInspecao == nrSeqInspecao).ToList();

                result.Lotes = GetAll<InspecaoRecebimentoLotes>().Where(w => w != null && w.NrSeqInspecao == nrSeqInspecao).ToList();

                // Analyses are matched by the header's NrSeqRegistro, not by the inspection
                // number, so this line has to run after result has been cloned from the header.
                result.Analises = GetAll<InspecaoRecebimentoAnalises>().Where(w => w?.NrSeqRegistro == result.NrSeqRegistro).ToList();

                // Anexos are read through the Db subclass because only it exposes the
                // IdTipoAnexoShort column that holds the type flag.
                var anexos = GetAll<DbInspecaoRecebimentoAnexos>().Where(w => w != null && w.NrSeqInspecao == nrSeqInspecao).ToList();
                List<InspecaoRecebimentoAnexos> lista = new List<InspecaoRecebimentoAnexos>();

                foreach (var anexo in anexos)
                {
                    // After the clone, the char flag is set again from the stored string, since
                    // the char property is ignored by the mapper and has no column of its own.
                    InspecaoRecebimentoAnexos model = anexo.CloneData<InspecaoRecebimentoAnexos>();
                    model.IdTipoAnexo = Convert.ToChar(anexo.IdTipoAnexoShort);

                    lista.Add(model);
                }

                result.Anexos = lista;

                return result;
            });

        }

        /// <summary>
        /// Lista os Negócios  
        /// </summary>
        public async Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(delegate ()
            {
                // Lookup rows for the company and branch, sorted by code for display.
                return GetAll<InspecaoNegocio>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial).OrderBy(o => o.CdNegocio).ToList();
            });
        }
        /// <summary>
        /// Lista os Processos via parametros
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcesso(int cdItem)
        {
            return await Task.Run(delegate ()
            {
                // Processes are filtered by item only, so rows stored under any company and branch
                // are returned.
                return GetAll<InspecaoProcesso>().Where(w => w != null && w.CdItem == cdItem).OrderBy(o => o.CdProcesso).ToList();
            });
        }

        /// <summary>
        /// Lista os Locais de Produção via parametros
        /// </summary>
        public async Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(delegate ()
            {
                // Returns local rows for the company and branch sorted by code; the string
                // overload further down reads RefCodes instead.
                return GetAll<InspecaoLocalProducao>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial).OrderBy(o => o.CdLocalProducao).ToList();
            });
        }

        /// <summary>
        /// Lista os silos via parametro
        /// </summary> 
        public async Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await Task.Run(delegate ()
            {
                // All four keys must match exactly, the production location included, and the
                // result is sorted by silo code.
                return GetAll<InspecaoSilo>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial
                                                        && w != null && w.CdItem == cdItem &&
                                                       (w != null && w.CdLocalProducao == cdLocalProducao)).OrderBy(o => o.CdSilo).ToList();
            });
        }




        /// <summary>
        /// Answers true only when a silo row exists with exactly this company, branch, item,
        /// production location and silo code.
        /// </summary>
        public async Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo)
        {
            // With a null cdSilo the comparison with an int silo code is false, so the answer is
            // false.
            return await Task.Run(() => GetAll<InspecaoSilo>().Where(w => w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial && w != null && w.CdItem == cdItem
                                        && w != null && w.CdLocalProducao == cdLocalProducao && w.CdSilo == cdSilo).Any());
        }

        /// <summary>
        /// Lista os resultados do critério buscado pelo Id
        /// </summary>
        /// <param name="cdItemCriterio"></param>
        /// <returns></returns>
        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial)
        {
            return await Task.Run(delegate ()
            {
                // Allowed results for one criterion of one item in the company and branch, sorted
                // by VlRptInspecao; idRptInspecao takes no part in the filter.
                return GetAll<InspecaoCriterioResultado>().Where(w => w != null && w.CdItemCriterio == cdItemCriterio &&
                                                                   w != null && w.CdItem == cdItem && w != null && w.CdEmpresa == cdEmpresa && w != null && w.CdFilial == cdFilial)
                                                            .OrderBy(o => o.VlRptInspecao).ToList();
            });
        }




        public async Task<List<InspecaoItemAmostragem>> ListarCriterioAmostras(int nrSeqInspecao, int cdItemCriterio, int cdItem)
        {
            return await Task.Run(delegate ()
            {
                // Samples recorded for one criterion of one item within one inspection, in stored
                // order.
                return GetAll<InspecaoItemAmostragem>().Where
               (w => w != null && w.CdItemCriterio == cdItemCriterio && w != null && w.CdItem == cdItem && w != null && w.NrSeqInspecao == nrSeqInspecao).ToList();
            });
        }

        /// <summary>
        /// Lista os Locais de produção de acordo com o domínio
        /// </summary>
        /// <param name="rvDomain">Dominio</param>
        /// <returns></returns>
        public async Task<List<RefCodes>> ListarLocalProducao(string rvDomain)
        {
            return await Task.Run(delegate ()
            {
                // Reads reference codes of one domain; the null-conditional drops null rows,
                // because a null row's Domain reads as null and does not equal a non-null
                // rvDomain.
                return GetAll<RefCodes>().Where(w => w?.Domain == rvDomain).OrderBy(o => o.Domain).ToList();
            });
        }

        /// <summary>
        /// Cria as tabelas da base local
        /// </summary>
        public void CriarTabelas()
        {
            try
            {
                // The connection is opened and disposed here only to create the tables; the other
                // methods go through the base repository helpers.
                using (SQLiteConnection conn = base.GetConnectionSQLite())
                {
                    // A table is created for every storage subclass declared above, header,
                    // children and lookups alike.
                    conn.CreateTable<DbInspecaoRecebimento>();
                    conn.CreateTable<DbInspecaoRecebimentoCriterios>();
                    conn.CreateTable<DbInspecaoItemAmostragem>();
                    conn.CreateTable<DbInspecaoCriterioResultado>();
                    conn.CreateTable<DbInspecaoRecebimentoLotes>();
                    conn.CreateTable<DbInspecaoRecebimentoAnalises>();
                    conn.CreateTable<DbInspecaoRecebimentoAnexos>();
                    conn.CreateTable<DbInspecaoNegocio>();
                    conn.CreateTable<DbInspecaoProcesso>();
                    conn.CreateTable<DbInspecaoLocalProducao>();
                    conn.CreateTable<DbInspecaoSilo>();
                    conn.CreateTable<DbRefCodes>();
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Atualiza a base local
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, int cdEmpresa, int CdFilial, bool primeiroAceso)
        {
            // Replaces this company and branch's local data with the downloaded bundle;
            // primeiroAceso skips the deletes when there is nothing stored yet.
            return await Task.Run(delegate ()
            {
                if (!primeiroAceso)
                {
                    // The old sync stamp is removed along with the data, so a run that fails
                    // part-way leaves no date saying the store is current.
                    this.Execute("DELETE FROM Ambiente WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoRecebimento WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoCriterioResultado WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoLocalProducao WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);                    
                    this.Execute("DELETE FROM InspecaoNegocio WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);
                    // Processes and samples are also cleared where company and branch are both 0,
                    // so rows stored without an owner are not kept across syncs.
                    this.Execute("DELETE FROM InspecaoProcesso WHERE (CdEmpresa = ? AND CdFilial= ?) OR (CdEmpresa = 0 AND CdFilial = 0)", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoSilo WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);


                    this.Execute("DELETE FROM InspecaoRecebimentoAnalises WHERE CdEmpresa = ? AND CdFilial= ?", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoRecebimentoLotes WHERE CdEmpresa = ? AND CdFilial= ? ", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoRecebimentoAnexos WHERE CdEmpresa = ? AND CdFilial= ? ", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoItemAmostragem WHERE (CdEmpresa = ? AND CdFilial= ?) OR (CdEmpresa = 0 AND CdFilial = 0)", cdEmpresa, CdFilial);
                    this.Execute("DELETE FROM InspecaoRecebimentoCriterios WHERE CdEmpresa = ? AND CdFilial= ? ", cdEmpresa, CdFilial);
                    // Reference codes belong to a fixed domain rather than to a company or branch,
                    // so they are deleted by that domain name.
                    this.Execute("DELETE FROM RefCodes WHERE Domain = ? ", "JALBEREX7233.CD_ITEM_CRITERIO_GRAVA_DT");

                }
                // The child lists and lookups are written only when the bundle has at least one
                // inspection; with none, nothing is inserted, but the sync stamp is still written
                // below. When inspections are present, every list in the bundle must be non-null,
                // or its ForEach throws.
                if (listaDados.Inspecoes.Count > 0)
                {
                    #region "Inspeção"
                    List<DbInspecaoRecebimento> dbInspecao = new List<DbInspecaoRecebimento>();
                    // Each domain object is cloned into its storage subclass so the table mapping
                    // and the ignore rules apply on insert.
                    listaDados.Inspecoes.ForEach(item => dbInspecao.Add(item.CloneData<DbInspecaoRecebimento>()));
                    // Insert-or-replace on the cKey key means an inspection that arrives again
                    // overwrites its earlier row.
                    this.InsertOrReplaceAll<DbInspecaoRecebimento>(dbInspecao);
                    #endregion

                    #region "Critérios"
                    List<DbInspecaoRecebimentoCriterios> dbCriterios = new List<DbInspecaoRecebimentoCriterios>();
                    listaDados.Criterios.ForEach(item => dbCriterios.Add(item.CloneData<DbInspecaoRecebimentoCriterios>()));
                    this.InsertOrReplaceAll<DbInspecaoRecebimentoCriterios>(dbCriterios);
                    #endregion

                    #region "Lotes"
                    List<DbInspecaoRecebimentoLotes> dbLotes = new List<DbInspecaoRecebimentoLotes>();
                    listaDados.Lotes.ForEach(item => dbLotes.Add(item.CloneData<DbInspecaoRecebimentoLotes>()));
                    this.InsertOrReplaceAll<DbInspecaoRecebimentoLotes>(dbLotes);
                    #endregion

                    #region "Analises"
                    List<DbInspecaoRecebimentoAnalises> dbAnalises = new List<DbInspecaoRecebimentoAnalises>();
                    listaDados.Analises.ForEach(item => dbAnalises.Add(item.CloneData<DbInspecaoRecebimentoAnalises>()));
                    this.InsertOrReplaceAll<DbInspecaoRecebimentoAnalises>(dbAnalises);
                    #endregion

                    #region "Resultados"
                    // Allowed criterion results and samples are stored from the bundle here, in
                    // their own tables, apart from the criteria.
                    List<DbInspecaoCriterioResultado> dbResultado = new List<DbInspecaoCriterioResultado>();
                    listaDados.Resultados.ForEach(item => dbResultado.Add(item.CloneData<DbInspecaoCriterioResultado>()));
                    this.InsertOrReplaceAll<DbInspecaoCriterioResultado>(dbResultado);
                    #endregion

                    #region "Amostragem"
                    List<DbInspecaoItemAmostragem> dbAmostragem = new List<DbInspecaoItemAmostragem>();
                    listaDados.Amostras.ForEach(item => dbAmostragem.Add(item.CloneData<DbInspecaoItemAmostragem>()));
                    this.InsertOrReplaceAll<DbInspecaoItemAmostragem>(dbAmostragem);
                    #endregion

                    #region "Anexos"
                    List<DbInspecaoRecebimentoAnexos> dbAnexos = new List<DbInspecaoRecebimentoAnexos>();
                    listaDados.Anexos.ForEach(item => dbAnexos.Add(item.CloneData<DbInspecaoRecebimentoAnexos>()));
                    this.InsertOrReplaceAll<DbInspecaoRecebimentoAnexos>(dbAnexos);
                    #endregion

                    #region "Negocio"
                    List<DbInspecaoNegocio> dbNegocios = new List<DbInspecaoNegocio>();
                    listaDados.Negocios.ForEach(item => dbNegocios.Add(item.CloneData<DbInspecaoNegocio>()));
                    this.InsertOrReplaceAll<DbInspecaoNegocio>(dbNegocios);

                    #endregion

                    #region "Processo"
                    List<DbInspecaoProcesso> dbProcessos = new List<DbInspecaoProcesso>();
                    listaDados.Processos.ForEach(item => dbProcessos.Add(item.CloneData<DbInspecaoProcesso>()));
                    this.InsertOrReplaceAll<DbInspecaoProcesso>(dbProcessos);
                    #endregion

                    #region "Local produção"
                    List<DbInspecaoLocalProducao> dbLocalProducao = new List<DbInspecaoLocalProducao>();
                    listaDados.LocaisProducao.ForEach(item => dbLocalProducao.Add(item.CloneData<DbInspecaoLocalProducao>()));
                    this.InsertOrReplaceAll<DbInspecaoLocalProducao>(dbLocalProducao);
                    #endregion

                    #region "Silos"
                    List<DbInspecaoSilo> dbSilo = new List<DbInspecaoSilo>();
                    listaDados.Silos.ForEach(item => dbSilo.Add(item.CloneData<DbInspecaoSilo>()));
                    this.InsertOrReplaceAll<DbInspecaoSilo>(dbSilo);
                    #endregion

                    #region "CriteriosHabilitadosDt"
                    List<DbRefCodes> dbRefcodes = new List<DbRefCodes>();
                    // Reference codes for the fixed domain deleted above are stored again, so that
                    // domain's codes are replaced as a set.
                    listaDados.CriteriosHabilitaDt.ForEach(item => dbRefcodes.Add(item.CloneData<DbRefCodes>()));
                    this.InsertOrReplaceAll<DbRefCodes>(dbRefcodes);
                    #endregion

                }

                // The stamp uses local time and the same program code that BuscaDtSincronizacao is
                // expected to be given.
                DbAmbiente DbAmbiente = new DbAmbiente { CdEmpresa = cdEmpresa, CdFilial = CdFilial, CdPrograma = "JALBEREX7233", DtSincronizacao = DateTime.Now };

                // Insert-or-replace keeps one stamp per key instead of adding a row each sync.
                this.InsertOrReplace(DbAmbiente);

                // Reaching this line returns true, and a failure on the way surfaces as an
                // exception from the task.
                return true;
            });
        }

        /// <summary>
        /// Saves one edited inspection by deleting its child rows and inserting the current lists,
        /// so items removed in memory also disappear from the store; the header itself is updated
        /// last.
        /// </summary>
        public async Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento)
        {
            await Task.Run(() =>
            {
                // Lots are deleted by inspection number alone, before the check for new lots, so
                // an empty or null list leaves the inspection with no lots.
                base.Execute("DELETE FROM InspecaoRecebimentoLotes WHERE NrSeqInspecao = ?", inspecaoRecebimento.NrSeqInspecao.ToString());

                if (inspecaoRecebimento.Lotes?.Count > 0)
                {
                    List<DbInspecaoRecebimentoLotes> dbLotes = new List<DbInspecaoRecebimentoLotes>();
                    inspecaoRecebimento.Lotes.ForEach(item => dbLotes.Add(item.CloneData<DbInspecaoRecebimentoLotes>()));

                    // A count of 0 from a non-empty insert is treated as a failure and stops the
                    // save with a JALBEREXException.
                    if (base.InsertOrReplaceAll<DbInspecaoRecebimentoLotes>(dbLotes) == 0)
                    { throw new JALBEREXException("Erro na atualização dos lotes"); }
                }

                // Criteria and their samples are cleared together, because the samples are
                // inserted again criterion by criterion below.
                base.Execute("DELETE FROM InspecaoRecebimentoCriterios WHERE NrSeqInspecao = ?", inspecaoRecebimento.NrSeqInspecao.ToString());
                base.Execute("DELETE FROM InspecaoItemAmostragem WHERE NrSeqInspecao = ?", inspecaoRecebimento.NrSeqInspecao.ToString());

                if (inspecaoRecebimento.Criterios?.Count > 0)
                {
                    List<DbInspecaoRecebimentoCriterios> dbCriterios = new List<DbInspecaoRecebimentoCriterios>();
                    inspecaoRecebimento.Criterios.ForEach(item => dbCriterios.Add(item.CloneData<DbInspecaoRecebimentoCriterios>()));

                    if (base.InsertOrReplaceAll<DbInspecaoRecebimentoCriterios>(dbCriterios) == 0)
                    { throw new JALBEREXException("Erro na atualização dos critérios"); }

                    foreach (var itemCriterio in inspecaoRecebimento.Criterios)
                    {
                        List<DbInspecaoItemAmostragem> dbAmostragem = new List<DbInspecaoItemAmostragem>();
                        // Amostras must not be null for any criterion, since ForEach runs on it
                        // before the count check below.
                        itemCriterio.Amostras.ForEach(itemAmostra => dbAmostragem.Add(itemAmostra.CloneData<DbInspecaoItemAmostragem>()));

                        // A criterion with no samples inserts nothing and returns 0, so the error
                        // is raised only when there were samples to write.
                        if (base.InsertOrReplaceAll<DbInspecaoItemAmostragem>(dbAmostragem) == 0 && itemCriterio?.Amostras?.Count > 0)
                        { throw new JALBEREXException("Erro na atualização das Amostras"); }
                    }
                }
                
                // Attachments follow the same delete-then-insert pattern, and each is stored
                // through IdTipoAnexoShort.
                base.Execute("DELETE FROM InspecaoRecebimentoAnexos WHERE NrSeqInspecao = ?", inspecaoRecebimento.NrSeqInspecao.ToString());

                if (inspecaoRecebimento.Anexos?.Count > 0)
                {
                    List<DbInspecaoRecebimentoAnexos> dbAnexos = new List<DbInspecaoRecebimentoAnexos>();
                    inspecaoRecebimento.Anexos.ForEach(item => dbAnexos.Add(item.CloneData<DbInspecaoRecebimentoAnexos>()));

                    if (base.InsertOrReplaceAll<DbInspecaoRecebimentoAnexos>(dbAnexos) == 0)
                    { throw new JALBEREXException("Erro na atualização dos Anexos"); }
                }

                DbInspecaoRecebimento Data = new DbInspecaoRecebimento();
                // The clone replaces the blank instance made just above, and cKey carries the
                // inspection number as the key for the update.
                Data = inspecaoRecebimento.CloneData<DbInspecaoRecebimento>();


                // Update returns 0 when no stored row has this inspection number, so only an
                // inspection already in the local store can be saved this way; the child rows have
                // already been rewritten by the time this check runs.
                if (base.Update(Data) == 0)
                { throw new JALBEREXException("Erro na atualização da Inspecao"); }

            });
        }
    }
}
