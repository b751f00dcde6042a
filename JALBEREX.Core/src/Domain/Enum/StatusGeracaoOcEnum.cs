/*
 * Generation states, Pendente 0 and Finalizada 1, with Display descriptions.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusGeracaoOcEnum
    {
        [Display(Description = "Pendente")]
        Pendente = 0,

        [Display(Description = "Finalizado")]
        Finalizada = 1,
        Todos = -1,
        Aberta = Pendente
    }
}
