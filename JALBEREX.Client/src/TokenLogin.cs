/*
 * Holds a username and password pair as a plain data object.
 */
namespace JALBEREX.Client
{
    public class TokenLogin
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
