/*
 * Operation kinds numbered 1 to 4, each with a Portuguese Description attribute; no member is 0,
 * so default values match none.
 */
using System.ComponentModel;

namespace JALBEREX.Common
{
    public enum LogOperationEnum
    {
        [Description("Inclusão")]
        Insert = 1,
        [Description("Atualização")]
        Update = 2,
        [Description("Exclusão")]
        Delete = 3,
        [Description("Consulta")]
        Select = 4
    }
}
