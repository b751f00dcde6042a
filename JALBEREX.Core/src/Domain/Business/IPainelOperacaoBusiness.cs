/*
 * Declares the PainelOperacao contract. It covers filtered and per-regra listings, reads by
 * sqEntrada, inserting and scheduling, two nullable-date checks, deactivation, moving entries or
 * orders between regras, and validating an embarque position.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IPainelOperacaoBusiness
    {
        Task<List<PainelOperacao>> Listar(PainelOperacaoFiltro filtro);
        Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra);
        Task<PainelOperacao> Consultar(int cdEmpresa, int cdFilial, long sqEntrada);
        /// <summary>
        /// Insert and Agendar both return a long.
        /// </summary>
        Task<long> Inserir(PainelOperacao painel);
        Task Atualizar(PainelOperacao painel);
        Task<long> Agendar(PainelOperacao painel);
        /// <summary>
        /// Nullable result: a missing date comes back as null rather than a default DateTime.
        /// </summary>
        Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel);
        Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel);
        Task Inativar(int cdEmpresa, int cdFilial, long sqEntrada, string cdUsuario, string cdPrograma);
        /// <summary>
        /// Moves by sqEntrada, while MoverRegraOrdem moves by cdOrdemCgt. Both take the same
        /// usuario and programa.
        /// </summary>
        Task MoverRegra(long sqEntrada, int cdRegra, string cdUsuario, string cdPrograma);
        Task MoverRegraOrdem(long cdOrdemCgt, int cdRegra, string cdUsuario, string cdPrograma);
        Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt);
    }
}
