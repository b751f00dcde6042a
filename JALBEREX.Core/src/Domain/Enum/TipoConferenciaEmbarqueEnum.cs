/*
 * Conference types numbered 0 to 4. Pedido is 2 here but 4 in TipoConferenciaEmbarque, so values
 * do not carry across by cast.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoConferenciaEmbarqueEnum
    {
        [Description("Todos")]
        Todos = 0,

        [Description("SKU")]
        SKU,

        [Description("Pedido")]
        Pedido,

        [Description("Roteirização")]
        Roteirizacao,
        [Description("Prioridade Embarque")]
        PrioridadeEmbarque
    }
}
