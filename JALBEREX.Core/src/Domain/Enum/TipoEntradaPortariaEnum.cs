/*
 * Gate entry type codes, all explicit, so declaration order does not change any value.
 */
namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Members are not in numeric order.
    /// </summary>
    public enum TipoEntradaPortariaEnum
    {
        NaoEncontrado = 0,
        MateriaisGerais = 1,
        Devolucao = 4,
        Transferencia = 6,
        Compra = 33,
        Graos = 9,
        Cancelamento = 99,
        BonificacoesRefugoRetrabalho = 100,
        CompraTransformacao = 101,
        DevolucaoCarregamento = 102,
        EntradaMalote = 103,
        Transferenciacomtrafego = 104,
        /// <summary>
        /// The four aliases map to 0, 33, 4 and 6, adding no codes.
        /// </summary>
        Undefined = NaoEncontrado,
        CompradeTerceiros = Compra,
        DevolucaoClientes = Devolucao,
        TransferenciaArmazem = Transferencia
    }
}
