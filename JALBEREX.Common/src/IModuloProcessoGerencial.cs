/*
 * Recursive module record: ListaSubModulos nests modules of the same type and ListaProgramas holds
 * IPrograma entries. DescricaoLabel is read-only, and both lists stay null until they are
 * assigned.
 */
using System.Collections.Generic;

namespace JALBEREX.Common
{
    public interface IModuloProcessoGerencial
    {
        string CdProcessoGerencial { get; set; }
        int Codigo { get; set; }
        string Descricao { get; set; }
        int CdModuloPai { get; set; }
        List<IModuloProcessoGerencial> ListaSubModulos { get; set; }
        List<IPrograma> ListaProgramas { get; set; }
        string DescricaoLabel { get; }
    }
}
