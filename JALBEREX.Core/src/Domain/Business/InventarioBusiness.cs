/*
 * Handles inventory counting of pallets and boxes, mostly by forwarding to the inventory
 * repository. ObterDetalhePalete turns a scanned pallet into a Result whose Action tells the
 * caller the next step: choose a destination stock location, fill in the pallet's location, or
 * carry on. ConsultarDetalhePalete and ObterDetalheCaixa throw instead when the barcode is not in
 * the inventory. InserirGanho is the one flow that uses all three dependencies: it checks the
 * user's permission, creates a temporary pallet barcode, inserts every gained volume under it and
 * prints the pallet label.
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
    /// Inventory counts of pallets, boxes and volumes.
    /// </summary>
    public class InventarioBusiness : BaseBusiness, IInventarioBusiness
    {
        private readonly IInventarioRepository InventarioRepository;
        /// <summary>
        /// Used only by InserirGanho, to create the barcode of the pallet that receives the gained
        /// volumes.
        /// </summary>
        private readonly ICodigoBarraRepository CodigoBarraRepository;
        /// <summary>
        /// Used only by InserirGanho, to print the label of the new pallet.
        /// </summary>
        private readonly IImpressaoBusiness ImpressaoBusiness;

        public InventarioBusiness(IInventarioRepository inventarioRepository, ICodigoBarraRepository codigoBarraRepository, IImpressaoBusiness impressaoBusiness)
        {
            this.InventarioRepository = inventarioRepository;
            this.CodigoBarraRepository = codigoBarraRepository;
            this.ImpressaoBusiness = impressaoBusiness;
        }

        public async Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial)
        {
            return await InventarioRepository.Listar(cdEmpresa, cdFilial);
        }

        public async Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario)
        {
            return await InventarioRepository.ListarCamaras(cdEmpresa, cdFilial, cdInventario);
        }

        public async Task<Result<InventarioDetalhe>> ObterDetalhePalete(InventarioDetalhe invDet)
        {
            // Existence is checked before membership, so an unknown barcode gets the not-found
            // error rather than the prompt to choose a destination location.
            var palete = await InventarioRepository.ObterPalete(invDet.CdEmpresa, invDet.CdFilial, invDet.CdBarraPalete);
            if (palete == null)
            {
                return new ErrorResult<InventarioDetalhe>("Palete não encontrado.");
            }
            var detalhe = await InventarioRepository.ObterDetalhePalete(invDet.CdEmpresa, invDet.CdFilial, invDet.CdInventario, invDet.CdBarraPalete);
            // A pallet outside the inventory is first inserted with the destination stock location the user
            // picks; one inside it without a stock location needs that location informed.
            if (detalhe == null)
            {
                return new ErrorResult<InventarioDetalhe>("Palete não pertence ao inventário. Informe o local de estoque de destino.") { Action = AcaoRetornoEnum.LocalEstoqueDestinoPalete };
            }
            // A stock location code of 0 is treated as not set. The detail travels in Data so the
            // caller can show it while asking for the location.
            if (detalhe.CdLocalEstoque == 0)
            {
                return new ErrorResult<InventarioDetalhe>("Informe o local de estoque do palete.") { Action = AcaoRetornoEnum.LocalEstoqueInformarParaPalete, Data = detalhe };
            }
            // Success carries no message, Action Nenhuma and the detail as Data.
            return new SuccessResult<InventarioDetalhe>(null, AcaoRetornoEnum.Nenhuma, detalhe);
        }

        public async Task<InventarioDetalhe> ConsultarDetalhePalete(InventarioDetalhe invDet)
        {
            // Unlike ObterDetalhePalete, this does not check that the pallet exists, and a miss is
            // thrown instead of returned. Callers therefore need a try/catch rather than a look at
            // Action.
            var detalhe = await InventarioRepository.ObterDetalhePalete(invDet.CdEmpresa, invDet.CdFilial, invDet.CdInventario, invDet.CdBarraPalete);
            if (detalhe == null)
            {
                throw new JALBEREXException("Palete não encontrado no inventário.");
            }
            return detalhe;
        }

        public async Task<InventarioDetalhe> ObterDetalheCaixa(InventarioDetalhe invDet)
        {
            // Looks the box up by its volume barcode within the inventory and throws when it is
            // absent; the pallet barcode in invDet is not used.
            var detalhe = await InventarioRepository.ObterDetalheCaixa(invDet.CdEmpresa, invDet.CdFilial, invDet.CdInventario, invDet.CdBarraVolume);
            if (detalhe == null)
            {
                throw new JALBEREXException("Caixa não encontrada no inventário.");
            }
            return detalhe;
        }

        public async Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return await InventarioRepository.ObterDatasPaleteVolume(cdEmpresa, cdFilial, cdInventario, cdBarraPalete);
        }

        public async Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque)
        {
            await InventarioRepository.InserirPalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdUsuario, cdLocalEstoque, cdSublocalEstoque);
        }

        public async Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            await InventarioRepository.ExcluirPalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete);
        }

        public async Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario)
        {
            return await InventarioRepository.GerarPalete(cdEmpresa, cdFilial, cdInventario, cdBarraVolume, cdUsuario);
        }

        public async Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete)
        {
            return await InventarioRepository.ValidarQuantidadePaletePosicao(cdEmpresa, cdFilial, cdInventario, cdPosicao, cdBarraPalete);
        }

        public async Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario)
        {
            await InventarioRepository.AtualizarEstocagemPosicao(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdEstocagemPosicao, cdUsuario);
        }

        /// <summary>
        /// isFisicoCorreto is only forwarded with the detail; the repository decides what it
        /// changes in the count.
        /// </summary>
        public async Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto)
        {
            await InventarioRepository.AtualizarContagem(invDet, isFisicoCorreto);
        }

        public async Task AtualizarContagemZero(InventarioDetalhe invDet)
        {
            await InventarioRepository.AtualizarContagemZero(invDet);
        }

        public async Task InserirVolume(InventarioDetalhe invDet)
        {
            await InventarioRepository.InserirVolume(invDet);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial)
        {
            return await InventarioRepository.ListarLocalEstoqueDestino(cdEmpresa, cdFilial);
        }

        public async Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque)
        {
            await InventarioRepository.AtualizarLocalEstoquePalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdUsuario, cdLocalEstoque, cdSublocalEstoque);
        }

        public async Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario)
        {
            return await InventarioRepository.ValidarPermissaoGanhoPorUsuario(cdEmpresa, cdFilial, cdInventario, cdUsuario);
        }

        public async Task<Result<string>> InserirGanho(List<InventarioDetalhe> volumes, string cdUsuario, int cdPlataforma)
        {
            // Checked first, so an empty call creates no barcode and prints nothing.
            if (volumes == null || volumes.Count == 0)
            {
                return new ErrorResult<string>("Nenhum volume informado.");
            }
            // The first volume supplies company, branch, inventory, item and NrSIF for both the
            // permission check and the new barcode; the other volumes' values are not checked.
            var primeiro = volumes[0];
            if (!await InventarioRepository.ValidarPermissaoGanhoPorUsuario(primeiro.CdEmpresa, primeiro.CdFilial, primeiro.CdInventario, cdUsuario))
            {
                return new ErrorResult<string>("Usuário sem permissão para registrar ganho.");
            }
            // The volumes of one gain make up one new pallet, whose label is printed on the platform.
            var cdBarraPalete = await CodigoBarraRepository.GerarCBTemporario(primeiro.CdEmpresa, primeiro.CdFilial, (int)TipoCodigoBarraEnum.Palete, primeiro.CdItem, 0, primeiro.NrSIF);
            // Each volume is stamped with the new pallet code and the user before its insert. An
            // exception from one insert ends the loop, and the label below is then not printed.
            foreach (var volume in volumes)
            {
                volume.CdBarraPalete = cdBarraPalete;
                volume.CdUsuario = cdUsuario;
                await InventarioRepository.InserirGanho(volume);
            }
            // Printing runs only after every volume has been inserted, and it uses the first
            // volume's inventory.
            await ImpressaoBusiness.ImprimirEtiquetaPaleteInventario(cdBarraPalete, cdPlataforma, primeiro.CdInventario);
            // The generated barcode goes both into the message text and into Data, so callers can
            // read it without parsing the message.
            return new SuccessResult<string>("Ganho registrado no palete " + cdBarraPalete + ".", AcaoRetornoEnum.Nenhuma, cdBarraPalete);
        }

        /// <summary>
        /// Takes no inventory code, unlike AtualizarEstocagemPosicao; only company, branch, pallet,
        /// position and user are forwarded.
        /// </summary>
        public async Task AtualizarEnderecoPaleteInventarioAtivo(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario)
        {
            await InventarioRepository.AtualizarEnderecoPaleteInventarioAtivo(cdEmpresa, cdFilial, cdBarraPalete, cdPosicao, cdUsuario);
        }
    }
}
