/*
 * Shows a loading requirement: Open sets the given ExigenciaCgt on a view model obtained from the
 * navigation service and pushes it as a regular page.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.UI.ViewModel
{
    public class ExigenciaEmbarqueViewModel : BaseViewModel
    {
        ExigenciaCgt _exigencia;

        public ExigenciaCgt Exigencia { get => _exigencia; set { if (Equals(_exigencia, value)) return; _exigencia = value; RaisePropertyChanged(nameof(Exigencia)); } }
        

        #region Methods
        /// <summary>
        /// Completes once the push finishes; no result is read back from the page.
        /// </summary>
        public static async Task Open(ExigenciaCgt exigencia)
        {
            var vm = NavigationService.GetViewModel<ExigenciaEmbarqueViewModel>();
            vm.Exigencia = exigencia;
            await NavigationService.PushAsync(vm);
        }

        #endregion
    }
}
