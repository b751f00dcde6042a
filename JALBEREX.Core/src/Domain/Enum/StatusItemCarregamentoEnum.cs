/*
 * The first two members copy StatusCarregamentoEnum's values, so changing those shifts these; the
 * rest are fixed at 8 to 12.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusItemCarregamentoEnum
    {
        FaturadoParcial = (int)StatusCarregamentoEnum.FaturadoParcial,

        Faturado = (int)StatusCarregamentoEnum.Faturado,

        RefaturamentoContabil = 8,

        AguardandoSEFAZRefaturamento = 9,

        AguardandoSEFAZCancelamento = 10,

        CancelamentoFisico = 11,

        CancelamentoFinalizado = 12
    }
}
