/*
 * Calls the seizure-reason endpoints: lookups and lists by GET, and insert, change and delete by
 * POST with no body and every key sent as a query pair. Volume operations repeat the same key set,
 * from cdEmpresa to cdTurno, and ClientBase formats its dates to the second in invariant culture.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Seizure-reason calls under the "motivosequestro" route.
    /// </summary>
    public class MotivoSequestroProxy : ClientBase, IMotivoSequestroService
    {
        public MotivoSequestroProxy() : base(ClientConfig.BASEURL + "motivosequestro")
        {
        }

        public async Task<MotivoSequestro> Obter(int cdMotivo)
        {
            // Two parameters form one pair, so no path segment is added: cdMotivo 7 gives
            // motivosequestro?cdMotivo=7, not a path with the code in it.
            return await this.GetAsync<MotivoSequestro>("cdMotivo", cdMotivo);
        }

        public async Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento)
        {
            return await this.GetAsync<List<MotivoSequestro>>("listar_por_movimento", "cdMotivoMovimento", cdMotivoMovimento);
        }

        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.GetAsync<List<MotivoSequestroVolume>>("listar_motivo_sequestro_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProducao, int cdTurno)
        {
            // These DateTime parameters are not nullable, so both dates are always sent, formatted
            // as yyyy-MM-ddTHH:mm:ss.
            return await this.GetAsync<List<MotivoSequestroVolume>>("listar_motivo_sequestro_volume", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "cdBarraVolume", cdBarraVolume, "dtAbate", dtAbate, "dtProducao", dtProducao, "cdTurno", cdTurno);
        }

        public async Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao, string cdUsuario)
        {
            // When nrSequenciaMSV is null it is left out of the query, and a null dsObservacao is
            // omitted likewise.
            await this.PostAsync<object>(null, "excluir_motivo_sequestro", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "cdBarraVolume", cdBarraVolume, "dtAbate", dtAbate, "dtProduao", dtProduao, "cdTurno", cdTurno, "nrSequenciaMSV", nrSequenciaMSV, "cdLocalEstoque", cdLocalEstoque, "cdMotivoSequestro", cdMotivoSequestro, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario);
        }

        public async Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino, int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino, string dsObservacao, string cdUsuario)
        {
            await this.PostAsync<object>(null, "alterar_motivo_sequestro", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "cdBarraVolume", cdBarraVolume, "dtAbate", dtAbate, "dtProduao", dtProduao, "cdTurno", cdTurno, "nrSequenciaMSV", nrSequenciaMSV, "cdLocalEstoqueOrigem", cdLocalEstoqueOrigem, "cdLocalEstoqueDestino", cdLocalEstoqueDestino, "cdMotivoSequestroOrigem", cdMotivoSequestroOrigem, "cdMotivoSequestroDestino", cdMotivoSequestroDestino, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario);
        }

        public async Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario)
        {
            // A null cdMotivoSequestroAnt is omitted from the query, so the server receives no
            // value for it.
            await this.PostAsync<object>(null, "inserir_motivo_sequestro", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "cdBarraVolume", cdBarraVolume, "dtAbate", dtAbate, "dtProduao", dtProduao, "cdTurno", cdTurno, "cdLocalEstoque", cdLocalEstoque, "cdMotivoSequestro", cdMotivoSequestro, "cdMotivoSequestroAnt", cdMotivoSequestroAnt, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario);
        }
    }
}
