/*
 * One module entry, value 1, described through JALBEREX.Common.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Enum
{
    public enum ModuloBeaEnum
    {
        [Description("Info Viagens/Associação Tag RFID")]
        JALBEREX7259_ViagensViewModel = 1,
    }
}
