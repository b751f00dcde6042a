/*
 * Page for reprinting the box labels of a pallet, either a chosen quantity from one validity date
 * or all boxes. Open stores the barcode and program and pushes the page. On first show, OnShow
 * loads the pallet with its items, builds one entry per validity date with summed quantities, and
 * loads the reprint reasons with a placeholder selected. The two commands, Imprimir and
 * ImprimirTodas, check the user's selections, ask for confirmation, and call the pallet service's
 * ImprimirCaixas with the pallet keys, platform, program, reason and current user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.UI.ViewModel
{
    public class ImpressaoCaixasPaleteViewModel : BaseViewModel
    {        
        private JALBEREX.Core.Domain.Entity.Palete _Palete;
        private string _CdBarraPalete;
        private string _CdPrograma;
        /// <summary>
        /// Holds one entry per validity date of the pallet's items, built by
        /// CarregarComboDatasPalete.
        /// </summary>
        private List<ControleEstoque> _ListaOrigemValidade;
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private ObservableCollection<RefCodes> _ListaMotivosReimpressao = new ObservableCollection<RefCodes>();
        /// <summary>
        /// Starts as an empty RefCodes so the LowValue checks in both print commands have an object
        /// to read before the reason list loads.
        /// </summary>
        private RefCodes _MotivoReimpressaoSelecionado = new RefCodes();
        private ControleEstoque _OrigemValidade;
        private int? _QtCaixas;

        private Core.Domain.Entity.Palete Palete
        {
            get { return _Palete; }
            set
            {
                if (Equals(_Palete, value))
                {
                    return;
                }

                _Palete = value;
                RaisePropertyChanged();
            }
        }
        public string CdBarraPalete
        {
            get { return _CdBarraPalete; }
            set
            {
                if (string.Equals(_CdBarraPalete, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CdBarraPalete = value;
                RaisePropertyChanged();
            }
        }
        public string CdPrograma
        {
            get { return _CdPrograma; }
            set
            {
                if (string.Equals(_CdPrograma, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CdPrograma = value;
                RaisePropertyChanged();
            }
        }
        public List<ControleEstoque> ListaOrigemValidade
        {
            get { return _ListaOrigemValidade; }
            set
            {
                if (Equals(ListaOrigemValidade, value))
                {
                    return;
                }

                _ListaOrigemValidade = value;
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<RefCodes> ListaMotivosReimpressao
        {
            get { return _ListaMotivosReimpressao; }
            set
            {
                if (Equals(ListaMotivosReimpressao, value))
                {
                    return;
                }

                _ListaMotivosReimpressao = value;
                RaisePropertyChanged();
            }
        }
        public RefCodes MotivoReimpressaoSelecionado
        {
            get { return _MotivoReimpressaoSelecionado; }
            set
            {
                if (Equals(_MotivoReimpressaoSelecionado, value))
                {
                    return;
                }

                _MotivoReimpressaoSelecionado = value;
                RaisePropertyChanged();
            }
        }
        public ControleEstoque OrigemValidade
        {
            get { return _OrigemValidade; }
            set
            {
                if (Equals(_OrigemValidade, value))
                {
                    return;
                }

                _OrigemValidade = value;
                RaisePropertyChanged();
            }
        }
        public int? QtCaixas
        {
            get { return _QtCaixas; }
            set
            {
                if (QtCaixas == value)
                {
                    return;
                }

                _QtCaixas = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ImprimirCommand => GetCommand(Imprimir);
        public ICommand ImprimirTodasCommand => GetCommand(ImprimirTodas);

        /// <summary>
        /// Pushes a regular page, not a modal, and returns no result; the pallet itself is loaded
        /// later in OnShow.
        /// </summary>
        public static async Task Open(string cdPalete, string cdPrograma)
        {
            var viewModel = NavigationService.GetViewModel<ImpressaoCaixasPaleteViewModel>();
            viewModel.CdBarraPalete = cdPalete;
            viewModel.CdPrograma = cdPrograma;

            await NavigationService.PushAsync(viewModel);
        }

        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;

                // The pallet loads first, then the reason list. A pallet that is not found only
                // raises an alert, so the reasons still load, but an exception skips the remaining
                // step and goes to DisplayError.
                if (IsFirstShow)
                {
                    await ConsultarPalete();
                    await CarregarMotivosReimpressao();
                }
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }
        /// <summary>
        /// Prints labels for a chosen number of boxes from one validity date. The checks run in
        /// order (date, quantity, availability, reason), and the first failure throws and is shown
        /// by DisplayError.
        /// </summary>
        public async Task Imprimir()
        {
            try
            {
                IsProcessing = true;

                if (OrigemValidade == null)
                {
                    throw new JALBEREXException("Informe a data.");
                }

                if (QtCaixas == null || QtCaixas == 0)
                {
                    throw new JALBEREXException("Informe a quantidade.");
                }

                // QtPecasVolume here is the summed quantity for the selected date. For example,
                // with 10 available, a QtCaixas of 12 is refused and 10 is accepted.
                if (OrigemValidade.QtPecasVolume < QtCaixas)
                {
                    throw new JALBEREXException("Quantidade de caixas indisponível para esta data.");
                }

                // The placeholder entry has a null LowValue, so leaving it selected fails here.
                if (MotivoReimpressaoSelecionado.LowValue == null)
                {
                    throw new JALBEREXException("Informe o motivo de reimpressão");
                }

               // The chosen reason's LowValue is converted to int for the service call.
               int? MotivoReimpressao = Convert.ToInt32(MotivoReimpressaoSelecionado.LowValue);

                bool result = await DisplayConfirm("Confirma a impressão de quantidade informada?");
                if (!result)
                {
                    return;
                }

                // Arguments go by position: the selected date and box count are passed together
                // with the program, reason and current user.
                await PaleteService.ImprimirCaixas(
                    Palete.CdEmpresa,
                    Palete.CdFilial,
                    Palete.Codigo,
                    PlataformaAtual.Codigo,
                    OrigemValidade.DtOrigemValidade,
                    QtCaixas,
                    CdPrograma,
                    MotivoReimpressao,
                    UsuarioAtual.CdUsuario);                

                DisplayMessageSuccess();
                
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Prints labels for every box of the pallet; the only required choice is a reason.
        /// </summary>
        public async Task ImprimirTodas()
        {
            try
            {
                IsProcessing = true;

                if (MotivoReimpressaoSelecionado.LowValue == null)
                {
                    throw new JALBEREXException("Informe o motivo de reimpressão");
                }

                int? MotivoReimpressao = Convert.ToInt32(MotivoReimpressaoSelecionado.LowValue);

                bool result = await DisplayConfirm("Confirma impressão da etiqueta de todas as caixas do palete?");
                if (!result)
                {
                    return;
                }

                // Null is passed for the date and quantity, where Imprimir sends the selected date
                // and box count.
                await PaleteService.ImprimirCaixas(
                    Palete.CdEmpresa,
                    Palete.CdFilial,
                    Palete.Codigo,
                    PlataformaAtual.Codigo,
                    null, null,
                    CdPrograma, MotivoReimpressao,
                    UsuarioAtual.CdUsuario);
                
                DisplayMessageSuccess();
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Looks up the pallet by the barcode exactly as given to Open, with no conversion, and
        /// includes its items. When nothing is found it alerts and returns, leaving the date list
        /// unset.
        /// </summary>
        private async Task ConsultarPalete()
        {
            Palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdBarraPalete, buscarItens: true);
            if (Palete == null)
            {
                DisplayMessageAlert("Palete não encontrado.");
                return;
            }

            CarregarComboDatasPalete();
        }
        private async Task CarregarMotivosReimpressao()
        {
            // Reason codes come from the JALBEREX7152.MOTIVO_REIMPRESSAO domain. The "as" cast
            // yields null if the service returns another collection type, and the Add below would
            // then throw.
            var motivos = await DependencyContainer.Get<IRefCodesService>().Listar("JALBEREX7152.MOTIVO_REIMPRESSAO") as List<RefCodes>;
            // A placeholder with a null LowValue is added. OrderBy uses the default comparer,
            // which places null before any value, so the placeholder comes first and becomes the
            // initial selection below.
            motivos.Add(new RefCodes { LowValue = null, Abbreviation = "Informe o motivo"});
            // A new collection is assigned before filling, replacing any earlier list.
            ListaMotivosReimpressao = new ObservableCollection<RefCodes>();
            ListaMotivosReimpressao.AddRange(motivos.OrderBy(o => o.LowValue).ToList());
            MotivoReimpressaoSelecionado = ListaMotivosReimpressao.FirstOrDefault();
            
        }
        /// <summary>
        /// Groups the pallet's items by validity date and sums QtPecasVolume per date, reusing
        /// CdBarraVolume as display text in dd/MM/yyyy form. For example, items of 4 and 6 pieces
        /// on one date and 5 on another give two entries, 10 and 5.
        /// </summary>
        private void CarregarComboDatasPalete()
        {
            var lista = Palete.Itens
                .GroupBy(g => new { g.DtOrigemValidade })
                .Select(s => new ControleEstoque {
                    CdBarraVolume = s.Key.DtOrigemValidade.ToString("dd/MM/yyyy"), 
                    DtOrigemValidade = s.Key.DtOrigemValidade,
                    QtPecasVolume = s.Sum(sc => sc.QtPecasVolume)
                }).ToList();

            ListaOrigemValidade = lista;
        }
    }
}
