/*
 * Adds an asynchronous ValidarVersao to the same Iniciar and Parar pair.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface ITimerVersaoService
    {
        void Iniciar();
        void Parar();
        Task ValidarVersao();
    }
}
