/*
 * Weight types numbered 0 to 4, with Description attributes from JALBEREX.Common.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// NaoInformado has no Description attribute.
    /// </summary>
    public enum TipoPesoEnum
    {
        NaoInformado = 0,

        [Description("Fixo")]
        Fixo,

        [Description("Variável")]
        Variavel,

        [Description("Faixa de Peso")]
        FaixaPeso,

        [Description("Granel")]
        Granel,
        /// <summary>
        /// The aliases add no codes: TABELADO_FIXO is 1, PesoVariavel and TABELADO_VARIAVEL are 2,
        /// and VariacaoPorFaixa is 3.
        /// </summary>
        PesoVariavel = Variavel,
        VariacaoPorFaixa = FaixaPeso,
        TABELADO_FIXO = Fixo,
        TABELADO_VARIAVEL = Variavel
    }
}
