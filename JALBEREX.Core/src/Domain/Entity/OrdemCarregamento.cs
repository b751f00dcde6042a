/*
 * Holds the header of a loading order: vehicle plates, loading and receiving statuses, user, gate
 * entry type, import statuses, item, subitem and box counts, origin, SIF data, block type and
 * conference type. Each numeric code that has a matching enum gets a typed companion property that
 * reads and writes the same int field, so both views always agree.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class OrdemCarregamento
    {
        #region Propriedades

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_placa_veiculo")]
        public string CdPlacaVeiculo { get; set; }

        [Description("cd_placa_dianteira")]
        public string CdPlacaDianteira { get; set; }

        [Description("id_status_ordem_cgt")]
        public int IdStatusCgt { get; set; }

        /// <summary>
        /// Casts both ways with no check: an int that names no enum member still round-trips, and
        /// reading it gives an unnamed enum value rather than an exception. Setting StatusCgt
        /// changes IdStatusCgt and vice versa.
        /// </summary>
        public StatusCarregamentoEnum StatusCgt
        {
            get { return (StatusCarregamentoEnum)this.IdStatusCgt; }
            set { this.IdStatusCgt = (int)value; }
        }

        [Description("ds_status_ordem_cgt")]
        public string DsStatusCgt { get; set; }

        [Description("id_status_ordem_rcb")]
        public int IdStatusRcb { get; set; }

        /// <summary>
        /// Same wrapper over IdStatusRcb for the receiving status.
        /// </summary>
        public StatusRecebimentoEnum StatusRcb
        {
            get { return (StatusRecebimentoEnum)this.IdStatusRcb; }
            set { this.IdStatusRcb = (int)value; }
        }

        [Description("ds_status_ordem_rcb")]
        public string DsStatusRcb { get; set; }

        [Description("id_usuario")]
        public string IdUsuario { get; set; }

        [Description("nm_usuario")]
        public string NmUsuario { get; set; }

        [Description("cd_tipo_entrada")]
        public int IdTipoEntrada { get; set; }

        /// <summary>
        /// Typed view of IdTipoEntrada; the int is tagged cd_tipo_entrada, not id_.
        /// </summary>
        public TipoEntradaPortariaEnum TipoEntrada
        {
            get { return (TipoEntradaPortariaEnum)this.IdTipoEntrada; }
            set { this.IdTipoEntrada = (int)value; }
        }

        [Description("ds_tipo_entrada")]
        public string DsTipoEntrada { get; set; }

        [Description("id_status_importa_ord_cgt")]
        public int IdStatusImportaOrdemCgt { get; set; }

        [Description("id_status_importa_ord_rcb")]
        public int IdStatusImportaOrdemRcb { get; set; }

        /// <summary>
        /// These three counts are tagged qtdItem, qtdSubItem and qtdCaixa rather than column-style
        /// names.
        /// </summary>
        [Description("qtdItem")]
        public int QtItem { get; set; }

        [Description("qtdSubItem")]
        public int QtSubItem { get; set; }

        [Description("qtdCaixa")]
        public int QtCaixa { get; set; }

        [Description("cd_empresa_org")]
        public int CdEmpresaOrg { get; set; }

        [Description("cd_filial_org")]
        public int CdFilialOrg { get; set; }

        /// <summary>
        /// A bool here, while similar id_ flags such as IdPrioritario below are strings.
        /// </summary>
        [Description("id_possui_reserva")]
        public bool IdPossuiReserva { get; set; }

        [Description("nr_seq_registro")]
        public int NrRegistroPortaria { get; set; }

        [Description("nr_sif")]
        public int? NrSif { get; set; }

        [Description("nm_fornecedor")]
        public string DsFornecedor { get; set; }

        [Description("id_tipo_blq_cgt")]
        public int IdTipoBloqueioCgt { get; set; }

        /// <summary>
        /// Typed view of IdTipoBloqueioCgt, with the same unchecked casts.
        /// </summary>
        public TipoBloqueioCgtEnum TipoBloqueioCgt
        {
            get { return (TipoBloqueioCgtEnum)this.IdTipoBloqueioCgt; }
            set { this.IdTipoBloqueioCgt = (int)value; }
        }

        [Description("cd_processo_gerencial")]
        public string CdProcessoGerencial { get; set; }

        [Description("id_prioritario")]
        public string IdPrioritario { get; set; }

        [Description("id_remessa_arm_exp")]
        public int IdRemessaArmExp { get; set; }

        [Description("cd_ordem_carga_terceiro")]
        public string CdOrdemCargaTerceiro { get; set; }

        [Description("ds_lacre_sif")]
        public string DsLacreSIF { get; set; }

        [Description("id_usr_divergencia")]
        public string CdUsuarioDivergencia { get; set; }

        [Description("ds_container")]
        public string NrContainer { get; set; }

        [Description("id_tipo_conferencia")]
        public int IdTipoConferencia { get; set; }

        /// <summary>
        /// Typed view of IdTipoConferencia; its enum type name lacks the Enum suffix the others
        /// use.
        /// </summary>
        public TipoConferenciaEmbarque TipoConfEmbarque
        {
            get { return (TipoConferenciaEmbarque)this.IdTipoConferencia; }
            set { this.IdTipoConferencia = (int)value; }
        }
        #endregion
    }
}
