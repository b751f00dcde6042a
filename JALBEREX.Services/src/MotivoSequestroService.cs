using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Service responsável pela manipulação de móvimento de sequestro
    /// </summary>
    public class MotivoSequestroService : BaseService, IMotivoSequestroService
    {
        /// <summary>
        /// The queries open no transaction; each insert, change or removal runs in its own.
        /// </summary>
        private IMotivoSequestroBusiness SequestroBL;
        public MotivoSequestroService(IUnitOfWork unit, IMotivoSequestroBusiness sequestroBL) : base(unit)
        {
            this.SequestroBL = sequestroBL;
        }

        /// <summary>
        /// Lista os motivos de sequestro de um palete
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código da barra do Palete</param>
        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.SequestroBL.ListarMotivoSequestroPalete(cdEmpresa, cdFilial, cdBarraPalete);
        }

        /// <summary>
        /// Lista os motivos de sequestro (Motivo de movimento) cadastrados
        /// </summary>
        /// <param name="cdMotivoMovimento">Código do motivo de movimento</param>
        public async Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento)
        {
            return await this.SequestroBL.ListarPorMovimento(cdMotivoMovimento);
        }

        /// <summary>
        /// Obtém o motivo de sequestro
        /// </summary>
        /// <param name="cdMotivo">Código do motivo de sequestro</param>
        public async Task<MotivoSequestro> Obter(int cdMotivo)
        {
            return await this.SequestroBL.Obter(cdMotivo);
        }

        /// <summary>
        /// Lista os motivos de sequestro de um volume
        /// </summary>
        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProducao, int cdTurno)
        {
            return await this.SequestroBL.ListarMotivoSequestroVolume(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProducao, cdTurno);
        }

        public async Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao,
            string cdUsuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await this.SequestroBL.ExcluirMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, nrSequenciaMSV, cdLocalEstoque, cdMotivoSequestro, dsObservacao, cdUsuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino, int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino,
            string dsObservacao, string cdUsuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await this.SequestroBL.AlterarMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, nrSequenciaMSV, cdLocalEstoqueOrigem, cdLocalEstoqueDestino, cdMotivoSequestroOrigem, cdMotivoSequestroDestino, dsObservacao, cdUsuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate,
            DateTime dtProduao, int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await this.SequestroBL.InserirMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, cdLocalEstoque, cdMotivoSequestro, cdMotivoSequestroAnt, dsObservacao, cdUsuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
