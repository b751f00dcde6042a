/*
 * Implements IValidaAmbiente with three nullable int switches, so null stays distinct from 0.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ValidaAmbiente : IValidaAmbiente
    {
        public int? PermiteDigitaCB { get; set; }

        public int? PermiteAcessoDesktop { get; set; }

        public int? PermitePerfilUsuario { get; set; }
    }
}
