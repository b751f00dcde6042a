/*
 * Block types 0 to 3 with System.ComponentModel descriptions carrying numbered labels.
 */
using System;
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoBloqueioCgtEnum
    {
        /// <summary>
        /// EmbarquePadrao is the default 0, and its description is a single space.
        /// </summary>
        [Description(" ")]
        EmbarquePadrao = 0,

        [Description("1 - Transf. Local 1 + 1800 Em Análise")]
        TransfSemRedirecionamento = 1,

        [Description("2 - Transf. Local 1800 Redirecionados")]
        TransfComRedirecionamento = 2,

        [Description("3 - Exportação Local 1800 Redirecionados")]
        ExportacaoComRedirecionamento = 3
    }
}
