/*
 * Program record with string view and view-model type names, a module code and a read-only label.
 */
namespace JALBEREX.Common
{
    public interface IPrograma
    {
        int CdModulo { get; set; }
        string Codigo { get; set; }
        string Descricao { get; set; }
        string NmProgramaLabel { get; }
        string ViewType { get; set; }
        string ViewModelType { get; set; }
    }
}
