/*
 * Settable pair of string Codigo and Descricao; unlike most records here, Codigo is a string.
 */
namespace JALBEREX.Common
{
    public interface IProcessoGerencial
    {
        string Codigo { get; set; }
        string Descricao { get; set; }
    }
}
