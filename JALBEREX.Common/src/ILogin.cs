/*
 * Settable Username and Password string pair, exposed to callers through IPerfilService.Login.
 */
namespace JALBEREX.Common
{
    public interface ILogin
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
