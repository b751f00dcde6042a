/*
 * Wraps database stored procedures and one SQL function that create, query and change OC records
 * and the pallets tied to them, keyed by company, branch and OC sequence. Each public method
 * builds a dictionary whose keys are the database parameter names and hands it to the inherited
 * ORM object, which maps any returned cursor to entity types. Every call runs the synchronous ORM
 * work inside Task.Run, so callers await it on the thread pool and any database exception surfaces
 * at the await. The methods share no state beyond what the constructor passes to the base class,
 * so this code imposes no call order.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    /// <summary>
    /// Does no validation of its own: arguments go to the database unchanged, and results come back
    /// as the ORM maps them.
    /// </summary>
    public class GeracaoOcRepository : BaseRepository, IGeracaoOcRepository
    {
        readonly string SQLInserirOc = "JALBEREX7527.PrcRetornaOrdemRcbAberta";
        /// <summary>
        /// Calls a database function through a select from dual, using named-parameter notation
        /// bound to bind variables; the bind names must match the dictionary keys built in
        /// ConsultarTriggerCrise.
        /// </summary>
        readonly string SQLConsTriggerCrise = "select JALBEREX7527.FunConsultarTriggerCrise(p_cd_empresa => :p_cd_empresa, p_cd_filial  => :p_cd_filial, p_cd_item => :p_cd_item) from dual ";

        /// <summary>
        /// Only forwards the ORM and environment to the base class; the ORM used by every method
        /// below is reached through that base.
        /// </summary>
        public GeracaoOcRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// Loads a single OC by company, branch and sequence from the row the procedure returns in
        /// its ref cursor.
        /// </summary>
        public async Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOc }
                };

                // Name of the procedure's output ref cursor; the ORM reads rows from this
                // parameter, so it must match the name the procedure declares.
                string cursorOut = "o_cRefCursor";

                return ORM.Load<GeracaoOC>("JALBEREX7527.Prc_7427_ObterOC", parametros, cursorOut, true);
            });
        }

        /// <summary>
        /// Returns one DTO holding two flat lists, the OC headers and their items, for a situation
        /// code and an optional date window; null dates go through as null parameters.
        /// </summary>
        public async Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_id_situacao", situacao },
                    { "p_dt_inicio", dtInicio },
                    { "p_dt_fim", dtFim }
                };

                // Collects the DTOs built by the mapping callback; it is declared outside the
                // callback, so every return from the callback hands back this same list instance.
                var geracao = new List<GeracaoOCDTO>();

                // Order matters: the first cursor maps to GeracaoOC and the second to
                // GeracaoOCItem, matching the order of the generic arguments of LoadMultiple.
                string[] cursorOut = { "o_cRefCursorOC", "o_cRefCursorItem" };

                // The callback receives both cursor results, copies them into a new DTO, appends
                // that DTO to geracao and returns the list; FirstOrDefault then picks the first
                // DTO, or null if the ORM yields none.
                return ORM.LoadMultiple<GeracaoOC, GeracaoOCItem, GeracaoOCDTO>("JALBEREX7527.Prc_7427_ConsultarPeriodo", parametros, cursorOut, true, (lstoc, itens) =>
                {
                    var ret = new GeracaoOCDTO();

                    ret.ListaOC.AddRange(lstoc);
                    ret.ListaItens.AddRange(itens);

                    geracao.Add(ret);

                    return geracao;
                }).FirstOrDefault();
            });
        }

        /// <summary>
        /// Looks up an OC by pallet barcode instead of by sequence and returns the single mapped
        /// row of the procedure's cursor.
        /// </summary>
        public async Task<GeracaoOC> ConsultarTransferenciaPalete(int cdEmpresa, int cdFilial, string palete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", palete }
                };

                string cursorOut = "o_cRefCursor";

                return ORM.Load<GeracaoOC>("JALBEREX7527.Prc_7427_ConsultarTransfPalete", parametros, cursorOut, true);
            });
        }

        /// <summary>
        /// Returns the function's result for one item; ExecuteScalar&lt;int&gt; converts the single
        /// column of the single row selected from dual.
        /// </summary>
        public async Task<int> ConsultarTriggerCrise(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_item", cdItem }
                };

                // The query text is the class field rather than a procedure name, so the ORM runs
                // it as plain SQL with the three bind values.
                return ORM.ExecuteScalar<int>(SQLConsTriggerCrise, parametros);
            });
        }

        /// <summary>
        /// Returns every pallet row for an OC and barcode as a list, in the order the cursor yields
        /// them.
        /// </summary>
        public async Task<List<GeracaoOCPalete>> ObterOCPalete(int cdEmpresa, int cdFilial, int seqOc, string palete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOc },
                    { "p_cd_barra_palete", palete }
                };

                string cursorOut = "o_cRefCursor";

                return ORM.LoadList<GeracaoOCPalete>("JALBEREX7527.Prc_7427_ObterOCPalete", parametros, cursorOut, true);
            });
        }

        /// <summary>
        /// Takes the same parameters and returns the same row type as ObterOCPalete, but calls the
        /// box procedure, so box rows are also mapped into GeracaoOCPalete.
        /// </summary>
        public async Task<List<GeracaoOCPalete>> ObterOCCaixa(int cdEmpresa, int cdFilial, int seqOC, string palete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_cd_barra_palete", palete }
                };

                string cursorOut = "o_cRefCursor";

                return ORM.LoadList<GeracaoOCPalete>("JALBEREX7527.Prc_7427_ObterOCCaixa", parametros, cursorOut, true);
            });
        }

        /// <summary>
        /// Creates an OC from the entity's header fields and returns the sequence the database
        /// assigns; the entity's own SeqOC is not sent.
        /// </summary>
        public async Task<int> InserirGeracaoOC(GeracaoOC geracaoOC)
        {
            return await Task.Run(() =>
            {
                // Starts as null so the output parameter is declared with no input value.
                int? seqOC = null; // out

                var parametros = new Dictionary<string, object>
                {
                    { "p_cd_empresa", geracaoOC.CdEmpresa },
                    { "p_cd_filial",  geracaoOC.CdFilial },
                    { "p_id_tipo", geracaoOC.Tipo },
                    { "p_ds_placa_cavalo", geracaoOC.PlacaCavalo },
                    { "p_ds_placa_carreta", geracaoOC.PlacaCarreta },
                    { "p_nm_motorista", geracaoOC.Motorista },
                    { "p_id_usuario", geracaoOC.Usuario },
                    { "p_cd_ordem_cgt_final", geracaoOC.OrdemCgtFinal }
                };

                // Kept apart from the inputs because the method reads the procedure's output back
                // from this dictionary under the same key after the call.
                var parametrosOut = new Dictionary<string, object>
                {
                    { "p_seq_oc", seqOC }
                };

                // Runs as a stored procedure with separate input and output dictionaries, unlike
                // the other Execute calls, which pass inputs only.
                ORM.Execute("JALBEREX7527.Prc_7427_Inserir", parametros, parametrosOut, CommandType.StoredProcedure);

                // Convert.ToInt32 turns a null left in the slot into 0 and throws on a value it
                // cannot convert, so a returned 0 cannot be told apart from an empty output.
                return Convert.ToInt32(parametrosOut["p_seq_oc"]);
            });
        }

        /// <summary>
        /// Updates an existing OC identified by company, branch and SeqOC; Tipo and OrdemCgtFinal
        /// are not sent, so this call never changes them.
        /// </summary>
        public async Task AtualizarGeracaoOC(GeracaoOC oc)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", oc.CdEmpresa },
                    { "p_cd_filial", oc.CdFilial },
                    { "p_seq_oc", oc.SeqOC },
                    { "p_ds_placa_cavalo", oc.PlacaCavalo},
                    { "p_ds_placa_carreta", oc.PlacaCarreta },
                    { "p_nm_motorista", oc.Motorista },
                    { "p_id_usuario", oc.Usuario}
                };

                ORM.Execute("JALBEREX7527.Prc_7427_Atualizar", parametros);
            });
        }

        /// <summary>
        /// Reopening, finalizing and cancelling below take the same four parameters and differ only
        /// in the procedure name.
        /// </summary>
        public async Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_id_usuario", usuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_ReabrirOC", parametros);
            });
        }

        /// <summary>
        /// Nothing is returned, so success is known only from the absence of an exception.
        /// </summary>
        public async Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_id_usuario", usuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_Finalizar", parametros);
            });
        }

        /// <summary>
        /// Same parameter shape as finalizing; the cancel procedure receives only identifiers and
        /// the user, with no reason code.
        /// </summary>
        public async Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_id_usuario", usuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_Cancelar", parametros);
            });
        }

        /// <summary>
        /// Receives a pallet by barcode alone; no OC sequence is sent with it.
        /// </summary>
        public async Task ReceberPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_id_usuario", cdUsuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_ReceberPalete", parametros);
            });
        }

        /// <summary>
        /// Sends fourteen parameters for putting a pallet on an OC; nullable arguments such as
        /// motivo or localEstoque box to null when they have no value, so the dictionary holds null
        /// rather than zero.
        /// </summary>
        public async Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int item, int? motivo, string idTipoMovimentacao, int? cdOperacaoEstoque, int? localEstoque, int? subLocalEstoque, int? posicao, int plataforma, string programa, string usuario)
        {
            await Task.Run(() =>
            {
                // Keys must match the procedure's parameter names exactly, since values are bound
                // by name and not by position.
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_cd_barra_palete", palete },
                    { "p_cd_item", item },
                    { "p_cd_motivo", motivo },
                    { "p_id_tipo_movimentacao", idTipoMovimentacao },
                    { "p_cd_operacao_estoque", cdOperacaoEstoque },
                    { "p_cd_local_estoque", localEstoque },
                    { "p_cd_sublocal_estoque", subLocalEstoque },
                    { "p_cd_estocagem_posicao", posicao },
                    { "p_cd_plataforma", plataforma },
                    { "p_cd_programa", programa },
                    { "p_id_usuario", usuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_EmbarcarPalete", parametros);
            });
        }

        /// <summary>
        /// Mirrors EmbarcarPaleteGeracaoOC with identical parameters and keys but calls the
        /// disembark procedure; keep both lists aligned when changing either.
        /// </summary>
        public async Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int item, int? motivo, string idTipoMovimentacao, int? cdOperacaoEstoque, int? localEstoque, int? subLocalEstoque, int? posicao, int plataforma, string programa, string usuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial },
                    { "p_seq_oc", seqOC },
                    { "p_cd_barra_palete", palete },
                    { "p_cd_item", item },
                    { "p_cd_motivo", motivo },
                    { "p_id_tipo_movimentacao", idTipoMovimentacao },
                    { "p_cd_operacao_estoque", cdOperacaoEstoque },
                    { "p_cd_local_estoque", localEstoque },
                    { "p_cd_sublocal_estoque", subLocalEstoque },
                    { "p_cd_estocagem_posicao", posicao },
                    { "p_cd_plataforma", plataforma },
                    { "p_cd_programa", programa },
                    { "p_id_usuario", usuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7427_DesembarcarPalete", parametros);
            });
        }
    }

}
