/*
 * Order types with Description texts.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Implicit values run from 0 to 2.
    /// </summary>
    public enum TipoOrdemEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Carregamento")]
        Carregamento,

        [Description("Recebimento")]
        Recebimento,
        /// <summary>
        /// Previsao = 3 has no Description attribute, and 3 is also what implicit numbering would
        /// give.
        /// </summary>
        Previsao = 3
    }
}
