/*
 * Holds one stock volume with its location, item, weights, dates, status, block reasons, and
 * origin and return invoices. Most properties carry a Description text with a snake_case name;
 * those with empty text or none have no such name. Three integer fields (IdStatusVolume,
 * IdPermiteTransferir, IdTipoPeso) are exposed again as enum properties that cast both ways over
 * the same stored value, so writing either side changes the other. Read-only label properties
 * format codes and names for display, returning null or an empty string when the source data is
 * absent.
 */
#region

using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

#endregion

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    ///     Modelo de dados do Controle de Estoque.
    /// </summary>
    public class ControleEstoque
    {
        #region Propriedades

        /// <summary>
        /// Key and location fields are plain ints, so unset values read as 0 rather than null.
        /// </summary>
        [Description("cd_empresa")] public int CdEmpresa { get; set; }
        [Description("cd_filial")] public int CdFilial { get; set; }
        [Description("cd_local_estoque")] public int CdLocalEstoque { get; set; }
        [Description("ds_local_estoque")] public string DsLocalEstoque { get; set; }
        [Description("cd_sublocal_estoque")] public int CdSubLocalEstoque { get; set; }
        /// <summary>
        /// Empty Description text, here and on several fields below, gives the property no
        /// snake_case name, unlike its neighbours.
        /// </summary>
        [Description("")] public string DsSubLocalEstoque { get; set; }
        [Description("dt_producao")] public DateTime DtProducao { get; set; }
        [Description("dt_atualizacao")] public DateTime DtAtualizacao { get; set; }
        [Description("dt_entrada_estoque")] public DateTime? DtEntradaEstoque { get; set; }
        [Description("cd_item")] public int CdItem { get; set; }
        [Description("nm_item")] public string NmItem { get; set; }
        [Description("ds_item")] public string DsItem { get; set; }
        [Description("ds_mascara_validade")] public string DsMascaraValidade { get; set; }
        [Description("ValidadeFormatada")] public string DsValidadeFormatada { get; set; }
        [Description("cd_destino_final")] public int CdDestinoFinal { get; set; }
        [Description("ds_destino_final")] public string DsDestinoFinalDescricao { get; set; }
        [Description("cd_barra_volume")] public string CdBarraVolume { get; set; }
        [Description("")] public string CdUsuario { get; set; }
        [Description("cd_barra_palete")] public string CdBarraPalete { get; set; }
        [Description("qt_pecas_volume")] public int QtPecasVolume { get; set; }
        [Description("")] public int QtPecasVolumeEmbSecundaria { get; set; }
        [Description("qt_peso_bruto")] public decimal QtPesoBruto { get; set; }
        [Description("qt_peso_liquido")] public decimal QtPesoLiquido { get; set; }
        [Description("qt_peso_medio")] public decimal QtPesoMedio { get; set; }
        [Description("qt_tara_primaria")] public decimal QtPesoTaraPrimaria { get; set; }
        [Description("qt_tara_secundaria")] public decimal QtPesoTaraSecundaria { get; set; }
        [Description("qt_peso_producao")] public decimal QtPesoProducao { get; set; }
        [Description("dt_validade")] public DateTime DtValidade { get; set; }
        [Description("DataValidadeOriginal")] public DateTime DtValidadeOriginal { get; set; }
        [Description("nr_lote_interno")] public string NrLoteInterno { get; set; }
        [Description("nr_shipping_mark")] public string NrShippingMark { get; set; }
        /// <summary>
        /// The Estoque quantities are all decimal, the piece count included, while QtPecasVolume
        /// above is an int.
        /// </summary>
        [Description("")] public decimal QtPecasVolumeEstoque { get; set; }
        [Description("")] public decimal QtPesoLiquidoEstoque { get; set; }
        [Description("")] public decimal QtPesoBrutoEstoque { get; set; }
        [Description("")] public decimal QtPesoTaraPrimariaEstoque { get; set; }
        [Description("")] public decimal QtPesoTaraSecundariaEstoque { get; set; }
        [Description("")] public decimal QtPesoProducaoEstoque { get; set; }        

        /// <summary>
        /// Stored status code; StatusVolume below reads and writes this same field.
        /// </summary>
        [Description("id_status_volume")] public int IdStatusVolume { get; set; }

        /// <summary>
        ///  Enum do status do Volume, (Recebido, Disponivel, Bloqueado, Saida) 
        ///  <para>
        ///  <seealso cref="StatusEstoque"/>
        /// </para>
        /// </summary>
        public StatusEstoque StatusVolume
        {
            // A plain cast with no range check: any stored int, even one StatusEstoque does not
            // define, comes back as an enum value.
            get => (StatusEstoque)IdStatusVolume;
            // Stores the enum's underlying number, so setting StatusVolume at once changes
            // IdStatusVolume and therefore DtSaida.
            set => IdStatusVolume = Convert.ToInt32(value);
        }

        [Description("dt_criacao_palete")] public DateTime? DtCriacaoPalete { get; set; }
        [Description("cd_motivo")] public int CdMotivoMovimento { get; set; }
        [Description("cd_motivo_sequestro")] public int? CdMotivoSequestro { get; set; }
        [Description("ds_motivo_sequestro")] public string DsMotivoSequestro { get; set; }
        [Description("cd_motivo_sequestro_ant")] public int? CdMotivoSequestroAnt { get; set; }
        [Description("ds_motivo_sequestro_ant")] public string DsMotivoSequestroAnt { get; set; }
        [Description("cd_tipo_motivo")] public int? CdTipoMotivoSequestro { get; set; }
        [Description("cd_grupo_tipo_motivo")] public int? CdGrupoTipoMotivoSequestro { get; set; }

        /// <summary>
        /// Backing number for PermiteTransferir; both views share this field.
        /// </summary>
        [Description("id_permite_transferir")]
        public int IdPermiteTransferir { get; set; }

        /// <summary>
        ///  Registro pode ser transferido
        ///  <para>
        ///  Status:0-Nao,1-Sim
        ///  <seealso cref="PermiteTransferirEnum"/>
        /// </para>
        /// </summary>
        public PermiteTransferirEnum PermiteTransferir
        {
            // Cast without checking, as for StatusVolume; a value outside the enum is returned as
            // is.
            get => (PermiteTransferirEnum)IdPermiteTransferir;
            set => IdPermiteTransferir = Convert.ToInt32(value);
        }


        /// <summary>
        /// Tagged id_martelo_abate yet typed as string, unlike the integer id_ fields.
        /// </summary>
        [Description("id_martelo_abate")] public string NrMarteloAbate { get; set; }

        [Description("dt_inicio_validade")] public DateTime DtInicioValidade { get; set; }
        [Description("dt_origem_validade")] public DateTime DtOrigemValidade { get; set; }
        /// <summary>
        /// No Description, unlike the order fields that follow.
        /// </summary>
        public int? CdOcPuxada { get; set; }
        [Description("cd_ordem_cgt")] public int CdOrdemCgt { get; set; }
        [Description("cd_item_ordem_cgt")] public int CdItemOrdemCgt { get; set; }
        [Description("cd_ordem_producao")] public int? CdOrdemProducao { get; set; }
        [Description("cd_turno")] public int CdTurno { get; set; }

        /// <summary>
        /// Private, so outside code reaches the stored weight type only through TipoPeso, which
        /// casts to and from this int.
        /// </summary>
        [Description("id_tipo_peso")]
        private int IdTipoPeso { get; set; }

        /// <summary>
        ///  Tipo de peso
        ///  <para>
        ///  <seealso cref="TipoPesoEnum"/>
        /// </para>
        /// </summary>
        public TipoPesoEnum TipoPeso { get => (TipoPesoEnum)IdTipoPeso; set => IdTipoPeso = Convert.ToInt32(value); }

        [Description("ds_observacao")] public string DsObservacao { get; set; }
        [Description("seq_oc")] public int? SeqOC { get; set; }
        [Description("seq_item_oc")] public int? SeqItemOC { get; set; }
        [Description("Etq_Dt_Atualizacao")] public DateTime? DtEtiqueta { get; set; }
        [Description("id_remessa_arm_exp")] public int IdRemessaArmExp { get; set; }
        [Description("nr_sif")] public int? NrSIF { get; set; }
        [Description("id_origem")] public int IdOrigem { get; set; }
        [Description("")] public string CdMarcaItem { get; set; }
        [Description("nr_certificado")] public string NrCertificadoCSN { get; set; }

        [Description("")] public DateTime DtCertificadoCSN { get; set; }
        [Description("")] public string DsObsDestinoCSN { get; set; }
        [Description("")] public string CdUsuarioCSN { get; set; }
        /// <summary>
        /// Defaults to 0, which DsFilialOrigemLabel treats as having no origin.
        /// </summary>
        [Description("cd_empresa_org")] public int CdEmpresaOrigem { get; set; } = 0;
        [Description("cd_filial_org")] public int CdFilialOrigem { get; set; } = 0;
        /// <summary>
        /// Nullable; NfOrigemLabel shows nothing while it is null or not above 0.
        /// </summary>
        [Description("cd_nf_org")] public long? NrNFOrigem { get; set; }
        [Description("cd_serie_org")] public string NrSerieOrigem { get; set; }

        /// <summary>
        /// The supplier and receipt-invoice fields below carry no Description.
        /// </summary>
        public int? CdBaseFornecedor { get; set; }
        public int? CdEstabFornecedor { get; set; }
        public long? NrNotaFicalRecebimento { get; set; }
        public string NrSerieNFRecebimento { get; set; }

        /// <summary>
        /// These fields mix plain ints for company and branch with a nullable invoice number.
        /// </summary>
        public int CdEmpresaRet { get; set; }
        public int CdFilialRet { get; set; }
        public long? NrNotaFiscalRet { get; set; }
        public string NrSerieNFRet { get; set; }
        public string CdUnidadeMedida { get; set; }

        [Description("cd_local")] public long? CdMercado { get; set; }
        public int IdSituacaoConferencia { get; set; }
        public bool IsCaixaPrevistaOC { get; set; }
        [Description("nr_lote_producao")] public int? NrLoteProducao { get; set; }
        [Description("cd_estocagem_posicao")] public int? CdEstocagemPosicao { get; set; }

        #endregion

        /// <summary>
        /// Retorna codigo de barras do volume com 9 digitos Exclusivo para relatorios
        /// </summary>
        public string CdBarraVolumeRdz => CdBarraVolume?.Substring(CdBarraVolume.Length - 9);

        #region Label

        /// <summary>
        /// Rotulo com o codigo e nome do item
        /// </summary>
        public string NmItemLabel => $"{CdItem} - {NmItem}";

        /// <summary>
        /// Rotulo com o codigo e do local de estoque
        /// </summary>
        public string DsLocalEstoqueLabel => $"{CdLocalEstoque} - {DsLocalEstoque}";

        /// <summary>
        /// A null NrNFOrigem makes the comparison false, so the label is null both when the number
        /// is missing and when it is 0 or less; e.g. 1234 with series "1" gives "1234-1".
        /// </summary>
        public string NfOrigemLabel => NrNFOrigem > 0
            ? $"{NrNFOrigem}-{NrSerieOrigem}"
            : null;

        /// <summary>
        /// Only CdEmpresaOrigem decides: company 10 and branch 2 give "10 / 2", while the default 0
        /// gives null even if the branch is set.
        /// </summary>
        public string DsFilialOrigemLabel => CdEmpresaOrigem > 0
            ? $"{CdEmpresaOrigem} / {CdFilialOrigem}"
            : null;
        /// <summary>
        /// Reports DtAtualizacao as the exit date only while the status is Saida; any other status
        /// gives null.
        /// </summary>
        public DateTime? DtSaida => IdStatusVolume == (int)StatusEstoque.Saida
            ? DtAtualizacao
            : (DateTime?)null;

        /// <summary>
        /// In the transfer motive group the block label shows the previous motive (the Ant fields),
        /// otherwise the current one; a null group compares false and takes the current branch.
        /// E.g. transfer group with previous code 7 and text X gives "7 - X"; a missing code in the
        /// chosen branch gives an empty string.
        /// </summary>
        public string DsBloqueioLabel => CdGrupoTipoMotivoSequestro == (int)GrupoMotivoEnum.Transferencia
            ? CdMotivoSequestroAnt.HasValue
                ? $"{CdMotivoSequestroAnt} - {DsMotivoSequestroAnt}"
                : string.Empty
            : CdMotivoSequestro.HasValue
                ? $"{CdMotivoSequestro} - {DsMotivoSequestro}"
                : string.Empty;

        /// <summary>
        /// Pairs with DsBloqueioLabel: in the transfer group the previous motive is shown as the
        /// block and the current code and text here; outside that group this label is always empty.
        /// </summary>
        public string DsRedirecionamentoLabel => CdGrupoTipoMotivoSequestro == (int)GrupoMotivoEnum.Transferencia
            ? CdMotivoSequestro.HasValue
                ? $"{CdMotivoSequestro} - {DsMotivoSequestro}"
                : string.Empty
            : string.Empty;

        /// <summary>
        /// Shows the volume barcode, so the text is whatever CdBarraVolume holds, null included.
        /// </summary>
        public override string ToString()
            => CdBarraVolume;
        #endregion
    }
}
