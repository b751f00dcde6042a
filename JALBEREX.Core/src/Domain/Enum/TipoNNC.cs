/*
 * NNC types with Display descriptions; NaoAplica is 0 and thus the default, though it is declared
 * last.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoNNC
    {
        [Display(Description = "Inspeção")]
        Inspecao = 1,

        [Display(Description = "Monitoramento")]
        Monitoramento = 2,

        [Display(Description = "N/A")]
        NaoAplica = 0
    }
}
