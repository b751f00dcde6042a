/*
 * Roles 0 to 2 with JALBEREX.Common descriptions; Admin is the default 0.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum RolesEnum
    {
        [Description("Admin")]
        Admin = 0,
        [Description("Usuario")]
        Usuario = 1,
        [Description("Terceiro")]
        Terceiro = 2
    }
}
