using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// User name and password sent to sign in.
    /// </summary>
    public class Login : ILogin
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
