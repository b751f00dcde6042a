using System.Windows.Input;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Interface básica para o ViewModel
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Identifica se está em processamento de um comando
        /// </summary>
        bool IsProcessing { get; set; }

        /// <summary>
        /// Identifica o comando de Show
        /// </summary>
        ICommand ExecuteOnShowCommand { get; }

        /// <summary>
        /// Identifica o comando de Hide
        /// </summary>
        ICommand ExecuteOnHideCommand { get; }

        /// <summary>
        /// Comando de chamada automática na criação da pagina.
        /// </summary>
        /// <returns></returns>
        Task OnShow();

        /// <summary>
        /// Comando de chamada automática ao esconder a pagina.
        /// </summary>
        /// <returns></returns>
        Task OnHide();

        /// <summary>
        /// Verifica se pode fechar o ViewModel
        /// </summary>
        Task<bool> CanExitViewModel();
    }
}
