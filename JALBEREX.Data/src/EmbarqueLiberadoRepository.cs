/*
 * Reads and records inspections of released loading orders by filling name-keyed parameter
 * dictionaries and passing them to procedures in JALBEREX7201 through the inherited ORM. Read
 * methods name the ref cursor each procedure returns. The ORM maps its rows to entity lists, with
 * one method merging two cursors into items that carry their own value lists. Write methods call
 * ORM.Execute and return nothing, except photo insertion, which reads back an output parameter. No
 * state is kept between calls, so methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Data access for inspection of released loading orders, backed by procedures in package
    /// JALBEREX7201. Each method runs its synchronous ORM call on a thread-pool thread through
    /// Task.Run and awaits it, so the caller's thread is not held during the database round trip.
    /// </summary>
    public class EmbarqueLiberadoRepository : BaseRepository, IEmbarqueLiberadoRepository
    {
        /// <summary>
        /// ORM, used by every method below, comes from BaseRepository; this constructor only hands
        /// the ORM and environment to the base.
        /// </summary>
        public EmbarqueLiberadoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        public async Task<List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao()
        {
            return await Task.Run(() =>
            {
                // The procedure receives no input parameters, so an empty dictionary is passed and
                // only the output cursor is named.
                Dictionary<string, object> parametros = new Dictionary<string, object>();

                // The name must match the procedure's ref cursor output parameter, or the ORM has
                // no cursor to read rows from.
                var cursorName = "o_cRefCursor";
                return ORM.LoadList<EmbarqueLiberadoFluxo>("JALBEREX7201.PrcListaFluxoInspecao", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// The method takes cdOrdemCgt first, but the dictionary lists company and branch first;
        /// each value is tied to its parameter by the key name, not by argument order.
        /// </summary>
        public async Task<List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus, int idFluxo, DateTime? dtInicio, DateTime? dtFim)
        {
            return await Task.Run(() =>
            {
                // dtInicio and dtFim may be null and are placed in the dictionary as null; how a
                // null is sent to the procedure is up to the ORM.
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_situacao", idStatus },
                        { "p_id_fluxo_inspecao", idFluxo},
                        { "p_dt_ini", dtInicio },
                        { "p_dt_fim", dtFim }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<DadosInspecao>("JALBEREX7201.PrcListaDadosInspecao", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// Uses the same four filters as ListarItensInspecao but a different procedure and a single
        /// cursor, so the items come back without their value lists.
        /// </summary>
        public async Task<List<ItemInspecaoOC>> ListarItensOC(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_fluxo_inspecao", idFluxo}
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<ItemInspecaoOC>("JALBEREX7201.PrcListaItensOC", parametros, cursorName, true);
            });

        }

        public async Task<List<ItemInspecaoOC>> ListarItensInspecao(int idFluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_id_fluxo_inspecao", idFluxo},
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt}
                    };

                // Two cursors are read. The first is mapped to ItemInspecaoOC and the second to
                // EmbarqueLiberadoItemValor, following the order of the generic arguments, and
                // both lists reach the lambda in that order.
                var cursorName = new string[] { "o_cRefCursorItens", "o_cRefCursorValores" };
                return ORM.LoadMultiple<ItemInspecaoOC, EmbarqueLiberadoItemValor, ItemInspecaoOC>("JALBEREX7201.PrcListaItensInspecao", parametros, cursorName, true, (ItensInspecao, Valores) =>
                {
                    // Each item gets the values whose CdItemInspecao equals its CdItem. For
                    // example, items 1 and 2 with values tagged 1, 1 and 2 give item 1 two values
                    // and item 2 one. An item with no match gets an empty list, and values
                    // matching no item are dropped. FindAll scans every value for each item.
                    foreach (var item in ItensInspecao)
                        item.lstItemValor = new List<EmbarqueLiberadoItemValor>(Valores.FindAll(f => f.CdItemInspecao == item.CdItem));

                    // The same item list is returned with lstItemValor filled in; the third
                    // generic argument makes it the method's result.
                    return ItensInspecao;
                });
            });                
        }

        /// <summary>
        /// The value list is filtered only by the inspection item id, unlike ListarItensInspecao,
        /// which scopes values to an order and flow.
        /// </summary>
        public async Task<List<EmbarqueLiberadoItemValor>> ListarValorItens(int id)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_id_item_inspecao", id}
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<EmbarqueLiberadoItemValor>("JALBEREX7201.PrcListaValorItens", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// cdFluxo and cdItem are sent under the p_id_fluxo_inspecao and p_id_item_inspecao keys.
        /// </summary>
        public async Task<List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa},
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_fluxo_inspecao", cdFluxo },
                        { "p_id_item_inspecao", cdItem}
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<EmbarqueLiberadoFotos>("JALBEREX7201.PrcListaFotos", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// Records the order-level inspection status, remark, user and optional end date; awaiting
        /// the task passes any database exception from the procedure on to the caller.
        /// </summary>
        public async Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int IdStatus, string dsObservacao, string cdUsuario, DateTime? dtFimInspecao)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_fluxo_inspecao", idFluxo },
                        { "p_id_situacao", IdStatus },
                        { "p_ds_observacao", dsObservacao },
                        { "p_cd_usuario", cdUsuario },
                        { "p_dt_fim_inspecao", dtFimInspecao }
                    };

                ORM.Execute("JALBEREX7201.PrcManterOC", parametros);
            });
        }

        /// <summary>
        /// The creating user goes to p_cd_usuario_inspecao and the updating user to p_cd_usuario;
        /// descricao is stored as the item's value through p_ds_valor_item.
        /// </summary>
        public async Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_fluxo_inspecao", idFluxo },
                        { "p_id_item_inspecao", cdItem},
                        { "p_ds_valor_item", descricao},
                        { "p_sequencia_inspecao", sequencia},
                        { "p_ds_observacao", dsObservacao },
                        { "p_cd_usuario_inspecao", cdUsuarioCricao },
                        { "p_cd_usuario", cdUsuarioAtualizacao },
                        { "p_cd_programa", cdPrograma }
                    };

                ORM.Execute("JALBEREX7201.PrcManterOCItem", parametros);
            });
        }

        /// <summary>
        /// Registers a photo and returns the string the procedure writes to its p_foto output
        /// parameter.
        /// </summary>
        public async Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext)
        {
            return await Task.Run(() =>
             {
                 Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa},
                        { "p_cd_filial",  cdFilial},
                        { "p_cd_ordem_cgt",  cdOrdemCgt},
                        { "p_id_fluxo_inspecao",  cdFluxo},
                        { "p_id_item_inspecao",  cdItem},
                        { "p_cd_usuario", cdUsuario }
                    };

                 // p_foto is passed in a separate output dictionary, seeded with ext, so the ORM
                 // can write the procedure's output value back into the same entry.
                 Dictionary<string, object> parametrosOut = new Dictionary<string, object>{
                              {"p_foto", ext}
                            };


                 // This overload takes the output dictionary and an explicit
                 // CommandType.StoredProcedure, unlike the two-argument Execute calls in this
                 // class.
                 ORM.Execute("jalberex7201.PrcInserirFoto", parametros, parametrosOut, System.Data.CommandType.StoredProcedure);

                 // The output entry is read only after Execute returns; if the ORM leaves it null,
                 // ToString throws a NullReferenceException.
                 return parametrosOut["p_foto"].ToString();
             });
        }

        /// <summary>
        /// sequencia is sent as p_sq_foto, which, together with the order, flow and item keys,
        /// identifies the photo to delete.
        /// </summary>
        public async Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa},
                        { "p_cd_filial", cdFilial },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_id_fluxo_inspecao", cdFluxo },
                        { "p_id_item_inspecao", cdItem},
                        { "p_sq_foto", sequencia}
                    };

                ORM.Execute("JALBEREX7201.PrcExcluirFoto", parametros);
            });
        }
    }
}
