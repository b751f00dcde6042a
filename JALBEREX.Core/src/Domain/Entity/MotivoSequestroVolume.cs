/*
 * Plain data for sequestering one volume: company, branch, item, volume and pallet barcodes,
 * slaughter and production dates, shift, sequence, relevance, stock location and the reason with
 * its description.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class MotivoSequestroVolume
    {
        #region Propriedades

        public int CdEmpresa { get; set; }
        public int CdFilial { get; set; }
        public int CdItem { get; set; }
        public string CdBarraVolume { get; set; }
        public DateTime DtAbate { get; set; }
        public DateTime DtProducao { get; set; }
        public int CdTurno { get; set; }
        public int NrSequencia { get; set; }
        public int NrRelevancia { get; set; }
        public int CdLocalEstoque { get; set; }
        public int CdMotivoSequestro { get; set; }
        /// <summary>
        /// Keeps the previous reason code next to the current one; both are plain ints that read 0
        /// when unset.
        /// </summary>
        public int CdMotivoSequestroAnt { get; set; }
        public string DsObservacao { get; set; }
        public string CdBarraPalete { get; set; }
        public string DsMotivoSequestro { get; set; }

        #endregion
    }
}
