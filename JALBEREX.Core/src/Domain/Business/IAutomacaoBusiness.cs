/*
 * Declares automated palletizing steps on a PaleteAutomacao (logging, closing and printing), plus
 * producing and palletizing by third-party pallet code, answered as a Result.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for automated palletizing.
    /// </summary>
    public interface IAutomacaoBusiness
    {
        Task GerarLog(PaleteAutomacao palete, string dsLog);

        Task FecharPalete(PaleteAutomacao palete);

        Task ImprimirPalete(PaleteAutomacao palete);

        Task<Result<Object>> ProduzirPaletizar(int cdEmpresa, int cdFilial, string cdPaleteTerceiro, string cdPrograma, string cdUsuario);
    }
}
