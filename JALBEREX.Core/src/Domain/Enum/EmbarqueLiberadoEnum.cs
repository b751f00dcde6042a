using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Enums of the shipment release inspection.
    /// </summary>
    public static class EmbarqueLiberadoEnum
    {
        /// <summary>
        /// Filter of load orders by inspection: all, with an inspection started, or with none yet.
        /// </summary>
        public enum CondicaoInspecaoEmbLib
        {
            [Description("Todos")]
            Todos = 0,
            [Description("Em Aberto")]
            EmAberto = 1,
            [Description("Pendente Inspeção")]
            PendenteInsp = 2
        }
    }
}
