using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Classe de Regras de Negócios para acesso
    /// </summary>
   /// <seealso cref="JALBEREX.Core.Domain.Business.BaseBusiness" />
   
    public class AcessoBusiness : BaseBusiness, IAcessoBusiness
    {
        /// <summary>
        /// Every read and write goes through this repository; the class holds no state of its own.
        /// </summary>
        private readonly IAcessoRepository AcessoRepository;

        /// <summary>
        /// Inicializa uma nova instância da classe  <see cref="AcessoBusiness"/>.
        /// </summary>
        /// <param name="repository">Repositório de dados injetado</param>
        public AcessoBusiness(IAcessoRepository repository)
        {
            this.AcessoRepository = repository;
        }
        /// <summary>
        /// Inserir um acesso no BD
        /// </summary>
        /// <returns>
        /// Data do acesso inserido
        /// </returns>
        /// <param name="cdUsuario">   cdUsuario.</param>
        /// <param name="idTipo">      idTipo que foi utilizado.</param>
        public async Task<DateTime> Inserir(string cdUsuario, string idTipo)
            {
                // Returns the access time the repository stored, which callers can use later as
                // dtAcesso.
                return await AcessoRepository.Inserir(cdUsuario,idTipo);
            }
        /// <summary>
        /// Obtém um Acesso em aberto do BD
        /// </summary>
        /// <returns>
        /// Acesso em Aberto
        /// </returns>
        /// <param name="cdUsuario">   cdUsuario.</param>
        /// <param name="idTipo">      idTipo que foi utilizado.</param>

        public async Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo)
            {
                // Null means no access has been recorded for this user and type.
                return await AcessoRepository.ObterUltimo(cdUsuario, idTipo);
            }
        /// <summary>
        /// validar se o acesso ultimo acesso não foi aplicado e deve ser finalizado
        /// </summary>
        /// <returns>
        /// Validade
        /// </returns>
        /// <param name="cdUsuario">   cdUsuario.</param>
        /// <param name="idTipo">      idTipo que foi utilizado.</param>
        /// <param name="dtAcesso">   Hora em que o acesso foi realizado.</param>
        public async Task<bool> Validar(string cdUsuario, string idTipo, DateTime dtAcesso)
        {
            // Fetched on every call, so the check always reflects the latest stored access.
            DateTime? UltimoAcesso = await ObterUltimo(cdUsuario, idTipo);
            // Valid when nothing is recorded or the given time is no earlier than the last one; an
            // equal time passes, e.g. last 10:00 and dtAcesso 10:00 gives true, 09:59 gives false.
            // When UltimoAcesso is null, the comparison is never reached.
            return UltimoAcesso == null || dtAcesso >= UltimoAcesso ;
        }
    }
}
