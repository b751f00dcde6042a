/*
 * Serves a shipment inspection workflow. It lists inspection flows, inspection data filtered by
 * order, status, flow and an optional date range, order items, item values and photos. It also
 * saves inspection headers and items and adds or removes photo records. The read methods delegate
 * to IEmbarqueLiberadoBusiness with no transaction. Each write begins a transaction on the shared
 * IUnitOfWork, awaits one business call, and commits. On any exception it rolls back and rethrows.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class EmbarqueLiberadoService : BaseService, IEmbarqueLiberadoService
    {
        private IEmbarqueLiberadoBusiness EmbarqueLiberadoBusiness;
        
        public EmbarqueLiberadoService(IUnitOfWork unit, IEmbarqueLiberadoBusiness embarqueLiberadoBusiness) : base(unit)
        {
            this.EmbarqueLiberadoBusiness = embarqueLiberadoBusiness;
        }

        public async Task<System.Collections.Generic.List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao()
        {
            return await EmbarqueLiberadoBusiness.ListarFluxoInspecao();
        }
        /// <summary>
        /// dtInicio and dtFim are nullable and are forwarded unchanged, so what a missing bound
        /// means is decided by the business layer.
        /// </summary>
        public async Task<System.Collections.Generic.List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus, int idFluxo, DateTime? dtInicio, DateTime? dtFim)
        {
            return await EmbarqueLiberadoBusiness.ListarDadosInspecao(cdOrdemCgt, cdEmpresa, cdFilial, idStatus, idFluxo, dtInicio, dtFim);
        }
        public async Task<System.Collections.Generic.List<ItemInspecaoOC>> ListarItensOC(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo)
        {
            return await EmbarqueLiberadoBusiness.ListarItensOC(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo);
        }

        /// <summary>
        /// Returns the same item type as ListarItensOC but takes idFluxo first. All four arguments
        /// are int, so a caller that swaps the order still compiles and simply queries different
        /// keys.
        /// </summary>
        public async Task<System.Collections.Generic.List<ItemInspecaoOC>> ListarItensInspecao(int idFluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await EmbarqueLiberadoBusiness.ListarItensInspecao(idFluxo, cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task<System.Collections.Generic.List<EmbarqueLiberadoItemValor>> ListarValorItens(int id)
        {
            return await EmbarqueLiberadoBusiness.ListarValorItens(id);
        }

        public async Task<System.Collections.Generic.List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem)
        {
            return await EmbarqueLiberadoBusiness.ListarFotos(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem);
        }
        
        /// <summary>
        /// dtFimInspecao is nullable and is forwarded as is, together with status, observation and
        /// user, inside a single transaction.
        /// </summary>
        public async Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int idStatus, string dsObservacao, string cdUsuario, DateTime? dtFimInspecao)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await this.EmbarqueLiberadoBusiness.Salvar(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo, idStatus, dsObservacao, cdUsuario, dtFimInspecao);

                this.UnitOfWork.Commit();
            }
            catch(Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Both the creating and the updating user codes are passed, along with cdPrograma, so the
        /// business layer receives all the audit data in one call.
        /// </summary>
        public async Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await this.EmbarqueLiberadoBusiness.SalvarItem(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo, cdItem, descricao, sequencia, dsObservacao, cdUsuarioCricao, cdUsuarioAtualizacao, cdPrograma);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the string produced by the business layer's InserirFoto, using ext for the file
        /// extension.
        /// </summary>
        public async Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                string guid = await this.EmbarqueLiberadoBusiness.InserirFoto(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem, cdUsuario, ext);

                this.UnitOfWork.Commit();
                // The value is captured before Commit but returned only after Commit succeeds. If
                // Commit throws, the catch rolls back and no value is returned.
                return guid;
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// A photo is identified by order, flow, item and sequence within the company and branch.
        /// </summary>
        public async Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await this.EmbarqueLiberadoBusiness.ExcluirFoto(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem, sequencia);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
