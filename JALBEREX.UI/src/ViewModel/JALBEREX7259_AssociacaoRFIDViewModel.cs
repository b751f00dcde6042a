/*
 * Backs a modal screen for recording the animal-welfare unload (BeaDescarga) of one bird transport
 * trip and the list of RFID tags attached to it. Open receives the trip, and the first OnShow
 * loads the saved unload for that trip, or seeds a new one from the trip's keys. Scanned or typed
 * codes arrive in CBRfid and pass through ProcessarCodigoBarras or AdicionaRFID, which validate
 * them with ValidaRFID before adding them to BeaDescargaSelecionada.Rfids. Salvar merges the
 * separate date and time fields in ValidaCampos, checks the required fields, saves through
 * IBemEstarAnimalService and reloads.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7259_AssociacaoRFIDViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the dependency container when the view model is built; all loading, tag
        /// checks and saving go through it.
        /// </summary>
        private readonly IBemEstarAnimalService BemEstarAnimalService = DependencyContainer.Get<IBemEstarAnimalService>();

        /// <summary>
        /// Holds the tag being built; AdicionaRFID fills it, adds this same instance to the list,
        /// then replaces it with a fresh object so the next scan does not change the tag already
        /// added.
        /// </summary>
        private BeaDescargaRFID _RFIDSelecionado = new BeaDescargaRFID();
        private BeaDescarga _BeaDescargaSelecionada = new BeaDescarga();
        private RecebimentoViagemAves _RecebimentoViagemAves = new RecebimentoViagemAves();

        /// <summary>
        /// Raw text from the barcode/RFID input, copied into RFIDSelecionado.CdRFID when a tag is
        /// added and cleared afterwards.
        /// </summary>
        private string _CBRfid;

        public string CBRfid
        {
            get => _CBRfid;
            set
            {
                if (String.Equals(_CBRfid, value, StringComparison.Ordinal))
                    return;
                _CBRfid = value;
                RaisePropertyChanged(nameof(CBRfid));
            }
        }

        public BeaDescargaRFID RFIDSelecionado
        {
            get => _RFIDSelecionado;
            set
            {
                if (Equals(_RFIDSelecionado, value))
                    return;
                _RFIDSelecionado = value;
                RaisePropertyChanged(nameof(RFIDSelecionado));
            }
        }

        public BeaDescarga BeaDescargaSelecionada
        {
            get => _BeaDescargaSelecionada;
            set
            {
                if (Equals(_BeaDescargaSelecionada, value))
                    return;
                _BeaDescargaSelecionada = value;
                // TamanhoRfid depends on the selected unload's Rfids, so it is raised here too,
                // which lets the tag list height follow every reassignment.
                RaisePropertyChanged(nameof(TamanhoRfid));
                RaisePropertyChanged(nameof(BeaDescargaSelecionada));
            }
        }

        public RecebimentoViagemAves RecebimentoViagemAves
        {
            get => _RecebimentoViagemAves;
            set
            {
                if (Equals(_RecebimentoViagemAves, value))
                    return;
                _RecebimentoViagemAves = value;
                RaisePropertyChanged(nameof(RecebimentoViagemAves));
            }
        }

        private bool _PermiteAtualizar;
        /// <summary>
        /// Gates removal of tags in RemoveRFID; CarregarDescargaBea sets it to true on every load.
        /// </summary>
        public bool PermiteAtualizar
        {
            get => _PermiteAtualizar;
            set
            {
                if (_PermiteAtualizar == value)
                    return;

                _PermiteAtualizar = value;
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        /// <summary>
        /// Height for the tag list: 20 when there is no unload or no tags, otherwise 90 per tag, so
        /// 3 tags give 270. Recomputed only when BeaDescargaSelecionada raises change.
        /// </summary>
        public int? TamanhoRfid
        {
            get
            {
                if (BeaDescargaSelecionada?.Rfids == null || BeaDescargaSelecionada?.Rfids.Count <= 0)
                {
                    return 20;
                }
                return BeaDescargaSelecionada?.Rfids.Count * 90;
            }
        }

        #region Commands

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand AdicionaRFIDCommand => GetCommand(AdicionaRFID);
        /// <summary>
        /// The command parameter arrives as object and is cast to BeaDescargaRFID, so it must be
        /// bound to a tag item.
        /// </summary>
        public ICommand RemoveRFIDCommand => GetCommand<object>(async RFIDSelecionado => await RemoveRFID((BeaDescargaRFID)(RFIDSelecionado)));
        public ICommand SalvarCommand => GetCommand(Salvar);
        #endregion Commands

        #region Lifecycle Methods

        /// <summary>
        /// Loads the unload only on the first show, so returning to this screen keeps unsaved edits
        /// instead of reloading from the service.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await CarregarDescargaBea();
                }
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

        /// <summary>
        /// The trip is set before the modal is pushed so that the first OnShow, which loads by
        /// RecebimentoViagemAves, already sees it.
        /// </summary>
        public static async Task Open(RecebimentoViagemAves recebimentoViagemAves)
        {
            JALBEREX7259_AssociacaoRFIDViewModel ViewModel = NavigationService.GetViewModel<JALBEREX7259_AssociacaoRFIDViewModel>();
            ViewModel.RecebimentoViagemAves = recebimentoViagemAves;

            await NavigationService.PushModalAsync(ViewModel);
        }

        public async Task CarregarDescargaBea()
        {
            try
            {
                IsProcessing = true;

                PermiteAtualizar = true;

                // A null result means no unload is saved for this trip yet, which leads to the
                // new-record branch below.
                BeaDescarga ListaDescargas = await BemEstarAnimalService.ObterDescargaBea(RecebimentoViagemAves);
                if (ListaDescargas != null)
                {
                    // Each stored date-time is split into a TimeOfDay field for the time inputs;
                    // ValidaCampos later joins them back with the date parts. The retrieval time
                    // goes into HrRetiradaAbatedouro, the same pairing ValidaCampos uses.
                    ListaDescargas.HrInicioPendura = ListaDescargas.DtInicioPendura.Value.TimeOfDay;
                    ListaDescargas.HrInicioCarregamento = ListaDescargas.DtInicioCarregamento.Value.TimeOfDay;
                    ListaDescargas.HrFimCarregamento = ListaDescargas.DtFimCarregamento.Value.TimeOfDay;
                    ListaDescargas.HrInicioAbate = ListaDescargas.DtInicioAbate.Value.TimeOfDay;
                    ListaDescargas.HrFimAbate = ListaDescargas.DtFimAbate.Value.TimeOfDay;
                    ListaDescargas.HrChegadaAbatedouro = ListaDescargas.DtChegadaAbatedouro.Value.TimeOfDay;
                    ListaDescargas.HrRetiradaAbatedouro = ListaDescargas.DtRetiradaAlimentacao.Value.TimeOfDay;
                    BeaDescargaSelecionada = ListaDescargas;
                }
                else
                {
                    // A new unload copies the trip's company, branch, supplier, trip code and
                    // entry time, which AdicionaRFID then copies onto each tag, and starts the
                    // hanging time at the current moment.
                    BeaDescargaSelecionada = new BeaDescarga
                    {
                        CodigoEmpresa = RecebimentoViagemAves.CodigoEmpresa,
                        CodigoFilial = RecebimentoViagemAves.CodigoFilial,
                        CdBaseFornecedor = RecebimentoViagemAves.CdBaseFornecedor,
                        CdEstabFornecedor = RecebimentoViagemAves.CdEstabFornecedor,
                        NmFornecedor = RecebimentoViagemAves.NmFornecedor,
                        CodigoViagemTransporte = RecebimentoViagemAves.CodigoViagemTransporte,
                        DtHoraEntrada = RecebimentoViagemAves.DtHoraEntrada,
                        DtInicioPendura = DateTime.Now,
                        HrInicioPendura = DateTime.Now.TimeOfDay
                    }; 
                }

                // Raised again so bindings refresh even when the setter skipped the assignment
                // because the new value compared equal to the old one.
                RaisePropertyChanged(nameof(BeaDescargaSelecionada));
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

        public async Task ProcessarCodigoBarras()
        {
            // An empty code only resets the tag being built, with no validation and no error
            // shown.
            if (String.IsNullOrEmpty(CBRfid))
            {
                RFIDSelecionado = new BeaDescargaRFID();
                return;
            }

            try
            {
                IsProcessing = true;
                // AdicionaRFID catches and shows its own errors, so this catch only handles
                // failures that escape it; the finally block clears the input for the next scan
                // either way.
                await AdicionaRFID();
            }
            catch (Exception ex)
            {
                RFIDSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                CBRfid = String.Empty;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Returns false after showing the message instead of throwing, for an empty code, a code
        /// already in this unload's list, or a code the service does not report as registered for
        /// the logged-in branch. The local checks run first, so a duplicate never reaches the
        /// service.
        /// </summary>
        public async Task<bool> ValidaRFID()
        {
            try
            {
                if (String.IsNullOrEmpty(RFIDSelecionado.CdRFID))
                {
                    throw new JALBEREXException("Informe um RFID");
                }

                if (BeaDescargaSelecionada.Rfids.Any(a => a.CdRFID == RFIDSelecionado.CdRFID))
                {
                    throw new JALBEREXException("RFID Já adicionado");
                }

                bool RFIDCadastrado = await BemEstarAnimalService.ValidaRFID(FilialLogada.CdEmpresa, FilialLogada.Codigo, RFIDSelecionado.CdRFID);

                if (!RFIDCadastrado)
                {
                    throw new JALBEREXException("RFID Não Cadastrado");
                }

                await Task.CompletedTask;
                return true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return false;
            }
        }

        public async Task AdicionaRFID()
        {
            try
            {
                // The typed or scanned text becomes the tag code before validation, because
                // ValidaRFID reads RFIDSelecionado.CdRFID, not CBRfid.
                RFIDSelecionado.CdRFID = CBRfid;

                if (await ValidaRFID())
                {
                    // The tag gets the unload's key fields, the current program and the current
                    // user, so it is saved linked to this unload.
                    RFIDSelecionado.CodigoEmpresa = BeaDescargaSelecionada.CodigoEmpresa;
                    RFIDSelecionado.CodigoFilial = BeaDescargaSelecionada.CodigoFilial;
                    RFIDSelecionado.CodigoViagemTransporte = BeaDescargaSelecionada.CodigoViagemTransporte;
                    RFIDSelecionado.DtHoraEntrada = BeaDescargaSelecionada.DtHoraEntrada;
                    RFIDSelecionado.CdPrograma = CdProgramaAtual;
                    RFIDSelecionado.CdUsuario = UsuarioAtual.CdUsuario;

                    BeaDescargaSelecionada.Rfids.Add(RFIDSelecionado);
                    RaisePropertyChanged(nameof(BeaDescargaSelecionada.Rfids));
                    RaisePropertyChanged(nameof(BeaDescargaSelecionada));

                    // Setting the same instance again would stop at the Equals check in the
                    // setter, so the property is set to null and then back; each step raises
                    // BeaDescargaSelecionada and TamanhoRfid, and the list and its height redraw.
                    BeaDescarga BeaDescarga = BeaDescargaSelecionada;

                    BeaDescargaSelecionada = null;

                    BeaDescargaSelecionada = BeaDescarga;

                    CBRfid = null;

                    // Starts a fresh object so the tag just added to the list is not changed by
                    // the next scan.
                    RFIDSelecionado = new BeaDescargaRFID();
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task RemoveRFID(BeaDescargaRFID RFID)
        {
            try
            {
                if (BeaDescargaSelecionada.Rfids == null)
                {
                    return;
                }

                // Raised as an error, so the user sees the message through DisplayError and
                // nothing is removed.
                if (!PermiteAtualizar)
                {
                    throw new JALBEREXException("Não é possível remover, somente consulta");
                }

                bool confirmaRemocao = await DisplayConfirm("Confirma a exclusão do RFID?");

                if (!confirmaRemocao)
                {
                    return;
                }

                BeaDescargaSelecionada.Rfids.Remove(RFID);

                BeaDescarga aux = BeaDescargaSelecionada;

                // Same null-and-back reassignment as in AdicionaRFID, so the list and TamanhoRfid
                // refresh after the removal.
                BeaDescargaSelecionada = null;

                BeaDescargaSelecionada = aux;

            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        public async Task ListarRespostaCondicoes()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// First rebuilds each stored date from its date part plus the matching time field: a
        /// DtInicioAbate on some day with HrInicioAbate 14:30 becomes that day at 14:30. A null
        /// date stays null through the lifted addition, so the null checks below catch it. The
        /// checks then run in a fixed order and throw at the first failure, so the method either
        /// returns true or throws; the caller, Salvar, shows the error.
        /// </summary>
        public async Task<bool> ValidaCampos()
        {
            BeaDescargaSelecionada.DtInicioPendura = BeaDescargaSelecionada.DtInicioPendura?.Date + BeaDescargaSelecionada.HrInicioPendura;
            BeaDescargaSelecionada.DtRetiradaAlimentacao = BeaDescargaSelecionada.DtRetiradaAlimentacao?.Date + BeaDescargaSelecionada.HrRetiradaAbatedouro;
            BeaDescargaSelecionada.DtChegadaAbatedouro = BeaDescargaSelecionada.DtChegadaAbatedouro?.Date + BeaDescargaSelecionada.HrChegadaAbatedouro;
            BeaDescargaSelecionada.DtInicioCarregamento = BeaDescargaSelecionada.DtInicioCarregamento?.Date + BeaDescargaSelecionada.HrInicioCarregamento;
            BeaDescargaSelecionada.DtFimCarregamento = BeaDescargaSelecionada.DtFimCarregamento?.Date + BeaDescargaSelecionada.HrFimCarregamento;
            BeaDescargaSelecionada.DtInicioAbate = BeaDescargaSelecionada.DtInicioAbate?.Date + BeaDescargaSelecionada.HrInicioAbate;
            BeaDescargaSelecionada.DtFimAbate = BeaDescargaSelecionada.DtFimAbate?.Date + BeaDescargaSelecionada.HrFimAbate;
            BeaDescargaSelecionada.CdPrograma = CdProgramaAtual;
            BeaDescargaSelecionada.CdUsuario = UsuarioAtual.CdUsuario;

            if (BeaDescargaSelecionada.DtInicioCarregamento == null)
            {
                throw new JALBEREXException("Informe a data de inicio do carregamento");
            }
            if (BeaDescargaSelecionada.DtFimCarregamento == null)
            {
                throw new JALBEREXException("Informe a data do fim do carregamento");
            }
            // End times may equal the start but not come before it; both are full date-times, so a
            // later day with an earlier hour still passes.
            if (BeaDescargaSelecionada.DtFimCarregamento < BeaDescargaSelecionada.DtInicioCarregamento)
            {
                throw new JALBEREXException("Data do fim do carregamento não pode ser menor que a de inicio");
            }
            if (BeaDescargaSelecionada.DtInicioAbate == null)
            {
                throw new JALBEREXException("Informe a data de inicio do Abate");
            }
            if (BeaDescargaSelecionada.DtFimAbate == null)
            {
                throw new JALBEREXException("Informe a data do fim do abate");
            }
            if (BeaDescargaSelecionada.DtFimAbate < BeaDescargaSelecionada.DtInicioAbate)
            {
                throw new JALBEREXException("Data do fim do abate não pode ser menor que a de inicio");
            }
            if (BeaDescargaSelecionada.DtChegadaAbatedouro == null)
            {
                throw new JALBEREXException("Informe a data de chegada ao abatedouro");
            }
            if (BeaDescargaSelecionada.DtRetiradaAlimentacao == null)
            {
                throw new JALBEREXException("Informe a data de retirada da alimentação");
            }
            if (BeaDescargaSelecionada.DistanciaAbatedouro == null)
            {
                throw new JALBEREXException("Informe a distância percorrida");
            }
            if (BeaDescargaSelecionada.VelocidadeMedia == null)
            {
                throw new JALBEREXException("Informe a velocidade média de transporte");
            }
            // Birds per cage must be present and above zero; the dead and culled counts further
            // down only need to be present, so zero is accepted there.
            if (BeaDescargaSelecionada.QtAvesGaiola == null || BeaDescargaSelecionada.QtAvesGaiola <= 0)
            {
                throw new JALBEREXException("Informe a Qt. de Aves por gaiola");
            }
            if (BeaDescargaSelecionada.IdAveDeitada == null)
            {
                throw new JALBEREXException("Informe a condição da Ave deitada");
            }
            if (BeaDescargaSelecionada.IdAveSolta == null)
            {
                throw new JALBEREXException("Informe a condição da Ave Solta");
            }
            if (BeaDescargaSelecionada.IdDescargaGaiola == null)
            {
                throw new JALBEREXException("Informe a condição da descarga das gaiolas");
            }
            if (BeaDescargaSelecionada.IdGaiolaDanificada == null)
            {
                throw new JALBEREXException("Informe a condição da gaiola danificada");
            }
            if (BeaDescargaSelecionada.IdGaiolaFechada == null)
            {
                throw new JALBEREXException("Informe a condição da Gaiola Fechada");
            }
            if (BeaDescargaSelecionada.QtAvesMortasVeiculo == null)
            {
                throw new JALBEREXException("Informe a Qtd de aves mortas no veículo");
            }
            if (BeaDescargaSelecionada.QtEliminadaPendura == null)
            {
                throw new JALBEREXException("Informe a Qtd de aves eliminadas na pendura");
            }
            
            await Task.CompletedTask;

            return true;
        }

        /// <summary>
        /// After a successful save the unload is loaded again from the service, so the screen shows
        /// what was stored. A validation or service error stops before the success message and is
        /// shown instead.
        /// </summary>
        public async Task Salvar()
        {
            try
            {
                IsProcessing = true;

                if (await ValidaCampos())
                {
                    await BemEstarAnimalService.SalvarBeaDescarga(BeaDescargaSelecionada);

                    await CarregarDescargaBea();

                    DisplayMessageSuccess("Operação realizada com sucesso.");
                }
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

        #endregion Lifecycle Methods
    }
}
