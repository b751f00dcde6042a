/*
 * Result kinds coded 0 to 3, with Undefined as the default.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum ResultTypeEnum
    {
        Undefined = 0,

        Success = 1,

        Error = 2,

        Confirmation = 3,
        /// <summary>
        /// Aliases: Faulty equals 2 and Question equals 3.
        /// </summary>
        Faulty = Error,
        Question = Confirmation
    }
}
