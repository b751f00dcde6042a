/*
 * Exposes operation panel entries through IPainelOperacaoBusiness by passing each call on to the
 * IPainelOperacaoRepository given to the constructor and awaiting its result. Its only logic of
 * its own is finding a single entry by company, branch and entry sequence through the general
 * filtered list. The repository reference is the only state kept, so the methods need no
 * particular calling order.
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
    /// Operation panel entries; every member but Consultar hands over to the repository.
    /// </summary>
    public class PainelOperacaoBusiness : BaseBusiness, IPainelOperacaoBusiness
    {
        /// <summary>
        /// Set once by the constructor and never checked for null, so a null repository fails on
        /// the first call made through it.
        /// </summary>
        private readonly IPainelOperacaoRepository PainelOperacaoRepository;

        public PainelOperacaoBusiness(IPainelOperacaoRepository painelOperacaoRepository)
        {
            this.PainelOperacaoRepository = painelOperacaoRepository;
        }

        public async Task<List<PainelOperacao>> Listar(PainelOperacaoFiltro filtro)
        {
            return await PainelOperacaoRepository.Listar(filtro);
        }

        public async Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra)
        {
            return await PainelOperacaoRepository.ListarPorRegra(cdEmpresa, cdFilial, cdRegra);
        }

        public async Task<PainelOperacao> Consultar(int cdEmpresa, int cdFilial, long sqEntrada)
        {
            // Builds a filter with only the three keys set and keeps the first row of the filtered
            // list. If nothing matches, FirstOrDefault gives null, so callers must handle a
            // missing entry. If several rows match, the first one in the order the repository
            // returns wins.
            return (await PainelOperacaoRepository.Listar(new PainelOperacaoFiltro() { CdEmpresa = cdEmpresa, CdFilial = cdFilial, SqEntrada = sqEntrada })).FirstOrDefault();
        }

        public async Task<long> Inserir(PainelOperacao painel)
        {
            return await PainelOperacaoRepository.Inserir(painel);
        }

        public async Task Atualizar(PainelOperacao painel)
        {
            await PainelOperacaoRepository.Atualizar(painel);
        }

        public async Task<long> Agendar(PainelOperacao painel)
        {
            return await PainelOperacaoRepository.Agendar(painel);
        }

        public async Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel)
        {
            // A null date from the repository reaches the caller unchanged.
            return await PainelOperacaoRepository.ConsultarPesagemFinal(painel);
        }

        public async Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel)
        {
            return await PainelOperacaoRepository.ConsultarBaixaContainer(painel);
        }

        public async Task Inativar(int cdEmpresa, int cdFilial, long sqEntrada, string cdUsuario, string cdPrograma)
        {
            await PainelOperacaoRepository.Inativar(cdEmpresa, cdFilial, sqEntrada, cdUsuario, cdPrograma);
        }

        public async Task MoverRegra(long sqEntrada, int cdRegra, string cdUsuario, string cdPrograma)
        {
            await PainelOperacaoRepository.MoverRegra(sqEntrada, cdRegra, cdUsuario, cdPrograma);
        }

        public async Task MoverRegraOrdem(long cdOrdemCgt, int cdRegra, string cdUsuario, string cdPrograma)
        {
            await PainelOperacaoRepository.MoverRegraOrdem(cdOrdemCgt, cdRegra, cdUsuario, cdPrograma);
        }

        public async Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt)
        {
            await PainelOperacaoRepository.ValidarPosicaoEmbarque(cdEmpresa, cdFilial, cdBarraPalete, cdOrdemCgt);
        }
    }
}
