/*
 * Callback contract through which implementers receive a read bar-code value as a string.
 */
namespace JALBEREX.Common
{
    public interface IBarCodeReader
    {
        void OnReadBarCode(string data);
    }
}
