/*
 * A temporary pallet and volume pairing at a weighing platform. It records scale weight, weighing
 * time, status, item, band, a third-party pallet code and a status description, each mapped
 * through a snake_case Description name.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class PaleteTemporario
    {
        #region Encapsulamento

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_barra_palete")]
        public string CdBarraPalete { get; set; }

        [Description("cd_barra_volume")]
        public string CdBarraVolume { get; set; }

        [Description("qt_peso_balanca")]
        public decimal QtPesoBalanca { get; set; }

        /// <summary>
        /// Nullable, so a record can exist before it has been weighed, while QtPesoBalanca then
        /// reads 0.
        /// </summary>
        [Description("dt_pesagem")]
        public DateTime? DtPesagem { get; set; }

        [Description("cd_plataforma")]
        public int CdPlataforma { get; set; }

        /// <summary>
        /// A raw int, with no enum wrapper as on Palete. DsSituacao carries its text.
        /// </summary>
        [Description("id_situacao_palete")]
        public int IdSituacaoPalete { get; set; }

        [Description("cd_usuario")]
        public string CdUsuario { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("id_faixa")]
        public int IdFaixa { get; set; }

        [Description("cd_palete_terceiro")]
        public string CdPaleteTerceiro { get; set; }

        [Description("ds_situacao")]
        public string DsSituacao { get; set; }

        #endregion
    }
}
