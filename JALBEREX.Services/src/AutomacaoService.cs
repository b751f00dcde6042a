/*
 * Coordinates pallet automation. It closes a pallet inside a transaction and logs both its
 * serialized payload and the error message if that fails, and it prints a pallet directly. It also
 * produces and palletizes every temporary pallet in production status. ProduzirPaletizar opens one
 * transaction per distinct third-party pallet id, so a reported failure rolls back only that id,
 * writes it to the log and moves on to the next id.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Linq;
using Newtonsoft.Json;

namespace JALBEREX.Services
{
    public class AutomacaoService : BaseService, IAutomacaoService
    {
        private readonly IAutomacaoBusiness AutomacaoBL;
        private readonly IPaleteTemporarioBusiness PaleteTmpBL;
        private readonly ILogBusiness LogBL;

        public AutomacaoService(IUnitOfWork unit, IAutomacaoBusiness business, IPaleteTemporarioBusiness paleteTmpBL, ILogBusiness logBL) : base(unit)
        {
            AutomacaoBL = business;
            PaleteTmpBL = paleteTmpBL;
            LogBL = logBL;
        }

        public async Task FecharPalete(PaleteAutomacao palete)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await AutomacaoBL.FecharPalete(palete);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                string dsOperacao = "Fechar palete: ";
                string json = JsonConvert.SerializeObject(palete);
                // Both log entries are written after the rollback: the first holds the pallet as
                // JSON, the second the exception message. The bare throw then rethrows the
                // original exception.
                await AutomacaoBL.GerarLog(palete, dsOperacao + json);
                await AutomacaoBL.GerarLog(palete, dsOperacao + ex.Message);
                throw;
            }
        }

        public async Task ImprimirPalete(PaleteAutomacao palete)
        {
            await AutomacaoBL.ImprimirPalete(palete);
        }

        public async Task ProduzirPaletizar(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            try
            {
                var lstPaletes = await PaleteTmpBL.Listar(cdEmpresa, cdFilial, null, null, null, (int)eIdStatusPaleteTemporario.Producao);
                // Several temporary records can share one third-party pallet id, and Distinct
                // processes each id once; for example, records with ids A, A, B give two
                // iterations.
                var lstIdPaleteTerceiro = lstPaletes.Select(x => x.CdPaleteTerceiro).Distinct().ToList();

                foreach (var idPalete in lstIdPaleteTerceiro)
                {
                    UnitOfWork.BeginTransaction();
                    var result = await AutomacaoBL.ProduzirPaletizar(cdEmpresa, cdFilial, idPalete, cdPrograma, cdUsuario);

                    if (result.Success)
                    {

                        UnitOfWork.Commit();
                    }
                    else
                    {
                        UnitOfWork.Rollback();
                        // A failure reported through the result is logged after its own rollback
                        // and the loop continues. An exception instead leaves the loop and rolls
                        // back the open transaction, while ids committed earlier stay committed.
                        await LogBL.Inserir(cdEmpresa, cdFilial, result.Message, "PALETIZAÇÃO", cdPrograma, cdUsuario);
                    }
                }
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
