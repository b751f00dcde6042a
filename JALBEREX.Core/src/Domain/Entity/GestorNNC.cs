/*
 * Holds a manager's user code and user name, each tagged with its Description name.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class GestorNNC
    {
        [Description("CD_USUARIO")]
        public string CdUsuarioGestor { get; set; }

        [Description("NM_USUARIO")]
        public string NmUsuarioGestor { get; set; }
    }
}
