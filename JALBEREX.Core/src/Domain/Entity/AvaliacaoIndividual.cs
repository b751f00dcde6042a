using JALBEREX.Common;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Evaluation of one employee, with the employee's weighed samples.
    /// </summary>
    public class AvaliacaoIndividual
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

        [Description("cd_matricula_empregado")]
        public string CdMtEmpregado { get; set; }

        [Description("nm_empregado")]
        public string NmEmpregado { get; set; }

        [Description("id_emprestado")]
        public bool? IdEmprestado { get; set; }

        /// <summary>
        /// Set when the employee is also evaluated in another section or for another bone that day.
        /// </summary>
        public bool IdEmprestadoOutra { get; set; }

        public bool IdEmprestar { get; set; }

        [Description("id_considera_coletiva")]
        public bool IdConsideraColetiva { get; set; }

        [Description("id_nao_pagar")]
        public bool IdNaoPagar { get; set; }

        [Description("cd_matricula_aprovador")]
        public string CdGestorAprovador { get; set; }

        [Description("nm_gestor_aprovador")]
        public string NmGestorAprovador { get; set; }

        /// <summary>
        /// Starts with the five sample boxes of an evaluation (Sequencia 1 to 5), open for entry;
        /// stored samples replace them by Sequencia. A copy read from JSON takes the copied list
        /// in their place.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<AmostragemIndividual> AmostragensIndividuais { get; set; } = new ObservableCollection<AmostragemIndividual>(
            Enumerable.Range(1, 5).Select(s => new AmostragemIndividual { Sequencia = s, IdLibera = true }));

        /// <summary>
        /// Mean of the weighed samples, rounded to 2 places; boxes without a weight are left out, and
        /// with none the mean is null. Example: 10, 11 and 12.5 give 11.17.
        /// </summary>
        public decimal? QtMedia
        {
            get
            {
                var media = AmostragensIndividuais?.Average(a => a.QtAmostra);
                return media.HasValue ? Math.Round(media.Value, 2) : media;
            }
        }
    }
}
