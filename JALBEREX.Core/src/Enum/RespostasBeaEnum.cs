/*
 * Answers are Conforme 1, NaoConforme 0 and NaoDefinido -1, each with a Description text for
 * display.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// NaoDefinido = -1, so default(RespostasBeaEnum) is NaoConforme.
    /// </summary>
    public enum RespostasBeaEnum
    {
        [Description("Conforme")]
        Conforme = 1,

        [Description("Não Conforme")]
        NaoConforme = 0,

        [Description("Não Definido")]
        NaoDefinido = -1
    }
}
