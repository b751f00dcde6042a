using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoCancelamentoOrdemEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,

        [Description("Palete")]
        Palete = 1,

        [Description("Caixa")]
        Caixa = 2,

        [Description("Todos")]
        Todos = 3
    }
}
