/*
 * Search criteria for the operations panel. Company and branch are required ints, while every
 * other criterion is nullable or a string, so it can be left unset. Dates come as start/end pairs
 * for scheduling, planned operation, creation and update.
 */
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class PainelOperacaoFiltro
    {
        #region Encapsulamento

        /// <summary>
        /// Non-nullable, so a filter always carries a company and a branch, defaulting to 0 when
        /// not assigned.
        /// </summary>
        public int CdEmpresa { get; set; }
        public int CdFilial { get; set; }
        public int? CdProcesso { get; set; }
        public int? CdEtapa { get; set; }
        public long? CdBaseTransportador { get; set; }
        public int? CdEstabTransportador { get; set; }
        public string DsPlacaCavalo { get; set; }
        public string DsPlacaCarreta { get; set; }
        public long? CdMotorista { get; set; }
        public long? SqEntrada { get; set; }
        /// <summary>
        /// Each Inicio/Fim pair bounds one date field of PainelOperacao. Either end may be left
        /// null.
        /// </summary>
        public DateTime? DtAgendamentoInicio { get; set; }
        public DateTime? DtAgendamentoFim { get; set; }
        public DateTime? DtPlanOperacaoInicio { get; set; }
        public DateTime? DtPlanOperacaoFim { get; set; }
        public DateTime? DtCriacaoInicio { get; set; }
        public DateTime? DtCriacaoFim { get; set; }
        public DateTime? DtAtualizacaoInicio { get; set; }
        public DateTime? DtAtualizacaoFim { get; set; }
        public long? CdOrdemCgt { get; set; }
        public long? CdOrdemOrigem { get; set; }
        public string CdContainer { get; set; }
        public int? IdSituacao { get; set; }
        public string CdUsuario { get; set; }
        public int? CdRegra { get; set; }
        #endregion
    }
}
