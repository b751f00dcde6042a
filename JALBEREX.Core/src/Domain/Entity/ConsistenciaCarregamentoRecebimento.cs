/*
 * Holds three nullable integers, CdMercado, QtConsiste and IdSituacao, so each can be left null
 * instead of defaulting to zero.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ConsistenciaCarregamentoRecebimento
    {
        [Description("CdMercado")]
        public int? CdMercado { get; set; }
        [Description("QtConsiste")]
        public int? QtConsiste { get; set; }
        [Description("IdSituacao")]
        public int? IdSituacao{ get; set; }
    }
}
