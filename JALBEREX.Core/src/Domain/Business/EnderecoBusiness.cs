/*
 * Resolves storage addresses and records pallet addressing for a company and branch. Lookups by
 * acronym fetch the full list of streets, boxes, positions or docks from the repository and pick
 * the first entry whose DsSigla matches exactly. They throw JALBEREXException when none matches.
 * Validation resolves the destination position, by barcode or by code, and rejects it if it equals
 * the pallet's origin. EnderecarPalete then writes the new position through the pallet repository.
 * The user storage restriction is available as a raw flag or as a check that throws.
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
    /// Storage addresses: lookups by acronym, address validation and pallet addressing.
    /// </summary>
    public class EnderecoBusiness : BaseBusiness, IEnderecoBusiness
    {
        /// <summary>
        /// Source of every address lookup, of position suggestions and of the user restriction
        /// flag.
        /// </summary>
        private readonly IEnderecoRepository EnderecoRepository;
        /// <summary>
        /// Used only by EnderecarPalete to write the pallet's new physical position.
        /// </summary>
        private readonly IPaleteRepository PaleteRepository;

        public EnderecoBusiness(IEnderecoRepository enderecoRepository, IPaleteRepository paleteRepository)
        {
            this.EnderecoRepository = enderecoRepository;
            this.PaleteRepository = paleteRepository;
        }

        public async Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial)
        {
            return await EnderecoRepository.ListarLocalEstocagem(cdEmpresa, cdFilial);
        }

        public async Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await EnderecoRepository.ListarLocalEstocagemPlataforma(cdEmpresa, cdFilial, cdPlataforma);
        }

        public async Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem)
        {
            return await EnderecoRepository.ListarRua(cdEmpresa, cdFilial, cdLocalEstocagem);
        }

        public async Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua)
        {
            return await EnderecoRepository.ListarBox(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua);
        }

        public async Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, int? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel)
        {
            return await EnderecoRepository.ListarPosicao(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua, cdBox, nrNivel, idTipo, idSomenteDisponivel);
        }

        public async Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await EnderecoRepository.ListarPosicaoPorItem(cdEmpresa, cdFilial, cdItem);
        }

        public async Task<List<Posicao>> ListarDocas(int cdEmpresa, int cdFilial)
        {
            return await EnderecoRepository.ListarDocas(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Matches with string ==, which is ordinal and case-sensitive: "a1" does not match "A1".
        /// If several streets share an acronym, the first one in list order wins.
        /// </summary>
        public async Task<Rua> ConsultarRuaSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, string dsSigla)
        {
            var rua = (await EnderecoRepository.ListarRua(cdEmpresa, cdFilial, cdLocalEstocagem)).Find(x => x.DsSigla == dsSigla);
            if (rua == null)
            {
                throw new JALBEREXException("Rua não encontrada.");
            }
            return rua;
        }

        public async Task<Box> ConsultarBoxSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, string dsSigla)
        {
            var box = (await EnderecoRepository.ListarBox(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua)).Find(x => x.DsSigla == dsSigla);
            if (box == null)
            {
                throw new JALBEREXException("Box não encontrado.");
            }
            return box;
        }

        /// <summary>
        /// The position is searched with no level filter, the enum's default type and
        /// idSomenteDisponivel false, so occupied positions can also be matched.
        /// </summary>
        public async Task<Posicao> ConsultarPosicaoSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, int? cdBox, string dsSigla)
        {
            var posicao = (await EnderecoRepository.ListarPosicao(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua, cdBox, null, default(TipoPosicaoEnum), false)).Find(x => x.DsSigla == dsSigla);
            if (posicao == null)
            {
                throw new JALBEREXException("Posição não encontrada.");
            }
            return posicao;
        }

        /// <summary>
        /// Docks are matched on DsSigla against dsDoca, with the same first-match and not-found
        /// rules as the other acronym lookups.
        /// </summary>
        public async Task<Posicao> ConsultarDoca(int cdEmpresa, int cdFilial, string dsDoca)
        {
            var doca = (await EnderecoRepository.ListarDocas(cdEmpresa, cdFilial)).Find(x => x.DsSigla == dsDoca);
            if (doca == null)
            {
                throw new JALBEREXException("Doca não encontrada.");
            }
            return doca;
        }

        public async Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao)
        {
            return await EnderecoRepository.ObterPosicao(cdEmpresa, cdFilial, cdPosicao);
        }

        public async Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao)
        {
            return await EnderecoRepository.ObterPosicaoCB(cdEmpresa, cdFilial, cdBarraPosicao);
        }

        public async Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false)
        {
            return await EnderecoRepository.ObterBoxPorPosicao(cdEmpresa, cdFilial, cdPosicao, idSomenteAtivos);
        }

        /// <summary>
        /// The suggestion is computed entirely by the repository; the returned int is a position
        /// code that ObterPosicao can resolve.
        /// </summary>
        public async Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto, string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao)
        {
            return await EnderecoRepository.SugerirPosicao(cdEmpresa, cdFilial, cdItem, cdMercado, cdLocalEstocagem, cdEstocagemPosicao, cdTipoMovimentacao, qtPesoBruto, cdEstocagemPosicaoAtual, nrSIF, cdTipoPosicao);
        }

        public async Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
        {
            return await EnderecoRepository.RetornaRestricaoUsuarioArmazenagem(usuario);
        }

        /// <summary>
        /// Two round trips: the repository first returns the picking position code, and
        /// ObterPosicao then loads the full Posicao for it.
        /// </summary>
        public async Task<Posicao> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem)
        {
            var cdPosicao = await EnderecoRepository.RetornaPosicaoPicking(cdEmpresa, cdFilial, cdLocalEstocagem);
            return await EnderecoRepository.ObterPosicao(cdEmpresa, cdFilial, cdPosicao);
        }

        /// <summary>
        /// Same two-step pattern as RetornaPosicaoPicking, but the position is chosen by idTipo
        /// instead of by storage location.
        /// </summary>
        public async Task<Posicao> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo)
        {
            var cdPosicao = await EnderecoRepository.RetornarPosicaoPorTipo(cdEmpresa, cdFilial, idTipo);
            return await EnderecoRepository.ObterPosicao(cdEmpresa, cdFilial, cdPosicao);
        }

        public async Task<int> ObterPosicaoArmazItemTranselevador(int cdEmpresa, int cdFilial, int cdItem, bool idPosFinal)
        {
            return await EnderecoRepository.ObterPosicaoArmazItemTranselevador(cdEmpresa, cdFilial, cdItem, idPosFinal);
        }

        public async Task<int> ObterPosicaoDestinoTranselevador(int cdEmpresa, int cdFilial, int cdPosicaoOrigem)
        {
            return await EnderecoRepository.ObterPosicaoDestinoTranselevador(cdEmpresa, cdFilial, cdPosicaoOrigem);
        }

        /// <summary>
        /// Resolves the scanned destination barcode to a position, then runs the code-based
        /// overload, which loads that position again by its Codigo.
        /// </summary>
        public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, string cdBarraPosicaoDestino, int? cdPosicaoOrigem)
        {
            var posicao = await EnderecoRepository.ObterPosicaoCB(cdEmpresa, cdFilial, cdBarraPosicaoDestino);
            if (posicao == null)
            {
                throw new JALBEREXException("Posição não encontrada.");
            }
            return await ValidarEnderecamento(cdEmpresa, cdFilial, cdItem, cdLocalEstocagem, cdPosicaoSugerida, posicao.Codigo, cdPosicaoOrigem);
        }

        /// <summary>
        /// Throws JALBEREXException if the destination code does not exist, or if it equals
        /// cdPosicaoOrigem. Example: origin 15 and destination 15 is rejected, while a null origin
        /// always passes the second check.
        /// </summary>
        public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, int cdPosicaoDestino, int? cdPosicaoOrigem)
        {
            var posicao = await EnderecoRepository.ObterPosicao(cdEmpresa, cdFilial, cdPosicaoDestino);
            if (posicao == null)
            {
                throw new JALBEREXException("Posição não encontrada.");
            }
            if (cdPosicaoOrigem.HasValue && cdPosicaoOrigem.Value == posicao.Codigo)
            {
                throw new JALBEREXException("Palete já está endereçado nesta posição.");
            }
            return posicao;
        }

        public async Task EnderecarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItem, int cdPosicao, string cdPrograma, string cdUsuario)
        {
            // Addressing is a move of the pallet, so it is recorded as a transfer (1).
            await PaleteRepository.AtualizarPosicaoFisica(cdEmpresa, cdFilial, cdBarraPalete, null, cdPosicao, null, 1, cdUsuario);
        }

        /// <summary>
        /// Besides the storage location, CdMotivo 0 is also converted to null before the call,
        /// while every other value is passed through unchanged.
        /// </summary>
        public async Task EnderecarPalete(Enderecamento enderecamento)
        {
            // A storage location of 0 means "not given": the position alone decides where the pallet goes.
            await PaleteRepository.AtualizarPosicaoFisica(enderecamento.CdEmpresa, enderecamento.CdFilial, enderecamento.CdBarraPalete,
                enderecamento.CdLocalEstocagem == 0 ? (int?)null : enderecamento.CdLocalEstocagem, enderecamento.CdPosicao,
                enderecamento.CdMotivo == 0 ? (int?)null : enderecamento.CdMotivo, 1, enderecamento.CdUsuario);
        }

        /// <summary>
        /// Inverts nothing: a true restriction flag from the repository means the user is blocked,
        /// and the method throws; false returns normally.
        /// </summary>
        public async Task ValidarRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
        {
            if (await EnderecoRepository.RetornaRestricaoUsuarioArmazenagem(usuario))
            {
                throw new JALBEREXException("Usuário sem permissão de armazenagem nesta câmara/rua.");
            }
        }
    }
}
