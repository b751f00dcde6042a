using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Palete Fisico da OC e Quantidades Min e Max
    /// </summary>
    public class OrdemCarregamentoPaleteFisico
    {
        /// <summary>
        /// Weight limits and pallet quantity for one item on one load order, so CdOrdemCgt and
        /// CdItem together pick the row.
        /// </summary>
        public int CdOrdemCgt { get; set; }
        public int CdItem { get; set; }
        public decimal QtMinima { get; set; }
        public decimal QtMaxima { get; set; }
        public decimal QtPalete { get; set; }
        public decimal IdIntegracao { get; set; }
        public DateTime DtAtualizacao { get; set; }
        public string IdUsuario { get; set; }
    }
}
