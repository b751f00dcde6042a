using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato das operações do palete dinâmico.
    /// </summary>
    public interface IPaleteDinamicoService
    {
        /// <summary>
        /// Obtém o palete dinâmico.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarra">Código de barra.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma);

        /// <summary>
        /// Lista os paletes dinâmicos pelo status.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma);

        /// <summary>
        /// Processa o palete dinâmico. Se ele existir na plataforma, faz o carregamento. Se nao existir, cria o palete dinâmico.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarra">Código de barra.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="nrSifTerminal">Número do SIF.</param>
        Task<Result<PaleteDinamico>> ProcessarPaleteDinamico(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma, string cdUsuario,
                      string cdPrograma, int nrSifTerminal);

        /// <summary>
        /// Faz o fechamento do palete.
        /// </summary>
        /// <param name="paleteDinamico">Palete dinâmico</param>
        Task<Result<PaleteDinamico>> CompletarPaleteDinamico(PaleteDinamico paleteDinamico);

        /// <summary>
        /// Cria o palete dinâmico.
        /// </summary>
        /// <param name="palete">Palete dinâmico</param>
        Task Criar(PaleteDinamico palete);

        /// <summary>
        /// Cria o palete físico pelo palete dinâmico.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="cdBarraPalete">Código de barra do padrão do palete dinâmico.</param>
        Task<Result<PaleteDinamico>> CriarPaleteFisico(int cdEmpresa, int cdFilial, int cdPlataforma, string cdUsuario, string cdPrograma, 
                      string cdBarraVolume, string cdBarraPalete);

        /// <summary>
        /// Transfere o palete dinâmico entre plataformas.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdPlataformaOrigem">Código da plataforma de origem.</param>
        /// <param name="cdPlataformaDestino">Código da plataforma de destino.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem, int cdPlataformaDestino, string cdBarraPalete);
    }
}
