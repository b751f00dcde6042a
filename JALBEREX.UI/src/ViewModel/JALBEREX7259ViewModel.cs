using JALBEREX.Common;
using JALBEREX.Core.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Entry menu for the animal-welfare trip screens; each button opens the screen whose view
    /// model is named by a ModuloBeaEnum value.
    /// </summary>
    public class JALBEREX7259ViewModel : BaseViewModel
    {
        /// <summary>
        /// One menu button: the enum's description as text and its name, the view model, as value.
        /// </summary>
        public class ModuloBea
        {
            public string Descricao { get; set; }
            public string Valor { get; set; }
        }

        public List<ModuloBea> ModulosBea { get; } = Enum.GetValues(typeof(ModuloBeaEnum)).Cast<ModuloBeaEnum>()
            .Select(m => new ModuloBea { Descricao = m.GetDescription(), Valor = m.ToString() }).ToList();

        public ICommand AbrirModuloCommand => GetCommand(item => AbrirModulo((string)item));

        /// <summary>
        /// Errors from opening the screen are shown here; the finally clears IsProcessing whether
        /// or not the open succeeds.
        /// </summary>
        private async Task AbrirModulo(string valor)
        {
            try
            {
                IsProcessing = true;

                var viewModel = NavigationService.GetViewModel(typeof(JALBEREX7259ViewModel).Namespace + "." + valor);
                await NavigationService.PushAsync(viewModel);
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }
    }
}
