/*
 * Holds one sample row of a collective evaluation. It carries the keys it shares with the
 * evaluation (company, branch, cut, bone, section, date and sequence), the sample quantity, and
 * who launched and approved it. Each Description names the column the property maps to, so
 * changing a Description changes which column fills the property.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// One weighed bone sample of a collective evaluation.
    /// </summary>
    public class AmostragemColetiva
    {
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("id_tipo_corte")]
        public int? IdTipoCorte { get; set; }

        [Description("ds_tipo_corte")]
        public string DsTipoCorte { get; set; }

        [Description("id_tipo_osso")]
        public int? IdTipoOsso { get; set; }

        [Description("ds_tipo_osso")]
        public string DsTipoOsso { get; set; }

        /// <summary>
        /// IdSessao and DsSessao map to the department code and name columns; the code is held as a
        /// string.
        /// </summary>
        [Description("cd_departamento")]
        public string IdSessao { get; set; }

        [Description("nm_departamento")]
        public string DsSessao { get; set; }

        [Description("dt_avaliacao")]
        public DateTime DtAvaliacao { get; set; }

        /// <summary>
        /// SequenciaAvaliacao and SeqOsso come from two separate sequence columns, the launch and
        /// the bone launch, and both are nullable.
        /// </summary>
        [Description("seq_lancamento")]
        public int? SequenciaAvaliacao { get; set; }

        [Description("seq_lancamento_osso")]
        public int? SeqOsso { get; set; }

        [Description("qt_amostra")]
        public decimal? QtAmostra { get; set; }

        [Description("id_considera_coletiva")]
        public bool IdConsideraColetiva { get; set; }

        [Description("id_alteracao_gestor")]
        public bool IdAlteraGestor { get; set; }

        /// <summary>
        /// IdLibera has no Description, so no column maps to it; it stays false until code sets it.
        /// </summary>
        public bool IdLibera { get; set; }

        [Description("cd_matricula_aprovador")]
        public string CdGestorAprovador { get; set; }

        [Description("nm_gestor_aprovador")]
        public string NmGestorAprovador { get; set; }

        [Description("id_usuario_lcto")]
        public string IdUsuarioLcto { get; set; }

        [Description("nm_usuario_lcto")]
        public string NmUsuarioLcto { get; set; }

        [Description("dt_lancamento")]
        public DateTime? DtLancamento { get; set; }

        [Description("id_status_aprovado")]
        public int IdAprovada { get; set; }

        [Description("dt_aprovacao")]
        public DateTime? DtAprovacao { get; set; }
    }
}
