/*
 * Declares asynchronous reads and writes of sequestration (hold) reasons. It looks up reasons by
 * code or by movement reason, and lists them for a pallet or a single volume. The insert, change
 * and delete members address one volume by company, branch, item, barcode, slaughter and
 * production dates and shift, so callers must supply that full key each time.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IMotivoSequestroRepository
    {
        Task<MotivoSequestro> Obter(int cdMotivo);
        Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento);
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// A volume is identified here by barcode together with item, both dates and shift, not by
        /// barcode alone.
        /// </summary>
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProducao, int cdTurno);
        /// <summary>
        /// The sequence number is int?, so a call may omit it. The parameter is spelled dtProduao
        /// in this signature and the two that follow.
        /// </summary>
        Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao, string cdUsuario);
        /// <summary>
        /// Takes stock location and sequestration reason as origin and destination pairs, so one
        /// call carries both the old and the new values.
        /// </summary>
        Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino, int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino, string dsObservacao, string cdUsuario);
        /// <summary>
        /// The previous reason, cdMotivoSequestroAnt, is int? and may be null for a volume with no
        /// earlier reason.
        /// </summary>
        Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario);
    }
}
