/*
 * Holds one received lot within an inspection: supplier lot number, sequence, received quantity,
 * production and expiry dates, silo, status and user. It also carries untagged print and
 * NNC-selection fields.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoRecebimentoLotes
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("NR_LOTE_FORNEC")]
        public string NrLoteFornecedor { get; set; }

        [Description("NR_SEQ")]
        public int NrSeqLote { get; set; }

        [Description("QT_ITEM_RCB")]
        public decimal? QtItemRecebido { get; set; }

        /// <summary>
        /// Both dates are not nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        [Description("DT_PRODUCAO")]
        public DateTime DtProducao { get; set; }

        [Description("DT_VALIDADE")]
        public DateTime DtValidade { get; set; }

        [Description("CD_SILO")]
        public int? CdSilo { get; set; }

        [Description("ID_SITUACAO")]
        public string IdSituacao { get; set; }

        [Description("ID_USUARIO")]
        public string IdUsuario { get; set; }

        /// <summary>
        /// Starts true, so a new lot is marked for printing unless cleared.
        /// </summary>
        public bool Imprimir { get; set; } = true;

        /// <summary>
        /// Nullable, so "no count given" differs from zero.
        /// </summary>
        public int? QtImpressao { get; set; }

        /// <summary>
        /// An untagged flag and quantity, used to mark the lot and the deviating amount for an NNC.
        /// </summary>
        public bool SelecionaNNC { get; set; }
        public decimal? QtDesvio { get; set; }
    }
}
