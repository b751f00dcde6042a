/*
 * Cancels an inventory pallet that was recorded as a gain. Open sets Inventario and shows the
 * screen. A barcode arriving through OnReadBarCode or LerCBCommand is resolved to a sequential
 * pallet code by the barcode service and parsed. The matching pallet detail is kept in Palete only
 * if its origin is Ganho. DefaultCommand then checks the current user's permission, asks for
 * confirmation and deletes that pallet. Both paths read Inventario's company, branch and code, so
 * Inventario must be set before either runs.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    
    public class JALBEREX7443_CancelGanhoViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Both services are resolved from DependencyContainer when the view model is constructed.
        /// </summary>
        private readonly IInventarioService InventarioService = DependencyContainer.Get<IInventarioService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        /// <summary>
        /// One parser is reused for every read, and its Text is overwritten on each scan.
        /// </summary>
        private BarCodeParser cb = new BarCodeParser();

        public JALBEREX7443_CancelGanhoViewModel()
        {
        }

        private BarCodeParser CB
        {
            get { return this.cb; }
            set
            {
                if (object.Equals(this.cb, value))
                {
                    return;
                }
                this.cb = value;
                this.RaisePropertyChanged("CB");
            }
        }

        private Inventario inventario;
        public Inventario Inventario
        {
            get { return this.inventario; }
            set
            {
                if (object.Equals(this.inventario, value))
                {
                    return;
                }
                this.inventario = value;
                this.RaisePropertyChanged("Inventario");
            }
        }

        private InventarioDetalhe palete;
        public InventarioDetalhe Palete
        {
            get { return this.palete; }
            set
            {
                if (object.Equals(this.palete, value))
                {
                    return;
                }
                this.palete = value;
                this.RaisePropertyChanged("Palete");
            }
        }

        private string codigoBarras;
        public string CodigoBarras
        {
            get { return this.codigoBarras; }
            set
            {
                // The ordinal comparison means a notification is raised only on an exact text
                // change.
                if (string.Equals(this.codigoBarras, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.codigoBarras = value;
                this.RaisePropertyChanged("CodigoBarras");
            }
        }
        
        public ICommand LerCBCommand
        {
            get
            {
                return GetCommand(ProcessarCodigoBarras);
            }
        }

        public override ICommand DefaultCommand => GetCommand(ExcluirPalete);
                
        /// <summary>
        /// A scanned value goes through the same command as manual entry, and processing clears
        /// CodigoBarras afterwards.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            this.CodigoBarras = data;
            this.LerCBCommand.Execute(null);
        }

        private async Task ProcessarCodigoBarras()
        {
            try
            {
                this.IsProcessing = true;

                if (string.IsNullOrEmpty(this.CodigoBarras))
                {
                    throw new JALBEREXException("Informe o código de barras.");
                }

                // The service turns the raw code into a pallet sequential code for the inventory's
                // company and branch. Assigning it to the parser's Text is what IsPalete and
                // TextValue are then read from.
                this.CB.Text = await this.CbService.RetornarCbSequencial(this.Inventario.CdEmpresa, this.Inventario.CdFilial, TipoCodigoBarraEnum.Palete, this.CodigoBarras);

                if (this.CB.IsPalete)
                {
                    await this.ConsultarPalete(this.CB.TextValue);
                }
                else
                {
                    // A code that is not a pallet shows an error block without throwing, so the
                    // catch below is skipped.
                    await DisplayErrorBlock("Código de barras inválido.");
                }
            }
            catch (Exception exc)
            {
                await DisplayErrorBlock(exc);
            }
            finally
            {
                // Clearing the input here means the next scan starts empty, even after an error.
                this.CodigoBarras = null;
                this.IsProcessing = false;
            }
        }

        public static async Task Open(Inventario inventario)
        {
            JALBEREX7443_CancelGanhoViewModel viewModel = NavigationService.GetViewModel<JALBEREX7443_CancelGanhoViewModel>();
            // Inventario is assigned before the push, so it is available as soon as the screen
            // appears.
            viewModel.Inventario = inventario;
            await NavigationService.PushAsync(viewModel);
        }

        private async Task ConsultarPalete(string cdBarraPalete)
        {
            // Palete is cleared first, so a failed lookup leaves no earlier pallet behind for
            // ExcluirPalete to delete.
            this.Palete = null;

            var filtro = new InventarioDetalhe()
            {
                CdEmpresa = this.Inventario.CdEmpresa,
                CdFilial = this.Inventario.CdFilial,
                CdInventario = this.Inventario.Codigo,
                CdBarraPalete = cdBarraPalete
            };

            this.Palete = await this.InventarioService.ConsultarDetalhePalete(filtro);

            // Only pallets whose origin is Ganho stay loaded. Any other pallet is cleared before
            // throwing, so the delete command will see no pallet.
            if (this.Palete.Origem != InventarioDetalheOrigemEnum.Ganho)
            {
                this.Palete = null;
                throw new JALBEREXException("Palete não foi gerado como ganho.");
            }
        }

        private async Task ValidarPermissaoGanho()
        {
            // Permission is checked for the current user against this specific inventory.
            if (!await this.InventarioService.ValidarPermissaoGanhoPorUsuario(this.Inventario.CdEmpresa, this.Inventario.CdFilial, this.Inventario.Codigo, UsuarioAtual.CdUsuario))
                throw new JALBEREXException("Usuário sem permissão para cancelar ganho.");
        }

        private async Task ExcluirPalete()
        {
            try
            {
                this.IsProcessing = true;

                // Permission is checked before the pallet null check, so a user without permission
                // gets that message even when no pallet is loaded.
                await ValidarPermissaoGanho();

                if (this.Palete is null)
                {
                    throw new JALBEREXException("Palete não informado.");
                }

                // Declining the confirmation returns without an error, and the finally block still
                // resets IsProcessing.
                if (!await DisplayConfirm("Confirma a exclusão do palete?"))
                {
                    return;
                }

                // The delete uses the key fields stored on the loaded pallet rather than those of
                // Inventario.
                await this.InventarioService.ExcluirPalete(this.Palete.CdEmpresa, this.Palete.CdFilial,
                    this.Palete.CdInventario, this.Palete.CdBarraPalete);

                // Clearing Palete makes a second press report that no pallet is loaded instead of
                // deleting again.
                this.Palete = null;

                DisplayMessageSuccess();
            }
            catch (Exception exc)
            {
                DisplayError(exc);
            }
            finally
            {
                this.IsProcessing = false;
            }
        }
    }
}
