/*
 * Declares how MotivoMovimento entries are listed, by programa with optional usuario or item, or
 * by the general parameters. It also declares how they are read and chosen. Two members pick a
 * motivo from a list the caller already loaded, and validation runs synchronously.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IMotivoMovimentoBusiness
    {
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma);
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario);
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem);
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrmGeral(int cdEmpresa, int cdFilial, int cdItem, string idTipoMovimentacao, int? cdFuncaoProcesso, string cdPrograma);
        /// <summary>
        /// Selects from the motivos list passed in, with item, funcao and programa as criteria.
        /// cdFuncaoProcesso may be null.
        /// </summary>
        Task<MotivoMovimento> RetornaMotivoMovimentoPrmGeral(List<MotivoMovimento> motivos, int cdEmpresa, int cdFilial, int cdItem, int? cdFuncaoProcesso, string cdPrograma);
        Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem);
        /// <summary>
        /// Synchronous selection from an existing list by idTipoMovimentacao.
        /// </summary>
        MotivoMovimento RetornaMotivo(List<MotivoMovimento> motivos, string idTipoMovimentacao);
        /// <summary>
        /// Returns void, so it gives no result value back to the caller.
        /// </summary>
        void ValidaMotivoMovimento(IMotivoMovimento motivoMovimento);
    }
}
