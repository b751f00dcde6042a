using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Input for posting a stock movement, built on a ControleEstoque record.
    /// </summary>
    public class MovimentoEstoque
    {
        #region Propriedades

        public ControleEstoque ControleEstoque { get; set; }

        /// <summary>
        /// Entrada, Saída, Estoque Paralelo
        /// </summary>
        public string IdTipoMovimentacao { get; set; }

        public int IdTipoMovimento { get; set; }

        /// <summary>
        /// Nullable fields left null mean "not informed" to the caller.
        /// </summary>
        public int? IdVolume { get; set; }

        public DateTime DtEntrada { get; set; }

        public int CdOperacao { get; set; }

        public string CdBarraTerceiro { get; set; }

        public string NrLoteTerceiro { get; set; }

        public string CdBarraVolumeOrigem { get; set; }

        public int? CdPlataforma { get; set; }

        public string DsObservacao { get; set; }

        /// <summary>
        /// long, so it can hold origin sequences beyond the int range.
        /// </summary>
        public long? SqOrigem { get; set; }

        // --> programa de origem do processo
        public string CdPrograma { get; set; }

        // --> nr do item para atualizar na Estocagem_TB
        public int? CdItemDestino { get; set; }

        // --> Data e hora do processamento pelo Terminal
        public DateTime? DtTerminal { get; set; }

        // --> Turno que ocorreu o movimento pelo terminal
        public int? CdTurnoTerminal { get; set; }

        public int? IdStatusPalete { get; set; }

        /// <summary>
        /// Supply locations of origin and destination; both are optional.
        /// </summary>
        public int? CdLocalEstoqueSuprimentoOrg { get; set; }

        public int? CdLocalEstoqueSuprimentoDst { get; set; }

        #endregion
    }
}
