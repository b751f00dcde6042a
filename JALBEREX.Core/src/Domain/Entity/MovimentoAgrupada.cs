/*
 * Groups movements of one item under a pallet barcode, carrying a piece quantity and the movement
 * sequence numbers; Sequencias stays null until assigned.
 */
using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class MovimentoAgrupada
    {
        #region Propriedades

        public int CodigoItem { get; set; }

        public decimal QuantidadePecasVolume { get; set; }

        public List<int> Sequencias { get; set; }

        public string CodigoBarraPaleteAgrupador { get; set; }

        #endregion
    }
}
