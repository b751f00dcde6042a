using System;
using System.Text;

namespace JALBEREX.Common
{
    /// <summary>
    /// Inverse pair of string transforms for connection strings and passwords (UTF-8 text as
    /// Base64).
    /// </summary>
    public class Crypto : ICrypto
    {
        public string Encrypt(string data)
        {
            if (data == null)
            {
                return null;
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        public string Decrypt(string data)
        {
            if (data == null)
            {
                return null;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }
    }
}
