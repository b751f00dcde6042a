/*
 * Data access for loading orders and their reception, separation, physical-pallet and boarding
 * steps. Each method builds a fresh dictionary of named parameters and makes one ORM call. Reads
 * go through Load or LoadList with a cursor name. Writes and checks go through Execute. Numeric
 * and text results come from ExecuteScalar over the constant select-from-dual statements. Apart
 * from CompararContainer, each method runs the synchronous ORM call inside Task.Run and awaits it.
 * No state is shared beyond the inherited ORM and these constants, and nothing here enforces an
 * order between the steps.
 */
using JALBEREX.Common;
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
    /// Thin data access for loading orders. Every method maps its arguments into named parameters
    /// and calls a stored procedure or function in the JALBEREX packages, and all business rules
    /// live on the database side.
    /// </summary>
    public class CarregamentoRepository : BaseLogisticaRepository, ICarregamentoRepository
    {
        /// <summary>
        /// Scalar function calls and one DML statement run as raw text. The dictionary keys passed
        /// by each caller must equal these bind names without the leading colon. Dual is Oracle's
        /// one-row table, so each select yields exactly one value.
        /// </summary>
        private const string SQLFunRetornaQtdPaleteEmbarcado = "Select JALBEREX7521.FunRetornaQtdPaleteEmbarcado(:p_cd_empresa,:p_cd_filial,:p_cd_ordem_cgt) From Dual";
        private const string SQLFunRetornarLimiteDeEmbarque = "select JALBEREX7527.FunValidarLimiteDeEmbarque(:p_cd_ordem_cgt) from dual";
        /// <summary>
        /// Removes every Scf_Oc_Palete row of the given order in one statement, not a single
        /// pallet.
        /// </summary>
        private const string SQLExcluirPaleteFisico = "Delete From Scf_Oc_Palete Where Cd_Ordem_Cgt = :p_cd_ordem_cgt";
        private const string SQLFunValidarPesoMaximoOrdem = "select JALBEREX7527.FunValidarPesoMaximoOC(:p_cd_empresa, :p_cd_filial, :p_cd_ordem_cgt) from dual";
        /// <summary>
        /// The bind name here is p_ordem_cgt, not p_cd_ordem_cgt as in the other statements, so
        /// ValidarPesoAbertoRP must use that exact key.
        /// </summary>
        private const string SQLFunValidarPesoAbertoRP = "select JALBEREX7527.FunValidarPesoAbertoRP(:p_cd_empresa, :p_cd_filial, :p_ordem_cgt) from dual";

        /// <summary>
        /// The ORM and environment go straight to the base class, and every method below reaches
        /// the database through the inherited ORM member.
        /// </summary>
        public CarregamentoRepository(JALBEREX.Common.IORM orm, JALBEREX.Common.JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// cdOrdem and cdDestino are nullable and are placed in the dictionary as null when absent.
        /// How a null narrows or widens the search is decided by the procedure. cdDoca is sent
        /// under the name p_cd_posicao_estocagem.
        /// </summary>
        public async Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca)
        {
            // Task.Run moves the synchronous ORM call to the thread pool. Any exception it raises
            // surfaces at the await in the caller.
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem", cdOrdem },
                    { "p_cd_destino_final", cdDestino },
                    { "p_cd_posicao_estocagem", cdDoca },
                };

                // The cursor name handed to the ORM differs per procedure. This one uses the
                // Header variant, whereas most others use o_cRefCursor.
                var o_cRefCursor = "o_cRefCursorHeader";

                return ORM.LoadList<OrdemCarregamento>("JALBEREX7527.PrcRetornaOrdemCgtFilial", parameters, o_cRefCursor, true);
            });
        }
        /// <summary>
        /// Returns a single order through Load rather than a list. The key used is p_cd_ordem, the
        /// same name ListarOrdemAberta uses, not p_cd_ordem_cgt.
        /// </summary>
        public async Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem", cdOrdem },
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.Load<OrdemCarregamento>("JALBEREX7527.PrcRetornaOrdemCgt", parameters, o_cRefCursor, true);
            });
        }
        /// <summary>
        /// Sends the seal, plates, container and user of the given order to the procedure and
        /// returns nothing. Parameters are matched by name, so the dictionary keys must stay as
        /// written even if entity properties are renamed.
        /// </summary>
        public async Task AtualizarDadosEmbarque(OrdemCarregamento ordem)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", ordem.CdOrdemCgt },
                    { "p_ds_lacre_sif", ordem.DsLacreSIF },
                    { "p_ds_placa_veiculo", ordem.CdPlacaDianteira },
                    { "p_ds_placa_carreta", ordem.CdPlacaVeiculo },
                    { "p_ds_container", ordem.NrContainer },
                    { "p_cd_usuario", ordem.IdUsuario },
                };

                ORM.Execute("JALBEREX7527.PrcAtualizarDadosEmbarque", parameters);
            });
        }
        /// <summary>
        /// Returns whatever text the weight function produces for the order. Interpreting that text
        /// is left to the caller. The long order code is bound to p_cd_ordem_cgt in
        /// SQLFunValidarPesoMaximoOrdem.
        /// </summary>
        public async Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };

                // ExecuteScalar takes the single column of the single Dual row and converts it to
                // string.
                return ORM.ExecuteScalar<string>(SQLFunValidarPesoMaximoOrdem, parameters);
            });
        }

        public async Task<string> ValidarPesoAbertoRP(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                // The key is p_ordem_cgt because the bind variable in SQLFunValidarPesoAbertoRP
                // has that name. Changing it to match the other methods would leave the bind
                // unfilled.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_ordem_cgt", cdOrdemCgt },
                };

                return ORM.ExecuteScalar<string>(SQLFunValidarPesoAbertoRP, parameters);
            });
        }
        /// <summary>
        /// Unlike ValidarPesoAbertoRP, this version calls a procedure and returns no value, so any
        /// outcome reaches the caller only as an exception raised by the ORM.
        /// </summary>
        public async Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };

                // The package name is written in lower case. Unquoted Oracle identifiers are
                // case-insensitive, so this resolves to the same JALBEREX7527 package.
                ORM.Execute("jalberex7527.PrcValidarPesoAberto", parameters);
            });
        }
        /// <summary>
        /// The order code is an int here, while other methods take it as long. The user text is
        /// bound to p_id_usuario.
        /// </summary>
        public async Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_id_usuario", cdUsuario },
                };

                ORM.Execute("JALBEREX7527.PrcFinalizarConferenciaCgt", parameters);
            });
        }

        #region RECEBER CARGA
        /// <summary>
        /// Loads the requirement record of one order from the cursor of the 7449 consult procedure.
        /// </summary>
        public async Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.Load<ExigenciaCgt>("JALBEREX7527.Prc_7449_ConsultarExigenciaCgt", parameters, o_cRefCursor, true);
            });
        }

        /// <summary>
        /// Writes back every real-value field of the requirement plus the warehouse note and user
        /// in one procedure call. The whole entity is sent each time, so a field left unset is sent
        /// as its default value.
        /// </summary>
        public async Task AtualizarExigenciaCgt(ExigenciaCgt exigencia)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", exigencia.CdOrdemCgt },
                    { "p_id_etiqueta_extra_real", exigencia.IdEtiquetaExtraReal },
                    { "p_id_paletizar_real", exigencia.IdPaletizarReal },
                    { "p_id_probe_real", exigencia.IdProbeReal },
                    { "p_id_pkl_consolidado_real", exigencia.IdPklConsolidadoReal },
                    { "p_id_genset_real", exigencia.IdGensetReal },
                    { "p_id_pallet_fumigado_real", exigencia.IdPalletFumigadoReal },
                    { "p_id_inspecao_real", exigencia.IdInspecaoReal },
                    { "p_id_amostra_porta_real", exigencia.IdAmostraPortaReal },
                    { "p_id_tara_baixa_real", exigencia.IdTaraBaixaReal },
                    { "p_id_foto_cgt_real", exigencia.IdFotoCgtReal },
                    { "p_qt_termolog_real", exigencia.QtTermologReal },
                    { "p_ds_observacao_armazem", exigencia.DsObservacaoArmazem },
                    { "p_cd_usuario", exigencia.CdUsuario }
                };

                ORM.Execute("JALBEREX7527.Prc_7449_AtualizarExigenciaCgt", parameters);
            });
        }
        #endregion

        #region SEPARACAO
        /// <summary>
        /// Lists storage locations of a company and branch through a procedure in package
        /// JALBEREX7522, not JALBEREX7527 like most calls here.
        /// </summary>
        public async Task<List<LocalEstoque>> ListarLocalEstoqueCgt(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.LoadList<LocalEstoque>("JALBEREX7522.PrcListaLocalEstoqueCgt", parameters, o_cRefCursor, true);
            });
        }
        /// <summary>
        /// The method argument cdCamara is sent as p_cd_local_estocagem. cdOrdemCgt is nullable and
        /// is passed as null when no order is given.
        /// </summary>
        public async Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                // Keys are listed in a different order from the method arguments. This is harmless
                // only because binding is by name.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_local_estocagem", cdCamara },
                    { "p_cd_doca", cdDoca },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.LoadList<EstoqueSeparacao>("JALBEREX7527.Prc_7456_Listar", parameters, o_cRefCursor, true);
            });
        }
        /// <summary>
        /// Looks up one separation stock entry by pallet barcode with Load rather than LoadList.
        /// </summary>
        public async Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete }
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.Load<EstoqueSeparacao>("JALBEREX7527.Prc_7456_Consultar", parameters, o_cRefCursor, true);
            });
        }

        /// <summary>
        /// Uses package JALBEREX7521 for the list of physical pallet types.
        /// </summary>
        public async Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };

                // This procedure's cursor name is written in lower case with underscores, unlike
                // the o_cRefCursor name used elsewhere, and must stay as written.
                var o_cRefCursor = "o_cref_cursor";

                return ORM.LoadList<TipoPaleteFisico>("JALBEREX7521.PrcListarTiposPaletes", parameters, o_cRefCursor, true);
            });
        }

        /// <summary>
        /// Raw DELETE by order code, with no company or branch filter.
        /// </summary>
        public async Task ExcluirPaleteFisico(int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                // CommandType.Text is given because the string is a DELETE statement and not a
                // procedure name.
                ORM.Execute(SQLExcluirPaleteFisico, parameters, CommandType.Text);
            });
        }
        /// <summary>
        /// Inserts physical pallets one procedure call per list item. Each item carries its own
        /// order code, so one list could span several orders.
        /// </summary>
        public async Task InserirPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes)
        {
            await Task.Run(() =>
            {
                // A null list is skipped silently, and an empty list makes no calls.
                if (paletes != null)
                {
                    // An exception on one item ends the loop, so the remaining items are not sent.
                    foreach (OrdemCarregamentoPaleteFisico item in paletes)
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>()
                        {
                            { "p_cd_ordem_cgt", item.CdOrdemCgt },
                            { "p_cd_item", item.CdItem },
                            { "p_qt_minima", item.QtMinima },
                            { "p_qt_maxima", item.QtMaxima },
                            { "p_qt_palete", item.QtPalete },
                            { "p_id_usuario", item.IdUsuario },
                        };

                        ORM.Execute("JALBEREX7527.PrcInserirPaleteFisicoOC", parameters);
                    }
                }
            });
        }

        /// <summary>
        /// Runs the distribution procedure for physical pallets of an order. It takes only the
        /// order code and returns nothing.
        /// </summary>
        public async Task ExecutarRateioPaleteFisico(int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcRateioPaleteFisicoOC", parameters);
            });
        }

        #endregion

        #region EMBARQUE
        /// <summary>
        /// Counts the pallets already boarded for the order through
        /// SQLFunRetornaQtdPaleteEmbarcado.
        /// </summary>
        public async Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                // The single value from Dual is converted to int by ExecuteScalar.
                return ORM.ExecuteScalar<int>(SQLFunRetornaQtdPaleteEmbarcado, parameters);
            });
        }

        /// <summary>
        /// Returns the boarding limit as an int from SQLFunRetornarLimiteDeEmbarque, which takes
        /// only the order code.
        /// </summary>
        public async Task<int> RetornarLimitePaleteEmbarque(int cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };

                return ORM.ExecuteScalar<int>(SQLFunRetornarLimiteDeEmbarque, parameters);
            });
        }

        /// <summary>
        /// The list of internal lots is passed through the GetString extension from
        /// JALBEREX.Common, so the procedure receives one value for p_nr_lote_interno rather than
        /// one call per lot.
        /// </summary>
        public async Task ValidarEmbarqueControleLote(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_item", cdItem },
                    { "p_nr_lote_interno", lstLoteInterno.GetString() },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };

                ORM.Execute("JALBEREX7527.PrcValidarEmbarqueControleLote", parameters);
            });
        }

        /// <summary>
        /// Same shape as ValidarEmbarqueControleLote, with the shipping marks sent through
        /// GetString under p_nr_shipping_mark.
        /// </summary>
        public async Task ValidarEmbarqueControleShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstShippingMark, int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_item", cdItem },
                    { "p_nr_shipping_mark", lstShippingMark.GetString() },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };

                ORM.Execute("JALBEREX7527.PrcValidarEmbControleShipping", parameters);
            });
        }

        /// <summary>
        /// Boards a pallet identified by its barcode against an order item. The user and program
        /// codes are passed along to the procedure.
        /// </summary>
        public async Task EmbarcarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                    { "p_id_usuario", cdUsuario },
                    { "p_cd_programa", cdPrograma },
                };

                ORM.Execute("JALBEREX7527.PrcExecutaEmbarquePalete", parameters);
            });
        }

        /// <summary>
        /// Boards a single box by its volume barcode. Apart from p_cd_barra_volume, the parameters
        /// mirror those of EmbarcarPalete.
        /// </summary>
        public async Task EmbarcarCaixa(int cdEmpresa, int cdFilial, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_volume", cdBarraVolume },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                    { "p_id_usuario", cdUsuario },
                    { "p_cd_programa", cdPrograma },
                };

                ORM.Execute("JALBEREX7527.PrcExecutaEmbarqueCaixa", parameters);
            });
        }

        /// <summary>
        /// idTipoCancelamento is sent as p_tipo and cdBarra as p_cd_barra. The procedure receives
        /// both together and no choice between barcode kinds is made here.
        /// </summary>
        public async Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, string cdBarra, int cdOrdemCgt, int cdItemOrdemCgt, string idUsuario, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_tipo", idTipoCancelamento },
                    { "p_cd_barra", cdBarra },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                    { "p_id_usuario", idUsuario },
                    { "p_cd_programa", cdPrograma },
                };

                ORM.Execute("JALBEREX7527.PrcCancelarEmbarque", parameters);
            });
        }

        /// <summary>
        /// The user is bound as p_cd_usuario here, while EmbarcarPalete and CancelarEmbarque use
        /// p_id_usuario.
        /// </summary>
        public async Task CorrigirEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_usuario", cdUsuario },
                };

                ORM.Execute("JALBEREX7527.PrcCorrigirEmbarque", parameters);
            });
        }

        /// <summary>
        /// Lists boarding check rows for an order filtered by grouping pallet, pallet barcode and
        /// item. All six values are always sent, including null strings.
        /// </summary>
        public async Task<List<ConferenciaEmbarque>> ListarConferenciaEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdPaleteAgrupador, string cdBarraPalete, int cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_palete_agrupador", cdPaleteAgrupador },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_item", cdItem },
                };

                var o_cRefCursor = "o_cRefCursor";

                return ORM.LoadList<ConferenciaEmbarque>("JALBEREX7527.PrcListarConfEmbarque", parameters, o_cRefCursor, true);
            });
        }

        /// <summary>
        /// Sends every field of the check row, including both dates and volume counts, to the
        /// update procedure in a single call.
        /// </summary>
        public async Task AtualizarConferenciaEmbarque(ConferenciaEmbarque confEmbarque)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", confEmbarque.CdEmpresa },
                    { "p_cd_filial", confEmbarque.CdFilial },
                    { "p_cd_ordem_cgt", confEmbarque.CdOrdemCgt },
                    { "p_cd_palete_agrupador", confEmbarque.CdPaleteAgrupador },
                    { "p_cd_barra_palete", confEmbarque.CdBarraPalete },
                    { "p_cd_barra_volume", confEmbarque.CdBarraVolume },
                    { "p_dt_inicio_validade", confEmbarque.DtInicioValidade },
                    { "p_dt_producao", confEmbarque.DtProducao },
                    { "p_cd_turno", confEmbarque.CdTurno },
                    { "p_cd_item", confEmbarque.CdItem },
                    { "p_qt_volume_separado", confEmbarque.QtVolumeSeparado },
                    { "p_qt_volume_conferido", confEmbarque.QtVolumeConferido },
                    { "p_id_situacao", confEmbarque.IdSituacao },
                    { "p_id_usuario", confEmbarque.IdUsuario },
                };

                ORM.Execute("JALBEREX7527.PrcAtualizarConfEmbarque", parameters);
            });
        }

        /// <summary>
        /// Moves conferred volume from an origin pallet to a destination pallet. The origin and
        /// destination barcodes are bound as p_cd_barra_palete_org and p_cd_barra_palete_dst.
        /// </summary>
        public async Task TransferirSeparacao(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraVolume, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno, string cdBarraPaleteDestino, int qtVolumeConferido, string cdUusuario)
        {
            await Task.Run(() =>
            {
                // The parameters are added one by one with Add. A repeated key would throw
                // ArgumentException before any database call is made.
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_barra_palete_org", cdBarraPaleteOrigem);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_inicio_validade", dtInicioValidade);
                parameters.Add("p_dt_producao", dtProducao);
                parameters.Add("p_cd_turno", cdTurno);
                parameters.Add("p_cd_barra_palete_dst", cdBarraPaleteDestino);
                parameters.Add("p_qt_volume_conferido", qtVolumeConferido);
                parameters.Add("p_id_usuario", cdUusuario);

                ORM.Execute("JALBEREX7527.PrcTransferirConfEmbarque", parameters);
            });
        }


        /// <summary>
        /// Synchronous, unlike the other methods: the call blocks the current thread and returns
        /// the check text directly.
        /// </summary>
        public string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer)
        {
            // check only supplies the initial null stored in the output dictionary. The result is
            // read back from the dictionary, not from this local.
            string check = null;

            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "p_cd_empresa", cdEmpresa },
                { "p_cd_filial", cdFilial },
                { "p_cd_ordem_cgt", cdOrdemCgt },
                { "p_ds_container", nrContainer }
            };

            // The output dictionary is passed separately from the input parameters. The ORM is
            // expected to write the value of p_check back into it.
            Dictionary<string, object> outputDictionary = new Dictionary<string, object>()
            {
                { "p_check", check }
            };

            // CommandType.StoredProcedure is given explicitly along with the output dictionary.
            ORM.Execute("JALBEREX7527.Prc_7449_CheckContainer", parameters, outputDictionary, System.Data.CommandType.StoredProcedure);

            // Only one entry exists, so FirstOrDefault yields p_check. If the procedure leaves it
            // null, ToString throws NullReferenceException.
            return outputDictionary.Values.FirstOrDefault().ToString();
        }
        #endregion
    }
}
