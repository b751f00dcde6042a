using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for dynamic pallets, which are built on one platform before becoming physical
    /// stock. Every lookup is scoped to company, branch and platform, so the same barcode on
    /// another platform is a separate record.
    /// </summary>
    public interface IPaleteDinamicoBusiness
    {
        /// <summary>
        /// Obtem o palete dinâmico na plataforma
        /// </summary>
        /// <param name="cdEmpresa">Empresa do palete</param>
        /// <param name="cdFilial">Filial do palete</param>
        /// <param name="cdBarra">Etiqueta do palete</param>
        /// <param name="cdPlataforma">Plataforma etiquetada</param>
        /// <returns>PaleteDinamico</returns>
        Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma);

        /// <summary>
        /// Obtem o palete dinâmico na plataforma
        /// </summary>
        /// <param name="cdEmpresa">Empresa do palete</param>
        /// <param name="cdFilial">Filial do palete</param>
        /// <param name="cdPlataforma">Plataforma etiquetada</param>
        /// <param name="cdItem">Item do palete</param>
        /// <returns>PaleteDinamico</returns>
        Task<PaleteDinamico> ObterPaleteAbertoPorItem(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, decimal qtPesoLiquido);

        /// <summary>
        /// Lista os paletes dinâmico na plataforma
        /// </summary>
        /// <param name="cdEmpresa">Empresa do palete</param>
        /// <param name="cdFilial">Filial do palete</param>
        /// <param name="cdPlataforma">Plataforma etiquetada</param>
        /// <returns>Lista de PaleteDinamico</returns>
        Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma);

        /// <summary>
        /// Processa o registro do palete dinâmico na plataforma
        /// </summary>
        Task<Result<PaleteDinamico>> ProcessarPaleteDinamico(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma, string cdUsuario, string cdPrograma, int nrSifTerminal);


        /// <summary>
        /// Completa o palete dinâmico e insere o palete no estoque
        /// </summary>
        Task<Result<PaleteDinamico>> CompletarPaleteDinamico(PaleteDinamico paleteDinamico);

        /// <summary>
        /// Cria um palete dinâmico para a plataforma atual
        /// </summary>
        /// <param name="palete">Palete dinâmico a ser criado</param>
        Task Criar(PaleteDinamico palete);

        /// <summary>
        /// Exclui o palete dinâmico para a plataforma atual
        /// </summary>
        /// <param name="palete">Palete dinâmico a ser criado</param>
        Task Excluir(PaleteDinamico palete);

        /// <summary>
        ///  Efetua a transferência de paletes dinâmico para outra plataforma.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdPlataformaOrigem">Código de plataforma origem</param>
        /// <param name="cdPlataformaDestino">Código de plataforma destino</param>
        /// <param name="cdBarraPalete">Código do palete</param>
        Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem, int cdPlataformaDestino, string cdBarraPalete);

        /// <summary>
        /// Cria o palete físico a partir de um volume completo
        /// </summary>
        /// <param name="cdEmpresa">Empresa do palete dinâmico</param>
        /// <param name="cdFilial">Filial do palete dinâmico</param>
        /// <param name="cdPlataforma">Plataforma atual</param>
        /// <param name="cdUsuario">Usuário atual</param>
        /// <param name="cdPrograma">Programa em uso</param>
        /// <param name="cdBarraVolume">Volume a ser feito o split</param>
        /// <param name="cdBarraPalete">Barra do palete dinâmico</param>
        Task<Result<PaleteDinamico>> CriarPaleteFisico(int cdEmpresa, int cdFilial, int cdPlataforma, string cdUsuario, string cdPrograma, string cdBarraVolume, string cdBarraPalete);

    }
}
