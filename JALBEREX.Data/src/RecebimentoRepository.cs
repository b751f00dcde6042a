/*
 * Drives goods receiving for load orders through Oracle package functions and procedures: listing
 * open receipts and storage locations, looking up which order a pallet or box barcode belongs to,
 * posting purchase, transfer and return receipts, reserving a storage position, cancelling a
 * receipt item, and recording fact-check (conferência) lines. Each method builds a dictionary
 * keyed by the bind or procedure parameter names and runs one ORM call, or a loop of calls, inside
 * Task.Run. Scalar lookups go through select-from-dual function queries, list reads go through
 * procedures that return a named cursor, and write operations call ORM.Execute with no return
 * value. The only shared state is the ORM inherited from BaseLogisticaRepository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Methods keep no state between calls; any ordering between receiving, fact-check and
    /// finalisation steps is up to the caller and the database.
    /// </summary>
    public class RecebimentoRepository : BaseLogisticaRepository, IRecebimentoRepository
    {
        #region "Procedures"
        /// <summary>
        /// Called by name through ORM.LoadList; it returns open receiving orders through the cursor
        /// o_cRefCursorHeader.
        /// </summary>
        private const string SQLListaRecebimento = "JALBEREX7527.PrcRetornaOrdemRcbAberta";
        #endregion

        #region "Funções"
        /// <summary>
        /// The function queries below select one value from Oracle's dual table, with
        /// colon-prefixed bind names that match the dictionary keys without the colon.
        /// </summary>
        private const string SQLOrdemPendenteUsuario = "select JALBEREX7527.FunOrdemPendenteUsuario(:p_cd_usuario) from dual ";
        /// <summary>
        /// Despite sitting among the functions, this is a procedure name with no select, so it is
        /// used with LoadList and a cursor name instead of ExecuteScalar.
        /// </summary>
        private const string SQLLocalEstoque = "JALBEREX7522.PrcListaLocalEstoqueRcb";
        private const string SQLMotivoSequestroCgtOrigem = "select JALBEREX7527.FunMotivoSequestroCgtOrigem(:p_cd_ordem_cgt, :p_cd_item) from dual ";
        /// <summary>
        /// Takes four binds; p_cd_subitem_ordem_cgt may be null and p_tipo_ordem receives the
        /// enum's integer value.
        /// </summary>
        private const string SQLUltimoPaleteRecebido = "select JALBEREX7527.FunRetornarUltPaleteInserido(:p_cd_ordem_cgt, :p_cd_item_ordem_cgt, :p_cd_subitem_ordem_cgt, :p_tipo_ordem) from dual ";
        private const string SQLPaleteAssociado = "select JALBEREX7527.funretornaordempaleteassociado(:p_cd_palete) from dual ";
        private const string SQLCaixaAssociada = "select JALBEREX7527.FunRetornaOrdemCaixaAssociada(:p_cd_caixa) from dual ";
        #endregion

        public RecebimentoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {

        }

        /// <summary>
        /// cdDoca fills p_cd_estocagem_posicao and cdOrdemCgt fills p_cd_ordem, so the dock is
        /// passed as a storage position code.
        /// </summary>
        public async Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem", cdOrdemCgt },
                    { "p_cd_estocagem_posicao", cdDoca },
                };

                // This cursor name differs from the o_cRefCursor used by the other list procedures
                // and identifies the output cursor read from PrcRetornaOrdemRcbAberta.
                string refCursor = "o_cRefCursorHeader";

                return ORM.LoadList<OrdemCarregamento>(SQLListaRecebimento, parameters, refCursor, true);
            });
        }

        /// <summary>
        /// Returns the function's scalar as an int for the user code passed in p_cd_usuario.
        /// </summary>
        public async Task<int> RetornaOrdemPendenteUsuario(string cdUsuario)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_usuario", cdUsuario }
                };

                return ORM.ExecuteScalar<int>(SQLOrdemPendenteUsuario, parameters);
            });
        }

        /// <summary>
        /// Reads rows from the o_cRefCursor output of PrcListaLocalEstoqueRcb and maps them to
        /// LocalEstoque.
        /// </summary>
        public async Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };

                string refCursor = "o_cRefCursor";

                return ORM.LoadList<LocalEstoque>(SQLLocalEstoque, parameters, refCursor, true);
            });
        }

        /// <summary>
        /// Looks up a seizure (sequestro) reason code for an order and item and returns it as an
        /// int.
        /// </summary>
        public async Task<int> ConsultarMotivoSequestroCarregamentoOrigem(int cdOrdemCgt, int cdItem)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item", cdItem }
                };

                return ORM.ExecuteScalar<int>(SQLMotivoSequestroCgtOrigem, parameters);
            });
        }

        /// <summary>
        /// Reads the last pallet recorded for an order item or subitem. The enum is cast to int
        /// before binding because the function takes a numeric order type.
        /// </summary>
        public async Task<string> RetornarUltimoPaleteInserido(int cdOrdemCgt, int cdItemOrdemCgt, int? cdSubItemOrdemCgt, TipoOrdemEnum tipoOrdem)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                    { "p_cd_subitem_ordem_cgt", cdSubItemOrdemCgt },
                    { "p_tipo_ordem", (int)tipoOrdem }
                };

                return ORM.ExecuteScalar<string>(SQLUltimoPaleteRecebido, parameters);
            });
        }

        /// <summary>
        /// The palete barcode is bound as p_cd_palete, and the scalar result is read as the int
        /// order code.
        /// </summary>
        public async Task<int> ConsultarOrdemPaleteAssociado(string cdBarraPalete)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_palete", cdBarraPalete }
                };

                return ORM.ExecuteScalar<int>(SQLPaleteAssociado, parameters);
            });
        }

        /// <summary>
        /// Same lookup as ConsultarOrdemPaleteAssociado but for a box barcode, bound as p_cd_caixa.
        /// </summary>
        public async Task<int> ConsultarOrdemCaixaAssociada(string cdBarraVolume)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_caixa", cdBarraVolume }
                };

                return ORM.ExecuteScalar<int>(SQLCaixaAssociada, parameters);
            });
        }

        /// <summary>
        /// cdOrdemCgt fills p_cd_ordem, as in Listar, and the rows come from the o_cRefCursor
        /// output of PrcListarConferenciaFato.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem", cdOrdemCgt }
                };

                string refCursor = "o_cRefCursor";

                return ORM.LoadList<ControleEstoque>("JALBEREX7527.PrcListarConferenciaFato", parameters, refCursor, true);
            });
        }

        /// <summary>
        /// Runs the validation procedure for the whole order; there is no return value, so only an
        /// exception from the ORM call reaches the caller.
        /// </summary>
        public async Task ValidarCsnRecebimento(int ordemCgt)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", ordemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcValidarCsnRcb", parameters);
            });
        }

        /// <summary>
        /// Calls the procedure that compares received and checked quantities for one order; nothing
        /// is returned.
        /// </summary>
        public async Task ConferirRecebimento(int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcConferirDifRcbConferencia", parameters);
            });
        }

        /// <summary>
        /// Posts one purchase receipt line with 25 values. Several binds are renamed on the way:
        /// cdUsuario becomes p_id_usuario, cdMotivoMovimento becomes p_motivo, nrLoteInterno
        /// becomes p_cd_lote and compraOrigemDevolucao becomes p_id_origem_devolucao.
        /// </summary>
        public async Task InserirRecebimentoCompra(int cdEmpresa, int cdFilial, int cdOrdemCgt, int CdItemOrdemCgt, int cdItem, int nrSif, DateTime dtProducao, DateTime dtValidade,
            int qtVolume, decimal qtPesoBruto, decimal qtPesoTara, decimal qtPesoLiquido, string dsObservacao, string cdUsuario, int cdTurno, int cdMotivoMovimento, string nrLoteInterno, string cdPrograma,
            string cdBarraPalete, int? cdLocalEstoqueDestino, DateTime? dtAbate, int compraOrigemDevolucao, string cdBarraPaleteAgrupador, int? cdMotivoSequestro, int? nrLoteProducao)
        {
            await Task.Run(() =>
            {
                // The key order here does not follow the parameter list (nrSif appears near the
                // end, for example); each value is matched to its procedure parameter by key name.
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", CdItemOrdemCgt },
                    { "p_cd_item", cdItem },
                    { "p_dt_producao", dtProducao },
                    { "p_dt_validade", dtValidade },
                    { "p_qt_volume", qtVolume },
                    { "p_qt_peso_bruto", qtPesoBruto },
                    { "p_qt_peso_tara", qtPesoTara },
                    { "p_qt_peso_liquido", qtPesoLiquido },
                    { "p_obs", dsObservacao },
                    { "p_id_usuario", cdUsuario },
                    { "p_turno", cdTurno },
                    { "p_motivo", cdMotivoMovimento },
                    { "p_cd_lote", nrLoteInterno },
                    { "p_cd_programa", cdPrograma },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_local_estoque_dst", cdLocalEstoqueDestino },
                    { "p_dt_abate", dtAbate },
                    { "p_nr_sif", nrSif },
                    { "p_id_origem_devolucao", compraOrigemDevolucao },
                    { "p_cd_motivo_sequestro", cdMotivoSequestro },
                    { "p_cd_palete_agrupador", cdBarraPaleteAgrupador },
                    { "p_nr_lote_producao", nrLoteProducao }
                };

                ORM.Execute("JALBEREX7527.PrcExecutarRecebCompra", parameters);
            });
        }

        /// <summary>
        /// The only method in this class that takes the order code as long, so orders beyond the
        /// int range can reach PrcAtualizarCsnEstoque here.
        /// </summary>
        public async Task AtualizarCsnEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete, long cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra", cdBarraPalete },
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcAtualizarCsnEstoque", parameters);
            });
        }

        /// <summary>
        /// Reserves a storage position for a pallet. cdLocalEstocagem may be null and is passed
        /// into the dictionary unchanged.
        /// </summary>
        public async Task ReservarPosicaoRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int? cdLocalEstocagem, string cdBarraPalete, string cdBarraPaleteAgrupador)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_usuario", cdUsuario },
                    { "p_cd_programa", cdPrograma },
                    { "p_cd_local_estocagem", cdLocalEstocagem },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_palete_agrupador", cdBarraPaleteAgrupador }
                };

                ORM.Execute("JALBEREX7527.PrcReservarPosicaoRcb", parameters);
            });
        }

        /// <summary>
        /// Takes company, branch and barcode from the Palete object and only the control id from
        /// the caller.
        /// </summary>
        public async Task CorrigirConversaoEstoque(Palete palete, int idControleCB)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", palete.CdEmpresa },
                    { "p_cd_filial", palete.CdFilial },
                    { "p_cd_barra_palete", palete.Codigo },
                    { "p_id_controle_cb", idControleCB }
                };

                ORM.Execute("JALBEREX7527.PrcCorrigeConversaoEstoque", parameters);
            });
        }

        /// <summary>
        /// Makes one procedure call per distinct order and order-item pair found among the pallet's
        /// items, not one per item.
        /// </summary>
        public async Task ReceberTransferenciaPaleteMBS(Palete palete, int cdLocalEstoque, string cdUsuario)
        {
            await Task.Run(() =>
            {
                // Grouping removes duplicate pairs. For example, items with keys (10,1), (10,1)
                // and (10,2) produce two ControleEstoque entries and two procedure calls. Only the
                // two key fields are filled in on these objects.
                var caixas = palete.Itens
                    .GroupBy(g => new { g.CdOrdemCgt, g.CdItemOrdemCgt })
                    .Select(s => new ControleEstoque
                    {
                        CdOrdemCgt = s.Key.CdOrdemCgt,
                        CdItemOrdemCgt = s.Key.CdItemOrdemCgt
                    })
                    .ToList();

                // Calls run one after another in the same Task.Run. If one throws, the loop stops
                // and earlier calls are not undone here. An empty Itens list makes no calls.
                foreach (var caixa in caixas)
                {
                    var parameters = new Dictionary<string, object>()
                    {
                        { "p_cd_empresa", palete.CdEmpresa },
                        { "p_cd_filial", palete.CdFilial },
                        { "p_cd_barra_palete", palete.Codigo },
                        { "p_cd_ordem_cgt", caixa.CdOrdemCgt },
                        { "p_cd_item_ordem_cgt", caixa.CdItemOrdemCgt },
                        { "p_id_usuario", cdUsuario },
                        { "p_cd_local_estoque", cdLocalEstoque }
                    };

                    ORM.Execute("JALBEREX7527.PrcReceberTransfPalete", parameters);
                }
            });
        }

        /// <summary>
        /// Unlike the pallet transfer, this makes one call for every item, each with its own box
        /// barcode, and does not group them.
        /// </summary>
        public async Task ReceberTransferenciaCaixaMBS(Palete palete, string cdUsuario)
        {
            await Task.Run(() =>
            {
                // If one call throws, the items already sent stay processed as far as this method
                // is concerned, and the rest are skipped.
                foreach (var item in palete.Itens)
                {
                    var parameters = new Dictionary<string, object>()
                    {
                        { "p_cd_empresa", palete.CdEmpresa },
                        { "p_cd_filial", palete.CdFilial },
                        { "p_cd_barra_palete", palete.Codigo },
                        { "p_cd_barra_volume", item.CdBarraVolume },
                        { "p_cd_ordem_cgt", item.CdOrdemCgt },
                        { "p_cd_item_ordem_cgt", item.CdItemOrdemCgt },
                        { "p_id_usuario", cdUsuario }
                    };

                    ORM.Execute("JALBEREX7527.PrcReceberTransfCaixa", parameters);
                }
            });
        }

        /// <summary>
        /// Records a returned item. cdLocalEstoqueEstorno fills p_cd_local_estoque and
        /// sifFornecedor fills p_nr_sif.
        /// </summary>
        public async Task ReceberDevolucao(int cdEmpresa, int cdFilial, string cdBarra, string cdUsuario, int cdItem, int cdLocalEstoqueEstorno, string cdPrograma, int cdOrdemCgt, int cdItemOrdemCgt, int cdMotivoMovimento, int cdPlataforma, int sifFornecedor, int? cdMotivoSequestro)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>  {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_barra",  cdBarra },
                        { "p_cd_item", cdItem },
                        { "p_cd_local_estoque", cdLocalEstoqueEstorno },
                        { "p_cd_sublocal_estoque", 1 },
                        { "p_cd_ordem_cgt", cdOrdemCgt },
                        { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                        { "p_id_usuario", cdUsuario },
                        { "p_cd_motivo", cdMotivoMovimento },
                        { "p_cd_plataforma", cdPlataforma },
                        { "p_cd_programa", cdPrograma },
                        { "p_nr_sif", sifFornecedor },
                        { "p_cd_motivo_sequestro", cdMotivoSequestro }
                };

                ORM.Execute("JALBEREX7527.PrcReceberDevolucao", parameters);
            });
        }

        /// <summary>
        /// cdBarraPalete is bound as p_nr_palete, and cdSubItemOrdemCgt is a required int here,
        /// unlike the nullable subitem in RetornarUltimoPaleteInserido.
        /// </summary>
        public async Task CancelarRecebimentoItem(
            int cdEmpresa,
            int cdFilial,
            int cdOrdemCgt,
            int cdItemOrdemCgt,
            int cdSubItemOrdemCgt,
            string cdBarraPalete,
            string cdUsuario,
            string cdPrograma,
            int cdMotivoMovimento,
            int cdPlataforma
        )
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
                    { "p_cd_subitem_ordem_cgt", cdSubItemOrdemCgt },
                    { "p_nr_palete", cdBarraPalete },
                    { "p_id_usuario", cdUsuario },
                    { "p_cd_motivo", cdMotivoMovimento },
                    { "p_cd_programa", cdPrograma },
                    { "p_cd_plataforma", cdPlataforma }
                };

                ORM.Execute("JALBEREX7527.PrcCancelarRecebTransfDevol", parameters);
            });
        }

        /// <summary>
        /// Writes each checked box with its own procedure call, taking every value, including the
        /// user, from the ControleEstoque entry. An empty list makes no call.
        /// </summary>
        public async Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas)
        {
            await Task.Run(() =>
            {
                // Entries are sent in list order; duplicates in the list are each sent.
                foreach (var caixa in caixasConferidas)
                {
                    var parameters = new Dictionary<string, object>()
                    {
                        { "p_cd_empresa", caixa.CdEmpresa },
                        { "p_cd_filial", caixa.CdFilial },
                        { "p_cd_item", caixa.CdItem },
                        { "p_cd_barra_palete", caixa.CdBarraPalete },
                        { "p_cd_barra_volume", caixa.CdBarraVolume },
                        { "p_cd_ordem_cgt", caixa.CdOrdemCgt },
                        { "p_cd_item_ordem_cgt", caixa.CdItemOrdemCgt },
                        { "p_id_situacao", caixa.IdSituacaoConferencia },
                        { "p_id_usuario", caixa.CdUsuario }
                    };

                    ORM.Execute("JALBEREX7527.PrcInserirConferenciaFato", parameters);
                }
            });
        }

        /// <summary>
        /// Removes one fact-check line identified by company, branch, item, pallet and box
        /// barcodes, order and order item; the palete string fills p_cd_barra_palete.
        /// </summary>
        public async Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_item", cdItem },
                    { "p_cd_barra_palete", palete },
                    { "p_cd_barra_volume", cdBarraVolume },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_item_ordem_cgt", cdItemOrdemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcExcluirConferenciaFato", parameters);
            });
        }

        /// <summary>
        /// Acts on the whole order in one procedure call instead of per box.
        /// </summary>
        public async Task EfetivarConferenciaFato(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_ordem_cgt", cdOrdemCgt }
                };

                ORM.Execute("JALBEREX7527.PrcEfetivarConferenciaFato", parameters);
            });
        }

        /// <summary>
        /// Needs only the order and user; company and branch are not passed to
        /// PrcFinalizarConferenciaRcb.
        /// </summary>
        public async Task FinalizarConferenciaRecebimento(int cdOrdemCgt, string cdUsuario)
        {
            await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_id_usuario", cdUsuario }
                };

                ORM.Execute("JALBEREX7527.PrcFinalizarConferenciaRcb", parameters);
            });
        }
    }
}
