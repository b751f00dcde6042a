/*
 * Shows the technical specifications of one receiving inspection and opens their attached files.
 * Open stores the inspection and pushes this view model as a modal. OnShow then asks the service
 * for the specifications of that inspection's company, branch, sequence and item, and keeps only
 * those that carry file content. VisualizarPdf writes the chosen specification's bytes to the app
 * cache and hands the file to the platform launcher.
 */
using System.Data;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Linq;
using JALBEREX.Core.Domain.Enum;
using System.IO;
using Xamarin.Essentials;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7233_EspecTecnicaViewModel : BaseViewModel
    {
        private readonly IInspecaoRecebimentoService InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();

        private List<InspecaoEspecificacao> _inspRecebimentoEspecificacoes;
        public List<InspecaoEspecificacao> InspRecebimentoEspecificacoes
        {
            get => _inspRecebimentoEspecificacoes;
            set
            {
                if (Equals(InspRecebimentoEspecificacoes, value))
                    return;
                _inspRecebimentoEspecificacoes = value;
                RaisePropertyChanged("InspRecebimentoEspecificacoes");
            }
        }
        private InspecaoEspecificacao _inspRecebEspecifSelecionada;
        public InspecaoEspecificacao InspRecebEspecifSelecionada
        {
            get => _inspRecebEspecifSelecionada;
            set
            {
                if (Equals(_inspRecebEspecifSelecionada, value))
                    return;
                _inspRecebEspecifSelecionada = value;
                RaisePropertyChanged(nameof(InspRecebEspecifSelecionada));
            }
        }

        private InspecaoRecebimento inspecaoRecebimento;
        public InspecaoRecebimento InspecaoRecebimento
        {
            get => inspecaoRecebimento;
            set
            {
                if (Equals(InspecaoRecebimento, value))
                    return;
                inspecaoRecebimento = value;
                RaisePropertyChanged("InspecaoRecebimento");
            }
        }

        private decimal? _qtItemRecebido;
        public decimal? QtItemRecebido
        {
            get => _qtItemRecebido;
            set
            {
                if (Equals(QtItemRecebido, value))
                    return;
                _qtItemRecebido = value;
                RaisePropertyChanged("QtItemRecebido");
            }
        }

        private string _cdUnidadeMedida;
        public string CdUnidadeMedida
        {
            get => _cdUnidadeMedida;
            set
            {
                if (Equals(_cdUnidadeMedida, value))
                    return;
                _cdUnidadeMedida = value;
                RaisePropertyChanged("CdUnidadeMedida");
            }
        }

        /// <summary>
        /// The command parameter is cast to InspecaoEspecificacao; the bound item is passed through
        /// as the specification to open.
        /// </summary>
        public ICommand VisualizarPdfCommand => GetCommand((InspRecebEspecifSelecionada) => VisualizarPdf((InspecaoEspecificacao)InspRecebEspecifSelecionada));         

        public async Task VisualizarPdf(InspecaoEspecificacao inspEspecificacao)
        {
            try
            {
                // Only a null Arquivo is rejected; an empty byte array still gets written and
                // launched.
                if (inspEspecificacao.Arquivo == null)
                    throw new JALBEREXException("Não há arquivo para ser exibido");

                // The file name comes from CdDocumento and DsExtensaoDoc, e.g. document 12 with
                // extension pdf becomes 12.pdf in the cache directory. The extension is what lets
                // the system choose an app for the file.
                string arquivo = Path.Combine(FileSystem.CacheDirectory, $"{inspEspecificacao.CdDocumento}.{inspEspecificacao.DsExtensaoDoc}");
                // WriteAllBytes replaces any existing file, so reopening the same document
                // rewrites its cached copy.
                File.WriteAllBytes(arquivo, inspEspecificacao.Arquivo);
                // Hands the cached path to the system as a read-only file to open in another app.
                await Launcher.OpenAsync(new OpenFileRequest() { File = new ReadOnlyFile(arquivo) });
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

        public override async Task OnShow()
        {
            // Called outside the try, so a failure in base.OnShow propagates instead of being
            // displayed.
            await base.OnShow();
            try
            {
                IsProcessing = true;

                // Needs InspecaoRecebimento to be set by Open before the screen shows; if it is
                // null, this line throws and the error is displayed.
                var inspEspecificacoes = await InspRecebimentoService.ListarEspecificacoes(InspecaoRecebimento.CdEmpresa, InspecaoRecebimento.CdFilial,
                                                                       InspecaoRecebimento.NrSeqInspecao, InspecaoRecebimento.CdItem);

                // Entries without file content are dropped, so every listed item has bytes for
                // VisualizarPdf.
                this.InspRecebimentoEspecificacoes = inspEspecificacoes.Where(w => w.Arquivo != null).ToList();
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

        public static async Task Open(InspecaoRecebimento InspRecebimentoSelecionada)
        {
            var model = NavigationService.GetViewModel<JALBEREX7233_EspecTecnicaViewModel>();
            // Assigned before the push so OnShow already has the inspection when it queries.
            model.InspecaoRecebimento = InspRecebimentoSelecionada;
            await NavigationService.PushModalAsync(model);
        }        
    }
}
