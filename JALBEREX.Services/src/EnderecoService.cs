/*
 * Exposes a branch's storage address hierarchy: storage locations, streets (Rua), boxes, levels
 * and positions, plus docks. It also offers lookups by code, abbreviation or barcode, position
 * suggestion and addressing validation. Each query and validation is forwarded unchanged to
 * IEnderecoBusiness without a transaction. Only the two EnderecarPalete overloads write, and each
 * puts its single business call between BeginTransaction and Commit on the shared IUnitOfWork,
 * rolling back and rethrowing on any exception.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Services
{
    public class EnderecoService : BaseService, IEnderecoService
    {
        private readonly IEnderecoBusiness EnderecoBusiness;

        public EnderecoService(IUnitOfWork unit, IEnderecoBusiness enderecoBusiness) : base(unit)
        {
            this.EnderecoBusiness = enderecoBusiness;
        }

        public async Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial)
        {
            return await EnderecoBusiness.ListarLocalEstocagem(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Same listing as ListarLocalEstocagem, with a platform code added as a filter.
        /// </summary>
        public async Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await EnderecoBusiness.ListarLocalEstocagemPlataforma(cdEmpresa, cdFilial, cdPlataforma);
        }

        /// <summary>
        /// Streets are listed within one storage location, and boxes within one street below, so
        /// each level needs the codes of every level above it.
        /// </summary>
        public async Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem)
        {
            return await EnderecoBusiness.ListarRua(cdEmpresa, cdFilial, cdLocalEstocagem);
        }

        public async Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua)
        {
            return await EnderecoBusiness.ListarBox(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua);
        }

        /// <summary>
        /// cdRua, cdBox and nrNivel are nullable and are forwarded unchanged. The business layer
        /// decides whether a null widens the search. idTipo selects the position type, and
        /// idSomenteDisponivel is passed through as a flag.
        /// </summary>
        public async Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, int? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel)
        {
            return await EnderecoBusiness.ListarPosicao(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua, cdBox, nrNivel, idTipo, idSomenteDisponivel);
        }

        public async Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await EnderecoBusiness.ListarPosicaoPorItem(cdEmpresa, cdFilial, cdItem);
        }

        public async Task<List<Posicao>> ListarDocas(int cdEmpresa, int cdFilial)
        {
            return await EnderecoBusiness.ListarDocas(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Each abbreviation lookup is scoped by its parents: a street abbreviation within a
        /// location, a box abbreviation within a street, and a position abbreviation within a
        /// street and an optional box.
        /// </summary>
        public async Task<Rua> ConsultarRuaSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, string dsSigla)
        {
            return await EnderecoBusiness.ConsultarRuaSigla(cdEmpresa, cdFilial, cdLocalEstocagem, dsSigla);
        }

        public async Task<Box> ConsultarBoxSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, string dsSigla)
        {
            return await EnderecoBusiness.ConsultarBoxSigla(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua, dsSigla);
        }

        public async Task<Posicao> ConsultarPosicaoSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, int? cdBox, string dsSigla)
        {
            return await EnderecoBusiness.ConsultarPosicaoSigla(cdEmpresa, cdFilial, cdLocalEstocagem, cdRua, cdBox, dsSigla);
        }

        public async Task<Posicao> ConsultarDoca(int cdEmpresa, int cdFilial, string dsDoca)
        {
            return await EnderecoBusiness.ConsultarDoca(cdEmpresa, cdFilial, dsDoca);
        }

        public async Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao)
        {
            return await EnderecoBusiness.ObterPosicao(cdEmpresa, cdFilial, cdPosicao);
        }
        
        public async Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao)
        {
            return await EnderecoBusiness.ObterPosicaoCB(cdEmpresa, cdFilial, cdBarraPosicao);
        }

        /// <summary>
        /// idSomenteAtivos defaults to false, so callers that omit it pass false to the business
        /// layer.
        /// </summary>
        public async Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false)
        {
            return await EnderecoBusiness.ObterBoxPorPosicao(cdEmpresa, cdFilial, cdPosicao, idSomenteAtivos);
        }

        /// <summary>
        /// Returns an int position code chosen by the business layer from the item, market, weight,
        /// current position and the other optional filters, all of which are forwarded unchanged.
        /// </summary>
        public async Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto, string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao)
        {
            return await EnderecoBusiness.SugerirPosicao(cdEmpresa, cdFilial, cdItem, cdMercado, cdLocalEstocagem, cdEstocagemPosicao, cdTipoMovimentacao, qtPesoBruto, cdEstocagemPosicaoAtual, nrSIF, cdTipoPosicao);
        }

        public async Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
        {
            return await EnderecoBusiness.RetornaRestricaoUsuarioArmazenagem(usuario);
        }

        public async Task<Posicao> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem)
        {
            return await EnderecoBusiness.RetornaPosicaoPicking(cdEmpresa, cdFilial, cdLocalEstocagem);
        }
        
        public async Task<Posicao> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo)
        {
            return await EnderecoBusiness.RetornarPosicaoPorTipo(cdEmpresa, cdFilial, idTipo);
        }
        /// <summary>
        /// This overload identifies the destination by its barcode string, and the next one by its
        /// int position code. Both return the Posicao that the business layer yields.
        /// </summary>
        public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, string cdBarraPosicaoDestino, int? cdPosicaoOrigem)
        {
            return await EnderecoBusiness.ValidarEnderecamento(cdEmpresa, cdFilial, cdItem, cdLocalEstocagem, cdPosicaoSugerida, cdBarraPosicaoDestino, cdPosicaoOrigem);

        }
        public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, int cdPosicaoDestino, int? cdPosicaoOrigem)
        {
            return await EnderecoBusiness.ValidarEnderecamento(cdEmpresa, cdFilial, cdItem, cdLocalEstocagem, cdPosicaoSugerida, cdPosicaoDestino, cdPosicaoOrigem);

        }
        /// <summary>
        /// This overload takes the pallet barcode and target position as separate arguments, and
        /// the next one takes a single Enderecamento object. Each runs its business call in its own
        /// transaction.
        /// </summary>
        public async Task EnderecarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItem, int cdPosicao, string cdPrograma, string cdUsuario)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await this.EnderecoBusiness.EnderecarPalete(cdEmpresa, cdFilial, cdBarraPalete, cdItem, cdPosicao, cdPrograma, cdUsuario);

                this.UnitOfWork.Commit();
            }
            catch(Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }
        public async Task EnderecarPalete(Enderecamento enderecamento)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();

                await this.EnderecoBusiness.EnderecarPalete(enderecamento);

                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Unlike RetornaRestricaoUsuarioArmazenagem, this returns no value, so the caller learns
        /// only whether the business call completed or threw.
        /// </summary>
        public async Task ValidarRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
        {
            await this.EnderecoBusiness.ValidarRestricaoUsuarioArmazenagem(usuario);
        }
    }
}
