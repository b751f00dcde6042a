/*
 * Runs container yard operations on a connection chosen per company and branch. Each method other
 * than SetString first calls SetString, which has the shared IUnitOfWork switch to the remote
 * connection for those codes, and then delegates to IContainerBusiness. Reads return the business
 * result directly. Writes put the business call between BeginTransaction and Commit, and on any
 * exception they call Rollback and rethrow. InserirMovimento and AtualizarMovimento first call
 * this class's own AtualizarContainer, so the container record is written before the movement.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class ContainerRemotoService : BaseService, IContainerRemotoService, IContainerService
    {
        private readonly IContainerBusiness _containerBL;

        public ContainerRemotoService(IUnitOfWork unit, IContainerBusiness containerBusiness) : base(unit)
        {
            _containerBL = containerBusiness;
        }
        
        /// <summary>
        /// The selected connection is held by the shared UnitOfWork, so this call has to come
        /// before any query or BeginTransaction that should run against that company and branch.
        /// </summary>
        public void SetString(int cdEmpresa, int cdFilial)
        {
            this.UnitOfWork.SetRemoteConnection(cdEmpresa, cdFilial);
        }

        public new async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            SetString(cdEmpresa, cdFilial);

            return await _containerBL.Obter(cdEmpresa, cdFilial, nrContainer);
        }

        public new async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            SetString(cdEmpresa, cdFilial);

            return await _containerBL.Listar(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Performs the same connection switch and listing as Listar.
        /// </summary>
        public async Task<List<ContainerPatioDTO>> Teste(int cdEmpresa, int cdFilial)
        {
            SetString(cdEmpresa, cdFilial);

            return await _containerBL.Listar(cdEmpresa, cdFilial);
        }

        public new async Task AtualizarContainer(CadastroContainer container)
        {
            try
            {
                // The connection is switched before BeginTransaction so that the transaction opens
                // on the connection for this container's company and branch.
                this.SetString(container.CdEmpresa, container.CdFilial);
                this.UnitOfWork.BeginTransaction();

                await _containerBL.AtualizarContainer(container);

                this.UnitOfWork.Commit();
            }
            catch(Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public new async Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt)
        {
            try
            {
                // Both nullable codes must have a value, because .Value throws
                // InvalidOperationException otherwise. That exception reaches the catch below,
                // which calls Rollback and rethrows.
                this.SetString(cntrMvt.CdEmpresa.Value, cntrMvt.CdFilial.Value);

                this.UnitOfWork.BeginTransaction();

                // This calls the class's own AtualizarContainer. It switches the connection again
                // using the container's codes, then begins and commits its own transaction while
                // the one begun above is still open. If it fails, it rolls back and rethrows, and
                // this catch rolls back again.
                await this.AtualizarContainer(cntrMvt.Container);
                // The movement returned by the business layer replaces the argument, and that is
                // what the method returns after Commit.
                cntrMvt = await _containerBL.InserirMovimento(cntrMvt);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
            return cntrMvt;
        }

        public new async Task AtualizarMovimento(ContainerMovimento cntrMvt)
        {
            try
            {
                this.SetString(cntrMvt.CdEmpresa.Value, cntrMvt.CdFilial.Value);

                this.UnitOfWork.BeginTransaction();

                // Follows the same order as InserirMovimento: the container is updated first and
                // the movement second, both before the outer Commit.
                await this.AtualizarContainer(cntrMvt.Container);
                await _containerBL.AtualizarMovimento(cntrMvt);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public new async Task Enderecar(CntrEnderecamento enderecar)
        {
            try
            {
                this.SetString(enderecar.CdEmpresa, enderecar.CdFilial);

                this.UnitOfWork.BeginTransaction();

                await _containerBL.Enderecar(enderecar);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public new async Task InserirTemperatura(CntrTemperatuda temperatura)
        {
            try
            {
                this.SetString(temperatura.CdEmpresa, temperatura.CdFilial);

                this.UnitOfWork.BeginTransaction();

                await _containerBL.InserirTemperatura(temperatura);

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
