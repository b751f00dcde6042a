/*
 * Identifies a grouping pallet by company, branch and code, along with the user who created it and
 * when.
 */
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class PaleteAgrupador
    {
        #region Encapsulamento

        public int CdEmpresa { get; set; }

        public int CdFilial { get; set; }

        public string CdPaleteAgrupador { get; set; }

        public string CdUsuario { get; set; }

        public DateTime DtCriacao { get; set; }

        #endregion
    }
}
