/*
 * Settable record contract whose numeric members nCdMenu, nCdMenuAntecessor and cAcesso are
 * nullable, so an unset value reads as null, not zero.
 */
namespace JALBEREX.Common
{
    /// <summary>
    /// Interface para definição de um Menu
    /// </summary>
    public interface IMenu
    {
        decimal? nCdMenu { get; set; }
        string cNome { get; set; }
        decimal? nCdMenuAntecessor { get; set; }
        string CdUsuario { get; set; }
        string cNivel { get; set; }
        string cSeparadorGrupo { get; set; }
        string cOrdem { get; set; }
        int? cAcesso { get; set; }
    }
}
