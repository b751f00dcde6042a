/*
 * Manages the photos attached to one inspection item. When the page is shown, it lists the item's
 * photo records from the service and maps each one to a file in the app cache directory. It then
 * checks which files exist in a remote folder and downloads any that are missing locally. New
 * photos come from the camera or the file picker: each one first registers a record with the
 * service to get its identifier, is moved into the cache under that name, is added to the
 * observable list and is then uploaded. The static Open method sets ItemInspecao before
 * navigating, and the loading, insert and delete steps depend on it.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7203_InspecaoFotoViewModel : BaseViewModel
    {
        private readonly IEmbarqueLiberadoService EmbLiberadoService = DependencyContainer.Get<IEmbarqueLiberadoService>();
        private IRemoteTextFileService remoteTextFile = DependencyContainer.Get<IRemoteTextFileService>();
        private IRemoteFileService remoteFile = DependencyContainer.Get<IRemoteFileService>();

        /// <summary>
        /// Remote folder path. It is joined to a photo's CdFoto with a backslash to form the remote
        /// file name used for existence checks, downloads, uploads and deletes.
        /// </summary>
        private string _PastaFotoServidor = @"Dados\EmbLib";
        public string PastaFotoServidor
        {
            get
            {
                return _PastaFotoServidor;
            }
            set
            {
                // The ordinal comparison means assigning the same path again raises no change
                // notification.
                if (string.Equals(_PastaFotoServidor, value, StringComparison.Ordinal))
                    return;
                _PastaFotoServidor = value;
                RaisePropertyChanged("PastaFotoServidor");
            }
        }

        private ItemInspecaoOC itemInspecao;
        public ItemInspecaoOC ItemInspecao
        {
            get
            {
                return itemInspecao;
            }
            set
            {
                if (object.Equals(itemInspecao, value))
                    return;
                itemInspecao = value;
                RaisePropertyChanged("ItemInspecao");
            }
        }

        private ObservableCollection<EmbarqueLiberadoFotos> fotosItemInspecao;
        public ObservableCollection<EmbarqueLiberadoFotos> FotosItemInspecao
        {
            get
            {
                return fotosItemInspecao;
            }
            set
            {
                // The comparison reads through the getter, so assigning the same collection
                // instance again raises no notification.
                if (object.Equals(FotosItemInspecao, value))
                    return;
                fotosItemInspecao = value;
                RaisePropertyChanged("FotosItemInspecao");
            }
        }

        public ICommand CameraFotoCommand => GetCommand(ObterFotoCamera);

        public ICommand ArquivoFotoCommand => GetCommand(ObterFotoArquivo);

        /// <summary>
        /// The command parameter is cast to EmbarqueLiberadoFotos, but only its Sequencia is passed
        /// on, and AbrirFoto looks the photo up again by that number.
        /// </summary>
        public ICommand AbrirFotoCommand => GetCommand<object>(itemInspecao => AbrirFoto(((EmbarqueLiberadoFotos)itemInspecao).Sequencia));

        public ICommand ExcluirFotoCommand => GetCommand<object>(itemInspecao => ExcluirFoto((EmbarqueLiberadoFotos)itemInspecao));

        public ICommand UploadFotoCommand => GetCommand<object>(itemInspecao => UploadFoto((EmbarqueLiberadoFotos)itemInspecao));

        /// <summary>
        /// The photo list is reloaded every time the page is shown, and any error is shown to the
        /// user. The finally block always clears the busy flag.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                await ListarFotos();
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
        /// Sets FotoUpdated on each photo from the remote existence check, where a non-empty result
        /// counts as present. Then downloads every photo that is present remotely but missing from
        /// its local CaminhoFoto. The same collection it was given is returned, so null in gives
        /// null out. An exception stops the remaining checks and downloads, and the collection is
        /// still returned.
        /// </summary>
        private async Task<ObservableCollection<EmbarqueLiberadoFotos>> RecuperarFotosServidor(ObservableCollection<EmbarqueLiberadoFotos> fotos)
        {
            if (fotos == null)
            {
                return fotos;
            }

            ObservableCollection<EmbarqueLiberadoFotos> FotosRecuperar = new ObservableCollection<EmbarqueLiberadoFotos>();
            try
            {
                // The first pass only decides which files to fetch, and the second pass downloads
                // them. This way the status of every photo is set before any transfer starts.
                foreach (var foto in fotos)
                {
                    var fileown = PastaFotoServidor + @"\" + foto.CdFoto;
                    var uri = await remoteFile.FileExists(fileown);
                    foto.FotoUpdated = !string.IsNullOrEmpty(uri);
                    // A photo found remotely but absent from the cache is queued. One already in
                    // the cache is skipped. One not found remotely keeps FotoUpdated false.
                    if (!File.Exists(foto.CaminhoFoto) && foto.FotoUpdated)
                    {
                        FotosRecuperar.Add(foto);
                    }                   
                }               
                
                foreach (var foto in FotosRecuperar)
                {
                    var fileown = PastaFotoServidor + @"\" + foto.CdFoto;
                    var fileData = await remoteFile.GetFile(fileown);
                    await remoteTextFile.SaveFile(fileData, foto.CaminhoFoto);                   
                }
            }
            catch (Exception)
            {
            }

            return fotos;
        }
        private async Task ObterFotoCamera()
        {
            var image = await CaptureImage.CameraCapture(false, false);
            await InserirFoto(image);
        }

        private async Task ObterFotoArquivo()
        {
            var image = await CaptureImage.FileCapture();
            await InserirFoto(image);
        }

        /// <summary>
        /// Does nothing when no item is selected or when the capture returned no file path.
        /// </summary>
        private async Task InserirFoto(ImageCapture image)
        {ItemInspecaoOC item = ItemInspecao;

            if (item == null)
            {

                return;
            }

            String fullLocalPathFoto = null;

            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(image.PhotoPath))
                {
                    return;
                }

                if (image.Supported)
                {
                    var filenameExtension = Path.GetExtension(image.PhotoPath);

                    // The service creates the photo record and returns its new identifier. That
                    // identifier becomes both the cache file name and the remote file name. The
                    // extension of the captured file is passed to the service.
                    var NovafotoId = await EmbLiberadoService.InserirFoto(item.CdEmpresa, item.CdFilial, item.CdOrdemCgt, item.CdFluxo, item.CdItem, UsuarioAtual.CdUsuario, filenameExtension);

                    fullLocalPathFoto = Path.Combine(FileSystem.CacheDirectory, NovafotoId);

                    // An existing cache file with the same name is deleted first, because
                    // File.Move throws when the destination exists. The file work runs on a
                    // background thread.
                    await Task.Run(() =>
                    {
                        if (File.Exists(fullLocalPathFoto))
                        {
                            File.Delete(fullLocalPathFoto);
                        }
                        File.Move(image.PhotoPath, fullLocalPathFoto);
                    });

                    // Sequencia is one more than the highest sequence already in the list, or 1
                    // when the list is empty. For example, sequences 1, 2 and 5 give 6.
                    var foto = new EmbarqueLiberadoFotos
                    {
                        CdEmpresa = item.CdEmpresa,
                        CdFilial = item.CdFilial,
                        CdOrdemCgt = item.CdOrdemCgt,
                        CdFluxo = item.CdFluxo,
                        CdItem = item.CdItem,
                        Sequencia = FotosItemInspecao.Count > 0 ? FotosItemInspecao.Max(m => m.Sequencia) + 1 : 1,
                        CdFoto = NovafotoId,
                        CaminhoFoto = fullLocalPathFoto,
                        FotoUpdated = false
                    };
                    // The photo is shown with FotoUpdated false before the upload. If the upload
                    // throws, the photo stays in the list marked as not uploaded, and
                    // UploadFotoCommand can send it later.
                    FotosItemInspecao.Add(foto);
                    RaisePropertyChanged("FotosItemInspecao");

                    byte[] fileDataArray = File.ReadAllBytes(fullLocalPathFoto);
                    await remoteFile.UploadFile(fileDataArray, PastaFotoServidor + @"\" + NovafotoId);

                    foto.FotoUpdated = true;
                    RaisePropertyChanged("FotosItemInspecao");
                }
                else
                {
                    // An unsupported capture with no exception is reported as a device limitation.
                    // When there is an exception, its message is rethrown as JALBEREXException and
                    // shown by the catch below.
                    if (image.Exception == null)
                    {
                        DisplayAlert("Opção de captura de imagem não suportada pelo dispositivo, Versão mínima Android 5 Lollipop.");
                    }
                    else
                    {
                        throw new JALBEREXException(image.Exception.Message);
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
        /// Needs ItemInspecao, which Open sets. Without it, FotosItemInspecao is left unchanged.
        /// </summary>
        private async Task ListarFotos()
        {
            if (ItemInspecao == null)
            {
                return;
            }

            var fotos = new ObservableCollection<EmbarqueLiberadoFotos>(await EmbLiberadoService.ListarFotos(ItemInspecao.CdEmpresa, ItemInspecao.CdFilial, ItemInspecao.CdOrdemCgt, ItemInspecao.CdFluxo, ItemInspecao.CdItem));
            // The local path is the cache directory combined with CdFoto. This matches the path
            // where InserirFoto places new photos, so existence checks find them.
            fotos.ForEach(f => f.CaminhoFoto = Path.Combine(FileSystem.CacheDirectory, f.CdFoto));
            FotosItemInspecao = await RecuperarFotosServidor(fotos);
        }

        /// <summary>
        /// Finds the photo by its sequence number and opens its cached file through Launcher, so
        /// the platform's own viewer displays it.
        /// </summary>
        private async Task AbrirFoto(int seq)
        {
            try
            {
                if (FotosItemInspecao == null)
                {
                    return;
                }

                IsProcessing = true;

                var foto = Path.Combine(FileSystem.CacheDirectory, FotosItemInspecao.FirstOrDefault(f => f.Sequencia == seq).CdFoto);
                
                await Launcher.OpenAsync(new OpenFileRequest()
                {
                    File = new ReadOnlyFile(foto)
                });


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
        /// After the user confirms, the steps run in order: the service record is deleted by
        /// Sequencia, the cached file is deleted, the FFImageLoading caches are invalidated, the
        /// photo is removed from the list, and the remote file is deleted. A failure in one step
        /// stops the later ones and leaves the earlier ones done; the error is then shown to the
        /// user.
        /// </summary>
        private async Task ExcluirFoto(EmbarqueLiberadoFotos foto)
        {
            if (FotosItemInspecao == null)
            {
                return;
            }

            if (!await DisplayConfirm("Confirma a exclusão da imagem?"))
            {
                return;
            }

            IsProcessing = true;

            try
            {
                await EmbLiberadoService.ExcluirFoto(ItemInspecao.CdEmpresa, ItemInspecao.CdFilial, ItemInspecao.CdOrdemCgt, ItemInspecao.CdFluxo, ItemInspecao.CdItem, foto.Sequencia);

                await Task.Run(() =>
                {
                    File.Delete(Path.Combine(FileSystem.CacheDirectory, foto.CdFoto));
                    // All FFImageLoading cache types are invalidated, and the code waits for this
                    // inside the background task before the list is updated.
                    FFImageLoading.ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All).Wait();
                });

                FotosItemInspecao.Remove(foto);
                RaisePropertyChanged("FotosItemInspecao");

                var fileown = PastaFotoServidor + @"\" + foto.CdFoto;
                await remoteFile.DeleteFile(fileown);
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
        /// Sends the cached file to the remote folder again under its CdFoto name, then marks the
        /// photo as uploaded. The notification is raised on the collection so the bindings refresh.
        /// </summary>
        private async Task UploadFoto(EmbarqueLiberadoFotos foto)
        {
            if (FotosItemInspecao == null)
            {
                return;
            }

            IsProcessing = true;

            try
            {                
                byte[] fileDataArray = File.ReadAllBytes(Path.Combine(FileSystem.CacheDirectory, foto.CdFoto));
                await remoteFile.UploadFile(fileDataArray, PastaFotoServidor + @"\" + foto.CdFoto);

                foto.FotoUpdated = true;
                RaisePropertyChanged("FotosItemInspecao");                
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
        /// Gets the view model from NavigationService and sets the item before pushing the page.
        /// This way OnShow's call to ListarFotos has an item to load.
        /// </summary>
        public static async Task Open(ItemInspecaoOC itemInspecao)
        {
            var VM = NavigationService.GetViewModel<JALBEREX7203_InspecaoFotoViewModel>();
            VM.ItemInspecao = itemInspecao;

            await NavigationService.PushAsync(VM);
        }
    }
}
