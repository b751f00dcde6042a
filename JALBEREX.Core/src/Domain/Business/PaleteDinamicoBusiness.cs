/*
 * Decides where a scanned barcode goes during dynamic palletizing on a platform and carries out
 * the chosen step. ProcessarPaleteDinamico classifies the barcode and then does one of two things:
 * it places a box on the open dynamic pallet of the box's item, or it answers with a Question
 * result whose Action and Data tell the caller which follow-up to run, such as
 * CompletarPaleteDinamico or CriarPaleteFisico. The physical pallet is handled through
 * PaleteBusiness, and the dynamic record, looked up by company, branch, pallet barcode and
 * platform, lives in PaleteDinamicoRepository. Both must change together, which CriarPaleteFisico
 * and CompletarPaleteDinamico do in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Dynamic palletizing: each box read goes to the open pallet of its item on the platform, or the user is asked what to do.
    /// </summary>
    public class PaleteDinamicoBusiness : BaseBusiness, IPaleteDinamicoBusiness
    {
        private readonly IPaleteDinamicoRepository PaleteDinamicoRepository;
        private readonly IEstoqueRepository EstoqueRepository;
        private readonly IItemRepository ItemRepository;
        private readonly IPaleteBusiness PaleteBusiness;
        private readonly ICodigoBarraRepository CodigoBarraRepository;

        public PaleteDinamicoBusiness(IPaleteDinamicoRepository paleteDinamicoRepository, IEstoqueRepository estoqueRepository, IItemRepository itemRepository, IPaleteBusiness paleteBusiness, ICodigoBarraRepository codigoBarraRepository)
        {
            this.PaleteDinamicoRepository = paleteDinamicoRepository;
            this.EstoqueRepository = estoqueRepository;
            this.ItemRepository = itemRepository;
            this.PaleteBusiness = paleteBusiness;
            this.CodigoBarraRepository = codigoBarraRepository;
        }

        public async Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma)
        {
            return await PaleteDinamicoRepository.Obter(cdEmpresa, cdFilial, cdBarra, cdPlataforma);
        }

        /// <summary>
        /// The box's net weight goes to the lookup along with the item, so the open pallet found
        /// can depend on weight as well as on item and platform.
        /// </summary>
        public async Task<PaleteDinamico> ObterPaleteAbertoPorItem(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, decimal qtPesoLiquido)
        {
            return await PaleteDinamicoRepository.ObterPaleteAbertoPorItem(cdEmpresa, cdFilial, cdPlataforma, cdItem, qtPesoLiquido);
        }

        public async Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await PaleteDinamicoRepository.Listar(cdEmpresa, cdFilial, cdPlataforma);
        }

        /// <summary>
        /// Checks run in a fixed order and the first that applies decides the answer: pallet
        /// barcode, unknown box, box already on a pallet, SIF mismatch, no open pallet; only then
        /// is the box palletized. An ErrorResult marked Question is a prompt rather than a data
        /// error, and its Data carries what the matching follow-up needs, e.g. CdBarraVolume and
        /// CdPrograma for CriarPaleteFisico.
        /// </summary>
        public async Task<Result<PaleteDinamico>> ProcessarPaleteDinamico(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma, string cdUsuario, string cdPrograma, int nrSifTerminal)
        {
            var tipo = await CodigoBarraRepository.ValidarTipoCodigoBarra(cdBarra);
            if (tipo == TipoCodigoBarraEnum.Palete)
            {
                // A dynamic pallet read again is offered for completion; an addressed pallet must leave its
                // address before it can be palletized again.
                var dinamico = await PaleteDinamicoRepository.Obter(cdEmpresa, cdFilial, cdBarra, cdPlataforma);
                if (dinamico != null)
                {
                    return new ErrorResult<PaleteDinamico>("Deseja completar o palete " + cdBarra + "?") { Type = ResultTypeEnum.Question, Action = AcaoRetornoEnum.CompletarPalete, Data = dinamico };
                }
                var palete = await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, cdBarra, false);
                if (palete == null)
                {
                    return new ErrorResult<PaleteDinamico>("Palete não encontrado.");
                }
                // A position code of zero counts as not addressed, the same as no value.
                if (palete.CdEstocagemPosicao.HasValue && palete.CdEstocagemPosicao.Value > 0)
                {
                    return new ErrorResult<PaleteDinamico>("Palete " + cdBarra + " endereçado. Deseja estornar o endereçamento?")
                    {
                        Type = ResultTypeEnum.Question,
                        Action = AcaoRetornoEnum.EstornarEnderecamento,
                        Data = new PaleteDinamico() { CdEmpresa = cdEmpresa, CdFilial = cdFilial, CdBarraPalete = cdBarra, CdItem = palete.CdItem }
                    };
                }
                return new ErrorResult<PaleteDinamico>("Palete " + cdBarra + " não está em paletização dinâmica.");
            }
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdBarra);
            if (caixa == null)
            {
                // A box known only by its temporary barcode has to be produced first.
                var cb = await CodigoBarraRepository.ObterCBTemporario(cdEmpresa, cdFilial, cdBarra);
                if (cb == null)
                {
                    return new ErrorResult<PaleteDinamico>("Caixa não encontrada.");
                }
                return new ErrorResult<PaleteDinamico>("Caixa " + cdBarra + " sem produção apontada. Deseja apontar a produção?")
                {
                    Type = ResultTypeEnum.Question,
                    Action = AcaoRetornoEnum.ApontarProducao,
                    Data = new PaleteDinamico() { CdEmpresa = cdEmpresa, CdFilial = cdFilial, CdItem = cb.CdItem, CdBarraVolume = cdBarra, CdPrograma = cdPrograma }
                };
            }
            // A box already bound to any pallet is never moved here; the message names that
            // pallet.
            if (!string.IsNullOrEmpty(caixa.CdBarraPalete))
            {
                return new ErrorResult<PaleteDinamico>("Caixa já paletizada no palete " + caixa.CdBarraPalete + ".");
            }
            // A terminal SIF of 0 turns the check off, and a box without SIF always passes. For
            // example, terminal 1234 with a box of SIF 5678 is refused, while the same box on a
            // terminal with 0 is accepted.
            if (nrSifTerminal != 0 && caixa.NrSIF.HasValue && caixa.NrSIF != nrSifTerminal)
            {
                return new ErrorResult<PaleteDinamico>("SIF da caixa diferente do SIF do terminal.");
            }
            var paleteDinamico = await PaleteDinamicoRepository.ObterPaleteAbertoPorItem(cdEmpresa, cdFilial, cdPlataforma, caixa.CdItem, caixa.QtPesoLiquido);
            if (paleteDinamico == null)
            {
                // Data holds the scanned barcode as CdBarraVolume, which CriarPaleteFisico takes
                // as cdBarraVolume to put this same box on the new pallet.
                return new ErrorResult<PaleteDinamico>("Não há palete aberto para o item " + caixa.CdItem + ". Deseja criar um palete?")
                {
                    Type = ResultTypeEnum.Question,
                    Action = AcaoRetornoEnum.CriarPaleteFisico,
                    Data = new PaleteDinamico() { CdEmpresa = cdEmpresa, CdFilial = cdFilial, CdItem = caixa.CdItem, CdBarraVolume = cdBarra, CdPrograma = cdPrograma }
                };
            }
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, caixa.CdItem, cdPlataforma);
            // The box goes onto the physical pallet named by the dynamic record. The record is
            // then read again so QtItens includes the box just added before the capacity test.
            await PaleteBusiness.PaletizarCaixa(await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, paleteDinamico.CdBarraPalete), caixa, item, cdPlataforma, cdPrograma, cdUsuario);
            paleteDinamico = await PaleteDinamicoRepository.Obter(cdEmpresa, cdFilial, paleteDinamico.CdBarraPalete, cdPlataforma);
            // The box that fills the pallet completes it.
            if (paleteDinamico.QtMaxItemPalete > 0 && paleteDinamico.QtItens >= paleteDinamico.QtMaxItemPalete)
            {
                // Example: with QtMaxItemPalete 40, the box that brings QtItens to 40 closes the
                // pallet in this same call; a maximum of 0 means the pallet is never completed
                // automatically.
                return await CompletarPaleteDinamico(paleteDinamico);
            }
            return new SuccessResult<PaleteDinamico>("Caixa paletizada no palete " + paleteDinamico.CdBarraPalete + ".", AcaoRetornoEnum.Nenhuma, paleteDinamico);
        }

        /// <summary>
        /// Closes the physical pallet before deleting the dynamic record, so if Fechar throws, the
        /// record stays and the pallet can still be offered for completion. It takes the Data of
        /// the CompletarPalete question as is.
        /// </summary>
        public async Task<Result<PaleteDinamico>> CompletarPaleteDinamico(PaleteDinamico paleteDinamico)
        {
            var palete = await PaleteBusiness.ObterPalete(paleteDinamico.CdEmpresa, paleteDinamico.CdFilial, paleteDinamico.CdBarraPalete);
            await PaleteBusiness.Fechar(palete);
            await PaleteDinamicoRepository.Excluir(paleteDinamico);
            return new SuccessResult<PaleteDinamico>("Palete " + paleteDinamico.CdBarraPalete + " completo.", AcaoRetornoEnum.PaleteCompleto, paleteDinamico);
        }

        public async Task Criar(PaleteDinamico palete)
        {
            await PaleteDinamicoRepository.Criar(palete);
        }

        public async Task Excluir(PaleteDinamico palete)
        {
            await PaleteDinamicoRepository.Excluir(palete);
        }

        /// <summary>
        /// Moves the dynamic record of one pallet from the origin platform to the destination; only
        /// the repository is called, not PaleteBusiness.
        /// </summary>
        public async Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem, int cdPlataformaDestino, string cdBarraPalete)
        {
            await PaleteDinamicoRepository.TransferirPlataforma(cdEmpresa, cdFilial, cdPlataformaOrigem, cdPlataformaDestino, cdBarraPalete);
        }

        /// <summary>
        /// Places one box on a physical pallet and opens a dynamic record for it on the platform,
        /// so later boxes of the item can find it through ObterPaleteAbertoPorItem. With no
        /// cdBarraPalete, the box goes to PaletizarCaixa with a null pallet and the pallet it
        /// returns is used; otherwise the pallet comes from ValidarPaletizacao.
        /// </summary>
        public async Task<Result<PaleteDinamico>> CriarPaleteFisico(int cdEmpresa, int cdFilial, int cdPlataforma, string cdUsuario, string cdPrograma, string cdBarraVolume, string cdBarraPalete)
        {
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdBarraVolume);
            if (caixa == null)
            {
                return new ErrorResult<PaleteDinamico>("Caixa não encontrada.");
            }
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, caixa.CdItem, cdPlataforma);
            var palete = string.IsNullOrEmpty(cdBarraPalete) ? null : await PaleteBusiness.ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdPrograma);
            palete = await PaleteBusiness.PaletizarCaixa(palete, caixa, item, cdPlataforma, cdPrograma, cdUsuario);
            var paleteDinamico = new PaleteDinamico()
            {
                CdEmpresa = cdEmpresa,
                CdFilial = cdFilial,
                CdBarraPalete = palete.Codigo,
                CdPlataforma = cdPlataforma,
                CdItem = caixa.CdItem,
                DtInicioPaletizacao = DateTime.Now,
                CdUsuario = cdUsuario,
                QtMaxItemPalete = (int)item.QtItemPalete
            };
            // The record is written only after the box is palletized, so a failure in
            // PaletizarCaixa leaves no dynamic record behind.
            await PaleteDinamicoRepository.Criar(paleteDinamico);
            return new SuccessResult<PaleteDinamico>(null, AcaoRetornoEnum.Nenhuma, paleteDinamico);
        }
    }
}
