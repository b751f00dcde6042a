/*
 * Routes panel-operation calls to a connection chosen by company and branch, then hands the work
 * to IPainelOperacaoBusiness. Every public operation first calls SetString, which switches the
 * shared UnitOfWork through SetRemoteConnection, and then calls the business object held in
 * _business. Queries run without a transaction. Agendar, Inativar and MoverRegra open a
 * transaction after switching the connection, commit once the business call returns, and roll back
 * and rethrow on any exception. Inserir and Atualizar both go through Agendar.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;

namespace JALBEREX.Services
{
    public class PainelOperacaoRemotoService : BaseService, IPainelOperacaoRemotoService
    {
        /// <summary>
        /// Holds the business object that does the actual work; this class only picks the
        /// connection and manages the transaction around it.
        /// </summary>
        private readonly IPainelOperacaoBusiness _business;

        public PainelOperacaoRemotoService(IUnitOfWork unit, IPainelOperacaoBusiness painelBusiness)
            : base(unit)
        {
            _business = painelBusiness;
        }

        /// <summary>
        /// Changes state in the shared UnitOfWork, so each method below calls it again with its own
        /// codes instead of relying on an earlier call.
        /// </summary>
        public void SetString(int cdEmpresa, int cdFilial)
        {
            UnitOfWork.SetRemoteConnection(cdEmpresa, cdFilial);
        }

        public async Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra)
        {
            SetString(cdEmpresa, cdFilial);
            return await _business.ListarPorRegra(cdEmpresa, cdFilial, cdRegra);
        }

        /// <summary>
        /// Inserir and Atualizar take the same path through Agendar. Inserir returns the long
        /// produced by the business Agendar call.
        /// </summary>
        public async Task<long> Inserir(PainelOperacao painel)
        {
            return await Agendar(painel);
        }

        /// <summary>
        /// The long returned by Agendar is discarded here.
        /// </summary>
        public async Task Atualizar(PainelOperacao painel)
        {
            await Agendar(painel);
        }

        public async Task<long> Agendar(PainelOperacao painel)
        {
            try
            {
                // CdEmpresa and CdFilial are read with .Value, so a null in either throws
                // InvalidOperationException. That happens inside the try, so Rollback runs before
                // the exception reaches the caller. The connection is switched before
                // BeginTransaction is called.
                SetString(painel.CdEmpresa.Value, painel.CdFilial.Value);
                UnitOfWork.BeginTransaction();

                var x = await _business.Agendar(painel);

                UnitOfWork.Commit();
                return x;
            }
            catch (Exception)
            {
                UnitOfWork.Rollback();
                throw;
            }
        }

        public async Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel)
        {
            // Unlike the write methods, a null CdEmpresa or CdFilial here throws straight to the
            // caller, with no transaction involved.
            SetString(painel.CdEmpresa.Value, painel.CdFilial.Value);
            return await _business.ConsultarPesagemFinal(painel);
        }

        public async Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel)
        {
            SetString(painel.CdEmpresa.Value, painel.CdFilial.Value);
            return await _business.ConsultarBaixaContainer(painel);
        }

        public async Task Inativar(PainelOperacao painel)
        {
            try
            {
                SetString(painel.CdEmpresa.Value, painel.CdFilial.Value);
                UnitOfWork.BeginTransaction();

                // SqEntrada is also read with .Value, so the entity must carry it as well as
                // company and branch.
                await _business.Inativar(painel.CdEmpresa.Value, painel.CdFilial.Value, painel.SqEntrada.Value, painel.CdUsuario, painel.CdPrograma);

                UnitOfWork.Commit();
            }
            catch (Exception)
            {
                UnitOfWork.Rollback();
                throw;
            }
        }

        public async Task MoverRegra(PainelOperacao painel)
        {
            try
            {
                SetString(painel.CdEmpresa.Value, painel.CdFilial.Value);
                UnitOfWork.BeginTransaction();

                // Only SqEntrada, CdRegra, user and program go to the business call; company and
                // branch serve only to choose the connection.
                await _business.MoverRegra(painel.SqEntrada.Value, painel.CdRegra.Value, painel.CdUsuario, painel.CdPrograma);

                UnitOfWork.Commit();
            }
            catch (Exception)
            {
                UnitOfWork.Rollback();
                throw;
            }
        }
    }
}
