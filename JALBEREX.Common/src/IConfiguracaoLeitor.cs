/*
 * Holds two settable boolean flags, LeitorCBIntegrado and PermiteDigitacao, with no logic of their
 * own.
 */
namespace JALBEREX.Common
{
    public interface IConfiguracaoLeitor
    {
        bool LeitorCBIntegrado { get; set; }
        bool PermiteDigitacao { get; set; }
    }
}
