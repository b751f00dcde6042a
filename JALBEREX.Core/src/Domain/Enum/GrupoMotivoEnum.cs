namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Group of a sequestration reason as stock labels read it. Transferencia is the redirection
    /// group of GrupoTipoMotivoSequestro.
    /// </summary>
    public enum GrupoMotivoEnum
    {
        Transferencia = (int)JALBEREX.Core.Domain.Entity.GrupoTipoMotivoSequestro.Redirecionamento
    }
}
