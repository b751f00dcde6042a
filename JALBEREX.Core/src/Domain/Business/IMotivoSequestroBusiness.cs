/*
 * Declares the MotivoSequestro contract: lookups by motivo and movimento, listings per palete or
 * per volume, and checks on quantities and palete transfers. It also declares insert, change and
 * delete of a volume's sequestro. A volume is identified by item, cdBarraVolume, abate and
 * production dates and turno.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IMotivoSequestroBusiness
    {
        Task<MotivoSequestro> Obter(int cdMotivo);
        Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento);
        /// <summary>
        /// Synchronous mapping from cdGrupoTipo to an int local de estoque.
        /// </summary>
        int ObterLocalEstoqueGrupoTipoMotivo(int cdGrupoTipo);
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProducao, int cdTurno);
        void ValidarQuantidadeMotivoSequestroPorVolume(List<MotivoSequestroVolume> lista);

        /// <summary>
        /// This overload returns a bool. The one below takes a destination list and a caixa and
        /// returns a plain Task.
        /// </summary>
        Task<bool> ValidarTransferenciaPaleteSequestro(Palete paleteOrg, Palete paleteDst, List<CaixaOrdemCarregamento> listaCaixa, ControleEstoque CaixaAdd);

        Task ValidarTransferenciaPaleteSequestro(List<ControleEstoque> lstDestino, ControleEstoque caixa);

        /// <summary>
        /// nrSequenciaMSV is nullable here and in AlterarMotivoSequestro, but
        /// InserirMotivoSequestro does not take it at all.
        /// </summary>
        Task ExcluirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao, int cdTurno, int? nrSequenciaMSV, int cdLocalEstoque, int cdMotivoSequestro, string dsObservacao, string cdUsuario);
        /// <summary>
        /// Takes origin and destination pairs for both local de estoque and motivo, so one call
        /// moves both values.
        /// </summary>
        Task AlterarMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao,
         int cdTurno, int? nrSequenciaMSV, int cdLocalEstoqueOrigem, int cdLocalEstoqueDestino,
          int cdMotivoSequestroOrigem, int cdMotivoSequestroDestino,
           string dsObservacao, string cdUsuario);
        /// <summary>
        /// cdMotivoSequestroAnt is optional through being nullable, while every other key is
        /// required.
        /// </summary>
        Task InserirMotivoSequestro(int cdEmpresa, int cdFilial, int cdItem, string cdBarraVolume, DateTime dtAbate, DateTime dtProduao,
            int cdTurno, int cdLocalEstoque, int cdMotivoSequestro, int? cdMotivoSequestroAnt, string dsObservacao, string cdUsuario);

    }
}
