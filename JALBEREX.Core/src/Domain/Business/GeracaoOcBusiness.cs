/*
 * Manages generated loading orders, and plain reads and order updates go straight to the order
 * repository. Embarking or disembarking a pallet first loads the pallet for its item and current
 * stock place. It then picks the movement reason configured for the calling program whose movement
 * type matches the order type, and passes all of it to the repository. Cancelling disembarks every
 * pallet on the order one by one before the order itself is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Generated loading orders: pallets are put on and taken off the order with their stock data.
    /// </summary>
    public class GeracaoOcBusiness : BaseBusiness, IGeracaoOcBusiness
    {
        private readonly IGeracaoOcRepository GeracaoOcRepository;
        private readonly IPaleteRepository PaleteRepository;
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;
        private readonly IImpressaoBusiness ImpressaoBusiness;

        public GeracaoOcBusiness(IGeracaoOcRepository geracaoOcRepository, IPaleteRepository paleteRepository, IMotivoMovimentoRepository motivoMovimentoRepository, IImpressaoBusiness impressaoBusiness)
        {
            this.GeracaoOcRepository = geracaoOcRepository;
            this.PaleteRepository = paleteRepository;
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
            this.ImpressaoBusiness = impressaoBusiness;
        }

        public async Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc)
        {
            return await GeracaoOcRepository.ObterGeracaoOC(cdEmpresa, cdFilial, seqOc);
        }

        public async Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim)
        {
            return await GeracaoOcRepository.Listar(cdEmpresa, cdFilial, situacao, dtInicio, dtFim);
        }

        public async Task ReceberPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario)
        {
            await GeracaoOcRepository.ReceberPalete(cdEmpresa, cdFilial, cdBarraPalete, cdUsuario);
        }

        public async Task<int> InserirGeracaoOC(GeracaoOC geracaoOC)
        {
            return await GeracaoOcRepository.InserirGeracaoOC(geracaoOC);
        }

        public async Task AtualizarGeracaoOC(GeracaoOC oc)
        {
            await GeracaoOcRepository.AtualizarGeracaoOC(oc);
        }

        public async Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await GeracaoOcRepository.ReabrirOCFinalizada(cdEmpresa, cdFilial, seqOC, usuario);
        }

        public async Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await GeracaoOcRepository.FinalizarGeracaoOC(cdEmpresa, cdFilial, seqOC, usuario);
        }

        public async Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, int plataforma, string programa, string usuario)
        {
            // Every pallet still on the order is taken off before the order is cancelled.
            foreach (var palete in await GeracaoOcRepository.ObterOCPalete(cdEmpresa, cdFilial, seqOC, null))
            {
                // Each pallet goes through the full disembark path, so each gets its own reason
                // lookup. An exception on any pallet leaves the order uncancelled, with the
                // earlier pallets already taken off.
                await DesembarcarPaleteGeracaoOC(cdEmpresa, cdFilial, seqOC, palete.CdBarraPalete, plataforma, programa, usuario);
            }
            await GeracaoOcRepository.CancelarGeracaoOC(cdEmpresa, cdFilial, seqOC, usuario);
        }

        public async Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int? posicao, int plataforma, string tipo, bool imprimirEndereco, string programa, string usuario)
        {
            // Throws JALBEREXException before anything is written when the pallet barcode is
            // unknown.
            var paleteEstoque = await ObterPalete(cdEmpresa, cdFilial, palete);
            // Only the first reason whose movement type equals tipo is used; with no match, the
            // reason code and stock operation go to the repository as null.
            var motivo = (await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, programa, paleteEstoque.CdItem)).FirstOrDefault(x => x.IdTipoMovimentacao == tipo);
            await GeracaoOcRepository.EmbarcarPaleteGeracaoOC(cdEmpresa, cdFilial, seqOC, palete, paleteEstoque.CdItem, motivo?.Codigo, tipo, motivo?.CdOperacaoEstoque,
                paleteEstoque.CdLocalEstoque, paleteEstoque.CdSubLocalEstoque, posicao, plataforma, programa, usuario);
            // The address label is printed only after the embark call has returned, using the
            // pallet barcode and platform.
            if (imprimirEndereco)
            {
                await ImpressaoBusiness.ImprimirEtiquetaEnderecoPalete(palete, plataforma);
            }
        }

        public async Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int plataforma, string programa, string usuario)
        {
            var paleteEstoque = await ObterPalete(cdEmpresa, cdFilial, palete);
            // Here the movement type comes from the stored order rather than from the caller; if
            // the order is not found, it is null.
            var tipo = (await GeracaoOcRepository.ObterGeracaoOC(cdEmpresa, cdFilial, seqOC))?.Tipo;
            var motivo = (await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, programa, paleteEstoque.CdItem)).FirstOrDefault(x => x.IdTipoMovimentacao == tipo);
            // The pallet's current storage position is sent, where embarking sends the position
            // chosen by the caller.
            await GeracaoOcRepository.DesembarcarPaleteGeracaoOC(cdEmpresa, cdFilial, seqOC, palete, paleteEstoque.CdItem, motivo?.Codigo, tipo, motivo?.CdOperacaoEstoque,
                paleteEstoque.CdLocalEstoque, paleteEstoque.CdSubLocalEstoque, paleteEstoque.CdEstocagemPosicao, plataforma, programa, usuario);
        }

        /// <summary>
        /// Shared by embark and disembark. It reads the pallet with the flag false, where
        /// EstoqueBusiness passes true, and turns a missing pallet into an exception instead of a
        /// result object.
        /// </summary>
        private async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            var palete = await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, false);
            if (palete == null)
            {
                throw new JALBEREXException("Palete não encontrado.");
            }
            return palete;
        }
    }
}
