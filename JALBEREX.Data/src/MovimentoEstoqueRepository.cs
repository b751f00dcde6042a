/*
 * Records stock movements by sending a movement's fields to two ORM procedures: a full per-volume
 * movement and a shorter pallet movement. Each method copies values from the MovimentoEstoque and
 * its nested ControleEstoque into a new name-to-value dictionary. It then calls ORM.Execute on a
 * thread-pool thread and discards any result. The two methods do not call each other and share no
 * state, so either can be called on its own in any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
namespace JALBEREX.Data
{
    /// <summary>
    /// Each call builds its own parameter dictionary, so concurrent calls share only what
    /// BaseRepository keeps from the constructor arguments.
    /// </summary>
    public class MovimentoEstoqueRepository : BaseRepository, IMovimentoEstoqueRepository
    {
        public MovimentoEstoqueRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// Sends one volume-level movement with every stored field, including weights, lots,
        /// validity dates, supplier, receiving document and purchase-order sequences, to
        /// JALBEREX7520.PrcGerarMovimento.
        /// </summary>
        public async Task InserirMovimento(MovimentoEstoque me)
        {
            // The ORM call runs synchronously inside Task.Run; anything it throws, including a
            // NullReferenceException from a null me or me.ControleEstoque while building
            // parameters, is rethrown when the caller awaits.
            await Task.Run(() =>
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so each procedure
                // parameter name may be added only once.
                var parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", me.ControleEstoque.CdEmpresa);
                parameters.Add("p_cd_filial", me.ControleEstoque.CdFilial);
                // The procedure's p_id_movimento_estoque parameter receives the movement-type
                // identifier, IdTipoMovimentacao.
                parameters.Add("p_id_movimento_estoque", me.IdTipoMovimentacao);
                parameters.Add("p_cd_local_estoque", me.ControleEstoque.CdLocalEstoque);
                parameters.Add("p_cd_sublocal_estoque", me.ControleEstoque.CdSubLocalEstoque);
                // The production date is passed as it is here, with no range filtering;
                // InserirMovimentoPalete filters it.
                parameters.Add("p_dt_producao", me.ControleEstoque.DtProducao);
                parameters.Add("p_cd_item", me.ControleEstoque.CdItem);
                parameters.Add("p_cd_barra_volume", me.ControleEstoque.CdBarraVolume);
                parameters.Add("p_cd_usuario", me.ControleEstoque.CdUsuario);
                parameters.Add("p_qt_pecas_volume", me.ControleEstoque.QtPecasVolume);
                parameters.Add("p_qt_peso_bruto", me.ControleEstoque.QtPesoBruto);
                parameters.Add("p_qt_peso_liquido", me.ControleEstoque.QtPesoLiquido);
                parameters.Add("p_qt_peso_tara_primaria", me.ControleEstoque.QtPesoTaraPrimaria);
                parameters.Add("p_qt_peso_tara_secundaria", me.ControleEstoque.QtPesoTaraSecundaria);
                parameters.Add("p_qt_peso_producao", me.ControleEstoque.QtPesoProducao);
                parameters.Add("p_dt_validade", me.ControleEstoque.DtValidade);
                parameters.Add("p_nr_lote_interno", me.ControleEstoque.NrLoteInterno);
                parameters.Add("p_cd_turno", me.ControleEstoque.CdTurno);
                // The production-order parameter is named p_nr_ordem_producao but is filled from
                // CdOrdemProducao.
                parameters.Add("p_nr_ordem_producao", me.ControleEstoque.CdOrdemProducao);
                // Values that describe this particular movement (volume id, operation, third-party
                // barcode and lot, origin volume, platform, terminal data) come from me itself.
                // Stock-record values come from me.ControleEstoque.
                parameters.Add("p_id_volume", me.IdVolume);
                parameters.Add("p_cd_operacao_estoque", me.CdOperacao);
                parameters.Add("p_cd_barra_palete", me.ControleEstoque.CdBarraPalete);
                parameters.Add("p_cd_barra_terceiro", me.CdBarraTerceiro);
                parameters.Add("p_nr_lote_terceiro", me.NrLoteTerceiro);
                parameters.Add("p_id_martelo_abate", me.ControleEstoque.NrMarteloAbate);
                parameters.Add("p_dt_inicio_validade", me.ControleEstoque.DtInicioValidade);
                parameters.Add("p_cd_motivo", me.ControleEstoque.CdMotivoMovimento);
                parameters.Add("p_cd_oc_puxada", me.ControleEstoque.CdOcPuxada);
                parameters.Add("p_cd_ordem_cgt", me.ControleEstoque.CdOrdemCgt);
                parameters.Add("p_cd_item_ordem_cgt", me.ControleEstoque.CdItemOrdemCgt);
                parameters.Add("p_cd_barra_volume_ori", me.CdBarraVolumeOrigem);
                parameters.Add("p_cd_plataforma", me.CdPlataforma);
                parameters.Add("p_ds_observacao", me.DsObservacao);
                parameters.Add("p_sq_movimento_origem", me.SqOrigem);
                parameters.Add("p_cd_programa", me.CdPrograma);
                parameters.Add("p_cd_item_destino", me.CdItemDestino);
                parameters.Add("p_qt_pecas_eml_secundaria", me.ControleEstoque.QtPecasVolumeEmbSecundaria);
                parameters.Add("p_nr_sif", me.ControleEstoque.NrSIF);
                parameters.Add("p_dt_terminal", me.DtTerminal);
                parameters.Add("p_cd_turno_terminal", me.CdTurnoTerminal);
                parameters.Add("p_cd_rfid", null);
                parameters.Add("p_cd_motivo_sequestro", me.ControleEstoque.CdMotivoSequestro);
                parameters.Add("p_cd_motivo_sequestro_ant", me.ControleEstoque.CdMotivoSequestroAnt);
                parameters.Add("p_dt_entrada_estoque", me.ControleEstoque.DtEntradaEstoque);
                parameters.Add("p_id_status_palete", me.IdStatusPalete);
                parameters.Add("p_cd_base_fornecedor", me.ControleEstoque.CdBaseFornecedor);
                parameters.Add("p_cd_estab_fornecedor", me.ControleEstoque.CdEstabFornecedor);
                // The receiving invoice number and series fill the generic document code and
                // series parameters.
                parameters.Add("p_cd_documento", me.ControleEstoque.NrNotaFicalRecebimento);
                parameters.Add("p_cd_serie_documento", me.ControleEstoque.NrSerieNFRecebimento);
                parameters.Add("p_seq_oc", me.ControleEstoque.SeqOC);
                parameters.Add("p_seq_item_oc", me.ControleEstoque.SeqItemOC);
                parameters.Add("p_nr_lote_producao", me.ControleEstoque.NrLoteProducao);
                parameters.Add("p_nr_shipping_mark", me.ControleEstoque.NrShippingMark);
                // The call takes only the procedure name and the dictionary, and no return value
                // is read.
                this.ORM.Execute("JALBEREX7520.PrcGerarMovimento", parameters);
            });
        }

        /// <summary>
        /// Sends a pallet-level movement with a smaller parameter set to
        /// JALBEREX7520.PrcGerarMovimentoPalete. It omits weights, volume barcodes and lots, and
        /// adds two supply stock-location codes.
        /// </summary>
        public async Task InserirMovimentoPalete(MovimentoEstoque me)
        {
            await Task.Run(() =>
            {
                DateTime? _dtProducao = null;
                // Both comparisons are strict, so a value equal to DateTime.MinValue or
                // DateTime.MaxValue fails them and _dtProducao stays null. Any date strictly
                // between those bounds, for example 2 January of year 1, is sent unchanged.
                if (me.ControleEstoque.DtProducao > DateTime.MinValue && me.ControleEstoque.DtProducao < DateTime.MaxValue)
                    _dtProducao = me.ControleEstoque.DtProducao;

                var parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", me.ControleEstoque.CdEmpresa);
                parameters.Add("p_cd_filial", me.ControleEstoque.CdFilial);
                parameters.Add("p_cd_barra_palete", me.ControleEstoque.CdBarraPalete);
                parameters.Add("p_cd_item", me.ControleEstoque.CdItem);
                parameters.Add("p_id_movimento_estoque", me.IdTipoMovimentacao);
                parameters.Add("p_cd_local_estoque", me.ControleEstoque.CdLocalEstoque);
                parameters.Add("p_cd_usuario", me.ControleEstoque.CdUsuario);
                parameters.Add("p_cd_operacao_estoque", me.CdOperacao);
                parameters.Add("p_cd_motivo", me.ControleEstoque.CdMotivoMovimento);
                parameters.Add("p_cd_sublocal_estoque", me.ControleEstoque.CdSubLocalEstoque);
                parameters.Add("p_cd_programa", me.CdPrograma);
                parameters.Add("p_ds_observacao", me.DsObservacao);
                // The filtered date is sent, so an out-of-range production date reaches the
                // procedure as null rather than as its raw value.
                parameters.Add("p_dt_producao", _dtProducao);
                parameters.Add("p_cd_item_destino", me.CdItemDestino);
                parameters.Add("p_cd_plataforma", me.CdPlataforma);
                parameters.Add("p_cd_ordem_cgt", me.ControleEstoque.CdOrdemCgt);
                parameters.Add("p_cd_item_ordem_cgt", me.ControleEstoque.CdItemOrdemCgt);
                parameters.Add("p_nr_sif", me.ControleEstoque.NrSIF);
                parameters.Add("p_cd_motivo_sequestro", me.ControleEstoque.CdMotivoSequestro);
                parameters.Add("p_seq_oc", me.ControleEstoque.SeqOC);
                parameters.Add("p_seq_item_oc", me.ControleEstoque.SeqItemOC);
                // These origin and destination supply locations are read from me directly and
                // appear only in the pallet variant.
                parameters.Add("p_cd_local_etq_spm_org", me.CdLocalEstoqueSuprimentoOrg);
                parameters.Add("p_cd_local_etq_spm_dst", me.CdLocalEstoqueSuprimentoDst);
                this.ORM.Execute("JALBEREX7520.PrcGerarMovimentoPalete", parameters);
            });
        }
    }
}
