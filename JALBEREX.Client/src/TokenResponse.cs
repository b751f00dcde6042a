/*
 * Carries a token string and an expiration DateTime as plain data.
 */
using System;

namespace JALBEREX.Client
{
    public class TokenResponse
    {
        public string Token { get; set; }

        public DateTime Expiration { get; set; }
    }
}
