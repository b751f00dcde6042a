/*
 * Reads and writes sequestration reasons of volumes and pallets through the repository, and adds
 * in-memory checks that keep different reasons off one pallet.
 * ValidarQuantidadeMotivoSequestroPorVolume rejects a volume listed with more than one reason. The
 * first ValidarTransferenciaPaleteSequestro gathers the reasons on an origin pallet, a destination
 * pallet and a box list, then reports whether they mix or whether a box agrees with them. The
 * second overload throws as soon as one destination entry differs from the incoming box. Insert,
 * change and delete are forwarded with all their keys to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Sequestration reasons of volumes and pallets, and the checks that keep reasons from mixing.
    /// </summary>
    public class MotivoSequestroBusiness : BaseBusiness, IMotivoSequestroBusiness
    {
        private readonly IMotivoSequestroRepository MotivoSequestroRepository;

        public MotivoSequestroBusiness(IMotivoSequestroRepository motivoSequestroRepository)
        {
            this.MotivoSequestroRepository = motivoSequestroRepository;
        }

        public async Task<MotivoSequestro> Obter(int cdMotivo)
        {
            return await MotivoSequestroRepository.Obter(cdMotivo);
        }

        public async Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento)
        {
            return await MotivoSequestroRepository.ListarPorMovimento(cdMotivoMovimento);
        }

        public int ObterLocalEstoqueGrupoTipoMotivo(int cdGrupoTipo)
        {
            throw new JALBEREXException("Local de estoque não definido para o grupo de motivo de sequestro " + cdGrupoTipo + ".");
        }

        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await MotivoSequestroRepository.ListarMotivoSequestroPalete(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProducao, int cdTurno)
        {
            return await MotivoSequestroRepository.ListarMotivoSequestroVolume(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProducao, cdTurno);
        }

        public void ValidarQuantidadeMotivoSequestroPorVolume(List<MotivoSequestroVolume> lista)
        {
            // A volume carries at most one sequestration reason.
            var volume = lista.GroupBy(x => x.CdBarraVolume).FirstOrDefault(g => g.Count() > 1);
            // Rows are counted, not distinct reasons, so the same volume listed twice with the
            // same reason also fails. With rows A/5, A/7 and B/5 the message names A; an empty
            // list passes.
            if (volume != null)
            {
                throw new JALBEREXException("Volume " + volume.Key + " com mais de um motivo de sequestro.");
            }
        }

        public async Task<bool> ValidarTransferenciaPaleteSequestro(Palete paleteOrg, Palete paleteDst, List<CaixaOrdemCarregamento> listaCaixa, ControleEstoque CaixaAdd)
        {
            // Reasons already on the destination: the pallet's (when it holds boxes), the origin pallet's and
            // the listed boxes' (the redirection reason when there is one, else the blocking reason).
            var motivos = new List<int?>();
            // A destination counts only when it holds something, either loaded items or a positive
            // item count, so the reason of an empty pallet does not bar the transfer.
            if (paleteDst != null && (paleteDst.Itens?.Count > 0 || paleteDst.QtItens > 0))
            {
                motivos.Add(paleteDst.CdMotivoSequestro);
            }
            if (paleteOrg != null)
            {
                motivos.Add(paleteOrg.CdMotivoSequestro);
            }
            if (listaCaixa != null)
            {
                // Null entries stay in the list, so a box with neither code adds null.
                motivos.AddRange(listaCaixa.Select(x => x.CdMotivoRedirecionamentoCgt ?? x.CdMotivoBloqueioCgt));
            }
            // Without a box to add, true means the reasons already gathered are mixed; with a box, true means
            // the box agrees with all of them.
            if (CaixaAdd == null)
            {
                // Distinct treats null as a value of its own, so reasons null and 5 count as two
                // and give true; an empty list gives false.
                return await Task.FromResult(motivos.Distinct().Count() > 1);
            }
            // All over an empty list is true, so with nothing gathered any box agrees. A null
            // entry matches only a box whose reason is also null.
            return motivos.All(x => x == CaixaAdd.CdMotivoSequestro);
        }

        public async Task ValidarTransferenciaPaleteSequestro(List<ControleEstoque> lstDestino, ControleEstoque caixa)
        {
            // The comparison is by nullable value, so an entry without a reason differs from a box
            // that has one; a null or empty destination list passes.
            if (lstDestino != null && lstDestino.Any(x => x.CdMotivoSequestro != caixa.CdMotivoSequestro))
            {
                throw new JALBEREXException("Não é possível misturar caixas com motivos de sequestro diferentes.");
            }
            await Task.CompletedTask;
        }

        public async Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao, string cdUsuario)
        {
            await MotivoSequestroRepository.ExcluirMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, nrSequenciaMSV, cdLocalEstoque, cdMotivoSequestro, dsObservacao, cdUsuario);
        }

        /// <summary>
        /// Origin and destination stock location and reason are passed as separate pairs, so one
        /// repository call can both move the volume and swap its reason.
        /// </summary>
        public async Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino, int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino, string dsObservacao, string cdUsuario)
        {
            await MotivoSequestroRepository.AlterarMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, nrSequenciaMSV, cdLocalEstoqueOrigem, cdLocalEstoqueDestino, cdMotivoSequestroOrigem, cdMotivoSequestroDestino, dsObservacao, cdUsuario);
        }

        public async Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario)
        {
            await MotivoSequestroRepository.InserirMotivoSequestro(cdEmpresa, cdFilial, cdItem, cdBarraVolume, dtAbate, dtProduao, cdTurno, cdLocalEstoque, cdMotivoSequestro, cdMotivoSequestroAnt, dsObservacao, cdUsuario);
        }
    }
}
