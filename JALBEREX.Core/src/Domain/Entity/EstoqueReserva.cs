/*
 * Plain property bag with no behaviour: company and branch codes, a pallet barcode pair, an
 * address, an item with two dates, volume and weight quantities, and reserved counterparts of
 * volume and net weight. Each property carries a Description attribute whose text often differs
 * from the property name. For example, CdEmpresa is tagged "CodigoEmpresa", so any mapping done by
 * attribute text must use that text rather than the property name.
 */
using System;

using JALBEREX.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JALBEREX.Core.Domain.Entity
{
    public class EstoqueReserva
    {
        #region Propriedades

        [Description("CodigoEmpresa")]
        public int CdEmpresa { get; set; }
        [Description("CodigoFilial")]
        public int CdFilial { get; set; }
        [Description("CdBarraPalete")]
        public string CdBarraPalete { get; set; }
        [Description("CdBarraPaleteRdz")]
        public string CdBarraPaleteRdz { get; set; }
        [Description("Endereco")]
        public string DsEndereco { get; set; }

        [Description("CodigoItem")]
        public int CdItem { get; set; }
        [Description("NomeItem")]
        public string NmItem { get; set; }
        [Description("DataOrigemValidade")]
        public DateTime DtOrigemValidade { get; set; }
        [Description("DataValidade")]
        public DateTime DtValidade { get; set; }
        [Description("Volume")]
        public int QtVolume { get; set; }
        [Description("PesoLiquido")]
        public decimal QtPesoLiquido { get; set; }
        [Description("PesoBruto")]
        public decimal QtPesoBruto { get; set; }
        /// <summary>
        /// Nothing here ties the reserved figures to QtVolume or QtPesoLiquido, so a reserved value
        /// above the total is kept exactly as set. There is no reserved counterpart for gross
        /// weight.
        /// </summary>
        [Description("VolumeReservado")]
        public int QtVolumeReservado { get; set; }
        [Description("PesoLiquidoReservado")]
        public decimal QtPesoLiquidoReservado { get; set; }
        [Description("CodigoLocalEstoque")]
        public int CdLocalEstoque { get; set; }
        [Description("CodigoEmpresaOrigem")]
        public int CdEmpresaOrigem { get; set; }
        [Description("CodigoFilialOrigem")]
        public int CdFilialOrigem { get; set; }
        [Description("IdRemessaArmExp")]
        public int IdRemessaArmExp { get; set; }

        #endregion

        #region Herança

        #endregion

        #region Interfaces

        #endregion

        #region Métodos Publicos

        #endregion

        #region Métodos Privados

        #endregion
    }
}
