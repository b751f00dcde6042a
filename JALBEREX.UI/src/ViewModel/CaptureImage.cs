using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Essentials;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// A photo taken with the camera or picked from the files: its path, its bytes when they were
    /// read, and whether the device could capture at all.
    /// </summary>
    public class ImageCapture
    {
        public bool Supported { get; set; }
        public string PhotoPath { get; set; }
        public byte[] PhotoByte { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Photo capture for the inspection screens, through the device's camera and file picker.
    /// </summary>
    public static class CaptureImage
    {
        /// <summary>
        /// Largest side, in pixels, of a resized photo.
        /// </summary>
        const int TamanhoMaximo = 1024;

        /// <summary>
        /// Takes a photo. Supported is false when the device has no camera; a cancelled capture
        /// leaves PhotoPath null. The bytes are read only when asked, and resized when asked.
        /// </summary>
        public static async Task<ImageCapture> CameraCapture(bool carregarFoto = true, bool redimensionar = true)
        {
            var image = new ImageCapture { Supported = MediaPicker.IsCaptureSupported };
            if (!image.Supported)
            {
                return image;
            }

            try
            {
                var foto = await MediaPicker.CapturePhotoAsync();
                image.PhotoPath = foto?.FullPath;
                if (image.PhotoPath != null && carregarFoto)
                {
                    image.PhotoByte = File.ReadAllBytes(image.PhotoPath);
                    if (redimensionar)
                    {
                        image.PhotoByte = await ResizeFoto(image.PhotoByte);
                    }
                }
            }
            catch (Exception ex)
            {
                image.Exception = ex;
            }

            return image;
        }

        /// <summary>
        /// Picks an image file; a cancelled pick leaves PhotoPath null.
        /// </summary>
        public static async Task<ImageCapture> FileCapture()
        {
            var image = new ImageCapture { Supported = true };
            try
            {
                var arquivo = await FilePicker.PickAsync(new PickOptions { PickerTitle = "Selecione a imagem" });
                image.PhotoPath = arquivo?.FullPath;
                if (image.PhotoPath != null)
                {
                    image.PhotoByte = File.ReadAllBytes(image.PhotoPath);
                }
            }
            catch (Exception ex)
            {
                image.Exception = ex;
            }

            return image;
        }

        /// <summary>
        /// Scales the photo down so its largest side is at most TamanhoMaximo, as a JPEG; a smaller
        /// photo keeps its size. Bytes that are not an image are returned unchanged.
        /// </summary>
        public static Task<byte[]> ResizeFoto(byte[] foto)
        {
            return Task.Run(() =>
            {
                using (var original = SKBitmap.Decode(foto))
                {
                    if (original == null)
                    {
                        return foto;
                    }

                    var escala = Math.Min(1d, (double)TamanhoMaximo / Math.Max(original.Width, original.Height));
                    var info = new SKImageInfo((int)Math.Round(original.Width * escala), (int)Math.Round(original.Height * escala));
                    using (var redimensionada = original.Resize(info, new SKSamplingOptions(SKFilterMode.Linear)))
                    using (var imagem = SKImage.FromBitmap(redimensionada))
                    using (var dados = imagem.Encode(SKEncodedImageFormat.Jpeg, 80))
                    {
                        return dados.ToArray();
                    }
                }
            });
        }
    }
}
