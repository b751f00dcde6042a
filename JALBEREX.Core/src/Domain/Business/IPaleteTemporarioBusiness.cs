using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for the temporary-pallet table. Rows are identified by company, branch, pallet
    /// barcode, volume barcode and third-party pallet code. Insertion is batched as a list.
    /// </summary>
    public interface IPaleteTemporarioBusiness
    {

        /// <summary>
        ///  Inserir dados na tabela de paletes temporários
        /// </summary>
        /// <param name="paletes">Dados do palete temporário</param>
        Task Inserir(List<PaleteTemporario> paletes);

        /// <summary>
        ///  Excluir dados na tabela de paletes temporários
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra do palete</param>
        /// <param name="cdBarraVolume">Barra da Caixa</param>
        /// <param name="cdPaleteTerceiro">Código do palete de terceiro</param>
        Task Excluir(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro);

        /// <summary>
        /// Listar dados na tabela de palete temporário
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra do Palete</param>
        /// <param name="cdBarraVolume">Barra do Volume</param>
        /// <param name="cdPaleteTerceiro">Pallet do Terceiro</param>
        /// <param name="idSituacaoPalete">Situação do palete</param>
        /// <returns>Lista de Paletes que foi obtido na listagem</returns>
        Task<List<PaleteTemporario>> Listar(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro, int? idSituacaoPalete);

        /// <summary>
        ///  Alterar Situação do palete
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdPaleteTerceiro">Pallet do Terceiro</param>
        /// <param name="idSituacaoPalete">Situação do palete</param>
        /// <param name="cdUsuario">Usuário</param>
        /// <param name="dsSituacao">Descrição da Situação</param>
        /// <param name="cdBarraVolume">Barra da Caixa</param>
        Task AlterarSituacao(int cdEmpresa, int cdFilial, string cdPaleteTerceiro, int idSituacaoPalete,
            string cdUsuario, string dsSituacao, string cdBarraVolume);
    }
}
