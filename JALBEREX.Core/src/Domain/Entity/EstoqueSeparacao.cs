/*
 * Plain data holder linking a pallet barcode pair and a storage position to an item, a CdOrdemCgt,
 * a trailer plate and a destination location and position. Only NmItemLabel is computed, and it is
 * the one property without a Description attribute.
 */
using JALBEREX.Common;
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Entity
{
    public class EstoqueSeparacao
    {
        #region Propriedades

        [Description("CdBarraPalete")]
        public string CdBarraPalete { get; set; }
        [Description("CdBarraPaleteRdz")]
        public string CdBarraPaleteRdz { get; set; }
        [Description("CdEstocagemPosicao")]
        public int CdEstocagemPosicao { get; set; }
        [Description("Endereco")]
        public string DsEndereco { get; set; }

        [Description("CdItem")]
        public int CdItem { get; set; }
        [Description("NomeItem")]
        public string NmItem { get; set; }
        /// <summary>
        /// Rebuilt on each read from CdItem and NmItem, e.g. 1520 and "Item A" give "1520 - Item
        /// A". A null NmItem yields "1520 - " because string.Format renders null as empty text.
        /// </summary>
        public string NmItemLabel { get => string.Format("{0} - {1}", CdItem, NmItem); }

        [Description("OrdemCgt")]
        public int CdOrdemCgt { get; set; }
        [Description("CdPlacaCarreta")]
        public string CdPlacaCarreta { get; set; }
        [Description("CdLocalEstocagemDestino")]
        public int CdLocalEstocagemDestino { get; set; }
        [Description("CdPosicaoDestino")]
        public int CdPosicaoDestino { get; set; }
        [Description("DsPosicaoDestino")]
        public string DsPosicaoDestino { get; set; }
        [Description("Volume")]
        public int QtVolume { get; set; }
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
