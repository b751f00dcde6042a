/*
 * Plain data holder tying one pallet barcode to a CdOrdemCgt and its CdItemOrdemCgt line, with a
 * production date, a volume and an optional sequence number.
 */
using System;

using JALBEREX.Common;
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Entity
{
    public class Reserva
    {
        #region Propriedades

        [Description("OrdemCgt")]
        public int CdOrdemCgt { get; set; }
        [Description("ItemOrdemCgt")]
        public int CdItemOrdemCgt { get; set; }
        [Description("CdBarraPalete")]
        public string CdBarraPalete { get; set; }
        [Description("DtProducao")]
        public DateTime DtProducao { get; set; }
        [Description("QtVolume")]
        public int QtVolume { get; set; }
        /// <summary>
        /// This is the only nullable number here, so an absent sequence stays null instead of
        /// becoming 0.
        /// </summary>
        [Description("NrSequenciaCgt")]
        public int? NrSequenciaCgt { get; set; }

        #endregion

        #region Herança

        #endregion

        #region Interfaces

        #endregion

        #region Métodos Publicos

        public override string ToString()
        {
            // Shows the reservation as its pallet barcode alone, and returns null when
            // CdBarraPalete was never set.
            return CdBarraPalete;
        }

        #endregion

        #region Métodos Privados

        #endregion
    }
}
