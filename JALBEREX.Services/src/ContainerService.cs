/*
 * Performs the same container reads and writes as ContainerRemotoService, but on whatever
 * connection the IUnitOfWork already holds, with no per-company connection switch. Obter and
 * Listar delegate straight to IContainerBusiness. Each write puts its business call between
 * BeginTransaction and Commit, and on any exception calls Rollback and rethrows. The movement
 * writes first update the linked container through this class's own AtualizarContainer.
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
    public class ContainerService : BaseService, IContainerService
    {
        private readonly IContainerBusiness _containerBL;

        public ContainerService(IUnitOfWork unit, IContainerBusiness containerBusiness) : base(unit)
        {
            _containerBL = containerBusiness;
        }

        public new async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            return await _containerBL.Obter(cdEmpresa, cdFilial, nrContainer);
        }

        public new async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            return await _containerBL.Listar(cdEmpresa, cdFilial);
        }

        public new async Task AtualizarContainer(CadastroContainer container)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await _containerBL.AtualizarContainer(container);

                // Commit is reached only if the business call completes without throwing.
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public new async Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                // AtualizarContainer begins and commits its own transaction while the one begun
                // above is still open. If it fails, it rolls back and rethrows, and the catch here
                // rolls back again.
                await this.AtualizarContainer(cntrMvt.Container);
                cntrMvt = await _containerBL.InserirMovimento(cntrMvt);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
            // Returns the instance produced by the business layer, which may not be the one passed
            // in.
            return cntrMvt;
        }

        public new async Task AtualizarMovimento(ContainerMovimento cntrMvt)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                // The container is written first and the movement second, and both run before the
                // outer Commit.
                await this.AtualizarContainer(cntrMvt.Container);
                await _containerBL.AtualizarMovimento(cntrMvt);

                this.UnitOfWork.Commit();
            }
            catch(Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public new async Task Enderecar(CntrEnderecamento enderecar)
        {
            try
            {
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
