/*
 * Holds one employee's sample row of an evaluation: shared keys, the employee, the weighed
 * quantity, pay and collective flags, and launch and approval data, each mapped to a column by its
 * Description. Only IdLiberaAltera raises PropertyChanged, so a bound view refreshes for that
 * switch alone and every other property changes silently. QtMedia, IdLibera, IdPresenca and
 * WasDataUpdated have no Description, so they are state kept in memory and not mapped to any
 * column.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// One weighed sample (box) of an employee's evaluation.
    /// </summary>
    public class AmostragemIndividual : System.ComponentModel.INotifyPropertyChanged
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

        /// <summary>
        /// IdEmprestado is a nullable bool, so a row can leave it unknown rather than false.
        /// </summary>
        [Description("id_emprestado")]
        public bool? IdEmprestado { get; set; }

        [Description("seq_lancamento")]
        public int? Sequencia { get; set; }

        [Description("qt_amostra")]
        public decimal? QtAmostra { get; set; }

        public decimal? QtMedia { get; set; }

        [Description("id_nao_pagar")]
        public bool IdNaoPagar { get; set; }

        [Description("id_considera_coletiva")]
        public bool IdConsideraColetiva { get; set; }

        [Description("id_alteracao_gestor")]
        public bool IdAlteraGestor { get; set; }

        public bool IdLibera { get; set; }

        /// <summary>
        /// Backing field for IdLiberaAltera. Set it only through the property, or no change event
        /// is raised.
        /// </summary>
        private bool idLiberaAltera;

        /// <summary>
        /// The manager's switch that opens the sample's field; the field's IsEnabled follows it.
        /// </summary>
        public bool IdLiberaAltera { get => idLiberaAltera; set { if (idLiberaAltera == value) return; idLiberaAltera = value; OnPropertyChanged(nameof(IdLiberaAltera)); } }

        public bool IdPresenca { get; set; }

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

        [Description("cd_matricula_aprovador")]
        public string CdGestorAprovador { get; set; }

        [Description("nm_gestor_aprovador")]
        public string NmGestorAprovador { get; set; }

        /// <summary>
        /// A plain flag with no change event; nothing in this type sets or reads it.
        /// </summary>
        public bool WasDataUpdated { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call makes this a no-op when nothing subscribes. The name passed
        /// must match the property, as nameof does in IdLiberaAltera, or bindings will not react.
        /// The setter's early return means assigning the same value raises nothing.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
