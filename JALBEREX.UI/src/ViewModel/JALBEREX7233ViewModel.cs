/*
 * Backs the receiving-inspection list screen for one branch, reading inspections from the local
 * store and keeping them in step with the remote service. OnShow loads the user's branches and,
 * when exactly one is left, selects it and calls ListarInspecoes. ListarInspecoes fills the list
 * in a fixed result order, preselects the first entry and shows the last sync date.
 * SincronizarDados pushes pending local inspections and their attachments, pulls fresh data into
 * the local base and relists. The open commands launch child screens and relist when they return;
 * each action sets IsProcessing and sends any exception to DisplayError.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Linq;
using System.Collections.Generic;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7233ViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance; used only in SincronizarDados, and only after the
        /// connectivity check, to send inspections and fetch the data that AtualizaDadosBaseLocal
        /// stores.
        /// </summary>
        private readonly IInspecaoRecebimentoService InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();
        /// <summary>
        /// Local store that every read on this screen goes through, including the sync date and the
        /// pending inspections found before a sync.
        /// </summary>
        private readonly IInspecaoRecebimentoLocalService InspRecebimentoLocalService = DependencyContainer.Get<IInspecaoRecebimentoLocalService>();
        private IEnumerable<IFilial> filiais;
        public IEnumerable<IFilial> Filiais
        {
            get => filiais;
            private set
            {
                // Equals compares the sequence instances, so assigning the same list object again
                // raises no change notification.
                if (Equals(Filiais, value))
                    return;
                filiais = value;
                RaisePropertyChanged("Filiais");
            }
        }
        private IFilial filialSelecionada;
        public IFilial FilialSelecionada
        {
            get => filialSelecionada;
            set
            {
                if (Equals(filialSelecionada, value))
                    return;
                filialSelecionada = value;
                RaisePropertyChanged("FilialSelecionada");
            }
        }
        private ObservableCollection<InspecaoRecebimento> listaInspRecebimento;
        public ObservableCollection<InspecaoRecebimento> ListaInspecaoRecebimento
        {
            get => listaInspRecebimento;
            set
            {
                if (Equals(ListaInspecaoRecebimento, value))
                    return;
                listaInspRecebimento = value;
                RaisePropertyChanged("ListaInspecaoRecebimento");
            }
        }
        private InspecaoRecebimento inspRecebimento;
        public InspecaoRecebimento InspecaoRecebimento
        {
            get => inspRecebimento;
            set
            {
                if (Equals(inspRecebimento, value))
                    return;
                inspRecebimento = value;
                RaisePropertyChanged("InspecaoRecebimento");
            }
        }
        /// <summary>
        /// Passed unchanged to ListarInspecoesLocal by ListarInspecoes; SincronizarDados passes
        /// null in its place instead of this value.
        /// </summary>
        private int? filtro;
        public int? Filtro
        {
            get => filtro;
            set
            {
                if (Equals(Filtro, value))
                    return;
                filtro = value;
                RaisePropertyChanged("Filtro");
            }
        }
        private string dtSincronizacao;
        public string DtSincronizacao
        {
            get => dtSincronizacao;
            set
            {
                if (Equals(dtSincronizacao, value))
                    return;
                dtSincronizacao = value;
                RaisePropertyChanged("DtSincronizacao");
            }
        }

        /// <summary>
        /// Only the setter touches this flag; no method shown here assigns it.
        /// </summary>
        private bool _habilitaImpressao;
        public bool HabilitaImpressao
        {
            get => _habilitaImpressao;
            set
            {
                if (_habilitaImpressao == value)
                    return;
                _habilitaImpressao = value;
                RaisePropertyChanged(nameof(HabilitaImpressao));
            }
        }

        public ICommand AbrirInspecaoCommand => GetCommand(AbrirInspecao);
        public ICommand AbrirInspecaoAntigaCommand => GetCommand(AbrirInspecaoAntiga);
        public ICommand ListaInspecoesCommand => GetCommand(ListarInspecoes);
        public ICommand SincronizarCommand => GetCommand(SincronizarDados);
        /// <summary>
        /// The command parameter is cast to InspecaoRecebimento before AbreImpressaoEtiquetaLotes
        /// runs, so a parameter of another type fails outside that method's try block.
        /// </summary>
        public ICommand AbreImpressaoEtiquetaCommand => GetCommand((InspecaoRecebimentoSelecionada) => AbreImpressaoEtiquetaLotes((InspecaoRecebimento) InspecaoRecebimentoSelecionada));

        public override async Task OnShow()
        {
            try
            {
                // Set before base.OnShow so the busy state covers the whole load.
                IsProcessing = true;

                await base.OnShow();

                // The code 555 is excluded from the choices. ToList materializes the filter so
                // Count() and FirstOrDefault() below do not rerun it.
                Filiais = UsuarioAtual.Filiais.Where(a => a.Codigo != 555).ToList();

                // With several branches nothing is selected and the list stays empty until the
                // user picks one; with none, nothing is loaded.
                if (Filiais.Count() == 1)
                {
                    FilialSelecionada = Filiais.FirstOrDefault();
                    // ListarInspecoes clears IsProcessing in its own finally, so the busy flag
                    // drops here before this method's finally runs.
                    await this.ListarInspecoes();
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

        public async Task AbrirInspecao()
        {
            try
            {
                IsProcessing = true;

                // Throws before navigation when nothing is selected; the catch below shows the
                // message.
                ValidarInspecaoSelecionada();

                // FilialSelecionada must hold a Filial at run time, or this cast fails and the
                // error is displayed.
                await JALBEREX7233_InspecaoViewModel.Open(InspecaoRecebimento,(Filial)FilialSelecionada,false);
                // Relists after the child screen's task completes so changes made there appear in
                // the list.
                await ListarInspecoes();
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

        public async Task AbrirInspecaoAntiga()
        {
            try
            {
                IsProcessing = true;

                // Runs before the branch check, so when offline the connection error is the one
                // shown.
                ValidaConexao();

                if (FilialSelecionada == null)
                    throw new JALBEREXException("Filial Não Selecionada");

                await JALBEREX7233_InspecaoAntigaViewModel.Open(FilialSelecionada);
                await ListarInspecoes();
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

        public void ValidarInspecaoSelecionada()
        {
            if (InspecaoRecebimento == null)
                throw new JALBEREXException("Inspeção não selecionada");
        }

        public async Task ListarInspecoes()
        {
            try
            {
                IsProcessing = true;

                // A null FilialSelecionada throws here; the catch then clears the list and the
                // selection.
                List<InspecaoRecebimento> lista = (await InspRecebimentoLocalService.ListarInspecoesLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, Filtro)).ToList();
                // IndexOf in this list gives the sort key: A=0, S=1, N=2, C=3, and any other value
                // gives -1 and sorts first. Example: (C,5), (A,2), (A,7) sort to (A,7), (A,2),
                // (C,5), because ties are broken by NrSeqInspecao descending.
                var ordemPersonalizada = new List<ResultadoInspecaoRecebimento>
                {
                    ResultadoInspecaoRecebimento.A,
                    ResultadoInspecaoRecebimento.S,
                    ResultadoInspecaoRecebimento.N,
                    ResultadoInspecaoRecebimento.C
                };

                // Setting null first means bound views see a change to null and then the new
                // collection.
                this.ListaInspecaoRecebimento = null;
                this.ListaInspecaoRecebimento = new ObservableCollection<InspecaoRecebimento>(lista.OrderBy(p => ordemPersonalizada.IndexOf(p.ResultadoInspecaoEnum))
                                                                                                   .ThenByDescending(o => o.NrSeqInspecao));

                // Preselects the top-ranked inspection so AbrirInspecao has a target at once; an
                // empty result leaves the selection null.
                InspecaoRecebimento = ListaInspecaoRecebimento?.FirstOrDefault();

                DateTime dtSinc = await InspRecebimentoLocalService.BuscaDtSincronizacao(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, CdProgramaAtual);
                // DateTime.MinValue is the value that means no sync has been recorded; any other
                // date is shown with ToString in the current culture.
                if (dtSinc != DateTime.MinValue)
                    DtSincronizacao = dtSinc.ToString();
                else
                    DtSincronizacao = "Não Sincronizado";
            }
            catch (Exception ex)
            {
                // After a failed load, list and selection are cleared together so no stale item
                // stays selectable.
                this.ListaInspecaoRecebimento = null;
                InspecaoRecebimento = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task SincronizarDados()
        {
            try
            {
                IsProcessing = true;

                if (FilialSelecionada == null)
                    throw new JALBEREXException("Selecione uma Filial");

                // Reads every local inspection for the branch before the connectivity check; the
                // count decides between a first load and an incremental sync.
                var inspSinc = new ObservableCollection<InspecaoRecebimento>(await InspRecebimentoLocalService.ListarInspecoesLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, null));
                
                if (!new Conectivity().IsConnected())
                    throw new JALBEREXException("Não conectado a rede");

                // An empty local base gets a direct pull with true as the last argument. Otherwise
                // pending work is pushed first and the pull uses false.
                if (inspSinc.Count == 0)
                {
                    var listasEntidades = await InspRecebimentoService.RetornaDadosMatriz(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, UsuarioAtual.CdUsuario);
                    await InspRecebimentoLocalService.AtualizaDadosBaseLocal(listasEntidades, FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, true);
                }
                else
                {
                    // Only inspections whose IdIntegracao equals NaoSincronizada are sent; the
                    // others are left for the pull that follows.
                    foreach (var inspecao in inspSinc.Where(w => w.IdIntegracao == (int)StatusIntegracaoInspecao.NaoSincronizada))
                    {
                        // Loads the full stored record again, and that record's Anexos are sent
                        // after the inspection itself.
                        var insp = await InspRecebimentoLocalService.Obter(inspecao.CdEmpresa, inspecao.CdFilial, inspecao.NrSeqInspecao);
                        await InspRecebimentoService.AtualizarInspecaoMatriz(insp);

                        foreach (var anexo in insp.Anexos)
                            await InspRecebimentoService.AtualizarInspecaoRecebimentoAnexos(anexo);
                    }

                    // The pull comes after the push, so the local base is rebuilt from data that
                    // already includes what was just sent. A failure partway through the loop
                    // leaves earlier items already sent.
                    var listasEntidades = await InspRecebimentoService.RetornaDadosMatriz(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, UsuarioAtual.CdUsuario);
                    await InspRecebimentoLocalService.AtualizaDadosBaseLocal(listasEntidades, FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, false);
                }

                // Relisting also refreshes the sync date shown and preselects the first item.
                await ListarInspecoes();
            }
            catch (Exception ex)
            {
                this.ListaInspecaoRecebimento = null;
                InspecaoRecebimento = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Looks up the stored record by the selected branch's company and branch codes plus the
        /// passed inspection's sequence number, not by the inspection's own CdEmpresa and CdFilial.
        /// </summary>
        private async Task AbreImpressaoEtiquetaLotes(InspecaoRecebimento InspRecebimentoSel)
        {
            try
            {   IsProcessing = true;
                ValidaConexao();

                InspecaoRecebimento inspRecebimento = await InspRecebimentoLocalService.Obter(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, InspRecebimentoSel.NrSeqInspecao);
                // Sum over nullable decimals skips null quantities and gives 0 for an empty Lotes
                // list; for example, lots of 10, null and 5 give 15.
                decimal? quantidadeTotal = inspRecebimento.Lotes.Sum(s => s.QtItemRecebido);
                
                await JALBEREX7233_ImprimirEtiquetaViewModel.Open(inspRecebimento.Lotes, inspRecebimento, quantidadeTotal, inspRecebimento.CdUnidadeMedida);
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
