/*
 * Supplies data for label printing: label lists and their variables, item images, and parameter
 * sets for pallet, box, volume, item and transformation labels. It also has commands that record
 * or remove sent images, send print text to a queue and start a pallet-label print. List queries
 * read one cursor through ORM.LoadList. Parameter queries read one or two named cursors into a
 * DataSet with LoadDataSet, then rename the tables to fixed names. Every method runs its
 * synchronous ORM call inside Task.Run, and the class keeps no state of its own.
 */
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common.ORM;
using JALBEREX.Common;

namespace JALBEREX.Data
{
    public class EtiquetaRepository : BaseRepository, IEtiquetaRepository
    {
        public EtiquetaRepository(JALBEREX.Common.IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// The three Listar overloads differ only in their filters, and each calls its own
        /// procedure. This one takes company and branch, the next adds a platform, and the last
        /// adds item, type, a flag and an optional label code.
        /// </summary>
        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_empresa", cdEmpresa);
                parameters.Add("p_filial", cdFilial);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<Etiqueta>(
                    "JALBEREX7522.PrcBuscaEtiqueta", parameters, refCursor);
            });
        }

        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        { "p_empresa", cdEmpresa },
                        { "p_filial", cdFilial },
                        { "p_plataforma", cdPlataforma }
                    };

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<Etiqueta>(
                    "JALBEREX7522.PrcListaEtiquetaPlataforma", parameters, refCursor);
            });
        }

        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool idControlaitem, int? cdEtiqueta)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        { "p_empresa", cdEmpresa },
                        { "p_filial", cdFilial },
                        { "p_plataforma", cdPlataforma },
                        { "p_cd_item", cdItem },
                        { "p_cd_tipo", cdTipoEtiqueta },
                        { "p_id_controla_item", (idControlaitem ? 1 : 0) },
                        { "p_cd_etiqueta", cdEtiqueta}
                    };

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<Etiqueta>(
                    "JALBEREX7522.PrcBuscaEtiquetaItem", parameters, refCursor);
            });
        }

        /// <summary>
        /// Reads the variables of one label, keyed only by its code, which is sent as p_etiqueta.
        /// </summary>
        public async Task<List<EtiquetaVariavel>> ListarVariavel(int cdEtiqueta)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_etiqueta", cdEtiqueta);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<EtiquetaVariavel>(
                    "JALBEREX7522.PrcBuscaEtiquetaVariavel", parameters, refCursor);
            });
        }

        public async Task<List<VariavelItem>> ListarVariaveisItem(int cdEtiqueta, int cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_etiqueta", cdEtiqueta);
                parameters.Add("p_cd_item", cdItem);

                const string refCursor = "o_cRefCursor";
                // This call and the image query pass an extra false argument to LoadList that the
                // other list queries leave out. Keep that argument when changing either call.
                return this.ORM.LoadList<VariavelItem>(
                    "JALBEREX7522.PrcListarVariaveisItem", parameters, refCursor, false);
            });
        }

        public async Task<List<ImagensEtiqueta>> ListarImagemEtiqueta(int cdEtiqueta, int cdItem, string dsConexao)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_etiqueta", cdEtiqueta);
                parameters.Add("p_cd_item", cdItem);
                // The connection string comes from the caller and is sent to the procedure as an
                // ordinary parameter value.
                parameters.Add("p_ds_string_conexao", dsConexao);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<ImagensEtiqueta>(
                    "JALBEREX7522.PrcListarImagemEtiqueta", parameters, refCursor, false);
            });
        }

        public async Task<DataSet> ConsultaParametrosEtiquetaPalete(string cdBarra, int? cdInventario)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_barra", cdBarra);
                parameters.Add("p_cd_inventario", cdInventario);
                // These cursor names must match both the procedure's cursor parameters and the
                // table lookups below. The first cursor's table becomes Parametros and the second
                // becomes ParametrosNumerados.
                var tables = new string[] { "o_cRefCursorPalete", "o_cRefCursorDetalhe" };

                var ds = this.ORM.LoadDataSet("JALBEREX7522.PrcParamEtiquetaPalete", parameters, tables);
                // DataTableCollection's string indexer returns null for an unknown name. If a
                // named cursor table is absent, this rename throws NullReferenceException instead
                // of returning a partial DataSet.
                ds.Tables["o_cRefCursorPalete"].TableName = "Parametros";
                ds.Tables["o_cRefCursorDetalhe"].TableName = "ParametrosNumerados";
                return ds;
            });
        }

        /// <summary>
        /// Box labels read a single cursor, so the returned DataSet has a Parametros table and no
        /// ParametrosNumerados.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaCaixa(string cdBarra)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_barra", cdBarra);
                var tables = new string[] { "o_cRefCursor" };

                var ds = this.ORM.LoadDataSet("JALBEREX7522.PrcParamEtiquetaCaixa", parameters, tables);
                ds.Tables["o_cRefCursor"].TableName = "Parametros";
                return ds;
            });
        }

        /// <summary>
        /// All seven values are required, including both dates, and the result again holds only a
        /// Parametros table.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaVolume(
            int cdEmpresa,
            int cdFilial,
            int cdItem,
            DateTime dtProducao,
            DateTime dtInicioValidade,
            int cdTurno,
            string cdBarraPalete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_dt_producao", dtProducao);
                parameters.Add("p_dt_inicio_validade", dtInicioValidade);
                parameters.Add("p_cd_turno", cdTurno);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                var tables = new string[] { "o_cRefCursor" };

                var ds = this.ORM.LoadDataSet("JALBEREX7522.PrcParamEtiquetaVolume", parameters, tables);
                ds.Tables["o_cRefCursor"].TableName = "Parametros";
                return ds;
            });
        }

        /// <summary>
        /// Like the pallet query, item labels return two tables: the item cursor renamed Parametros
        /// and the nutritional cursor renamed ParametrosNumerados. qtEtiqueta is sent as
        /// p_qt_impressao and nrLote as p_nr_lote_interno.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaItem(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, DateTime dtValidade, string nrLote, int cdTurno, int qtEtiqueta)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_dt_producao", dtProducao);
                parameters.Add("p_dt_inicio_validade", dtInicioValidade);
                parameters.Add("p_dt_validade", dtValidade);
                parameters.Add("p_nr_lote_interno", nrLote);
                parameters.Add("p_cd_turno", cdTurno);
                parameters.Add("p_qt_impressao", qtEtiqueta);
                var tables = new string[] { "o_cRefCursorItem", "o_cRefCursorNutricional" };

                var ds = this.ORM.LoadDataSet("JALBEREX7522.PrcParamEtiquetaItem", parameters, tables);
                ds.Tables["o_cRefCursorItem"].TableName = "Parametros";
                ds.Tables["o_cRefCursorNutricional"].TableName = "ParametrosNumerados";
                return ds;
            });
        }

        /// <summary>
        /// Takes the pallet barcode and a reason code and returns a single Parametros table.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                parameters.Add("p_cd_motivo", cdMotivo);
                var tables = new string[] { "o_cRefCursor" };

                var ds = this.ORM.LoadDataSet("JALBEREX7522.PrcParamEtiquetaTransformacao", parameters, tables);
                ds.Tables["o_cRefCursor"].TableName = "Parametros";
                return ds;
            });
        }

        /// <summary>
        /// Sends image code cdImage and the connection string to the insert procedure and reads
        /// nothing back.
        /// </summary>
        public async Task InserirImagemEnviada(int cdImage, string dsConexao)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_cd_imagem", cdImage);
                param.Add("p_ds_string_conexao", dsConexao);

                this.ORM.Execute("JALBEREX7522.PrcInserirImagemEnviada", param);
            });
        }

        /// <summary>
        /// The argument order is the reverse of InserirImagemEnviada, with the connection string
        /// first. The image code may be null and is forwarded as it is.
        /// </summary>
        public async Task ExcluirImagemEnviada(string dsConexao, int? cdImage)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_ds_string_conexao", dsConexao);
                param.Add("p_cd_imagem", cdImage);

                this.ORM.Execute("JALBEREX7522.PrcExcluirImagemEnviada", param);
            });
        }

        public async Task ImprimirCompartilhadaViaBanco(string dsTexto, string dsFila)
        {
            await Task.Run(() =>
            {
                // The queue name goes with the ordinary parameters. The label text goes in a
                // separate dictionary passed to Execute's clob argument. The null between them and
                // the explicit StoredProcedure command type complete that Execute overload.
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                    { "p_fila", dsFila }
                };

                Dictionary<string, object> clob = new Dictionary<string, object>() {
                    { "p_clob", dsTexto }
                };

                this.ORM.Execute(
                    "JALBEREX7543.PrcImprimirPorFila", parameters, null, clob, CommandType.StoredProcedure);
            });
        }

        public async Task<string> ObterNomeDiretorioBanco(string dsPath)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_path", dsPath);

                // Unlike the other calls, this runs SQL text: :p_path is filled from the p_path
                // key, and the function's single value comes back as a string.
                return this.ORM.ExecuteScalar<string>(
                    "select JALBEREX7543.FunObterNomeDiretorio(:p_path) from dual", param);
            });
        }

        /// <summary>
        /// Sends company, branch, label quantity, platform and user to PrcImprimirEtiquetaAgrupador
        /// and reads no result back.
        /// </summary>
        public async Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_cd_empresa", cdEmpresa);
                param.Add("p_cd_filial", cdFilial);
                param.Add("p_qt_etiqueta", qtEtiqueta);
                param.Add("p_cd_plataforma", cdPlataforma);
                param.Add("p_cd_usuario", cdUsuario);

                this.ORM.Execute("JALBEREX7522.PrcImprimirEtiquetaAgrupador", param);
            });
        }
    }
}
