using System;

namespace JALBEREX.Common
{
    public interface IMasterPageItem
    {
        /// <summary>
        /// Alias usado para abrir o ViewModel
        /// </summary>
        string Alias { get; }

        /// <summary>
        /// Icone apresentado na tela
        /// </summary>
        string IconSource { get; }

        /// <summary>
        /// Indica se deve ser apresentado no menu
        /// </summary>
        bool IsMenuVisible { get; set; }

        /// <summary>
        /// Data/Hora do último acesso
        /// </summary>
        DateTime LastAcess { get; set; }

        /// <summary>
        /// Parametro para ser passado para o formulário ao abrir
        /// </summary>
        string Parameter { get; set; }

        /// <summary>
        /// Ordem 
        /// </summary>
        string Order { get; set; }

        /// <summary>
        /// Nome do grupo da tela no menu
        /// </summary>
        string GroupName { get; set; }

        /// <summary>
        /// Titulo da tela apresentado no formulario
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// Guarda o Nome do viewmodel ex:LoginUsuarioViewModel
        /// </summary>
        string ViewModelName { get; }
        /// <summary>
        /// Name of the main view model, separate from ViewModelName.
        /// </summary>
        string MainViewModelName { get; }

        /// <summary>
        /// Guarda o tipo da tela ex:ModuloLogisticaView
        /// </summary>
        string ViewTypeName { get; }

        /// <summary>
        /// viewModel is optional; when null the page supplies its own view model.
        /// </summary>
        object CreatePage(IViewModel viewModel = null);
        


        /// <summary>
        /// Builds the view, whose ViewModel property links it back to its view model.
        /// </summary>
        IMvvmView CreateMvvmView();

        IViewModel CreateViewModel();
    }
}
