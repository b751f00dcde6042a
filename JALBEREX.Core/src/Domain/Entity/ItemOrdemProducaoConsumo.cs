/*
 * Describes one consumption entry against a production order item, identified by company, branch,
 * order number and sequence, item, production date, pallet and volume barcodes, shift and validity
 * start. QtVolume is a required whole count, while QtConsumo, CdDeposito and CdMotivo are nullable
 * and may be left unset. CdUsuario and CdPrograma are free text stored alongside the entry.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemOrdemProducaoConsumo
    {
        [Description("")]
        public int CdEmpresa { get; set; }

        [Description("")]
        public int CdFilial{ get; set; }

        [Description("")]
        public int NrOrdem { get; set; }

        [Description("")]
        public int SqOrdem { get; set; }

        [Description("")]
        public int CdItem { get; set; }

        [Description("")]
        public DateTime DtProducao { get; set; }

        [Description("")]
        public string CdBarraPalete { get; set; }

        [Description("")]
        public string CdBarraVolume { get; set; }

        [Description("")]
        public int CdTurno { get; set; }

        [Description("")]
        public DateTime DtInicioValidade { get; set; }

        [Description("")]
        public int QtVolume { get; set; }

        [Description("")]
        public decimal? QtConsumo { get; set; }

        [Description("")]
        public string CdUsuario { get; set; }

        [Description("")]
        public string CdPrograma { get; set; }

        [Description("")]
        public int? CdDeposito { get; set; }

        [Description("")]
        public int? CdMotivo { get; set; }
    }
}
