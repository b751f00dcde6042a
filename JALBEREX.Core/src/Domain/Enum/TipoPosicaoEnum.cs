/*
 * Storage position type codes with no aliases, so each value names exactly one member and ToString
 * round-trips.
 */
namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Explicit codes run from 0 to 24 with no gaps. Misto = 0 is the default.
    /// </summary>
    public enum TipoPosicaoEnum
    {
        Misto = 0,
        Estocagem = 1,
        AreaPicking = 2,
        PosicaoPicking = 3,
        PatioCarretas = 4,
        PatioContaineres = 5,
        Doca = 6,
        Tanque = 7,
        Insumo = 8,
        ArmTerceiro = 9,
        MixInsumos = 10,
        Vencido = 11,
        Avaria = 12,
        ShelfAvancado = 13,
        Descarte = 14,
        Qualidade = 15,
        Refeitorio = 16,
        PickingDinamico = 17,
        ContainerTemporario = 18,
        AchadosEPerdidos = 19,
        Recebimento = 20,
        RetornoCarregamento=21,
        NSortido = 22,
        Preferencial = 23,
        /// <summary>
        /// Restrita = 24 is the highest code, so an implicit member appended after it would get 25.
        /// </summary>
        Restrita = 24
    }
}
