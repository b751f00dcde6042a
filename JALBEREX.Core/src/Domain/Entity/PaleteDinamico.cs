/*
 * A pallet being built on a platform. It holds the item, start time, status and current and
 * maximum item counts. Derived properties give the remaining capacity, a shortened barcode and an
 * item label.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class PaleteDinamico
    {
        #region Encapsulamento

        [Description("cd_barra_palete")]
        public string CdBarraPalete { get; set; }

        /// <summary>
        /// A public field rather than a property. Code that enumerates only properties will not see
        /// it, even though it has a Description name.
        /// </summary>
        [Description("cd_barra_volume")]
        public string CdBarraVolume;

        [Description("cd_plataforma")]
        public int CdPlataforma { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        /// <summary>
        /// Also a field, and it has no Description name.
        /// </summary>
        public string CdPrograma;

        [Description("dt_inicio_paletizacao")]
        public DateTime DtInicioPaletizacao { get; set; }

        [Description("dt_atualizacao")]
        public DateTime? DtAtualizacao { get; set; }

        [Description("id_usuario")]
        public string CdUsuario { get; set; }

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("qt_itens")]
        public int QtItens { get; set; }

        [Description("max_item_palete")]
        public int QtMaxItemPalete { get; set; }

        [Description("volume")]
        public int QtVolume { get; set; }

        [Description("peso_liquido")]
        public decimal QtPesoLiquido { get; set; }

        [Description("descricao")]
        public string NmItem { get; set; }

        [Description("status")]
        public int IdStatusPalete { get; set; }
        /// <summary>
        /// Casts IdStatusPalete without checking that the value is defined in StatusPaleteEnum.
        /// </summary>
        public StatusPaleteEnum StatusPalete
        {
            get { return (StatusPaleteEnum)IdStatusPalete; }
            set { IdStatusPalete = (int)value; }
        }

        [Description("id_faixa")]
        public int IdFaixa { get; set; }

        public int DifVolume
        {
            // Remaining room on the pallet. For example, a maximum of 48 with 40 items gives 8.
            // The result goes negative when QtItens exceeds the maximum.
            get { return QtMaxItemPalete - QtItens; }
        }
        public string CdBarraPaleteRdz
        {
            // Last nine characters of the barcode, or null for a null barcode. A barcode shorter
            // than nine characters throws, as in Palete.
            get { return CdBarraPalete?.Substring(CdBarraPalete.Length - 9); }
        }

        public string NmItemLabel
        {
            get
            {
                // Produces "code - name", with a null NmItem rendered as empty text.
                return CdItem + " - " + NmItem;
            }
        }

        public string Descricao { get; set; }

        #endregion
    }
}
