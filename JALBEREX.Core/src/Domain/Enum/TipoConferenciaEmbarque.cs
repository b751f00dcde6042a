/*
 * Embarkation conference types. The members are declared out of numeric order, but every value is
 * explicit, so reordering changes no value.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Values 0 to 9. This is distinct from TipoConferenciaEmbarqueEnum.
    /// </summary>
    public enum TipoConferenciaEmbarque
    {
        [Description("TSP Picking Origem")]
        PickingOrigem = 1,

        [Description("TSP Picking Destino")]
        PickingDestino = 2,

        [Description("Item/SKU")]
        Item = 3,

        [Description("Pedido")]
        Pedido = 4,

        [Description("Dinâmico")]
        Dinamico = 5,

        [Description("Endereço de Entrega")]
        EnderecoEntrega = 6,

        [Description("Cross Docking")]
        CrossDocking = 7,
        /// <summary>
        /// NroPrioridadeCGT and Pre_embarque carry no Description attribute.
        /// </summary>
        NroPrioridadeCGT = 8,
        Pre_embarque = 9,
        NenhumaConferenciaRealizada = 0,
        /// <summary>
        /// CodigoProduto is 3 and NotaFiscal is 4. Entrega and NroSequenciaEntregOrdemCarregamento
        /// are both 6, the EnderecoEntrega code.
        /// </summary>
        CodigoProduto = Item,
        NotaFiscal = Pedido,
        Entrega = EnderecoEntrega,
        NroSequenciaEntregOrdemCarregamento = EnderecoEntrega
    }
}
