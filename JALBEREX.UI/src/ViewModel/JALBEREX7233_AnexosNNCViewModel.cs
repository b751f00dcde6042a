/*
 * Modal view model that lists receiving-inspection attachments, opens any of them in the device's
 * default viewer and returns the ones the user marked as selected. A caller awaits the static Open
 * method, which fills InspRecebimentoAnexos and pushes this view model as a modal. Whatever Close
 * passes to PopModalAsync becomes the value Open receives. Result starts as a cancelled error and
 * is replaced only in Confirma, so leaving the modal any other way reports cancellation.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;


namespace JALBEREX.UI.ViewModel
{

    public class JALBEREX7233_AnexosNNCViewModel : BaseViewModel
    {
        #region Propriedades

        /// <summary>
        /// Default cancelled result, returned by Close unless Confirma has replaced it first.
        /// </summary>
        private Result<List<InspecaoRecebimentoAnexos>> Result = new ErrorResult<List<InspecaoRecebimentoAnexos>>("Operação cancelada.");

        private readonly IInspecaoRecebimentoService InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();

        List<InspecaoRecebimentoAnexos> _InspRecebimentoAnexos;
        public List<InspecaoRecebimentoAnexos> InspRecebimentoAnexos
        {
            get => _InspRecebimentoAnexos;
            set
            {
                // Equals on two lists compares references, so assigning the same list instance
                // again after changing its items raises no notification.
                if (Equals(InspRecebimentoAnexos, value))
                    return;

                _InspRecebimentoAnexos = value;

                // TamanhoAnexo is computed from this list, so its change is raised here too;
                // otherwise a binding to it would keep the old size.
                RaisePropertyChanged(nameof(TamanhoAnexo));
                RaisePropertyChanged(nameof(InspRecebimentoAnexos));
            }
        }

        InspecaoRecebimento _InspecaoRecebimentoSelecionada;
        public InspecaoRecebimento InspecaoRecebimentoSelecionada
        {
            get => _InspecaoRecebimentoSelecionada;
            set
            {
                if (Equals(_InspecaoRecebimentoSelecionada, value))
                    return;

                _InspecaoRecebimentoSelecionada = value;

                RaisePropertyChanged(nameof(InspecaoRecebimentoSelecionada));
            }
        }

        decimal? _QtItemRecebido = null;
        public decimal? QtItemRecebido
        {
            get => _QtItemRecebido;
            set
            {
                if (Equals(QtItemRecebido, value))
                    return;

                _QtItemRecebido = value;

                RaisePropertyChanged(nameof(QtItemRecebido));
            }
        }

        string _CdUnidadeMedida = null;
        public string CdUnidadeMedida
        {
            get => _CdUnidadeMedida;
            set
            {
                if (CdUnidadeMedida == value)
                    return;

                _CdUnidadeMedida = value;

                RaisePropertyChanged(nameof(CdUnidadeMedida));
            }
        }

        /// <summary>
        /// Chooses which of PhotoPath or PdfPath AbrirFoto opens when it gets no attachment
        /// sequence number.
        /// </summary>
        bool _IsImage = true;
        public bool IsImage
        {
            get { return _IsImage; }
            set
            {
                if (_IsImage == value)
                    return;

                _IsImage = value;

                RaisePropertyChanged(nameof(IsImage));
            }
        }

        private string _PhotoPath = null;
        public string PhotoPath
        {
            get { return _PhotoPath; }
            set
            {
                if (_PhotoPath == value)
                    return;

                _PhotoPath = value;

                RaisePropertyChanged(nameof(PhotoPath));
            }
        }
        private string _PdfPath = null;
        public string PdfPath
        {
            get { return _PdfPath; }
            set
            {
                if (_PdfPath == value)
                    return;

                _PdfPath = value;

                RaisePropertyChanged(nameof(PdfPath));
            }
        }

        /// <summary>
        /// Size of 90 per attachment, or 20 when the list is null or empty; for example, 3
        /// attachments give 270.
        /// </summary>
        public int? TamanhoAnexo => InspRecebimentoAnexos != null && InspRecebimentoAnexos.Count > 0 ? InspRecebimentoAnexos.Count * 90 : 20;
        #endregion

        #region Comandos

        public ICommand ConfirmarCommand => GetCommand(Confirma);

        /// <summary>
        /// The lambda parameter is the command parameter, not the property of the same name; it is
        /// cast to InspecaoRecebimentoAnexos, so a parameter of any other type throws
        /// InvalidCastException.
        /// </summary>
        public ICommand AbrirFotoListaCommand => GetCommand<object>(InspecaoRecebimentoSelecionada => AbrirFoto(((InspecaoRecebimentoAnexos)InspecaoRecebimentoSelecionada).NrSeqAnexo));

        #endregion

        #region Populadores

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;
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

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// A positive seq opens that attachment from the list; zero or less opens the local
        /// PhotoPath or PdfPath instead. Errors are shown through DisplayError, and the finally
        /// block clears IsProcessing even on the early return for a null list.
        /// </summary>
        async Task AbrirFoto(int seq)
        {
            IsProcessing = true;

            try
            {
                if (InspRecebimentoAnexos == null)
                    return;

                if (seq > 0)
                {
                    ValidaConexao();

                    var file = InspRecebimentoAnexos.FirstOrDefault(f => f.NrSeqAnexo == seq);
                    // Bytes not yet loaded are fetched by inspection and attachment number; the
                    // fetched object is used only for opening, and the list item keeps its null
                    // bytes. A seq with no matching item leaves file null, and the resulting
                    // exception is reported by DisplayError.
                    var anexo = file.ImagemAnexoByte == null ? await InspRecebimentoService.ConsultaImagemMatriz(file.NrSeqInspecao, file.NrSeqAnexo) : file;

                    // The base name is always "temp", so opening another attachment with the same
                    // file type overwrites the cached copy; the extension comes from GetFileType
                    // applied to the bytes.
                    var name = "temp." + GetFileType(anexo.ImagemAnexoByte);
                    var fileName = Path.Combine(FileSystem.CacheDirectory, name);
                    File.WriteAllBytes(fileName, anexo.ImagemAnexoByte);

                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(fileName)
                    });
                }
                else
                {
                    // An empty path for the chosen kind becomes a JALBEREXException, which the
                    // catch below displays.
                    if (string.IsNullOrEmpty(IsImage ? PhotoPath : PdfPath))
                        throw new JALBEREXException("Não há anexo a ser exibido");

                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(IsImage ? PhotoPath : PdfPath)
                    });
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
        /// A null modal result becomes the cancelled error; any other result is cast with as, so a
        /// result of a different type comes back as null.
        /// </summary>
        public static async Task<Result<List<InspecaoRecebimentoAnexos>>> Open(List<InspecaoRecebimentoAnexos> InspRecebimentoAnexos)
        {
            var ViewModel = NavigationService.GetViewModel<JALBEREX7233_AnexosNNCViewModel>();
            ViewModel.InspRecebimentoAnexos = InspRecebimentoAnexos;
            var Resultado = await NavigationService.PushModalAsync(ViewModel);
            if (Resultado == null)
                return new ErrorResult<List<InspecaoRecebimentoAnexos>>("Operação cancelada.");

            return Resultado as Result<List<InspecaoRecebimentoAnexos>>;
        }

        #endregion

        #region Métodos Privados
        async Task Close() => await JALBEREXContext.Navigation.PopModalAsync(Result);

        public async Task Confirma()
        {
            try
            {
                IsProcessing = true;

                // Only items with AnexoSelecionado set are returned; for example, 5 attachments
                // with 2 ticked return a list of 2. If the list is null, Where throws before the
                // assignment, Result keeps its previous value and the modal stays open.
                Result = new SuccessResult<List<InspecaoRecebimentoAnexos>>("Processo realizado com sucesso.", AcaoRetornoEnum.Sucesso, InspRecebimentoAnexos.Where(a => a.AnexoSelecionado).ToList());

                if (Result.Success)
                    await Close();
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

        #endregion
    }
}
