/*
 * Settable record of an integer Codigo, a Descricao string and the IdMostrarBipEndereco flag.
 */
namespace JALBEREX.Common
{
    public interface IEstocagemFisica
    {
        int Codigo { get; set; }
        string Descricao { get; set; }

        bool IdMostrarBipEndereco { get; set; }

    }
}
