/*
 * Holds a sequestration reason with its type, type group, position type and last update user and
 * date; ToString shows it as "code - description".
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class MotivoSequestro
    {
        #region Propriedades

        /// <summary>
        /// Tags here are uppercase, unlike the lowercase tags on the other entities.
        /// </summary>
        [Description("CD_MOTIVO_INTERDICAO_ETQ")]
        public int Codigo { get; set; }

        [Description("DS_MOTIVO_INTERDICAO_ETQ")]
        public string Descricao { get; set; }

        [Description("CD_TIPO_MOTIVO")]
        public int CdTipo { get; set; }

        [Description("DS_TIPO_MOTIVO")]
        public string DsTipo { get; set; }

        [Description("ID_USUARIO")]
        public string CdUsuario { get; set; }

        [Description("DT_ATUALIZACAO")]
        public DateTime DtAtualizacao { get; set; }

        [Description("CD_GRUPO_TIPO_MOTIVO")]
        public int CdGrupoTipo { get; set; }

        [Description("CD_TIPO_POSICAO")]
        public int CdTipoPosicao { get; set; }

        #endregion

        /// <summary>
        /// Same format as MotivoMovimento, e.g. Codigo 7 and Descricao "X" give "7 - X".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Codigo, this.Descricao);
        }
    }
}
