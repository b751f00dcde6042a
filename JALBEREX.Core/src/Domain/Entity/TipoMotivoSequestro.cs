/*
 * Sequestration reason types with explicit codes 1 to 10; value 0, the default of an unset field,
 * has no named member.
 */
namespace JALBEREX.Core.Domain.Entity
{
    public enum TipoMotivoSequestro
    {
        TesteTipoInterdicao = 1,
        TesteTipoDestinacao = 2,
        FisicoQuimico = 3,
        ResiduosContaminantes = 4,
        PadraoProduto = 5,
        Temperatura = 6,
        Embalagem = 7,
        Destinacao = 8,
        EmAnalise = 9,
        BEA = 10

    }
}
