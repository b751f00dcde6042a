/*
 * Drives a modal screen where the shipment data of a loading order is checked and saved. Open
 * pushes the screen with an order and a flag, and returns whatever Finalizar passes back on close.
 * On the first show, OnShow loads the physical pallet types and the order's requirement record.
 * The plate and pallet-type commands check single fields as they are edited. Finalizar runs every
 * validation, asks for confirmation, saves requirements, pallets and shipment data in that order,
 * optionally finalizes the check, and then closes. Failures are shown through DisplayError, and
 * IsProcessing is set around each operation.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;


namespace JALBEREX.UI.ViewModel
{
    public class DadosEmbarqueViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Order being edited. Members dereference it with no null check, so Open must set it
        /// before any command runs.
        /// </summary>
        private OrdemCarregamento _Ordem;
        /// <summary>
        /// Requirement record loaded by CarregarExigencia. It stays null when the service returns
        /// none, and then the mandatory pallet-type rule does not apply.
        /// </summary>
        private ExigenciaCgt _Exigencia;
        /// <summary>
        /// Choices offered for the real thermo-logger count, from 0 up to QtMaxTermolog inclusive.
        /// </summary>
        private List<int> _ListaTermolog = new List<int>();
        /// <summary>
        /// Count picked by the user, copied into Exigencia by SalvarExigenciaCgt before saving.
        /// </summary>
        private int? _QtTermologReal;
        private List<TipoPaleteFisico> _TiposPalete = new List<TipoPaleteFisico>();
        /// <summary>
        /// Selected pallet type. The placeholder entry has CdItem -1, so the CdItem &gt; 0 tests
        /// below mean a real type was chosen.
        /// </summary>
        private TipoPaleteFisico _TipoPalete;
        private int? _QtPalete;
        private decimal _QtPesoTotal;
        /// <summary>
        /// When true, Finalizar also calls FinalizarConferenciaEmbarque after the data is saved.
        /// </summary>
        private bool _FinalizaConferencia;
        
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly ITransporteService TransporteService = DependencyContainer.Get<ITransporteService>();
        /// <summary>
        /// One parser shared by the plate and container checks. Each check sets Text before reading
        /// the parser's flags.
        /// </summary>
        private BarCodeParser CB = new BarCodeParser();

        #endregion

        #region Properties

        public OrdemCarregamento Ordem
        {
            get { return _Ordem; }
            set
            {
                // The Equals check skips the change notification when the same value is assigned
                // again.
                if (Equals(_Ordem, value)) { return; }
                _Ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }

        public ExigenciaCgt Exigencia
        {
            get { return _Exigencia; }
            set
            {
                if (Equals(_Exigencia, value)) { return; }
                _Exigencia = value;
                RaisePropertyChanged(nameof(Exigencia));
            }
        }

        public List<int> ListaTermolog
        {
            get { return _ListaTermolog; }
            set
            {
                if (Equals(ListaTermolog, value)) { return; }
                _ListaTermolog = value;
                RaisePropertyChanged(nameof(ListaTermolog));
            }
        }

        public int? QtTermologReal
        {
            get { return _QtTermologReal; }
            set
            {
                if (Equals(QtTermologReal, value)) { return; }
                _QtTermologReal = value;
                RaisePropertyChanged(nameof(QtTermologReal));
            }
        }

        public List<TipoPaleteFisico> TiposPalete
        {
            get { return _TiposPalete; }
            set
            {
                if (Equals(TiposPalete, value)) { return; }
                _TiposPalete = value;
                RaisePropertyChanged(nameof(TiposPalete));
            }
        }

        public TipoPaleteFisico TipoPalete
        {
            get { return _TipoPalete; }
            set
            {
                if (Equals(_TipoPalete, value)) { return; }
                _TipoPalete = value;
                RaisePropertyChanged(nameof(TipoPalete));
            }
        }

        public int? QtPalete
        {
            get { return _QtPalete; }
            set
            {
                if (Equals(QtPalete, value)) { return; }
                _QtPalete = value;
                RaisePropertyChanged(nameof(QtPalete));
            }
        }

        public decimal QtPesoTotal
        {
            get { return _QtPesoTotal; }
            set
            {
                if (Equals(_QtPesoTotal, value)) { return; }
                _QtPesoTotal = value;
                RaisePropertyChanged(nameof(QtPesoTotal));
            }
        }

        public bool FinalizaConferencia
        {
            get { return _FinalizaConferencia; }
            set
            {
                if (_FinalizaConferencia == value) { return; }
                _FinalizaConferencia = value;
                RaisePropertyChanged(nameof(FinalizaConferencia));
            }
        }
        #endregion

        #region Commands
        public ICommand ValidarTipoPaleteCommand => GetCommand(ValidarTipoPalete);
        public ICommand ValidarPlacaVeiculoCommand => GetCommand(ValidarPlacaVeiculo);
        public ICommand ValidarPlacaDianteiraCommand => GetCommand(ValidarPlacaDianteira);
        /// <summary>
        /// The screen's default action runs the full validation and save in Finalizar.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(Finalizar);

        #endregion Commands

        #region Methods

        /// <summary>
        /// Reference data loads only on the first show, so returning to this screen keeps the
        /// user's selections. IsProcessing is reset even when loading fails.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await CarregarTipoPalete();
                    await CarregarExigencia();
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

        public async Task ValidarTipoPalete()
        {
            try
            {
                IsProcessing = true;

                // Worked example: 10 pallets with QtPesoMedio 25 gives 250. A missing quantity or
                // type counts as 0, so the total becomes 0 instead of failing.
                QtPesoTotal = (QtPalete ?? 0) * (TipoPalete?.QtPesoMedio ?? 0);

                await Task.CompletedTask;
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
        /// An empty rear plate is skipped. A plate that fails the parser's plate pattern can still
        /// be kept by the user. Declining clears it and raises Ordem again so bindings reread the
        /// nested field, since changing a field of Ordem raises nothing by itself.
        /// </summary>
        public async Task ValidarPlacaVeiculo()
        {
            try
            {
                IsProcessing = true;

                if (!string.IsNullOrEmpty(Ordem.CdPlacaVeiculo))
                {
                    CB.Text = Ordem.CdPlacaVeiculo;
                    if (!CB.IsPlacaVeiculo)
                    {
                        var confirm = await DisplayConfirm($"Placa carreta traseira fora do padrão.{Environment.NewLine}Confirma a placa informada?");
                        if (!confirm)
                        {
                            Ordem.CdPlacaVeiculo = string.Empty;
                            RaisePropertyChanged(nameof(Ordem));
                        }
                    }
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
        /// Same flow as ValidarPlacaVeiculo, applied to the front plate.
        /// </summary>
        public async Task ValidarPlacaDianteira()
        {
            try
            {
                IsProcessing = true;

                if (!string.IsNullOrEmpty(Ordem.CdPlacaDianteira))
                {
                    CB.Text = Ordem.CdPlacaDianteira;
                    if (!CB.IsPlacaVeiculo)
                    {
                        var confirm = await DisplayConfirm($"Placa cavalo dianteira fora do padrão.{Environment.NewLine}Confirma a placa informada?");
                        if (!confirm)
                        {
                            Ordem.CdPlacaDianteira = string.Empty;
                            RaisePropertyChanged(nameof(Ordem));
                        }
                    }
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

        public async Task Finalizar()
        {
            try
            {
                IsProcessing = true;

                // All validations run before the confirmation prompt, so any JALBEREXException
                // stops here with nothing saved.
                var paletesFisico = ValidarPaleteFisico();
                ValidarLacre();
                await ValidarVeiculo();
                ValidarContainer();

                // Declining leaves everything unsaved and the screen open.
                var confirma = await DisplayConfirm("Confirma a finalização da conferência com os dados informados?");
                if (!confirma)
                {
                    return;
                }

                // Confirmação das exigências e do termolog antes de atualizar
                var res = await SalvarExigenciaCgt();
                // False only when the user refuses to finalize with unconfirmed requirements.
                // Nothing else has been written at that point.
                if (!res)
                {
                    return;
                }


                // These saves run one after another with no undo here. If AtualizarDadosEmbarque
                // fails, the requirement and pallet updates have already been sent. paletesFisico
                // is null when no pallet type was chosen.
                await CgtService.AtualizarPaleteFisico(paletesFisico, Ordem.CdOrdemCgt);

                Ordem.IdUsuario = UsuarioAtual.CdUsuario;
                await CgtService.AtualizarDadosEmbarque(Ordem);
          
                if (FinalizaConferencia)
                {
                    await CgtService.FinalizarConferenciaEmbarque(Ordem.CdOrdemCgt, UsuarioAtual.CdUsuario);
                }

                // Hands the edited order back to the caller awaiting Open. Any exception before
                // this line keeps the screen open.
                await Close(Ordem);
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
        /// The view model is set up before it is pushed so that OnShow sees the order. The awaited
        /// result is the object given to PopModalAsync, cast with as, so any other type yields
        /// null.
        /// </summary>
        public static async Task<OrdemCarregamento> Open(OrdemCarregamento ordem, bool blnFinalizaConferencia)
        {
            var viewModel = NavigationService.GetViewModel<DadosEmbarqueViewModel>();
            viewModel.Ordem = ordem;
            viewModel.FinalizaConferencia = blnFinalizaConferencia;

            return await NavigationService.PushModalAsync(viewModel) as OrdemCarregamento;
        }

        private async Task Close(OrdemCarregamento ordem)
        {
            await NavigationService.PopModalAsync(ordem);
        }

        private async Task CarregarTipoPalete()
        {
            var lstItens = await CgtService.ListarTiposPaletesFisicos(FilialLogada.CdEmpresa, FilialLogada.Codigo);
            // The placeholder at index 0 lets the picker show no selection. The validations treat
            // any CdItem <= 0 as no type chosen.
            lstItens.Insert(0, new TipoPaleteFisico { CdItem = -1, NmItem = "Selecione..." });

            TiposPalete = lstItens;
            // Preselects the entry with this fixed code. Find returns null when the list lacks it,
            // which leaves nothing selected.
            TipoPalete = lstItens.Find(x => x.CdItem == 449458);
        }

        private async Task CarregarExigencia()
        {
            Exigencia = await CgtService.ObterExigenciaCgt((long)Ordem.CdOrdemCgt);
            if (Exigencia != null)
            {
                var lst = new List<int>();
                // The bound is inclusive, so QtMaxTermolog 3 gives [0, 1, 2, 3].
                for (var i = 0; i <= Exigencia.QtMaxTermolog; i++) { lst.Add(i); }

                ListaTermolog = lst;
                QtTermologReal = Exigencia.QtTermologReal;
            }
        }

        /// <summary>
        /// Builds at most one pallet row for the save, after enforcing the mandatory-type rule.
        /// With no real type chosen it returns null and the quantity is not checked. With a type,
        /// the quantity must be positive, and both QtMaxima and QtMinima take the type's average
        /// weight.
        /// </summary>
        private List<OrdemCarregamentoPaleteFisico> ValidarPaleteFisico()
        {
            ValidarTipoPaleteFisicoObrigatorio();

            List<OrdemCarregamentoPaleteFisico> ret = null;
            if (TipoPalete?.CdItem > 0)
            {
                if (!QtPalete.HasValue || QtPalete.Value <= 0)
                {
                    throw new JALBEREXException("Informe a quantidade de paletes físicos embarcados.");
                }

                ret = new List<OrdemCarregamentoPaleteFisico>();
                var ettPalete = new OrdemCarregamentoPaleteFisico()
                {
                    CdOrdemCgt = Ordem.CdOrdemCgt,
                    QtPalete = QtPalete.Value,
                    CdItem = TipoPalete.CdItem,
                    QtMaxima = TipoPalete.QtPesoMedio,
                    QtMinima = TipoPalete.QtPesoMedio,
                    IdUsuario = UsuarioAtual.CdUsuario
                };

                ret.Add(ettPalete);
            }

            return ret;
        }

        /// <summary>
        /// Applies only when a requirement record exists and IdPaletizar is 1. In that case the
        /// placeholder or an empty selection throws.
        /// </summary>
        private void ValidarTipoPaleteFisicoObrigatorio()
        {
            if (Exigencia != null && Exigencia.IdPaletizar == 1)
            {
                if ((TipoPalete?.CdItem ?? 0) <= 0)
                {
                    throw new JALBEREXException("Tipo do palete físico obrigatório para esta ordem.");
                }
            }
        }


        /// <summary>
        /// A null or empty seal stops the finalization.
        /// </summary>
        private void ValidarLacre()
        {
            if (string.IsNullOrEmpty(Ordem.DsLacreSIF))
            {
                throw new JALBEREXException("Informe o Lacre");
            }
        }

        /// <summary>
        /// Runs only when a rear plate was entered. If the service marks the vehicle with
        /// IdPrateleira "S", a chosen pallet type is rejected. Without a pallet type the vehicle
        /// passes.
        /// </summary>
        private async Task ValidarVeiculo()
        {
            // Se não informou nenhum veículo, considera que este embarque é de container
            if (!string.IsNullOrEmpty(Ordem.CdPlacaVeiculo))
            {
                var oVeiculo = await TransporteService.ValidarBloqueioVeiculo(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdPlacaVeiculo);
                if (oVeiculo.IdPrateleira.Equals("S"))
                {
                    if (TipoPalete?.CdItem > 0)
                    {
                        throw new JALBEREXException("Veículo possui prateleiras e não aceita paletes físicos");
                    }
                }
            }
        }

        /// <summary>
        /// The format check runs only for a non-empty number. The comparison with the order always
        /// runs, even when the number is empty.
        /// </summary>
        private void ValidarContainer()
        {
            // Valida o código do container
            if (!string.IsNullOrEmpty(Ordem.NrContainer))
            {
                CB.Text = Ordem.NrContainer;
                if (!CB.IsContainer)
                {
                    throw new JALBEREXException("Container inválido");
                }
            }

            // Verifica se o container informado no embarque é igual ao informado na ordem
            var oMsg = CgtService.CompararContainer(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt, Ordem.NrContainer);
            // Any answer other than the exact string OK is shown as the error text.
            if (oMsg != "OK")
            {
                throw new JALBEREXException(oMsg);
            }
        }

        /// <summary>
        /// Rereads the requirement from the service, and returns true with nothing saved when none
        /// exists. Otherwise it copies the chosen logger count into Exigencia. It asks before
        /// saving when a required flag (1) has its real counterpart at 0, or when the required
        /// logger count exceeds the real one. Example: QtTermolog 2 with a null real count (taken
        /// as 0) prompts.
        /// </summary>
        private async Task<bool> SalvarExigenciaCgt()
        {
            // Obter a exigenciacgt e confrontar se os campos são efetivamente obrigatórios
            var ettExigencia = await CgtService.ObterExigenciaCgt((long)Ordem.CdOrdemCgt);
            if (ettExigencia == null) {

                return true;
            }

            this.Exigencia.QtTermologReal = QtTermologReal;

            // && binds tighter than ||, so each line tests one required/real pair on its own.
            if (this.Exigencia.IdEtiquetaExtra      == 1 && this.Exigencia.IdEtiquetaExtraReal      == 0 ||
                this.Exigencia.IdPaletizar          == 1 && this.Exigencia.IdPaletizarReal          == 0 ||
                this.Exigencia.IdPklConsolidado     == 1 && this.Exigencia.IdPklConsolidadoReal     == 0 ||
                this.Exigencia.IdPalletFumigado     == 1 && this.Exigencia.IdPalletFumigadoReal     == 0 ||
                this.Exigencia.IdAmostraPorta       == 1 && this.Exigencia.IdAmostraPortaReal       == 0 ||
                this.Exigencia.IdFotoCgt            == 1 && this.Exigencia.IdFotoCgtReal            == 0 ||
                this.Exigencia.IdProbe              == 1 && this.Exigencia.IdProbeReal              == 0 ||
                this.Exigencia.IdGenset             == 1 && this.Exigencia.IdGensetReal             == 0 ||
                this.Exigencia.IdInspecao           == 1 && this.Exigencia.IdInspecaoReal           == 0 ||
                this.Exigencia.IdTaraBaixa          == 1 && this.Exigencia.IdTaraBaixaReal          == 0 ||
                this.Exigencia.QtTermolog           > (this.Exigencia.QtTermologReal ?? 0)) {

                var resposta = await DisplayConfirm("Algumas exigências não foram confirmadas. Deseja finalizar?");
                if (!resposta)
                {
                    return false;
                }
            }

            // The warehouse note comes from the fresh read rather than the copy loaded on show, so
            // the save writes back the value just read.
            this.Exigencia.DsObservacaoArmazem = ettExigencia.DsObservacaoArmazem;
            this.Exigencia.CdUsuario = UsuarioAtual.CdUsuario;

            await CgtService.AtualizarExigenciaCgt(this.Exigencia);
            return true;
        }

        #endregion Methods
    }
}
