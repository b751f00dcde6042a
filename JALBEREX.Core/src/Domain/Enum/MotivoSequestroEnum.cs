namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Sequestration reasons the screens set by code. 564 is the automatic reason for an expired
    /// product.
    /// </summary>
    public enum MotivoSequestroEnum
    {
        ProdutoVencido = 564
    }
}
