using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Identifica o serviço de navegação
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Inicializa dos dados do menu
        /// </summary>
        /// <returns></returns>
        Task Initialize();
        /// <summary>
        /// Retorna para a página anterior ao finalizar a página atual.
        /// </summary>
        /// <returns></returns>
        Task PopAsync();

        /// <summary>
        /// Fecha a janela
        /// </summary>
        /// <returns></returns>
        Task PopModalAsync(object result = null);
        /// <summary>
        /// Guarda o identificador do módulo
        /// </summary>
        int CurrentModule { get; set; }
        /// <summary>
        /// Abre uma nova página com o ViewModel.
        /// </summary>
        /// <param name="viewModel">ViewModel que será passado.</param>
        /// <returns></returns>
        Task PushAsync(IViewModel viewModel, string alias = null);

        /// <summary>
        /// Abre dentro de uma nova página modal. 
        /// </summary>
        /// <param name="viewModel">ViewModel que será passado.</param>
        /// <param name="alias">Alias usado para localizar a página</param>
        /// <returns></returns>
        Task<object> PushModalAsync(IViewModel viewModel, string alias = null);
        /// <summary>
        /// Este método guarda a classe que foi aberta e permite alterar o viewmodel caso a página já esteja aberta
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        Task OpenAsync(IViewModel viewModel, string alias = null);

        /// <summary>
        /// Devolve o controle na tela
        /// </summary>
        void SetReturnValue();

        /// <summary>
        /// Instancia o ViewModel. Sempre que solicitado um novo ViewModel, o mesmo será alterado para a nova instancia.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T GetViewModel<T>(string alias = null) where T : IViewModel;

        /// <summary>
        /// Instancia o ViewModel por nome. Sempre que solicitado um novo ViewModel, o mesmo será alterado para a nova instancia.
        /// </summary>
        /// <param name="viewModelName"></param>
        /// <returns></returns>
        IViewModel GetViewModel(string viewModelName, string alias = null);

        /// <summary>
        /// Relação de base de todas as paginas de todos os módulos no sistema.
        /// </summary>
        List<IMasterPageItem> AllPagesItems { get; }

        /// <summary>
        /// Relação de páginas abertas.
        /// </summary>
        List<IMasterPageItem> RecentList { get; }

        /// <summary>
        /// Relação de páginas visíveis do módulo atual.
        /// </summary>
        List<IMasterPageItem> VisiblePageItems { get; }

        /// <summary>
        /// Pega stack da navegação atual
        /// </summary>
        object CurrentPage { get; }

        /// <summary>
        /// Pega o ViewModel da tela no topo da Stack
        /// </summary>
        IViewModel CurrentViewModel { get; }

        /// <summary>
        /// Busca as informações de pagina pelo nome do Tipo
        /// </summary>
        /// <param name="viewTypeName">Nome do tipo</param>
        /// <returns></returns>
        IMasterPageItem GetPageInfo(string viewTypeName);

        /// <summary>
        /// Busca as informações da pagina atual
        /// </summary>
        /// <returns></returns>
        IMasterPageItem GetCurrentPageInfo();

        /// <summary>
        /// Le a pagina do item informado
        /// </summary>
        /// <returns></returns>
        object GetPage(IMasterPageItem item);

        /// <summary>
        /// Builds the menu of the logged-in user.
        /// </summary>
        void ConfigureUserMenu();

        /// <summary>
        /// Opens the form of a page item, with an optional view model.
        /// </summary>
        void OpenForm(IMasterPageItem item, IViewModel viewModel = null);

        /// <summary>
        /// Opens a page by name.
        /// </summary>
        Task OpenPage(string pageName);

        /// <summary>
        /// Identifica se a pagina atual é a principal
        /// </summary>
        bool IsRootPage { get; }
    }
}
