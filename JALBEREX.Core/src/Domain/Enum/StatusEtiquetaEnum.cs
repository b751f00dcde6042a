/*
 * Label states coded 0 to 2; Inativo is the default, and Bloqueado adds a third state beyond the
 * plain active and inactive pair.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Uses the JALBEREX.Common Description attribute.
    /// </summary>
    public enum StatusEtiquetaEnum
    {
        [Description("Inativo")]
        Inativo = 0,

        [Description("Ativo")]
        Ativo = 1,

        [Description("Bloqueado")]
        Bloqueado = 2,
    }
}
