/*
 * String-in, string-out Encrypt and Decrypt pair; the implementer supplies the keys and the
 * algorithm.
 */
namespace JALBEREX.Common
{
    public interface ICrypto
    {
        string Encrypt(string data);
        string Decrypt(string data);
    }
}
