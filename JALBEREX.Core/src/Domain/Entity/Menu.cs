/*
 * Implements IMenu with plain settable properties. The two menu codes are nullable decimals, and
 * cAcesso is a nullable int.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class Menu : IMenu
    {
        public decimal? nCdMenu { get; set; }
        public string cNome { get; set; }
        public decimal? nCdMenuAntecessor { get; set; }
        public string CdUsuario { get; set; }
        public string cNivel { get; set; }
        public string cSeparadorGrupo { get; set; }
        public string cOrdem { get; set; }
        public int? cAcesso { get; set; }
    }
}
