using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Uses the Description attribute from JALBEREX.Common, not System.ComponentModel.
    /// </summary>
    public enum InventarioDetalheOrigemEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,

        [Description("Abertura")]
        Abertura = 1,

        [Description("Ganho")]
        Ganho = 2,

        [Description("Adicionado")]
        Adicionado = 3,
    }
}
