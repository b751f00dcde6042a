/*
 * Two-call contract, Iniciar and Parar, both without arguments or results.
 */
namespace JALBEREX.Common
{
    public interface ITimerAcessoService
    {
        void Iniciar();
        void Parar();
    }
}
