/*
 * Forwards stacker crane work to the repository. Products are flagged pending or integrated,
 * products and movements are listed per company and branch, the crane's JSON return is handed over
 * unparsed, and a pallet's address is set by barcode, position and user. No step validates, caches
 * or reorders calls, so every rule lives in the repository and its exceptions pass straight
 * through to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Stacker crane integration; every member hands over to the repository.
    /// </summary>
    public class TranselevadorBusiness : BaseBusiness, ITranselevadorBusiness
    {
        private readonly ITranselevadorRepository TranselevadorRepository;

        public TranselevadorBusiness(ITranselevadorRepository transelevadorRepository)
        {
            this.TranselevadorRepository = transelevadorRepository;
        }

        /// <summary>
        /// cdItem is nullable and goes on as given; what a null item means is decided by the
        /// repository, and the same holds for MarcarProdutoIntegrado.
        /// </summary>
        public async Task MarcarProdutoPendente(int cdEmpresa, int cdFilial, int? cdItem)
        {
            await TranselevadorRepository.MarcarProdutoPendente(cdEmpresa, cdFilial, cdItem);
        }

        public async Task MarcarProdutoIntegrado(int cdEmpresa, int cdFilial, int? cdItem)
        {
            await TranselevadorRepository.MarcarProdutoIntegrado(cdEmpresa, cdFilial, cdItem);
        }

        public async Task<List<TranselevadorProduto>> ConsultarProdutos(int cdEmpresa, int cdFilial)
        {
            return await TranselevadorRepository.ConsultarProdutos(cdEmpresa, cdFilial);
        }

        public async Task<List<TranselevadorMovimento>> ConsultarMovimentos(int cdEmpresa, int cdFilial)
        {
            return await TranselevadorRepository.ConsultarMovimentos(cdEmpresa, cdFilial);
        }

        public async Task ProcessarRetorno(int cdEmpresa, int cdFilial, string json)
        {
            await TranselevadorRepository.ProcessarRetorno(cdEmpresa, cdFilial, json);
        }

        /// <summary>
        /// All five arguments are forwarded unchanged; the target position is an int code while the
        /// pallet is identified by its barcode string.
        /// </summary>
        public async Task AtualizarEnderecoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario)
        {
            await TranselevadorRepository.AtualizarEnderecoPalete(cdEmpresa, cdFilial, cdBarraPalete, cdPosicao, cdUsuario);
        }
    }
}
