/*
 * Groups of sequestration reasons, numbered explicitly from 1, so the default 0 matches no member.
 */
namespace JALBEREX.Core.Domain.Entity
{
    public enum GrupoTipoMotivoSequestro
    {
        Analise = 1,
        Bloqueio = 2,
        Redirecionamento = 3
    }
}
