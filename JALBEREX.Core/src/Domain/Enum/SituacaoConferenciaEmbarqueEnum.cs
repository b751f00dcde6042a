/*
 * Shipment check states with System.ComponentModel descriptions: Cancelado 0 (the default),
 * Disponivel 1, Carregado 2.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum SituacaoConferenciaEmbarqueEnum
    {
        [Description("Cancelado")]
        Cancelado = 0,

        [Description("Disponível")]
        Disponivel,

        [Description("Carregado")]
        Carregado
    }
}
