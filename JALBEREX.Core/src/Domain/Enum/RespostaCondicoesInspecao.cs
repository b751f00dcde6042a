/*
 * Inspection answers with explicit non-sequential codes; none is 0, so an unset value matches no
 * answer.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    public enum RespostaCondicoesInspecao
    {
        [Display(Description = "Conforme")]
        Sim = 83,

        [Display(Description = "Não Conforme")]
        Nao = 78,

        [Display(Description = "Não Aplica")]
        NaoAplica = 79
    }
}
