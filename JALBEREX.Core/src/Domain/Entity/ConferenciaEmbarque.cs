/*
 * Holds one record keyed by company, branch, loading order, grouping pallet, pallet and volume
 * barcodes, item, production date, shift and validity start. Alongside those keys it carries
 * separated and conferred volume counts and stock weight and tare figures. Each stored property
 * carries a Description attribute with a readable name. The only logic is the one computed
 * difference, so callers simply fill the record and read it back.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class ConferenciaEmbarque
    {
        [Description("CodigoEmpresa")]
        public int CdEmpresa { get; set; }
        [Description("CodigoFilial")]
        public int CdFilial { get; set; }
        [Description("CodigoOrdemCgt")]
        public int CdOrdemCgt { get; set; }
        [Description("CodigoPaleteAgrupador")]
        public string CdPaleteAgrupador { get; set; }
        [Description("CodigoBarraPalete")]
        public string CdBarraPalete { get; set; }
        [Description("CodigoBarraVolume")]
        public string CdBarraVolume { get; set; }
        [Description("DataInicioValidade")]
        public DateTime DtInicioValidade { get; set; }
        [Description("DataProducao")]
        public DateTime DtProducao { get; set; }
        [Description("CodigoTurno")]
        public int CdTurno { get; set; }
        [Description("CodigoItem")]
        public int CdItem { get; set; }
        [Description("QtVolumeSeparado")]
        public int QtVolumeSeparado { get; set; }
        [Description("QtVolumeConferido")]
        public int QtVolumeConferido { get; set; }
        /// <summary>
        /// Computed on every read rather than stored: QtVolumeSeparado minus QtVolumeConferido, so
        /// 10 and 7 give 3. It goes negative when QtVolumeConferido exceeds QtVolumeSeparado, and
        /// unlike the stored properties it has no Description attribute.
        /// </summary>
        public int QtVolumeDiferenca { get { return QtVolumeSeparado - QtVolumeConferido; } }
        [Description("QtVolumeEstoque")]
        public int QtVolumeEstoque { get; set; }
        [Description("QtPesoLiquidoEstoque")]
        public decimal QtPesoLiquidoEstoque { get; set; }
        [Description("QtPesoBrutoEstoque")]
        public decimal QtPesoBrutoEstoque { get; set; }
        [Description("QtPesoProducaoEstoque")]
        public decimal QtPesoProducaoEstoque { get; set; }
        [Description("QtTaraPrimariaEstoque")]
        public decimal QtTaraPrimariaEstoque { get; set; }
        [Description("QtTaraSecundariaEstoque")]
        public decimal QtTaraSecundariaEstoque { get; set; }
        [Description("Situacao")]
        public int IdSituacao { get; set; }
        [Description("IdUsuario")]
        public string IdUsuario { get; set; }
        [Description("DataAtualizacao")]
        public DateTime DtAtualizacao { get; set; }
    }
}
