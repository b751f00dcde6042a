/*
 * Groups one deboning premium evaluation's header columns with its two child lists. No Description
 * maps the child lists, so they stay null until code fills them. AvaliacaoIndividual is an
 * ObservableCollection and raises collection change events when rows are added or removed, while
 * AvaliacaoColetiva is a plain List with no notification; changing either type changes what a
 * bound view sees.
 */
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Deboning premium evaluation of one cut, bone and section on one day: its approval and
    /// integration state, with the individual (per employee) and collective evaluations under it.
    /// </summary>
    public class AvaliacaoPremioDesossa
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

        [Description("cd_departamento")]
        public string IdSessao { get; set; }

        [Description("nm_departamento")]
        public string DsSessao { get; set; }

        [Description("dt_avaliacao")]
        public DateTime DtAvaliacao { get; set; }

        /// <summary>
        /// IdAprovada and IdIntegracao are plain int codes, while the matching dates are nullable,
        /// so a row can carry a status with no date.
        /// </summary>
        [Description("id_status_aprovado")]
        public int IdAprovada { get; set; }

        [Description("cd_matricula_aprovador")]
        public string CdGestorAprovador { get; set; }

        [Description("nm_gestor_aprovador")]
        public string NmGestorAprovador { get; set; }

        [Description("dt_aprovacao")]
        public DateTime? DtAprovacao { get; set; }

        [Description("id_integracao")]
        public int IdIntegracao { get; set; }

        [Description("dt_integracao")]
        public DateTime? DtIntegracao { get; set; }

        [Description("id_considera_coletiva")]
        public bool IdConsideraColetiva { get; set; }

        public List<AvaliacaoColetiva> AvaliacaoColetiva { get; set; }

        public ObservableCollection<AvaliacaoIndividual> AvaliacaoIndividual { get; set; }
    }
}
