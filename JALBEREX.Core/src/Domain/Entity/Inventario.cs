/*
 * Describes an inventory header: company, branch and code, situation, opening and closing dates,
 * stock location, physical-position flags, and the users who opened and last changed it. Most
 * properties carry a Description name. Status and Descricao are typed and display views over
 * stored values, and Aprovador links the approver entry.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class Inventario
    {
        #region "Properties"

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_inventario")]
        public int Codigo { get; set; }
        
        [Description("id_situacao")]
        public int IdSituacao { get; set; }

        /// <summary>
        /// Has no storage of its own. It casts IdSituacao to and from StatusInventarioEnum, so
        /// setting either one changes both. An int with no matching member is kept as is, because
        /// the cast does not check it.
        /// </summary>
        public StatusInventarioEnum Status
        {
            get { return (StatusInventarioEnum)IdSituacao; }
            set { IdSituacao = (int)value; }
        }

        [Description("cd_usuario_abertura")]
        public string IdUsuarioAbertura { get; set; }

        [Description("dt_abertura")]
        public DateTime DtAbertura { get; set; }

        [Description("dt_fechamento")]
        public DateTime DtFechamento { get; set; }

        [Description("cd_local_estocagem")]
        public int CdLocalEstocagem { get; set; }

        [Description("id_atualiza_posicao_fisica")]
        public int IdAtualizaPosicaoFisica { get; set; }

        [Description("id_limpa_posicao_fisica")]
        public int IdLimpaPosicaoFisica { get; set; }

        [Description("ds_observacao")]
        public string DsObservacao { get; set; }

        [Description("id_usuario_alteracao")]
        public string IdUsuarioAtualizacao { get; set; }

        [Description("dt_atualizacao")]
        public DateTime DtAtualizacao { get; set; }

        #endregion

        #region "Methods"

        public override string ToString()
        {
            return Descricao;
        }

        #endregion

        #region "Helpers"
        public string Descricao
        {
            get
            {
                // A code of zero or below yields the placeholder "..." instead of a formatted
                // line. Otherwise code 15 gives "15 - ", then DtAbertura as day/month/year, then "
                // - " and the text that EnumConvert.ToStringDescription returns for Status. The
                // slash in the format is replaced by the current culture's date separator.
                if (Codigo <= 0)
                {
                    return "...";
                }

                return string.Format("{0} - {1} - {2}", Codigo, DtAbertura.ToString("dd/MM/yyyy"), EnumConvert.ToStringDescription(Status));
            }
        }

        [Description("")]
        public string NmUsuarioAbertura { get; set; }

        [Description("")]
        public string NmUsuarioAtualizacao { get; set; }

        #endregion

        #region "Aprovação"

        [Description("")]
        public AprovadoresInventario Aprovador { get; set; }
        #endregion
    }
}
