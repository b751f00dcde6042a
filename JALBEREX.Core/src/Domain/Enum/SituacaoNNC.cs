/*
 * Names the NNC situations, each primary member carrying a Display description.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Values skip 2 to 4. AguardandoResposta is explicitly 5.
    /// </summary>
    public enum SituacaoNNC
    {
        [Display(Description = "Não Iniciada")]
        NaoIniciada = 0,

        [Display(Description = "Preenchendo NNC")]
        PreenchendoNNC = 1,

        [Display(Description = "Aguardando Resposta Fornecedor")]
        AguardandoResposta = 5,
        /// <summary>
        /// NAO_ENVIADA is another name for 0 and has no Display attribute of its own.
        /// </summary>
        NAO_ENVIADA = NaoIniciada,
        [Display(Description = "Recusada")]
        RECUSADA = 6
    }
}
