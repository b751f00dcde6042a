using JALBEREX.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Collective (team) evaluation of one launch sequence, with its bone samples.
    /// </summary>
    public class AvaliacaoColetiva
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

        [Description("seq_lancamento")]
        public int? Sequencia { get; set; }

        [Description("id_considera_coletiva")]
        public bool IdConsideraColetiva { get; set; }

        [Description("id_alteracao_gestor")]
        public bool IdAlteraGestor { get; set; }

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

        /// <summary>
        /// Employees evaluated only in the collective.
        /// </summary>
        public List<string> MatSomenteColetivas { get; set; }

        /// <summary>
        /// Starts with the ten sample boxes of a collective evaluation (SeqOsso 1 to 10), open for
        /// entry; stored samples replace them by SeqOsso. A copy read from JSON takes the copied
        /// list in their place.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<AmostragemColetiva> AmostragensColetivas { get; set; } =
            Enumerable.Range(1, 10).Select(s => new AmostragemColetiva { SeqOsso = s, IdLibera = true }).ToList();

        /// <summary>
        /// Mean of the weighed samples, rounded to 2 places; boxes without a weight are left out, and
        /// with none the mean is null.
        /// </summary>
        public decimal? QtMedia
        {
            get
            {
                var media = AmostragensColetivas?.Average(a => a.QtAmostra);
                return media.HasValue ? Math.Round(media.Value, 2) : media;
            }
        }

        /// <summary>
        /// Shown on 7248's collective edit by its sequence.
        /// </summary>
        public override string ToString()
        {
            return Sequencia?.ToString();
        }
    }
}
