/*
 * Three nullable integer settings, where null means unset and is distinct from zero.
 */
namespace JALBEREX.Common
{
    public interface IValidaAmbiente
    {
        int? PermiteDigitaCB { get; set; }
        int? PermiteAcessoDesktop { get; set; }
        int? PermitePerfilUsuario { get; set; }
    }
}
